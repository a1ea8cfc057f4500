/*
 * While the ball is in ACTION mode, plays a random clip from AudioClips once nothing is playing,
 * then waits 4 to 8 seconds. Outside ACTION mode it only pushes the next check up to 8 seconds
 * out. AIM mode stops playback every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundsFor2Character : MonoBehaviour {
	
	public List<AudioClip> AudioClips = new List<AudioClip>();
	AudioSource AC;
	// Use this for initialization
	void Start () {
		AC = GetComponent<AudioSource>();
	}
	
	BallScript b;

	float nextRandomTime = 0;

	// Update is called once per frame
	void Update ()
	{
		if( BallScript.instance ){
			if(nextRandomTime < Time.time){
				if(BallScript.instance.m_ballMode == BallScript.BallMode.ACTION){
					if(AC.isPlaying == false){
						AC.clip = AudioClips[Random.Range(0, AudioClips.Count)];
						AC.Play();
						nextRandomTime = Time.time + Random.Range(4f,8f);
					}
				}else{
					nextRandomTime = Time.time + Random.Range(0f,8f);
				}
			}
			
			if(BallScript.instance.m_ballMode == BallScript.BallMode.AIM){
				AC.Stop();
			}
		}
	}
}
