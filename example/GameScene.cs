// The host's part: Unity would load the game scene (build index 3, "GAME") and its prefabs; scenes
// are not written, so they are built here in code, as plain as the scripts need. Art is blank
// placeholders: empty textures, materials and clips.
using System;
using System.Collections.Generic;
using DraraDor;
using QualatraTools;
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// Register adds the scene under this index and Open loads the same index, so the two must
	/// agree.
	/// </summary>
	public const int Index = 3;
	/// <summary>
	/// One frame at 60 frames a second, about 0.0167 s. Hold with it presses a button for a single
	/// frame, and ClickQuad steps by it.
	/// </summary>
	public const float Frame = 1f / 60;

	/// <summary>
	/// Set by Register; Build adds it to the Game object's ReferenceScript list, and the screen it
	/// builds takes the LevelLogs prefab as its log.
	/// </summary>
	public static GameObject LevelCompletedPrefab;
	/// <summary>
	/// Blank clips made anew by each Register. Program searches every audio source's played list
	/// for WindClip.
	/// </summary>
	public static AudioClip WindClip, WinClip, GameOverClip, WellDoneClip;

	/// <summary>Empties the host, registers the prefabs and the scene, loads it and runs the frames
	/// in which the scripts and the level they build start.</summary>
	public static void Open()
	{
		// Register must run after Reset and before the load, because the prefabs and the scene's
		// builder are added in Register.
		Host.Reset();
		Register();
		// LoadLevel only records the pending index, so the Run after it is what builds and starts
		// the scene.
		Application.LoadLevel(Index);
		Host.Run(0.1f);
	}

	/// <summary>
	/// Adds the components in the order given; with no types it gives a bare object, as for Cover.
	/// </summary>
	public static GameObject Make(string name, params Type[] components)
	{
		GameObject g = new GameObject(name);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Parents first and then sets localPosition, so the position is relative to the parent, as the
	/// stars, texts and quads of the level-completed screen need.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 position, params Type[] components)
	{
		GameObject g = Make(name, components);
		g.transform.parent = parent.transform;
		g.transform.localPosition = position;
		return g;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	public static void Register()
	{
		WindClip = Clip("wind");
		WinClip = Clip("win");
		GameOverClip = Clip("game over");
		WellDoneClip = Clip("well done");

		// Registered with no path, so it is reachable only through the returned object. The Ball
		// builder captures it as winObject, and BallScript instantiates it where the ball enters
		// the hole.
		GameObject winMonster = Host.Prefab(null, () => Make("WinMonster", typeof(BlueMonsterTriger), typeof(Rigidbody), typeof(Collider)));

		Host.Prefab("Ball", () =>
		{
			// BallScript draws the aim line through the LineRenderer while aiming and hides the
			// line when the ball is shot.
			GameObject ball = Make("Ball", typeof(Renderer), typeof(BallScript), typeof(Rigidbody), typeof(Collider), typeof(AudioSource),
				typeof(SoundsFor2Character), typeof(Animation), typeof(AnimationManager), typeof(LineRenderer));
			ball.tag = "Player";
			ball.GetComponent<BallScript>().winObject = winMonster;
			// Drag slows a shot of shotSpeed 10 until its speed is under stopSpeed 0.1, when
			// BallScript stops the ball and goes back to aiming.
			ball.GetComponent<Rigidbody>().drag = 1;
			ball.GetComponent<SoundsFor2Character>().AudioClips.Add(Clip("monster mumble"));
			return ball;
		});

		Host.Prefab("Hole", () =>
		{
			GameObject hole = Make("Hole", typeof(Collider));
			// BallScript wins only on a trigger tagged Hole, and this trigger is it.
			hole.tag = "Hole";
			hole.GetComponent<Collider>().isTrigger = true;
			// A solid floor 2 below the trigger, 2 wide and 0.2 high; as a sphere its collider
			// radius is 1, half its largest scale axis. Program waits for the win monster to touch
			// it.
			Child(hole, "HoleFloor", new Vector3(0, -2, 0), typeof(Collider)).transform.localScale = new Vector3(2, 0.2f, 2);
			return hole;
		});

		Host.Prefab("Tiles/Floor", () =>
		{
			GameObject tile = Make("Floor", typeof(TilesScript), typeof(Renderer));
			tile.GetComponent<TilesScript>().isfloor = true;
			return tile;
		});

		GameObject monsterBallWin = Host.Prefab(null, () =>
		{
			GameObject win = Make("monsterBallWin", typeof(WinScript), typeof(Animation));
			win.GetComponent<WinScript>().WinSound = WinClip;
			return win;
		});

		GameObject log = Host.Prefab(null, () => Make("LevelLogs", typeof(QualatraLevelLogs)));

		// Takes the LevelLogs prefab registered just above, which BuildLevelCompleted sets as the
		// screen's LogGameObject.
		LevelCompletedPrefab = Host.Prefab(null, () => BuildLevelCompleted(log));

		GameObject musicPlayer = Host.Prefab(null, () =>
		{
			GameObject player = Make("MusicPlayer", typeof(AudioSource), typeof(AudioVolume));
			player.GetComponent<AudioVolume>().volScalar = 0.5f;
			return player;
		});

		// The scene builder captures the two pathless prefabs, so they reach Build on every load
		// of index 3.
		Host.AddScene(Index, "GAME", () => Build(monsterBallWin, musicPlayer));
	}

	static GameObject BuildLevelCompleted(GameObject log)
	{
		GameObject root = Make("LEVEL_COMPLETED", typeof(LevelCompleted), typeof(TextTool), typeof(AudioController), typeof(AudioSource));
		LevelCompleted screen = root.GetComponent<LevelCompleted>();
		// The camera sits 10 back of the root and looks along +z. With orthographicSize 5 on a 640
		// by 960 screen, it sees 10 high and about 6.67 wide. TextTool draws and ClickQuad aims
		// through it.
		screen.cam = Child(root, "LevelCompletedCamera", new Vector3(0, 0, -10), typeof(Camera)).GetComponent<Camera>();
		root.GetComponent<TextTool>().cam = screen.cam;
		screen.LogGameObject = log;
		screen.failedTexture = new Texture2D { name = "failed" };
		screen.failedCharacterTexture = new Texture2D { name = "failed character" };
		screen.winTexture = new Texture2D { name = "win" };
		// The stars sit one unit apart at y 3; Program counts how many of the three are active.
		screen.star_1 = Child(root, "Star1", new Vector3(-1, 3, 0));
		screen.star_2 = Child(root, "Star2", new Vector3(0, 3, 0));
		screen.star_3 = Child(root, "Star3", new Vector3(1, 3, 0));
		screen.newRecord = Child(root, "NewRecord", new Vector3(0, 2, 0));
		screen.scoreTitle = Child(root, "ScoreTitle", new Vector3(0, 1, 0)).transform;
		// Each shadow sits 0.05 right of and 0.05 below its text.
		screen.scoreTitleShadow = Child(root, "ScoreTitleShadow", new Vector3(0.05f, 0.95f, 0)).transform;
		screen.scoreText = Child(root, "ScoreText", new Vector3(0, 0, 0)).transform;
		screen.scoreTextShadow = Child(root, "ScoreTextShadow", new Vector3(0.05f, -0.05f, 0)).transform;
		screen.backgroundRenderer = Child(root, "Background", new Vector3(0, 0, 1), typeof(Renderer)).GetComponent<Renderer>();
		screen.topCharacterRenderer = Child(root, "TopCharacter", new Vector3(0, 4, 0), typeof(Renderer)).GetComponent<Renderer>();
		// The buttons sit along y -3 at x 2, 0 and -2, each 1.5 wide, so gaps of 0.5 keep them
		// apart.
		screen.nextButton = Quad(root, "Next", 2, false, false);
		screen.restartButton = Quad(root, "Retry", 0, true, false);
		screen.menuButton = Quad(root, "Menu", -2, false, true);
		// AudioController plays each listed clip once on its first Update while MusicActive is 1,
		// so the screen plays both clips. Keys matter only to GetIndexByKey.
		List<AudioController.AudioSetting> settings = root.GetComponent<AudioController>().audioController;
		settings.Add(new AudioController.AudioSetting { key = "Game Over", clip = GameOverClip });
		settings.Add(new AudioController.AudioSetting { clip = WellDoneClip });
		return root;
	}

	/// <summary>
	/// Exactly one flag is set: Quad(root, "Next", 2, false, false) gives isNext true and the other
	/// two false.
	/// </summary>
	static GameObject Quad(GameObject root, string name, float x, bool isReload, bool isMenu)
	{
		GameObject quad = Child(root, name, new Vector3(x, -3, 0), typeof(Renderer), typeof(NavigationButtons));
		quad.transform.localScale = new Vector3(1.5f, 1, 1);
		NavigationButtons buttons = quad.GetComponent<NavigationButtons>();
		buttons.isNext = !isReload && !isMenu;
		buttons.isReload = isReload;
		buttons.isMenu = isMenu;
		return quad;
	}

	static SubLevelEditor Piece(string path, Vector3 position, Vector3 scale)
	{
		return new SubLevelEditor { PreFabPath = path, psotion = position, Scale = scale, Roation = Quaternion.identity };
	}

	/// <summary>
	/// Three pieces: the ball at the origin, a 4 by 12 floor slab centred at z 5 that spans z -1 to
	/// 11 with its top near y -0.45, and the hole. Level 1's hole at (0,0,6) lies 6 along +z. Level
	/// 2's hole at (2,0,9) lies on the slab's x edge.
	/// </summary>
	static ClsLevelEditor Level(int level, Vector3 hole)
	{
		ClsLevelEditor data = new ClsLevelEditor { GroupID = 1, LevelNo = level };
		data.Details.Add(Piece("Assets/Resources/Ball.prefab", Vector3.zero, Vector3.one));
		data.Details.Add(Piece("Assets/Resources/Tiles/Floor.prefab", new Vector3(0, -0.5f, 5), new Vector3(4, 0.1f, 12)));
		data.Details.Add(Piece("Assets/Resources/Hole.prefab", hole, Vector3.one));
		return data;
	}

	static void Build(GameObject monsterBallWin, GameObject musicPlayer)
	{
		// Unity sets a scene's fields before Awake, and Music reads its field in Awake.
		GameObject music = new GameObject("Music");
		music.SetActive(false);
		music.AddComponent<Music>().musicGO = musicPlayer;
		music.SetActive(true);

		// Camera.main returns the enabled camera tagged MainCamera, so this tag is what makes it
		// main.
		GameObject mainCamera = Make("Main Camera", typeof(Camera), typeof(InitCamera), typeof(AudioListener), typeof(Ratio));
		mainCamera.tag = "MainCamera";
		mainCamera.GetComponent<InitCamera>().monsterBallWin = monsterBallWin;
		mainCamera.GetComponent<InitCamera>().windAudioClip2 = WindClip;
		// Disabled at start; Program finds it by this name and waits for it to be enabled after
		// the win.
		Make("WinCamera", typeof(Camera)).GetComponent<Camera>().enabled = false;
		GameObject startUpCamera = Make("StartUpCamera", typeof(Camera));
		// Inactive at start; the level editor holds it as StartUpCamera.
		startUpCamera.SetActive(false);

		GameObject game = Make("Game", typeof(GameScript), typeof(GUIManager), typeof(EventManager), typeof(ReferenceScript), typeof(MatrialChanger));
		game.tag = "Game";
		game.GetComponent<ReferenceScript>().ReferenceObjects.Add(LevelCompletedPrefab);
		// Covers levels 1 to 18 of group 1, the whole of one LevelManager group.
		game.GetComponent<MatrialChanger>().Matriles.Add(new ChangeMatrial {
			GroupID = 1, LeveFrom = 1, LevelTo = 18, floor = new Material { name = "grass 1-18" }, Wall = new Material { name = "wood 1-18" } });
		GUIManager hud = game.GetComponent<GUIManager>();
		// Each HUD field gets an object whose GUIEvent carries the event type; Program sends
		// OnClick and OnPress to these objects.
		hud.PlayButton = Button("PlayButton", GUIEvent.enumEventType.Play);
		hud.PlayButton2 = Button("PlayButton2", GUIEvent.enumEventType.RePlay);
		hud.Replay = Button("Replay", GUIEvent.enumEventType.RePlay);
		hud.pause = Button("Pause", GUIEvent.enumEventType.pause);
		hud.Resume = Button("Resume", GUIEvent.enumEventType.Resume);
		hud.BacktoMain = Button("BacktoMain", GUIEvent.enumEventType.MainMenue);
		hud.Next = Button("Next", GUIEvent.enumEventType.Next);
		hud.TakeBig8 = Button("TakeBig8", GUIEvent.enumEventType.Take8);
		hud.MOveLeft = Button("TrunLeft", GUIEvent.enumEventType.TrunLeft);
		hud.MoveRight = Button("TrunRight", GUIEvent.enumEventType.TrunRight);
		hud.Control = Button("Fire", GUIEvent.enumEventType.Fire);
		// Plain label objects; Program prints their UILabel text.
		hud.Strock = Make("Strokes", typeof(UILabel));
		hud.Pair = Make("Par", typeof(UILabel));
		hud.Level = Make("Level", typeof(UILabel));
		hud.Cover = Make("Cover");

		LevelEditor editor = Make("Level Editor", typeof(LevelEditor)).GetComponent<LevelEditor>();
		editor.StartUpCamera = startUpCamera;
		// Only levels 1 and 2 exist, so Next after level 1 leads to level 2.
		editor.LevelData.Add(Level(1, new Vector3(0, 0, 6)));
		editor.LevelData.Add(Level(2, new Vector3(2, 0, 9)));
		Make("LevelEdtior", typeof(LevelEdtior));

		// The monster and the character stand at x 3 and -3 at z 8. GameScript.Start starts every
		// PallRandomAnimation it finds.
		GameObject monster = Make("ScaredMonster", typeof(Animation), typeof(scaredAnimationChanger));
		monster.transform.position = new Vector3(3, 0, 8);
		GameObject character = Make("Character", typeof(Animation), typeof(AudioSource), typeof(PallRandomAnimation));
		character.transform.position = new Vector3(-3, 0, 8);
		PallRandomAnimation pall = character.GetComponent<PallRandomAnimation>();
		pall.AnimationNames.AddRange(new[] { "idle", "wave", "jump" });
		pall.AnimationSound.Add(Clip("giggle"));
	}

	static GameObject Button(string name, GUIEvent.enumEventType type)
	{
		GameObject button = Make(name, typeof(GUIEvent));
		button.GetComponent<GUIEvent>().eventType = type;
		return button;
	}

	/// <summary>Holds a HUD button down for that long, as NGUI would send it.</summary>
	public static void Hold(GameObject button, float seconds)
	{
		// With GameScene.Frame as the time, the press lasts a single frame.
		button.SendMessage("OnPress", true);
		Host.Run(seconds);
		button.SendMessage("OnPress", false);
	}

	/// <summary>A press and a release at the screen point of a quad of the level-completed screen.</summary>
	public static void ClickQuad(GameObject quad)
	{
		// Example: a quad at (2,-3,0) from its root, with the camera at (0,0,-10), is offset
		// (2,-3,10). Divided by 6.67 wide and 10 high and shifted by 0.5, that gives viewport
		// (0.8, 0.2), so the screen point is (512, 192).
		Vector3 point = LevelCompleted.instance.cam.WorldToScreenPoint(quad.transform.position);
		// A press or release lasts one frame, so they go in two frames in turn.
		Input.SetMouse(point, true, false);
		Host.Frame(Frame);
		Input.SetMouse(point, false, true);
		Host.Frame(Frame);
	}
}
