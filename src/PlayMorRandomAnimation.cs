/*
 * Holds two inspector-set values, an interval and a speed, and has no behavior of its own.
 */
using UnityEngine;

public class PlayMorRandomAnimation : MonoBehaviour {
	
	public float interval = 5;
	public float Speed = 200;
}
