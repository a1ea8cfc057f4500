/*
 * Holds an Inspector list of material-change entries and publishes itself as the static instance
 * in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using QualatraLevelManager;

public class MatrialChanger : MonoBehaviour {

    public static MatrialChanger Instance;

    

    public List<ChangeMatrial> Matriles = new  List<ChangeMatrial>();
	void Start () {
        Instance = this;
        
	}

   
}
