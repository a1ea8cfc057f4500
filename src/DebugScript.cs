using UnityEngine;

/// <summary>
/// Empty Start; the component currently does nothing.
/// </summary>
public class DebugScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
