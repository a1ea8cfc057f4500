/*
 * Draws a debug button that unlocks groups 0 to 4 and runs the level unlock for indices 0 to 20 in
 * each group.
 */
using UnityEngine;
using QualatraLevelManager;

public class GUITest : MonoBehaviour {

	void OnGUI(){
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Unlock All")){
			for (int i = 0; i < 5; i++) {
				LevelManager.UnlockGroup(i);
				for (int j = 0; j < 21; j++) {
					LevelManager.UnlockNextLevelInGroup(i,j);
				}
			}
		}
		GUILayout.EndHorizontal();
	}
}
