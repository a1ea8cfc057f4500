/*
 * Drives the main camera in two phases. Before a win, it orbits the ball while the broadcast state
 * is INIT, SUBMTSCORE or SHOWSCORE, turning a growing angle around the world up axis. StartWin
 * switches it into the win phase. In that phase, WinObject sinks each frame and the camera is
 * parked beside it until StartMovingLeft marks it grounded. Two seconds later, a win camera, an
 * enlarged copy of the win prefab at the hole and the win animation take over, and this object
 * deactivates itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InitCamera : MonoBehaviour {

	public static InitCamera Instance;
	/// <summary>
	/// Orbit angle in degrees, advanced by spinSpeed per second while orbiting; at the default of
	/// 10, one full turn takes 36 seconds.
	/// </summary>
	float m_angle;
	public bool m_on = false;
	[HideInInspector]public GameObject WinObject;
	[HideInInspector]public bool isWin = false;
	bool isStopMoving = false;
	bool isStartMoving = false;
	bool isStartMovingStart = false;
	float nextStarMoving;
	public GameObject WinUIRoot;
	public GameObject monsterBallWin;
	public Vector3 previospos;
	bool isInHole = false;
	bool isShowScore;
	bool isStartMovingLeft = false;
	public bool isCollideGrounded = false;
	/// <summary>
	/// Offset from the target before rotation; StartWin and StartMovingTowerdCharacter overwrite
	/// it, so the orbit value only lasts until a win begins.
	/// </summary>
	public Vector3 cameraOffset = new Vector3(30f, 30f, 30f);
	public float spinSpeed = 10f;
	private Vector3 moveTo = Vector3.zero;
	private GameObject OriginalBall;
	public AudioClip winAudioClip;
	public AudioClip windAudioClip2;
	float xpos;

	/// <summary>
	/// Subscription is added on enable and removed on disable, so a disabled or destroyed camera
	/// stops receiving state changes from the static event.
	/// </summary>
	public void OnEnable() { GameManager.onEnterState += onEnterState; }
	public void OnDisable() { GameManager.onEnterState -= onEnterState; }

	public void onEnterState( string stateID )
	{
		// Any other state id switches orbiting off.
		if( stateID.Equals( GameScript.State.INIT.ToString() ) || stateID.Equals( GameScript.State.SUBMTSCORE.ToString() ) || stateID.Equals( GameScript.State.SHOWSCORE.ToString() ) )
		{
			m_on = true;
		}
		else
		{
			m_on = false;
		}
	}

	public void Update () {
		if(!isWin)
		{
			if(m_on)
			{
				// The ball is looked up every frame, so the camera follows whichever BallScript
				// exists now; with none, the camera stays put but the angle keeps advancing.
				BallScript ballScript = FindObjectOfType(typeof(BallScript)) as BallScript;
				Camera cameraMain = Camera.main;

				if(ballScript && cameraMain)
				{
					Vector3 pos = ballScript.getPos();
					// Example: at m_angle 90 with offset (30,30,30), the rotation about up gives
					// (30,30,-30), so the camera sits on the other side of the ball at the same
					// height.
					cameraMain.transform.position = pos + Quaternion.AngleAxis(m_angle, Vector3.up) * cameraOffset;
					cameraMain.transform.LookAt(pos);
				}

				m_angle += Time.deltaTime * spinSpeed;
			}
		}
		else{
			Camera camera = Camera.main;

			// Until StartMovingLeft sets isCollideGrounded, the win object sinks 2 units per
			// second and the camera is placed relative to it, using the hole's CameraOffSet
			// component when present.
			if(!isCollideGrounded)
			{
				GameObject hole = GameObject.FindGameObjectWithTag("Hole");

				WinObject.transform.position+=Vector3.down*(Time.deltaTime*2);
				if(hole.transform.rotation.y == -1)
				{
					camera.transform.position = WinObject.transform.position + new Vector3(0,1,-5);
					camera.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
				}
				else
				{
					CameraOffSet cameraOffSet = hole.GetComponent<CameraOffSet>();
					if(cameraOffSet)
					{
						camera.transform.position = WinObject.transform.position + cameraOffSet.OffSet;
						camera.transform.rotation = cameraOffSet.Rotation;
					}
					else
					{
						camera.transform.position = WinObject.transform.position + cameraOffset;
						camera.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
					}
				}
			}
			// This branch runs for a single frame: it steps the object left once, clears its own
			// flag and schedules the score sequence 2 seconds ahead.
			if(isStartMovingLeft)
			{
				WinObject.transform.position+=Vector3.left*(Time.deltaTime*2);
				isStartMovingLeft = false;
				isShowScore = true;
				nextStarMoving = Time.time+2;
			}

			if(isShowScore)
			{
				if(nextStarMoving<Time.time)
				{
					// The listener here is disabled before one is added to WinCamera, so only one
					// is active once the view switches.
					GetComponent<AudioListener>().enabled = false;
					GameObject.Find("WinCamera").GetComponent<Camera>().enabled = true;
					GameObject.Find("WinCamera").AddComponent<AudioListener>();
					GameObject ball = Instantiate<GameObject>(monsterBallWin);

					GameObject hole = GameObject.FindGameObjectWithTag("Hole");
					if(hole.transform.rotation.y == -1f)
					{
						// The copy is placed below the hole by the same choice as the camera:
						// fixed offsets, or the hole's winObjectOffset.
						ball.transform.position =  hole.transform.position  - new Vector3(0f,0.5f,0.3f);
					}
					else
					{
						CameraOffSet cameraOffSet = hole.GetComponent<CameraOffSet>();
						if(cameraOffSet)
						{
							ball.transform.position = hole.transform.position - cameraOffSet.winObjectOffset;
						}
						else
						{
							ball.transform.position =  hole.transform.position  - new Vector3(0f,0.5f,-0.3f);
						}

					}

					// Adds 1.8 per axis rather than multiplying, so a prefab at scale 1 ends at
					// 2.8.
					ball.transform.localScale += new Vector3(1.8f,1.8f,1.8f);
					ball.transform.rotation = hole.transform.rotation;
					EventDelegate.AnimationChange(EnumAnimationType.Win);
					Destroy(WinObject);
					AnimationManager.instance.AnimationType = EnumAnimationType.Win;

					// Deactivating stops Update and, through OnDisable, the state subscription.
					gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Each call lerps the main camera from this object's position toward a point near WinObject by
	/// Time.deltaTime*5, about 8% of the gap at 60 fps. Once this object is within 0.5 units, it
	/// clears isStartMovingStart and fires the win animation.
	/// </summary>
	public void StartMovingTowerdCharacter()
	{
		GameObject hole = GameObject.FindGameObjectWithTag("Hole");
		cameraOffset = new Vector3(0,1,5);

		Vector3 endPosition;
		Camera camera = Camera.main;
		if(hole.transform.rotation.y == -1f)
		{
			endPosition = WinObject.transform.position + new Vector3(0,1,-5);
			camera.transform.position =Vector3.Lerp(transform.position,endPosition,Time.deltaTime*5);
			camera.transform.LookAt(WinObject.transform.position);
		}
		else{
			endPosition = WinObject.transform.position + cameraOffset;
			camera.transform.position =Vector3.Lerp(transform.position,endPosition,Time.deltaTime*5);
			camera.transform.LookAt(WinObject.transform.position);
		}
		if(Vector3.Distance (transform.position,endPosition) < 0.5f)
		{
			isStartMovingStart = false;
			EventDelegate.AnimationChange(EnumAnimationType.Win);
		}
	}
	/// <summary>
	/// Enters the win phase with the given object to follow and stops every PallRandomAnimation
	/// found.
	/// </summary>
	public void StartWin(GameObject _WinObject,GameObject _OriginalBall)
	{
		cameraOffset = new Vector3(0,2,7);
		WinObject = _WinObject;
		isWin = true;

		GameObject hole = GameObject.FindGameObjectWithTag("Hole");
		moveTo = new Vector3(WinObject.transform.position.x,hole.transform.position.y-1.5f,WinObject.transform.position.z+0.4f);

		PallRandomAnimation[] palls = FindObjectsOfType(typeof(PallRandomAnimation)) as PallRandomAnimation[];
		foreach(PallRandomAnimation pall in palls)
		{
			pall.StopAnimation();
		}
	}
	IEnumerator playAgain()
	{
		yield return new WaitForSeconds(0.9f);
	}
	/// <summary>
	/// Ends the sinking phase and arms the one-frame leftward step; xpos records the object's x
	/// when one exists.
	/// </summary>
	public void StartMovingLeft()
	{
		isCollideGrounded = true;
		isStartMovingLeft = true;
		if(WinObject)
		{
			xpos = WinObject.transform.position.x;
		}
		StartCoroutine(DelaySound());
	}

	/// <summary>
	/// Waits 1.1 seconds, then plays the second wind clip on the first AudioSource found, only when
	/// MusicActive is 1, its default when unset.
	/// </summary>
	IEnumerator DelaySound()
	{
		yield return new WaitForSeconds(1.1f);
		AudioSource Ac = FindObjectOfType(typeof(AudioSource)) as AudioSource;
		if(PlayerPrefs.GetInt("MusicActive",1) == 1)
		{
			Ac.PlayOneShot(windAudioClip2);
		}
	}
	private void onGameStart(){
	
	}

	void Start () {
		// Instance points to the most recently started InitCamera.
		Instance = this;
	}
}
