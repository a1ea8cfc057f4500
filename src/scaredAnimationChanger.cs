/*
 * Cross-fades the attached Animation each frame to one of three idle clips or to Win, as chosen by
 * PlayAnimationIndex. Every interval seconds a new idle is picked at random. When the SHOWSCORE
 * state arrives through GameManager.onEnterState and the ball has won, the index becomes 4, which
 * stops the random picks and keeps Win playing.
 */
using UnityEngine;

public class scaredAnimationChanger : MonoBehaviour {
	
	public float interval = 2;
	public int PlayAnimationIndex = 1;
	public static scaredAnimationChanger instance;	
	private float nextAnimationChangeTime;
	private int previousAnimation = 1;
	
	// Use this for initialization
	void Start () {
		instance = this;
		// Subscribing here and unsubscribing in OnDestroy keeps the static event from holding onto
		// a destroyed object.
		GameManager.onEnterState+=UpdateStage;
		nextAnimationChangeTime = interval+Time.time;
	}
	void OnDestroy () { GameManager.onEnterState-=UpdateStage; }
	void Update () {
		
		switch(PlayAnimationIndex)
		{
		case 1:
			GetComponent<Animation>().CrossFade("Idle - Scared",0.2f);
			break;
		case 2:
			GetComponent<Animation>().CrossFade("Idle - variation",0.2f);
			break;
		case 3:
			GetComponent<Animation>().CrossFade("Idle - variation 2",0.2f);
			break;
		case 4:
			GetComponent<Animation>().CrossFade("Win",0.2f);
			break;
		}
		
		if(PlayAnimationIndex != 4){
			if (nextAnimationChangeTime<Time.time && PlayAnimationIndex != 4){
				nextAnimationChangeTime = Time.time + interval;
				// The upper bound is exclusive, so the three idles 1 to 3 are picked here, never 4.
				PlayAnimationIndex = UnityEngine.Random.Range(1,4);
			}
		}
		previousAnimation = PlayAnimationIndex;
	}	private void UpdateStage(string stateID){
		if(stateID == "SHOWSCORE" ){
			if(BallScript.instance.m_won == true){
				nextAnimationChangeTime = Time.time + interval;
				PlayAnimationIndex = 4;
			}
		}
	}
}
