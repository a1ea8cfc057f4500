/*
 * Holds inspector settings for clips, volume and mute, plus a static instance field, and defines
 * no methods.
 */
using UnityEngine;
using QualatraLevelManager;
using DraraDor;

public class SoundManager : MonoBehaviour {
	
	public AudioClip Clip1;
	public AudioClip Clip2;
	public float volume = 0;
	
	public bool isMute = false;
	public AudioClip winAudioClip;

	public static SoundManager instance;
	
}
