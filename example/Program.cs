// The start: plays the game scene as a player would and prints what happens.
using System;
using System.Linq;
using DraraDor;
using QualatraLevelManager;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The last state name GameManager announced; Shoot and the level 2 loop wait on it.
	/// </summary>
	static string state = string.Empty;

	static void Say(string text) { Console.WriteLine("> " + text); }

	/// <summary>
	/// A timeout throws and names what was awaited, so the run stops there.
	/// </summary>
	static void Wait(Func<bool> done, float seconds, string what)
	{
		if (!Host.RunUntil(done, seconds)) throw new TimeoutException("waited " + seconds + " s in vain for " + what);
	}

	/// <summary>Presses Fire and runs until the ball has stopped or won.</summary>
	static void Shoot(GUIManager hud)
	{
		// A one-frame press of Fire: BallScript shoots and enters ROLL, and the wait ends on the
		// next state, PLAY or SHOWSCORE.
		GameScene.Hold(hud.Control, GameScene.Frame);
		Wait(() => state != "ROLL", 30, "the ball to stop");
		BallScript ball = BallScript.instance;
		Say("shot " + GameScript.Instance.getNomStrokes() + ": the ball is at " + ball.getPos() + ", " + hud.Strock.GetComponent<UILabel>().text + ", state " + state);
	}

	static void Hud(GUIManager hud)
	{
		Say("HUD: " + string.Join(" | ", new[] { hud.Strock, hud.Pair, hud.Level }.Select(l => l.GetComponent<UILabel>().text)));
	}

	static void Screen()
	{
		LevelCompleted screen = LevelCompleted.instance;
		// Runs half a second past the screen's point count before reading it.
		Host.Run(LevelCompleted.secondsCountPoints + 0.5f);
		Say("level-completed screen: stars " + new[] { screen.star_1, screen.star_2, screen.star_3 }.Count(s => s.activeSelf)
			+ ", new record " + screen.newRecord.activeSelf + ", score shown " + screen.scoreText.gameObject.activeSelf
			+ ", background " + screen.backgroundRenderer.material.GetTexture("_MainTex").name);
		// GUI.drawn holds what the last frame's OnGUI drew; a red channel of 1 prints as white,
		// any other as black.
		foreach (Drawn label in GUI.drawn)
			Say("  label \"" + label.text + "\" in " + (label.color.r == 1 ? "white" : "black") + " at " + label.position.x + "," + label.position.y);
		Say("  played: " + string.Join(", ", screen.GetComponent<AudioSource>().played.Select(c => c.name)));
		Say("progress: group 1 unlocked to level " + LevelManager.GetLastUnlockedLevelInGroup(1) + ", stars of level 1: "
			+ LevelManager.GetStars(1, 1) + ", current level " + LevelManager.GetCurrentLevelInCurrentGroup()
			+ ", LastLevelPlayed " + QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
	}

	public static int Main()
	{
		// Subscribed before Open, so the INIT that GameScript.Start enters is printed too.
		GameManager.onEnterState += s => { state = s; Console.WriteLine("  [state " + s + "]"); };
		GameScene.Open();
		Host.Run(1);
		GUIManager hud = UnityEngine.Object.FindObjectOfType(typeof(GUIManager)) as GUIManager;
		Say("start screen: Play button shown " + hud.PlayButton.activeSelf + ", camera circling the ball at " + Camera.main.transform.position);

		Say("click Play");
		hud.PlayButton.SendMessage("OnClick");
		Host.Run(0.5f);
		Hud(hud);
		Say("the character takes its roll position: " + BallScript.instance.GetComponent<Animation>().playing);

		// Holds left and then right for 0.5 s each; the printed directions show each turn.
		GameScene.Hold(hud.MOveLeft, 0.5f);
		Say("held TrunLeft 0.5 s: the ball faces " + BallScript.instance.transform.rotation * Vector3.forward);
		GameScene.Hold(hud.MoveRight, 0.5f);
		Say("held TrunRight 0.5 s: the ball faces " + BallScript.instance.transform.rotation * Vector3.forward);

		Shoot(hud);
		Say("won " + BallScript.instance.m_won + "; the win monster sinks into the hole");
		Wait(() => InitCamera.Instance.isCollideGrounded, 5, "the win monster touching the floor");
		Say("it touched the floor under the hole and moves left");
		Wait(() => GameObject.Find("WinCamera").GetComponent<Camera>().enabled, 5, "the WinCamera");
		Host.Frame(GameScene.Frame);
		GameObject winner = GameObject.Find("monsterBallWin(Clone)");
		Say("WinCamera on; monsterBallWin at " + winner.transform.position + " plays " + winner.GetComponent<Animation>().playing
			+ "; wind played " + UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Any(a => a.played.Contains(GameScene.WindClip))
			+ "; scared monster " + GameObject.Find("ScaredMonster").GetComponent<Animation>().playing);
		Wait(() => LevelCompleted.instance != null, 5, "the level-completed screen");
		Screen();

		Say("click Next");
		GameScene.ClickQuad(LevelCompleted.instance.nextButton);
		Host.Run(0.1f);
		Say("scene " + Application.loadedLevelName + " loaded with " + GameObject.Find("Level :1-2").name);
		// Build makes a new GUIManager on each load, so the reference from level 1 is replaced.
		hud = UnityEngine.Object.FindObjectOfType(typeof(GUIManager)) as GUIManager;
		hud.PlayButton.SendMessage("OnClick");
		Host.Run(0.1f);
		Hud(hud);

		// The shots go on until SHOWSCORE. With maxNomStrokes 8, the eighth stop makes 8 >= 8, and
		// BallScript enters SHOWSCORE.
		GameScene.Hold(hud.MOveLeft, 2);
		Say("turned away from the hole: the ball faces " + BallScript.instance.transform.rotation * Vector3.forward);
		while (state != "SHOWSCORE") Shoot(hud);
		// Waits at most 1 s for the failed screen.
		Wait(() => LevelCompleted.instance != null, 1, "the failed screen");
		Say("the strokes ran out: won " + BallScript.instance.m_won);
		Screen();

		Say("click Retry");
		GameScene.ClickQuad(LevelCompleted.instance.restartButton);
		Host.Run(0.1f);
		Say("scene " + Application.loadedLevelName + " loaded with " + GameObject.Find("Level :1-2").name + ", strokes " + GameScript.Instance.getNomStrokes());
		return 0;
	}
}
