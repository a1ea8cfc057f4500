/*
 * Sets the attached AudioSource's volume to the saved AudioVolume preference, defaulting to 1,
 * times volScalar, at start and again every frame.
 */
using UnityEngine;

public class AudioVolume : MonoBehaviour {
	
	public float volScalar = 1.0f;
	
	void Start () {
		if(GetComponent<AudioSource>()){
			GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("AudioVolume",1.0f) * volScalar;
		}
	}

	void Update () {
		if(GetComponent<AudioSource>()){
			GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("AudioVolume",1.0f) * volScalar;
		}
	}
}
