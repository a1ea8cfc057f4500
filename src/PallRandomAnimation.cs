/*
 * Once StartAnimation is called, alternates a character between its idle clip at index 0 and a
 * randomly chosen other clip. Each clip lasts a random time between minInterval and interval. Each
 * non-idle clip also plays a random sound when the MusicActive preference is 1 or unset.
 * StopAnimation and PlayIdelAnimation both halt the cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PallRandomAnimation : MonoBehaviour {


    public List<string> AnimationNames = new List<string>();

    public List<AudioClip> AnimationSound = new List<AudioClip>();

    float nextStopTime;


    bool isStartAnimation;

    bool isIdleAnimation;

    public float minInterval = 0.5f;
    public float interval = 1;
    void Start () {
	
	}

    void Update()
    {
        if ( isStartAnimation == false)
        {
            return ;
        }

        
        if(nextStopTime < Time.time){
            if (isIdleAnimation == false)
            {
                GetComponent<Animation>().CrossFade(AnimationNames[0]);
                isIdleAnimation = true;
            }else{
            // Integer Random.Range excludes its upper bound, so the index runs from 1 to Count−1
            // and the idle clip is never picked here. Example: with 4 names, it picks 1, 2 or 3.
            GetComponent<Animation>().CrossFade(AnimationNames[Random.Range (1,AnimationNames.Count)]);
                  isIdleAnimation = false;
                  AudioSource audio = GetComponent<AudioSource>();
                      if (PlayerPrefs.GetInt("MusicActive", 1) == 1)    
            {
                        audio.PlayOneShot (AnimationSound[Random.Range(0, AnimationSound.Count)]);
            }
            }
            nextStopTime = Time.time + Random.Range(minInterval, interval);
        }
    
    
    }

    public void StartAnimation()
    {
        isIdleAnimation = true;
        isStartAnimation =true;
        GetComponent<Animation>().CrossFade(AnimationNames[0]);
        nextStopTime = Time.time + Random.Range(minInterval, interval);
    }

    public void PlayIdelAnimation()
    {
        GetComponent<Animation>().CrossFade(AnimationNames[0]);
        isStartAnimation = false;
    }

    public void StopAnimation()
    {
        isStartAnimation = false;
        AudioSource audio = GetComponent<AudioSource>();
        audio.Stop();
        
    }
}
