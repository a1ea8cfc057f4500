/*
 * Holds serialized level layouts, each a list of prefabs with local transforms keyed by category
 * and level, and builds the chosen one at runtime under a fresh root object. A single instance is
 * published through Instance. SetCurrentLevel stores a category and level and loads scene index 3.
 * LoadLevels(GameObject) builds whatever choice is stored and activates the given camera once the
 * build is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StageDetails{
	public GameObject PreFab;
	public Vector3 positon;
	public Quaternion rotation;
	public Vector3 Scaling;
}

[System.Serializable]
public class StageAttribute{
	public int LevelID;
	public int CategoryID;
	public List<StageDetails> Stages = new List<StageDetails>();
}

[System.Serializable]
public class LevelEdtior : MonoBehaviour {
	
	public static LevelEdtior Instance;
	
	
	public int NumberOfCategory = 4;
	public List<StageAttribute> StageAttribute = new List<StageAttribute>();
	[HideInInspector]
	public int CurrentCategory = 1;
	[HideInInspector]
	public int CurrentLevel = 1;
	
	GameObject SelectedObject;
	
	[HideInInspector]
	public GameObject StartUpCamera;
	
	void Awake()
	{
		Instance = this;
		// Kept across scene loads so the category and level stored before a scene change are still
		// readable after it.
		DontDestroyOnLoad(gameObject);
	}
	
	
	public int GetNumberOfLevels(int CategoryID)
	{
		// Counts the entries with that category; level IDs are not checked for gaps or repeats.
		return StageAttribute.FindAll(m=> m.CategoryID == CategoryID).Count;
	}
	

	public void LoadLevels(int CategoryID, int LevelID)
	{
		// Only one built stage exists at a time, because the previous root and all its children
		// are destroyed before the next build.
		if(SelectedObject){
			Destroy(SelectedObject);
		}
		
		// Find returns the first entry matching both IDs, or null when none does.
		StageAttribute SA = StageAttribute.Find(m=> m.LevelID == LevelID && m.CategoryID == CategoryID);
		StartCoroutine(CreateStage(SA));
	}
	
	public void LoadLevels(GameObject g)
	{
		StartUpCamera = g;
		LoadLevels(CurrentCategory,CurrentLevel);
	}
	
	IEnumerator CreateStage(StageAttribute SA)
	{
		// Empty root that parents every spawned piece, so destroying it clears the whole stage.
		SelectedObject = new GameObject();
		
		foreach (StageDetails SD in SA.Stages){
			// Pieces are matched by prefab name, and anything named Ball is held back and placed
			// after the yield below.
			if(SD.PreFab.name != "Ball"){
				GameObject g = Instantiate(SD.PreFab) as GameObject;
				g.name = SD.PreFab.name;
				g.transform.parent = SelectedObject.transform;
				g.transform.localPosition = SD.positon;
				g.transform.localRotation = SD.rotation;
				g.transform.localScale = SD.Scaling;
			}
		}
		// Yields so that the ball spawns on a later frame than the other pieces.
		yield return new WaitForSeconds(0);
		
		// Only the first Ball entry is used, and its stored scale is replaced by a fixed 1.3.
		StageDetails SDBall = SA.Stages.Find(m=> m.PreFab.name == "Ball");
		if(SDBall!= null){
			GameObject g = Instantiate(SDBall.PreFab) as GameObject;
			g.name = SDBall.PreFab.name;
			g.transform.parent = SelectedObject.transform;
			g.transform.localPosition = SDBall.positon;
			g.transform.localRotation = SDBall.rotation;
			g.transform.localScale= new Vector3(1.3f, 1.3f, 1.3f);
		}
		
		// The camera is switched on only after the whole stage, ball included, has been built.
		if (StartUpCamera != null){
			StartUpCamera.SetActive (true);
		}
	}
	
	
	
	public void SetCurrentLevel(int GroupID, int levelID)
	{
		CurrentCategory = GroupID;
		CurrentLevel = levelID;
		Application.LoadLevel(3);
	}
}
