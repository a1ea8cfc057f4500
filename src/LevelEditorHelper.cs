/*
 * Holds a new-level flag and a group and level number as inspector fields; it has no behaviour of
 * its own.
 */
using UnityEngine;

public class LevelEditorHelper : MonoBehaviour {

	public bool isNew;
	public int GroupID;
	public int LevelNumber;
	
}
