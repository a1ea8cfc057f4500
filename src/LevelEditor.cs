/*
 * Builds the current level when the scene starts, from serialized inspector data. Start picks the
 * ClsLevelEditor entry that matches LevelManager's current group and level, and LoadData loads
 * each listed prefab from Resources and places it under a new parent object. The prefab named
 * "Ball" is held back and instantiated after the rest. QualatraChangeLevel reloads build index 3
 * when NavigationButtons sends it.
 */
using UnityEngine;
using QualatraLevelManager;
using System.Collections.Generic;

public class LevelEditor : MonoBehaviour {
	
	private GameObject CreatedLevel;
	private GameObject Level;
	public bool debugInfo;
	public List<ClsLevelEditor> LevelData = new List<ClsLevelEditor>();
	public GameObject StartUpCamera;
	
	void Start () {
		
		int LevelNO = LevelManager.GetCurrentLevelInCurrentGroup();
		int GroupID = LevelManager.GetCurrentGroup();
		if(debugInfo){
			Debug.Log("Actual Group: " + GroupID + " - Actual Level: " + LevelNO);
		}
		// The first match wins; with no match nothing is built and StartUpCamera stays as it is.
		ClsLevelEditor ClsLevel = LevelData.Find(delegate(ClsLevelEditor m) {return m.LevelNo == LevelNO && m.GroupID == GroupID; });
		
		if(ClsLevel != null){
			LoadData(ClsLevel);
		}
	}
	
	void LoadData(ClsLevelEditor ClsLevel)
	{
		Level = new GameObject();
		Level.name = "Level :" + ClsLevel.GroupID.ToString() + "-" + ClsLevel.LevelNo.ToString();
		GameObject Ball = null;
		Vector3 Ballposition = Vector3.zero; Vector3 Ballscale = Vector3.zero; Quaternion BallrotationVector = Quaternion.identity;
		
		foreach(SubLevelEditor item in ClsLevel.Details)
		{
			string Path = string.Empty;
			string prefabPath = string.Empty;
			if(item.PreFabPath != null)
			{
				prefabPath = item.PreFabPath;
			}
			// "Assets/Resources/Props/Box.prefab" becomes "Props/Box". The path must contain
			// "Resources"; otherwise IndexOf returns -1 and Substring throws.
			Path = prefabPath.Substring(prefabPath.IndexOf("Resources"));
			Path = Path.Replace("Resources/", string.Empty);
			Path = Path.Replace(".prefab", string.Empty);
			
			GameObject prefab = Resources.Load(Path, typeof(GameObject)) as GameObject;
			
			// Matched by the loaded prefab's name; if several Ball entries exist, only the last
			// one's prefab and transform are kept.
			if(prefab.name == "Ball")
			{
				Ball = prefab;
			    Ballposition = item.psotion;
			    BallrotationVector = item.Roation;
			    Ballscale = item.Scale;
			}
			else
			{
				
			// Placed in world space, then parented, then given the stored scale as its local
			// scale.
			CreatedLevel = Instantiate(prefab, item.psotion , item.Roation) as GameObject;
			CreatedLevel.transform.parent = Level.transform;
			CreatedLevel.transform.localScale = item.Scale;
			}
		}
		
		
		if(Ball)
		{
			CreatedLevel = Instantiate(Ball, Ballposition , BallrotationVector) as GameObject;
			CreatedLevel.transform.parent = Level.transform;
			CreatedLevel.transform.localScale = Ballscale;
			//artırmak için
			CreatedLevel.transform.localScale = new Vector3(1.3f , 1.3f,1.3f);
			
		}
		
		if(StartUpCamera != null)
		{
			StartUpCamera.SetActive(true);
		}
		
	}

	public void QualatraChangeLevel()
	{
		
		Application.LoadLevel(3);
		
	}

	
}

public class LevelEditorCommon
{
		
}

[System.Serializable]
public class ClsLevelEditor{
	
	public int GroupID = -1;
	
	public int LevelNo = -1;
	
	
	public List<SubLevelEditor> Details = new List<SubLevelEditor>();
}

[System.Serializable]
public class SubLevelEditor{
	
	public Vector3 psotion;
	public Vector3 Scale;
	public Quaternion Roation;
	public string PreFabName = string.Empty;
	public string PreFabPath = string.Empty;
}
