/*
 * Tests level building from placements, tile materials chosen by level range, camera viewport
 * fitting and the music object kept across scene loads. Frames are driven through Host and the
 * scene is opened through GameScene. The assembly attribute runs tests one at a time because they
 * share static state such as the singleton instances and PlayerPrefs.
 */
using System.Linq;
using DraraDor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
	[Fact]
	public void TheLevelIsBuiltFromItsPlacementsAndReloadedByScene()
	{
		GameScene.Open();
		Transform level = GameObject.Find("Level :1-1").transform;
		// Children are expected in placement order (floor, hole, ball), each named with the
		// (Clone) suffix of instantiation.
		Assert.Equal(new[] { "Floor(Clone)", "Hole(Clone)", "Ball(Clone)" }, Enumerable.Range(0, 3).Select(i => level.GetChild(i).name));
		Assert.Equal(new Vector3(4, 0.1f, 12), level.GetChild(0).localScale);
		Assert.Equal(new Vector3(0, 0, 6), level.GetChild(1).position);
		Assert.Equal(new Vector3(1.3f, 1.3f, 1.3f), level.GetChild(2).localScale);
		Assert.True(GameObject.Find("StartUpCamera").activeSelf);

		// The message makes the scene reload, so a tenth of a second later the level with the same
		// name is a new object.
		GameObject.Find("Level Editor").SendMessage("QualatraChangeLevel");
		Host.Run(0.1f);
		Assert.Equal("GAME", Application.loadedLevelName);
		Assert.NotSame(level, GameObject.Find("Level :1-1").transform);
	}

	[Fact]
	public void AStageIsBuiltFromItsEntriesTheBallAFrameLater()
	{
		Host.Reset();
		GameObject ball = Host.Prefab(null, () => new GameObject("Ball"));
		GameObject wall = Host.Prefab(null, () => new GameObject("Wall"));
		LevelEdtior editor = GameScene.Make("LevelEdtior", typeof(LevelEdtior)).GetComponent<LevelEdtior>();
		foreach (int level in new[] { 1, 2 })
		{
			// Two stages go in category 1 and one empty stage in category 2, so counting category
			// 1 gives 2.
			StageAttribute stage = new StageAttribute { CategoryID = 1, LevelID = level };
			stage.Stages.Add(new StageDetails { PreFab = wall, positon = new Vector3(level, 0, 0), rotation = Quaternion.identity, Scaling = new Vector3(2, 2, 2) });
			stage.Stages.Add(new StageDetails { PreFab = ball, positon = new Vector3(0, 0, 1), rotation = Quaternion.identity, Scaling = Vector3.one });
			editor.StageAttribute.Add(stage);
		}
		editor.StageAttribute.Add(new StageAttribute { CategoryID = 2, LevelID = 1 });
		Assert.Equal(2, editor.GetNumberOfLevels(1));

		// The start-up object begins inactive, and loading a stage is expected to switch it back
		// on.
		GameObject startUp = new GameObject("StartUp");
		startUp.SetActive(false);
		editor.CurrentLevel = 2;
		editor.LoadLevels(startUp);
		Assert.Equal(new Vector3(2, 0, 0), GameObject.Find("Wall").transform.position);
		Assert.Equal(new Vector3(2, 2, 2), GameObject.Find("Wall").transform.localScale);
		// Walls are placed at once, but the ball only appears after a frame.
		Assert.Null(GameObject.Find("Ball"));
		Host.Frame(GameScene.Frame);
		// The ball's entry asks for scale one, yet it appears at 1.3, so the ball takes a fixed
		// size rather than its entry's.
		Assert.Equal(new Vector3(1.3f, 1.3f, 1.3f), GameObject.Find("Ball").transform.localScale);
		Assert.True(startUp.activeSelf);

		editor.LoadLevels(1, 1);
		Host.Frame(GameScene.Frame);
		Assert.Equal(new Vector3(1, 0, 0), GameObject.Find("Wall").transform.position);

		// Moving to category 2 is expected to set the current category and load scene index 3.
		editor.SetCurrentLevel(2, 1);
		Host.Frame(GameScene.Frame);
		Assert.Equal(2, LevelEdtior.Instance.CurrentCategory);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void TilesTakeTheMaterialOfTheirLevelRange()
	{
		GameScene.Open();
		Host.Frame(GameScene.Frame);
		TilesScript tile = (TilesScript)Object.FindObjectOfType(typeof(TilesScript));
		Assert.Equal("grass 1-18", tile.GetComponent<Renderer>().material.name);

		// The added rule covers category 2 from level 3 to level 5. Level 6 falls outside it and
		// keeps grass, while level 5 falls inside and gets ice.
		MatrialChanger.Instance.Matriles.Add(new ChangeMatrial { GroupID = 2, LeveFrom = 3, LevelTo = 5, floor = new Material { name = "ice" } });
		LevelEdtior.Instance.CurrentCategory = 2;
		LevelEdtior.Instance.CurrentLevel = 6;
		tile.ApplyMatiral();
		Assert.Equal("grass 1-18", tile.GetComponent<Renderer>().material.name);
		LevelEdtior.Instance.CurrentLevel = 5;
		tile.ApplyMatiral();
		Assert.Equal("ice", tile.GetComponent<Renderer>().material.name);
	}

	[Fact]
	public void TheCameraIsLetterboxedOrPillarboxedTo640By960()
	{
		GameScene.Open();
		Camera cam = Camera.main;
		Screen.width = 640;
		Screen.height = 1136;
		Host.Frame(GameScene.Frame);
		// The target aspect is 640/960 = 0.667 and the screen is 640/1136 = 0.563, so the height
		// fraction is 0.563/0.667 = 0.845 and each bar is 0.0775.
		Assert.Equal(0.845f, cam.rect.height, 3);
		Assert.Equal((1 - 0.845f) * 0.5f, cam.rect.y, 3);
		Assert.Equal(1f, cam.rect.width);

		Screen.width = 1200;
		Screen.height = 960;
		Host.Frame(GameScene.Frame);
		// A screen of 1200/960 = 1.25 gives a width fraction of 0.667/1.25 = 0.533 and an x offset
		// of (1 - 0.533)/2 = 0.233.
		Assert.Equal(0.5333f, cam.rect.width, 3);
		Assert.Equal(0.2333f, cam.rect.x, 3);
		Assert.Equal(1f, cam.rect.height);
	}

	[Fact]
	public void OneMusicObjectIsKeptAcrossSceneLoadsWithTheScaledVolume()
	{
		GameScene.Open();
		AudioVolume music = (AudioVolume)Object.FindObjectOfType(typeof(AudioVolume));
		Assert.Equal(0.5f, music.GetComponent<AudioSource>().volume);
		UnityEngine.PlayerPrefs.SetFloat("AudioVolume", 0.8f);
		Host.Frame(GameScene.Frame);
		// The stored volume is scaled by half, so 0.8 gives 0.4.
		Assert.Equal(0.4f, music.GetComponent<AudioSource>().volume, 5);

		Application.LoadLevel(GameScene.Index);
		Host.Run(0.1f);
		// After the reload the same music object is the only one, yet two level editors are found.
		Assert.Same(music, Assert.Single(Object.FindObjectsOfType(typeof(AudioVolume))));
		Assert.Equal(2, Object.FindObjectsOfType(typeof(LevelEdtior)).Length);
	}
}
