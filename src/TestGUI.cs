/*
 * Debug buttons that jump to level 1 or 2 of group 1 or 2. Each button sets the current level
 * through LevelManager, writes the group number under LevelManager.CURRENT_GROUP_LEVEL_TAG in
 * PreviewLabs.PlayerPrefs, and then loads build index 1.
 */
using UnityEngine;
using QualatraLevelManager;
using PreviewLabs;

public class TestGUI : MonoBehaviour {

void OnGUI()
{
	
GUILayout.BeginVertical();

GUILayout.Label("Group 1");
	
	if(GUILayout.Button("Level 1"))
	{
		QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(1);
		PreviewLabs.PlayerPrefs.SetInt(LevelManager.CURRENT_GROUP_LEVEL_TAG, 1);
		Application.LoadLevel(1);
		
	}
	if(GUILayout.Button("Level 2"))
	{
		QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(2);
		PreviewLabs.PlayerPrefs.SetInt(LevelManager.CURRENT_GROUP_LEVEL_TAG, 1);
		Application.LoadLevel(1);
		
	}


GUILayout.EndVertical();

GUILayout.BeginVertical();

GUILayout.Label("Group 2");
	
	if(GUILayout.Button("Level 1"))
	{
		QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(1);
		PreviewLabs.PlayerPrefs.SetInt(LevelManager.CURRENT_GROUP_LEVEL_TAG, 2);
		Application.LoadLevel(1);
	}

		if(GUILayout.Button("Level 2"))
	{
		QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(2);
		PreviewLabs.PlayerPrefs.SetInt(LevelManager.CURRENT_GROUP_LEVEL_TAG, 2);
		Application.LoadLevel(1);
		
	}


GUILayout.EndVertical();


}
}
