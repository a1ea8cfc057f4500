/*
 * Shows the end-of-level screen from static fields (success, stars, score, backgroundTexture,
 * secondsCountPoints) that callers set before the object is created. Start runs Init once: it
 * re-enables the appSpot components and reads group and level from LevelManager. On failure it
 * records a fail; on success it unlocks progress and stars. It then stores a per-level best score
 * in PlayerPrefs and switches the star, record and background visuals. Each frame Update clears
 * TextTool and counts the shown score up from zero, then LateUpdate queues the score text;
 * NavigationButtons reaches this object through the static instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using QualatraLevelManager;

namespace DraraDor
{
public class LevelCompleted : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, so this keeps pointing at the first
	/// screen until that object is destroyed.
	/// </summary>
	public static  LevelCompleted instance;
	/// <summary>
	/// When null, NavigationButtons moves on through the "Level Editor" object and direct scene
	/// loads; when set, it sends this object the loadLevelCallbackName message instead.
	/// </summary>
	public static GameObject eventListener;
	public static string loadLevelCallbackName = "LoadLevelEvent";
	/// <summary>
	/// Set true only when the last level of a group is won and the next group is marked as coming
	/// soon.
	/// </summary>
	public static bool lastLevelReached = false;
	public Texture2D failedTexture;
	public Texture2D failedCharacterTexture;
	public Texture2D winTexture;	
	public GameObject star_1;
	public GameObject star_2;
	public GameObject star_3;
	public GameObject newRecord;
	public GameObject nextButton;
	public GameObject menuButton;
	public GameObject restartButton;
	public Transform scoreText;
	public Transform scoreTextShadow;
	public Transform scoreTitle;
	public Transform scoreTitleShadow;
	public Renderer backgroundRenderer;
	public Renderer topCharacterRenderer;
	public Camera cam;
	public GameObject LogGameObject;
	
	/// <summary>
	/// These statics are the screen's inputs, set before instantiation (see TestValues.Create), and
	/// they keep their values from one screen to the next.
	/// </summary>
	public static bool hasNewRecord;
	public static int stars;
	public static int score;
	public static Texture2D backgroundTexture;
	/// <summary>
	/// When false, Init leaves hasNewRecord as the caller set it and writes no best score.
	/// </summary>
	public static bool needToCheckNewRecord = true;
	/// <summary>
	/// Must be positive, because Update divides the elapsed time by it.
	/// </summary>
	public static float secondsCountPoints = 3;
	public static bool success = true;
	
	int scoreUpdate;
	float startTimeCount;
	bool scoreUpdatingStatus;
	public bool useLevelManager = true;
	/// <summary>
	/// Defaults used only when useLevelManager is false; otherwise Init overwrites all four from
	/// LevelManager.
	/// </summary>
	int currentGroup = 1;
	int lastUnlocked = 1;
	int levelsCount = 5;
	int currentLevel = 1;
	
	void Awake()
	{
		// Keeps the first instance only, so two screens never draw score text at once.
		if( null != instance )
		{
			DestroyImmediate( this.gameObject );
			return;
		}

		instance = this;
	}
	
	void Start()
	{		
		Init();	
	}

	/// <summary>
	/// Zeroes stars, score and record, and hides the score text so that LateUpdate queues nothing.
	/// It sets failedTexture for Init to put on the background. Audio entries with an empty key are
	/// gathered first and removed afterwards, because removing them while enumerating the same
	/// collection would break the enumeration.
	/// </summary>
	public void SetFailed()
	{		
		stars = 0;
		hasNewRecord = false;
		score = 0;		
		scoreUpdate = 0;
		scoreText.gameObject.SetActive(false);
		scoreText.gameObject.SetActive(false);
		topCharacterRenderer.material.SetTexture("_MainTex", failedCharacterTexture);		
		backgroundTexture = failedTexture;					
		List<AudioController.AudioSetting> tmpAudioSettings = new List<AudioController.AudioSetting>();
		foreach (AudioController.AudioSetting audioSett in AudioController.instance.audioController)
		{
			if (audioSett.key.Equals(string.Empty))
			{
				tmpAudioSettings.Add(audioSett);
			}			
		}		
		foreach(AudioController.AudioSetting audioSett_ in tmpAudioSettings)
		{
			AudioController.instance.audioController.Remove(audioSett_);
		}		
		tmpAudioSettings.Clear();
	}

	public void Init()
	{		
		//-ApplaySpot
		if(GameObject.Find("App Spot Android"))
		{
			GameObject.Find("App Spot Android").SetActive (true);
			GameObject.Find("App Spot Android").GetComponent<appSpot>().enabled = true;
		}
		
		if(GameObject.Find ("App Spot IOS Free"))
		{
			GameObject.Find("App Spot IOS Free").SetActive (true);
			GameObject.Find("App Spot IOS Free").GetComponent<appSpot>().enabled = true;
		}
	
		if(GameObject.Find ("App Spot IOS Premium"))
		{
			GameObject.Find("App Spot IOS Premium").SetActive (true);
			GameObject.Find("App Spot IOS Premium").GetComponent<appSpot>().enabled = true;
		}
	
		if(GameObject.Find ("App Spot Windows Phone"))
		{
			GameObject.Find("App Spot Windows Phone").SetActive (true);
			GameObject.Find("App Spot Windows Phone").GetComponent<appSpot>().enabled = true;
		}
		
		//-LevelManager
		score = Mathf.Clamp(score , 0, int.MaxValue);
				
		#region LevelManager
		// The unlock rules in CheckAndUnlockNextLevelInGroup depend on these four values being
		// read before the success branch runs.
		if( useLevelManager )
		{
			currentGroup = QualatraLevelManager.LevelManager.GetCurrentGroup();
			lastUnlocked = QualatraLevelManager.LevelManager.GetLastUnlockedLevelInGroup(currentGroup);
			levelsCount = QualatraLevelManager.LevelManager.GetLevelsCountInGroup(currentGroup);
			currentLevel = QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup();
		}
		#endregion
		
		// On failure, LastLevelPlayed becomes 5. On Next, NavigationButtons resets it to 0; on
		// Restart it reloads the same level.
		if (!success)
		{		
			SetFailed();
						
			if (null != QualatraLevelLogs.instance)
			{
				QualatraLevelLogs.instance.makeLog(currentLevel, currentGroup, true);
			}
			
			QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 5);
		}
		else
		{
			backgroundTexture = winTexture;					
			// The "Game Over" audio entry is removed on success; the index from GetIndexByKey is
			// used without a check.
			AudioController.instance.audioController.RemoveAt(AudioController.instance.GetIndexByKey("Game Over"));	
			
			// The log prefab is instantiated only when no log instance exists; the second null
			// check then decides whether a log entry is written.
			if (null == QualatraLevelLogs.instance)
			{
				if(LogGameObject)
				Instantiate(LogGameObject);	
			}
			
			if (null != QualatraLevelLogs.instance)
			{
                  QualatraLevelLogs.instance.makeLog(currentLevel, currentGroup, true);
			}

			// Set unlocked next level
			#region LevelManager
			if( useLevelManager )
			{
				CheckAndUnlockNextLevelInGroup();
			}
			#endregion
		}
		
		// Check score
		if (needToCheckNewRecord)
		{
			// The key is built from group and level, for example group 2 level 4 gives
			// "LevelCompleted-new-record-2-4". A missing key reads 0, so any positive first score
			// is a record, while an equal score is not.
			int prevBestScore = PlayerPrefs.GetInt("LevelCompleted-new-record-" + currentGroup + "-" + currentLevel, 0);
			hasNewRecord = false;
			if (score > prevBestScore)
			{
				hasNewRecord = true;
				PlayerPrefs.SetInt("LevelCompleted-new-record-" + currentGroup + "-" + currentLevel, score);				
			}
		}	
	
		// For example, stars = 2 turns on star_1 and star_2 and hides star_3; values above 3 show
		// all three stars, and values of 0 or less show none.
		if (stars >= 1)
		{
			star_1.SetActive(true);
		}
		else
		{
			star_1.SetActive(false);	
		}
					
		if (stars >= 2)
		{
			star_2.SetActive(true);
		}
		else
		{
			star_2.SetActive(false);	
		}
				
		if (stars >= 3)
		{
			star_3.SetActive(true);
		}
		else
		{
			star_3.SetActive(false);	
		}	
				
		if (hasNewRecord)
		{							
			newRecord.SetActive(true);												
		}
		else
		{			
			newRecord.SetActive(false);
		}		
		
		// A null texture leaves the material's current texture in place.
		if (null != backgroundTexture)
		{
			backgroundRenderer.material.SetTexture("_MainTex", backgroundTexture);
		}
		
		
		// Restarts the count-up from this moment, so calling Init again replays the animation.
		scoreUpdate = 0;
		startTimeCount = Time.time;
	}
	
	void Update()
	{
		QualatraTools.TextTool.Clear();        
		
		// With secondsCountPoints 3, score 387 and 1.5 s elapsed, process is 0.5 and scoreUpdate
		// is 193. After 3 s the product passes score and is clamped back to it.
		float process = ((Time.time - startTimeCount) / secondsCountPoints);
		scoreUpdate = (int)(process * score);
		
		if (scoreUpdate > score)
		{
			scoreUpdate = score;
		}
	}
	
	#region LevelManager
	/// <summary>
	/// Only runs on success. It has three cases: advance inside the group, finish the group, or
	/// move on from a level that was replayed. Each case writes a LastLevelPlayed code that
	/// NavigationButtons uses to undo or finish the move.
	/// </summary>
	void CheckAndUnlockNextLevelInGroup()
	{
		// Winning the furthest unlocked level that is not the group's last unlocks the next level,
		// makes it current, and writes code 0.
		if( currentLevel < levelsCount && lastUnlocked == currentLevel)
		{	
			QualatraLevelManager.LevelManager.UnlockNextLevelInGroup(currentGroup, currentLevel +1);
			QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(currentLevel + 1);
			QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);
		}
		else if( currentLevel == levelsCount)
		{
			// Winning the group's last level first calls the unlock with levelsCount + 1. If the
			// next group is not coming soon, it is unlocked (with its level 1) when needed,
			// becomes current at level 1, and code 1 is written. Otherwise code 99 is written,
			// which NavigationButtons treats as a finished game because it is above 5.
			QualatraLevelManager.LevelManager.UnlockNextLevelInGroup(currentGroup, currentLevel + 1);
			
			if(!QualatraLevelManager.LevelManager.IsGroupCoomingSoon(currentGroup + 1))
			{
				if( !QualatraLevelManager.LevelManager.IsUnlockedGroup(currentGroup+1) )
				{
					QualatraLevelManager.LevelManager.UnlockGroup( currentGroup+1 );
							
					QualatraLevelManager.LevelManager.UnlockNextLevelInGroup(currentGroup + 1, 1);
				}
						
				QualatraLevelManager.LevelManager.SetCurrentGroup(currentGroup + 1);
				QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(1);
				QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 1);
			}
			else
			{ 
				lastLevelReached = true;
				QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 99);
			}					
		}
		else
		{
			// Replaying an earlier level only moves the current level forward, without unlocking
			// anything.
			QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(currentLevel + 1);
			QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);
		}
		
		//-Stars-----------------------
		setScoredStarsNumbers(currentGroup, currentLevel,stars);
	}
	
	/// <summary>
	/// Stores the stars only if they raise the saved count: saved 2 and new 1 leaves 2, while saved
	/// 1 and new 3 stores 3.
	/// </summary>
	void setScoredStarsNumbers(int groupNumber, int levelNumber, int starsNumber)
	{	
		int oldStarsNumber = QualatraLevelManager.LevelManager.GetStars(groupNumber, levelNumber);
		
		if (oldStarsNumber < starsNumber)
		{
			QualatraLevelManager.LevelManager.SetStars(groupNumber, levelNumber, starsNumber);
		}	
	}
	#endregion
	
	/// <summary>
	/// Update has cleared TextTool earlier in this frame. This appends four entries, each adding
	/// one item to every parallel list (alignments, fontSizes, colors, labels, positions), so the
	/// lists stay the same length. The black shadow entries are added before their white matching
	/// entries.
	/// </summary>
	void LateUpdate()
	{
		if (!scoreText.gameObject.activeSelf)
		{
			return;
		}
		
		//SCORE Shadow
		QualatraTools.TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
		// Font size is 55% of TextTool's base size, truncated: a base of 40 gives 22.
		QualatraTools.TextTool.instance.fontSizes.Add((int)(QualatraTools.TextTool.instance.fontSize * 0.55f));
		QualatraTools.TextTool.instance.colors.Add(Color.black);	
		QualatraTools.TextTool.instance.labels.Add("Score:");
		QualatraTools.TextTool.instance.positions.Add(new Vector2(scoreTitleShadow.transform.position.x, scoreTitleShadow.transform.position.y));
	
		//SCORE Title
		QualatraTools.TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
		QualatraTools.TextTool.instance.fontSizes.Add((int)(QualatraTools.TextTool.instance.fontSize * 0.55f));
		QualatraTools.TextTool.instance.colors.Add(Color.white);	
		QualatraTools.TextTool.instance.labels.Add("Score:");
		QualatraTools.TextTool.instance.positions.Add(new Vector2(scoreTitle.transform.position.x, scoreTitle.transform.position.y));
		
		//SCORE_SHADOW
		QualatraTools.TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
		QualatraTools.TextTool.instance.fontSizes.Add((int)(QualatraTools.TextTool.instance.fontSize * 0.55f));
		QualatraTools.TextTool.instance.colors.Add(Color.black);	
		QualatraTools.TextTool.instance.labels.Add(scoreUpdate.ToString());
		QualatraTools.TextTool.instance.positions.Add(new Vector2(scoreTextShadow.transform.position.x, scoreTextShadow.transform.position.y));	
		
		//SCORE
		QualatraTools.TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
		QualatraTools.TextTool.instance.fontSizes.Add((int)(QualatraTools.TextTool.instance.fontSize * 0.55f));
		QualatraTools.TextTool.instance.colors.Add(Color.white);	
		QualatraTools.TextTool.instance.labels.Add(scoreUpdate.ToString());
		QualatraTools.TextTool.instance.positions.Add(new Vector2(scoreText.transform.position.x, scoreText.transform.position.y));	
	}
}
}
