using UnityEngine;

/// <summary>
/// The ball: turned while aiming, shot once per press of Fire, back to aiming once it stops, and
/// won when it drops into the Hole-tagged trigger.
/// </summary>
public class BallScript : MonoBehaviour {

	public enum BallMode { AIM, ACTION }

	public static BallScript instance;
	/// <summary>
	/// When the hole's clock started; WinScript scores the time from it.
	/// </summary>
	public static float StartTime;

	public BallMode m_ballMode = BallMode.AIM;
	public bool m_won;
	public float LeftOrRight;
	public bool isFireButtonPressed;
	public bool isAnimating;
	public bool isInObstical;

	/// <summary>
	/// The monster that sinks into the hole in the ball's place.
	/// </summary>
	public GameObject winObject;
	public float turnSpeed = 180f;
	public float shotSpeed = 10f;
	public float stopSpeed = 0.1f;
	public float lineLength = 3f;

	void Awake () {
		instance = this;
	}

	public Vector3 getPos () {
		return transform.position;
	}

	public void PlayRotaion () {
		EventDelegate.AnimationChange(EnumAnimationType.RollPosition);
		StartTime = Time.time;
	}

	public void DrawLine () {
		LineRenderer line = GetComponent<LineRenderer>();
		if (line) {
			line.enabled = true;
			line.SetPosition(0, transform.position);
			line.SetPosition(1, transform.position + transform.rotation * Vector3.forward * lineLength);
		}
	}

	void Update () {
		if (isAnimating || m_won) {
			return;
		}
		Rigidbody body = GetComponent<Rigidbody>();
		if (m_ballMode == BallMode.AIM) {
			transform.rotation = Quaternion.AngleAxis(-LeftOrRight * turnSpeed * Time.deltaTime, Vector3.up) * transform.rotation;
			DrawLine();
			if (isFireButtonPressed) {
				isFireButtonPressed = false;
				LineRenderer line = GetComponent<LineRenderer>();
				if (line) {
					line.enabled = false;
				}
				body.velocity = transform.rotation * Vector3.forward * shotSpeed;
				GameScript.Instance.currentNumberOfStrokes++;
				m_ballMode = BallMode.ACTION;
				GameManager.enterState(GameScript.State.ROLL.ToString());
			}
		}
		// A mill holds the ball in ACTION while it is inside.
		else if (body.velocity.magnitude < stopSpeed && !isInObstical) {
			body.velocity = Vector3.zero;
			m_ballMode = BallMode.AIM;
			if (GameScript.Instance.currentNumberOfStrokes >= GameScript.Instance.maxNomStrokes) {
				GameManager.enterState(GameScript.State.SHOWSCORE.ToString());
			} else {
				GameManager.enterState(GameScript.State.PLAY.ToString());
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		if (m_won || other.gameObject.tag != "Hole") {
			return;
		}
		m_won = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GameObject win = Instantiate(winObject, transform.position, transform.rotation) as GameObject;
		if (GetComponent<Renderer>()) {
			GetComponent<Renderer>().enabled = false;
		}
		InitCamera.Instance.StartWin(win, gameObject);
		GameManager.enterState(GameScript.State.SHOWSCORE.ToString());
	}
}
