/*
 * Holds one inspector-assigned AudioClip, and its Start does nothing.
 */
using UnityEngine;

public class SoundBugFix : MonoBehaviour 
{
	public AudioClip  	Clip;

	void Start () 
	{
	}
}
