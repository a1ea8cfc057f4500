/*
 * Plays through scoring and progress. Win fakes a finished hole, Screen builds the level-completed
 * screen from its static inputs, and Played lists the clips that screen played. The tests check
 * unlocks, stars, records, the retry and next paths and the debug buttons against LevelManager and
 * the stored preferences.
 */
using System.Linq;
using DraraDor;
using QualatraLevelManager;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test first opens the game scene.
	/// </summary>
	public ProgressTests()
	{
		GameScene.Open();
	}

	/// <summary>
	/// Entering the score state with the ball marked as won is what unlocks the next level and
	/// stores stars.
	/// </summary>
	static void Win(int strokes)
	{
		GameScript.Instance.currentNumberOfStrokes = strokes;
		BallScript.instance.m_won = true;
		GameManager.enterState("SHOWSCORE");
	}

	/// <summary>
	/// Sets the statics the screen reads before it is built, then destroys any previous screen at
	/// once so its instance field is freed. One frame then lets the new screen start. The
	/// one-second setting is what lets the score count finish within the timings used below.
	/// </summary>
	static LevelCompleted Screen(bool success, int stars, int score)
	{
		LevelCompleted.success = success;
		LevelCompleted.stars = stars;
		LevelCompleted.score = score;
		LevelCompleted.secondsCountPoints = 1;
		if (LevelCompleted.instance != null)
		{
			Object.DestroyImmediate(LevelCompleted.instance.gameObject);
		}
		Object.Instantiate(GameScene.LevelCompletedPrefab);
		Host.Frame(GameScene.Frame);
		return LevelCompleted.instance;
	}

	static string[] Played(LevelCompleted screen)
	{
		return screen.GetComponent<AudioSource>().played.Select(c => c.name).ToArray();
	}

	[Fact]
	public void AWinUnlocksTheNextLevelAndSavesThreeTwoOrOneStars()
	{
		// The stroke count decides the stars: 2 strokes give 3 stars, 7 give 2 and 8 give 1.
		Win(2);
		Assert.Equal(2, LevelManager.GetLastUnlockedLevelInGroup(1));
		Assert.Equal(3, LevelManager.GetStars(1, 1));
		LevelManager.SetCurrentLevelInCurrentGroup(2);
		Win(7);
		Assert.Equal(3, LevelManager.GetLastUnlockedLevelInGroup(1));
		Assert.Equal(2, LevelManager.GetStars(1, 2));
		LevelManager.SetCurrentLevelInCurrentGroup(3);
		Win(8);
		Assert.Equal(1, LevelManager.GetStars(1, 3));
	}

	[Fact]
	public void UnlockingAtTheEndOfAGroupPastGroupFourOnAReplayAndStarsThatOnlyGoUp()
	{
		// Winning level 18 opens group 2, while group 1's last unlocked level stays at 18.
		LevelManager.UnlockNextLevelInGroup(1, 18);
		LevelManager.SetCurrentLevelInCurrentGroup(18);
		Win(2);
		Assert.True(LevelManager.IsUnlockedGroup(2));
		Assert.Equal(18, LevelManager.GetLastUnlockedLevelInGroup(1));

		// Group 4 is the last group, so winning its level 18 opens no group 5.
		LevelManager.SetCurrentGroup(4);
		LevelManager.UnlockNextLevelInGroup(4, 18);
		Win(2);
		Assert.False(LevelManager.IsUnlockedGroup(5));

		// This replays level 3 of group 2 with level 5 already unlocked. The unlock stays at 5 and
		// group 3 stays closed. The 5-stroke win shows 2 stars, but the saved 3 stars are kept.
		LevelManager.SetCurrentGroup(2);
		LevelManager.UnlockNextLevelInGroup(2, 5);
		LevelManager.SetCurrentLevelInCurrentGroup(3);
		LevelManager.SetStars(2, 3, 3);
		Win(5);
		Assert.Equal(5, LevelManager.GetLastUnlockedLevelInGroup(2));
		Assert.False(LevelManager.IsUnlockedGroup(3));
		Assert.Equal(2, EventManager.instance.SetupStar());
		Assert.Equal(3, LevelManager.GetStars(2, 3));
		// Unlocking below the current unlock does not lower it.
		LevelManager.UnlockNextLevelInGroup(2, 4);
		Assert.Equal(5, LevelManager.GetLastUnlockedLevelInGroup(2));
	}

	[Fact]
	public void AWinOnAReloadedSceneCountsOnceAndARetriedWinUnlocksNothing()
	{
		Application.LoadLevel(GameScene.Index);
		Host.Run(0.1f);
		// Console output is captured to count the Win lines, and the finally block restores the
		// writer even if a step throws.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.Console.SetOut(output);
		try
		{
			Win(2);
			Screen(true, 3, 100);
			GameScene.ClickQuad(LevelCompleted.instance.restartButton);
			Host.Run(0.1f);
			// Restarting returns to level 1, so this second win with more strokes unlocks nothing
			// new and keeps the earlier 3 stars.
			Win(5);
		}
		finally
		{
			System.Console.SetOut(console);
		}
		// Two wins give exactly two Win lines, so the reloaded scene does not count a win twice.
		Assert.Equal(2, output.ToString().Split('\n').Count(line => line.Trim() == "Win"));
		Assert.Equal(1, LevelManager.GetCurrentLevelInCurrentGroup());
		Assert.False(LevelManager.IsUnlockedGroup(2));
		Assert.Equal(2, LevelManager.GetLastUnlockedLevelInGroup(1));
		Assert.Equal(3, LevelManager.GetStars(1, 1));
	}

	[Fact]
	public void TheSuccessScreenShowsStarsAndRecordCountsTheScoreUpAndAdvances()
	{
		LevelCompleted screen = Screen(true, 2, 12345);
		Assert.Equal(new[] { true, true, false }, new[] { screen.star_1, screen.star_2, screen.star_3 }.Select(s => s.activeSelf));
		Assert.True(screen.newRecord.activeSelf);
		Host.Run(0.5f);
		// Half way through the count, the shown score lies between 1 and one below the final
		// value.
		Assert.InRange(int.Parse(GUI.drawn[3].text), 1, 12344);
		Host.Run(1);
		// Each text is drawn twice, first black and then white.
		Assert.Equal(new[] { "Score:", "Score:", "12345", "12345" }, GUI.drawn.Select(d => d.text));
		Assert.Equal(new[] { Color.black, Color.white, Color.black, Color.white }, GUI.drawn.Select(d => d.color));
		Assert.Equal(new[] { "well done" }, Played(screen));
		Assert.True(QualatraLevelLogs.instance != null);
		// An ordinary level stores 0 as the last-level code, and the screen has moved the current
		// level on to 2.
		Assert.Equal(0, QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
		Assert.Equal(2, LevelManager.GetCurrentLevelInCurrentGroup());
		Assert.Equal(2, LevelManager.GetStars(1, 1));

		// Level 2 is now current, so the record key is for group 1, level 2. The stored 20000
		// beats 12345, which hides the new-record marker, and level 1's stars stay untouched.
		UnityEngine.PlayerPrefs.SetInt("LevelCompleted-new-record-1-2", 20000);
		Assert.False(Screen(true, 1, 12345).newRecord.activeSelf);
		Assert.Equal(2, LevelManager.GetStars(1, 1));
	}

	[Fact]
	public void TheLastLevelOfAGroupOpensTheNextGroupOrTheEnd()
	{
		LevelManager.UnlockNextLevelInGroup(1, 18);
		LevelManager.SetCurrentLevelInCurrentGroup(18);
		Screen(true, 3, 1);
		// The end of group 1 stores code 1 and moves to group 2 with its level 1 open.
		Assert.Equal(1, QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
		Assert.Equal(2, LevelManager.GetCurrentGroup());
		Assert.Equal(1, LevelManager.GetLastUnlockedLevelInGroup(2));

		LevelManager.SetCurrentGroup(4);
		LevelManager.SetCurrentLevelInCurrentGroup(18);
		Screen(true, 3, 1);
		// The end of group 4 stores code 99 and marks the last level as reached.
		Assert.Equal(99, QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
		Assert.True(LevelCompleted.lastLevelReached);
	}

	[Fact]
	public void TheFailedScreenShowsNoStarsNoScoreAndTheFailedTextures()
	{
		LevelCompleted screen = Screen(false, 2, 500);
		Assert.False(screen.star_1.activeSelf || screen.newRecord.activeSelf || screen.scoreText.gameObject.activeSelf);
		Host.Run(0.5f);
		Assert.Empty(GUI.drawn);
		Assert.Equal("failed", screen.backgroundRenderer.material.GetTexture("_MainTex").name);
		Assert.Equal("failed character", screen.topCharacterRenderer.material.GetTexture("_MainTex").name);
		Assert.Equal(new[] { "game over" }, Played(screen));
		// A failed screen stores code 5.
		Assert.Equal(5, QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"));
	}

	[Fact]
	public void TheQuadsGoOnRetryOrOpenTheMenuWhenClickedOrTappedInsideTheirBox()
	{
		LevelCompleted screen = Screen(true, 3, 100);
		// A press and release at (320, 900) hits no button, so the screen stays.
		Input.SetMouse(new Vector3(320, 900, 0), true, false);
		Host.Frame(GameScene.Frame);
		Input.SetMouse(new Vector3(320, 900, 0), false, true);
		Host.Run(0.5f);
		Assert.True(screen != null);

		GameScene.ClickQuad(screen.nextButton);
		Host.Run(0.1f);
		Assert.True(screen == null);
		Assert.NotNull(GameObject.Find("Level :1-2"));

		screen = Screen(true, 3, 100);
		// Showing the success screen advanced the current level to 3.
		Assert.Equal(3, LevelManager.GetCurrentLevelInCurrentGroup());
		Vector3 retry = screen.cam.WorldToScreenPoint(screen.restartButton.transform.position);
		// A touch that begins and ends on the restart button's screen point acts as a tap and
		// steps back to level 2.
		Input.AddTouch(TouchPhase.Began, retry);
		Host.Frame(GameScene.Frame);
		Input.AddTouch(TouchPhase.Ended, retry);
		Host.Run(0.1f);
		Assert.Equal(2, LevelManager.GetCurrentLevelInCurrentGroup());
		Assert.NotNull(GameObject.Find("Level :1-2"));

		screen = Screen(true, 3, 100);
		GameScene.ClickQuad(screen.menuButton);
		// The menu button records its press at once, but the screen only goes and scene 1 only
		// loads after a short delay.
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("HomeButtonPressedInGame"));
		Host.Run(0.2f);
		Assert.True(screen != null);
		Host.Run(0.2f);
		Assert.True(screen == null);
		Assert.Equal(1, Application.loadedLevel);

		screen = Screen(true, 3, 100);
		// With code 99, Next goes to the finish scene.
		QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 99);
		GameScene.ClickQuad(screen.nextButton);
		Assert.Equal("gameFinishScene", Application.loadedLevelName);
	}

	/// <summary>
	/// Shows a failed screen first, then sets the level, group and code, so the restart reads these
	/// values rather than the ones the screen stored. Codes above 5 lead to the finish scene.
	/// </summary>
	static void Retry(int code, int level, int group, int expectedLevel, int expectedGroup)
	{
		Screen(false, 0, 0);
		LevelManager.SetCurrentLevelInCurrentGroup(level);
		LevelManager.SetCurrentGroup(group);
		QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", code);
		GameScene.ClickQuad(LevelCompleted.instance.restartButton);
		Assert.Equal(expectedLevel, LevelManager.GetCurrentLevelInCurrentGroup());
		Assert.Equal(expectedGroup, LevelManager.GetCurrentGroup());
		Assert.Equal(code > 5 ? "gameFinishScene" : "GAME", Application.loadedLevelName);
		Host.Run(0.1f);
	}

	[Fact]
	public void RetryStepsBackByTheLastLevelPlayedCode()
	{
		// Code 0 steps level 5 back to 4. Code 1 from group 2, level 1 returns to group 1, level
		// 18. Code 5 stays on level 5. Code 99 returns group 2 to group 1, level 18, but leaves
		// group 4, level 1 where it is.
		Retry(0, 5, 1, 4, 1);
		Retry(1, 1, 2, 18, 1);
		Retry(5, 5, 1, 5, 1);
		Retry(99, 1, 2, 18, 1);
		Retry(99, 1, 4, 1, 4);
	}

	[Fact]
	public void AWonHoleScoresStarsTimeAndAHoleInOneKeptPerLevel()
	{
		LevelManager.SetStars(1, 1, 2);
		GameScript.Instance.currentNumberOfStrokes = 1;
		BallScript.StartTime = Time.time;
		Object.Instantiate(InitCamera.Instance.monsterBallWin);
		Assert.True(Host.RunUntil(() => LevelCompleted.instance != null, 3));
		// The score is 20000, plus 100 per elapsed second rounded by Convert, plus 10000 for a
		// single stroke. For example, 0.5 seconds gives 30050.
		int expected = 20000 + System.Convert.ToInt32(100 * (Time.time - BallScript.StartTime)) + 10000;
		Assert.Equal(expected, LevelCompleted.score);
		Assert.Equal(expected, UnityEngine.PlayerPrefs.GetInt("1-1"));
		Assert.True(LevelCompleted.hasNewRecord);
		Assert.True(LevelCompleted.success);

		Object.Destroy(LevelCompleted.instance.gameObject);
		Host.Frame(GameScene.Frame);
		LevelManager.SetCurrentLevelInCurrentGroup(1);
		GameScript.Instance.currentNumberOfStrokes = 2;
		BallScript.StartTime = Time.time - 200;
		Object.Instantiate(InitCamera.Instance.monsterBallWin);
		Assert.True(Host.RunUntil(() => LevelCompleted.instance != null, 3));
		// Two strokes begun 200 seconds ago score exactly 20000, with no hole-in-one bonus and no
		// time points. The lower score leaves the saved best and the record flag unchanged.
		Assert.Equal(20000, LevelCompleted.score);
		Assert.False(LevelCompleted.hasNewRecord);
		Assert.Equal(expected, UnityEngine.PlayerPrefs.GetInt("1-1"));
	}

	[Fact]
	public void TheDebugButtonsOpenScreensUnlockAllAndJumpToALevel()
	{
		GameScene.Make("Debug", typeof(TestValues), typeof(GUITest), typeof(TestGUI)).GetComponent<TestValues>().levelCompletedPrefab = GameScene.LevelCompletedPrefab;
		Host.Click("Create Level Success");
		Host.Run(3.5f);
		LevelCompleted success = LevelCompleted.instance;
		Assert.Equal(new[] { true, true, false }, new[] { success.star_1, success.star_2, success.star_3 }.Select(s => s.activeSelf));
		// Create Level Success shows two stars and a score that counts to 387.
		Assert.Contains(GUI.drawn, d => d.text == "387");
		Host.Click("Create Level Fail");
		Host.Frame(GameScene.Frame);
		Assert.True(success == null);
		Assert.False(LevelCompleted.success);

		Host.Click("Unlock All");
		Host.Frame(GameScene.Frame);
		Assert.True(LevelManager.IsUnlockedGroup(4));
		// Unlock All opens group 4 up to level 20.
		Assert.Equal(20, LevelManager.GetLastUnlockedLevelInGroup(4));

		Host.Click("Level 2", 1);
		Host.Frame(GameScene.Frame);
		// The level button sets level 2 in group 2 and loads scene 1.
		Assert.Equal(2, LevelManager.GetCurrentLevelInCurrentGroup());
		Assert.Equal(2, LevelManager.GetCurrentGroup());
		Assert.Equal(1, Application.loadedLevel);
	}
}
