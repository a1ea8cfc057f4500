/*
 * Exposes a list of inspector-assigned objects through a static instance set in Start; WinScript
 * looks up its LEVEL_COMPLETED prefab here by name.
 */
using UnityEngine;
using System.Collections.Generic;
using QualatraLevelManager;
using MiniJSON;

public class ReferenceScript : MonoBehaviour{

	public static ReferenceScript instance;
	public List<GameObject> ReferenceObjects = new List<GameObject>();
	

	// Use this for initialization
	void Start () {	
		instance = this;
	}
}
