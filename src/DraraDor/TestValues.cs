/*
 * Debug window with two buttons that spawn the level-completed prefab as a success or a failure.
 * Create copies the inspector values into LevelCompleted's static fields before instantiating, so
 * that Init reads them when the new object starts.
 */
using UnityEngine;

namespace DraraDor
{
public class TestValues : MonoBehaviour
{
	public GameObject levelCompletedPrefab;
	public Texture2D backgroundTex2D;
	public int stars = 2;
	public int score = 387;
	public bool hasNewRecord = false;
	public float secondsCountPoints = 3;
	
	Rect windowRect = new Rect(0, 0, 170, 100);	
	
	GameObject levelCompletedGameObj = null;
	
	void Start()
	{				
		levelCompletedGameObj = null;		
	}
	
	/// <summary>
	/// Clamps the inputs first: stars 5 becomes 3, and a secondsCountPoints of 0 becomes 0.1. When
	/// LevelCompleted.needToCheckNewRecord is true, Init recomputes hasNewRecord and replaces the
	/// value copied here.
	/// </summary>
	void Create(bool success)
	{
		if (null != levelCompletedGameObj)
		{
			Delete();
		}			
		
		stars = Mathf.Clamp(stars , 0, 3);
		score = Mathf.Clamp(score , 0, int.MaxValue);
		secondsCountPoints = Mathf.Clamp(secondsCountPoints, 0.1f, 25);
		
		LevelCompleted.backgroundTexture = backgroundTex2D;
		LevelCompleted.stars = stars;
		LevelCompleted.score = score;
		LevelCompleted.secondsCountPoints = secondsCountPoints;
		LevelCompleted.hasNewRecord = hasNewRecord;		
		LevelCompleted.success = success;		
			
		levelCompletedGameObj = Instantiate(levelCompletedPrefab) as GameObject;			
	}
		
	void Delete()
	{
		if (null == levelCompletedGameObj)
		{
			return;
		}
			
		// Destroys the old screen at once, so the new instance's Awake sees
		// LevelCompleted.instance as null and does not destroy itself.
		DestroyImmediate(levelCompletedGameObj);
		levelCompletedGameObj = null;
	}
	
	void OnGUI()
	{
		// Keeps the returned rect so the window stays where it was dragged.
		windowRect = GUILayout.Window (0, windowRect, DebugWindow, "Level Completed");
	}
	
	void DebugWindow (int windowId)
	{
		GUILayout.BeginHorizontal();
		if( GUILayout.Button("Create Level Success", GUILayout.Width(155),GUILayout.Height(55)))
		{				
			Create(true);
		}
		if( GUILayout.Button("Create Level Fail", GUILayout.Width(155),GUILayout.Height(55)) )
		{						
			Create(false);
		}
		GUILayout.EndHorizontal();
		
		GUI.DragWindow();
	}
}
}
