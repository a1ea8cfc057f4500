using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class flagRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
