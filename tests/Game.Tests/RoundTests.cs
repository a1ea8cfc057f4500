/*
 * Drives the game scene through its HUD buttons and simulated time, and checks game states, ball
 * mode, HUD labels, camera, animation and audio. xUnit builds a new instance for each test: the
 * constructor subscribes to GameManager.onEnterState and then opens the scene, so every state
 * entered from then on lands in `states`. Dispose removes that same delegate. Tests advance play
 * with Host.Frame, Host.Run and Host.RunUntil. An assertion on RunUntil passes only when its
 * condition comes true within the given limit.
 */
using System.Collections.Generic;
using System.Linq;
using DraraDor;
using UnityEngine;
using Xunit;

public class RoundTests : System.IDisposable
{
	/// <summary>
	/// Every state name entered since construction, in order. Tests only read the most recent one.
	/// </summary>
	readonly List<string> states = new List<string>();
	/// <summary>
	/// Kept in a field so Dispose removes this exact delegate instance. A new lambda passed to -=
	/// would not match, and the handler would stay attached.
	/// </summary>
	readonly GameManager.EnterState record;
	/// <summary>
	/// Not readonly, because a test re-finds the HUD after a scene load destroys the old one.
	/// </summary>
	GUIManager hud;

	/// <summary>
	/// The handler is attached before GameScene.Open, so the INIT state entered while opening is
	/// recorded; the first test depends on that.
	/// </summary>
	public RoundTests()
	{
		record = s => states.Add(s);
		GameManager.onEnterState += record;
		GameScene.Open();
		hud = (GUIManager)Object.FindObjectOfType(typeof(GUIManager));
	}

	public void Dispose()
	{
		GameManager.onEnterState -= record;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	static Vector3 Facing { get { return BallScript.instance.transform.rotation * Vector3.forward; } }

	static string Playing(string name) { return GameObject.Find(name).GetComponent<Animation>().playing; }

	/// <summary>
	/// The extra frame lets the click take effect; callers then expect the PLAY state.
	/// </summary>
	void Play()
	{
		hud.PlayButton.SendMessage("OnClick");
		Host.Frame(GameScene.Frame);
	}

	/// <summary>
	/// Holds Control for one frame to shoot, then waits up to 30 seconds for the state to leave
	/// ROLL. If the state is not ROLL, the wait ends at once.
	/// </summary>
	void Shoot()
	{
		GameScene.Hold(hud.Control, GameScene.Frame);
		Assert.True(Host.RunUntil(() => states.Last() != "ROLL", 30));
	}

	[Fact]
	public void TheStartScreenShowsPlayAndCirclesTheCameraAroundTheBall()
	{
		Assert.Equal("INIT", states.Last());
		Assert.True(hud.PlayButton.activeSelf);
		Transform cam = Camera.main.transform;
		Vector3 before = cam.position;
		Host.Run(1);
		Assert.True(Vector3.Distance(before, cam.position) > 1);
		Vector3 ball = BallScript.instance.getPos();
		// The camera orbits at the length of (30, 30, 30), about 51.96 units, checked to 3 decimal
		// places.
		Assert.Equal(new Vector3(30, 30, 30).magnitude, Vector3.Distance(cam.position, ball), 3);
		Near((ball - cam.position).normalized, cam.rotation * Vector3.forward);
	}

	[Fact]
	public void AHoleIsPlayedTurnedShotAndStopped()
	{
		bool started = false;
		EventDelegate.StartGameDelegate onStart = () => started = true;
		EventDelegate.onStartGame += onStart;
		Play();
		EventDelegate.onStartGame -= onStart;
		Assert.True(started);
		Assert.Equal("PLAY", states.Last());
		// One more frame before the roll animation and the HUD labels are read.
		Host.Frame(GameScene.Frame);
		Assert.Equal("Roll position", BallScript.instance.GetComponent<Animation>().playing);
		Assert.Equal(new[] { "STROKES 0", "PAR 3", "Level 1" }, new[] { hud.Strock, hud.Pair, hud.Level }.Select(l => l.GetComponent<UILabel>().text));

		// One second on MoveRight turns the facing from forward to right, which is 90 degrees per
		// second. With no input it stays put, and half a second on MoveLeft turns it back 45
		// degrees, to (0.7071, 0, 0.7071).
		GameScene.Hold(hud.MoveRight, 1);
		Near(Vector3.right, Facing);
		Host.Run(0.5f);
		Near(Vector3.right, Facing);
		GameScene.Hold(hud.MOveLeft, 0.5f);
		Near(new Vector3(0.7071f, 0, 0.7071f), Facing);

		GameScene.Hold(hud.Control, GameScene.Frame);
		Assert.Equal("ROLL", states.Last());
		// The stroke count rises when the shot is taken, but the HUD label only shows it after a
		// later frame.
		Assert.Equal(1, GameScript.Instance.getNomStrokes());
		Assert.Equal(BallScript.BallMode.ACTION, BallScript.instance.m_ballMode);
		Assert.True(Host.RunUntil(() => states.Last() != "ROLL", 10));
		Assert.Equal("PLAY", states.Last());
		Assert.Equal(BallScript.BallMode.AIM, BallScript.instance.m_ballMode);
		Assert.Equal(Vector3.zero, BallScript.instance.GetComponent<Rigidbody>().velocity);
		Host.Frame(GameScene.Frame);
		Assert.Equal("STROKES 1", hud.Strock.GetComponent<UILabel>().text);
	}

	[Fact]
	public void PauseStopsTimeResumeStartsItReplayAndMainMenuLoadTheirScenes()
	{
		Play();
		hud.pause.SendMessage("OnClick");
		Host.Frame(GameScene.Frame);
		Assert.Equal("PAUSE", states.Last());
		Assert.True(hud.Resume.activeSelf && hud.BacktoMain.activeSelf && hud.PlayButton2.activeSelf);
		Assert.False(hud.MOveLeft.activeSelf || hud.MoveRight.activeSelf || hud.Control.activeSelf || hud.Strock.activeSelf);
		// Time.time must not advance while paused.
		float time = Time.time;
		Host.Run(0.5f);
		Assert.Equal(time, Time.time);

		hud.Resume.SendMessage("OnClick");
		Assert.Equal("PLAY", states.Last());
		Host.Run(0.5f);
		Assert.True(Time.time > time);
		Assert.True(hud.MOveLeft.activeSelf && hud.MoveRight.activeSelf && hud.Control.activeSelf);

		hud.pause.SendMessage("OnClick");
		Host.Frame(GameScene.Frame);
		hud.PlayButton2.SendMessage("OnClick");
		Host.Frame(GameScene.Frame);
		// Unity's == reports a destroyed object as null, so this proves the scene change removed
		// the old HUD.
		Assert.True(hud == null);
		Assert.Equal(3, Application.loadedLevel);

		hud = (GUIManager)Object.FindObjectOfType(typeof(GUIManager));
		Host.Frame(GameScene.Frame);
		Play();
		// Aiming right first makes the shot miss, so the state returns to PLAY. An unturned shot
		// from the start position sinks the ball.
		GameScene.Hold(hud.MoveRight, 1);
		Shoot();
		Assert.Equal("PLAY", states.Last());
		hud.pause.SendMessage("OnClick");
		Host.Frame(GameScene.Frame);
		hud.BacktoMain.SendMessage("OnClick");
		Host.Frame(GameScene.Frame);
		// Leaving for the main menu from pause restores timeScale to 1.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void TheWinSinksTheMonsterSwitchesToTheWinCameraAndStopsTheCharacters()
	{
		Play();
		Assert.Equal("idle", Playing("Character"));
		Shoot();
		Assert.True(BallScript.instance.m_won);
		Assert.Equal("SHOWSCORE", states.Last());
		Transform monster = GameObject.Find("WinMonster(Clone)").transform;
		float y = monster.position.y;
		Host.Frame(GameScene.Frame);
		// After the win the spawned monster moves down each frame.
		Assert.True(monster.position.y < y);
		Assert.False(InitCamera.Instance.isCollideGrounded);

		Assert.True(Host.RunUntil(() => InitCamera.Instance.isCollideGrounded, 3));
		Assert.True(monster.position.x < BallScript.instance.getPos().x);
		// Forcing a marker clip here lets the final check prove that the win sequence does not
		// restart the character's animation.
		GameObject.Find("Character").GetComponent<Animation>().playing = "stopped";
		// The wind clip must first play between 1 and 1.2 seconds after grounding.
		System.Func<bool> windPlayed = () => Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Any(a => a.played.Contains(GameScene.WindClip));
		Host.Run(1);
		Assert.False(windPlayed());
		Host.Run(0.2f);
		Assert.True(windPlayed());

		Assert.True(Host.RunUntil(() => GameObject.Find("WinCamera").GetComponent<Camera>().enabled, 1.5f));
		Host.Frame(GameScene.Frame);
		Transform winner = GameObject.Find("monsterBallWin(Clone)").transform;
		// Expected position is hole + (0, -0.5, 0.3), since subtracting (0, 0.5, -0.3) flips the z
		// sign.
		Near(GameObject.FindWithTag("Hole").transform.position - new Vector3(0, 0.5f, -0.3f), winner.position);
		Assert.Equal("WIN", winner.GetComponent<Animation>().playing);
		Assert.Equal("WIN", BallScript.instance.GetComponent<Animation>().playing);
		Assert.Equal("Win", Playing("ScaredMonster"));
		Assert.Equal("stopped", Playing("Character"));
		Assert.True(monster == null);
	}

	[Fact]
	public void TheScaredMonsterPlaysItsThreeIdlesAndNoWinWhenTheHoleIsLost()
	{
		// SHOWSCORE is entered directly with no win. The predicate always returns false, so all 30
		// seconds run while every clip name is collected.
		GameManager.enterState("SHOWSCORE");
		HashSet<string> idles = new HashSet<string>();
		Host.RunUntil(() => { idles.Add(Playing("ScaredMonster")); return false; }, 30);
		Assert.Equal(new[] { "Idle - Scared", "Idle - variation", "Idle - variation 2" }, idles.OrderBy(n => n));
	}

	[Fact]
	public void TheHoleIsLostWhenTheBallStopsAtExactlyMaxStrokesAndTheFailedScreenOpensOnce()
	{
		Play();
		GameScene.Hold(hud.MoveRight, 1);
		// Seven strokes after the first shot keeps play going. The second shot stops at exactly 8
		// and ends the hole as a loss, and one second later only one LevelCompleted exists.
		GameScript.Instance.currentNumberOfStrokes = 6;
		Shoot();
		Assert.Equal("PLAY", states.Last());
		Shoot();
		Assert.Equal("SHOWSCORE", states.Last());
		Assert.Equal(8, GameScript.Instance.getNomStrokes());
		Host.Run(1);
		Assert.Single(Object.FindObjectsOfType(typeof(LevelCompleted)));
		Assert.False(LevelCompleted.success);
	}

	[Fact]
	public void AMillHoldsTheBallInActionWhileItIsInside()
	{
		Play();
		BallScript ball = BallScript.instance;
		// A trigger collider with MillTriger placed on the ball keeps the ball in ACTION. Moving
		// it away returns the ball to AIM.
		GameObject mill = GameScene.Make("Mill", typeof(Collider), typeof(MillTriger));
		mill.GetComponent<Collider>().isTrigger = true;
		mill.transform.position = ball.getPos();
		ball.m_ballMode = BallScript.BallMode.ACTION;
		Host.Run(0.5f);
		Assert.True(ball.isInObstical);
		Assert.Equal(BallScript.BallMode.ACTION, ball.m_ballMode);

		mill.transform.position = new Vector3(50, 0, 0);
		Host.Run(0.1f);
		Assert.False(ball.isInObstical);
		Assert.Equal(BallScript.BallMode.AIM, ball.m_ballMode);
		Assert.Equal("PLAY", states.Last());
	}

	[Fact]
	public void TheMonsterMumblesWhileRollingAndIsQuietWhileAiming()
	{
		Play();
		BallScript ball = BallScript.instance;
		AudioSource voice = ball.GetComponent<AudioSource>();
		// Zero drag keeps the ball rolling long enough for the mumble to start. Zeroing the
		// velocity then must silence it within 0.1 seconds.
		ball.GetComponent<Rigidbody>().drag = 0;
		GameScene.Hold(hud.MoveRight, 1);
		GameScene.Hold(hud.Control, GameScene.Frame);
		Assert.True(Host.RunUntil(() => voice.isPlaying, 9));
		Assert.Equal("monster mumble", voice.clip.name);
		ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Host.Run(0.1f);
		Assert.False(voice.isPlaying);
	}

	[Fact]
	public void TheTutorialHandMovesTheBallForOneLoopThenGivesItBackAndFades()
	{
		BallScript ball = BallScript.instance;
		// isAnimating lets the hand script take over the ball.
		ball.isAnimating = true;
		GameObject hand = GameScene.Make("Hand", typeof(UISprite), typeof(HandMovementScript));
		hand.GetComponent<HandMovementScript>().guiCamera = GameScene.Make("GUICamera", typeof(Camera)).GetComponent<Camera>();
		Host.Frame(GameScene.Frame);
		Vector3 start = ball.getPos();
		Host.Run(1);
		Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
		// During the loop the ball is kinematic and has moved 0.6 along z, checked to one decimal
		// place.
		Assert.Equal(0.6f, ball.getPos().z - start.z, 1);

		// When the loop ends the ball returns to its start with physics restored. The hand object
		// is then destroyed within half a second.
		Assert.True(Host.RunUntil(() => !ball.isAnimating, 2));
		Near(start, ball.getPos());
		Assert.False(ball.GetComponent<Rigidbody>().isKinematic || ball.GetComponent<Rigidbody>().freezeRotation);
		Assert.True(Host.RunUntil(() => hand == null, 0.5f));
	}

	[Fact]
	public void TheShadowFollowsThePlayer()
	{
		GameObject shadow = GameScene.Make("Shadow", typeof(ShadowFollow));
		BallScript.instance.transform.position = new Vector3(1, 0, 2);
		Host.Frame(GameScene.Frame);
		// The shadow sits 10 units above the ball, pitched down 88 degrees.
		Near(new Vector3(1, 10, 2), shadow.transform.position);
		Near(Quaternion.Euler(88, 0, 0) * Vector3.forward, shadow.transform.rotation * Vector3.forward);
	}

	[Fact]
	public void TheCameraMovesTowardTheCharacterAndACharacterCanBeSetIdle()
	{
		PallRandomAnimation character = (PallRandomAnimation)Object.FindObjectOfType(typeof(PallRandomAnimation));
		character.PlayIdelAnimation();
		// RunUntil must fail here: the character keeps "idle" for the full 3 seconds.
		Assert.False(Host.RunUntil(() => Playing("Character") != "idle", 3));

		Play();
		InitCamera camera = InitCamera.Instance;
		camera.WinObject = BallScript.instance.gameObject;
		Vector3 end = BallScript.instance.getPos() + new Vector3(0, 1, 5);
		// StartMovingTowerdCharacter is called every step until the camera is within 0.5 of the
		// ball + (0, 1, 5).
		Assert.True(Host.RunUntil(() => { camera.StartMovingTowerdCharacter(); return Vector3.Distance(camera.transform.position, end) < 0.5f; }, 5));
		// One more call after arriving starts the WIN animation on the WinObject.
		camera.StartMovingTowerdCharacter();
		Host.Frame(GameScene.Frame);
		Assert.Equal("WIN", BallScript.instance.GetComponent<Animation>().playing);
	}

	[Fact]
	public void AHitOnTheBallDoesNotStartTheWinMove()
	{
		GameObject monster = GameScene.Make("Monster", typeof(BlueMonsterTriger));
		// A collision from the ball leaves isCollideGrounded false. Only the HoleFloor collider
		// sets it.
		monster.SendMessage("OnCollisionEnter", new Collision { collider = BallScript.instance.GetComponent<Collider>() });
		Assert.False(InitCamera.Instance.isCollideGrounded);
		monster.SendMessage("OnCollisionEnter", new Collision { collider = GameObject.Find("HoleFloor").GetComponent<Collider>() });
		Assert.True(InitCamera.Instance.isCollideGrounded);
	}
}
