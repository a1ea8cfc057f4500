/*
 * enterState passes a state ID to all onEnterState subscribers and does nothing when there are
 * none.
 */
using UnityEngine;
using MiniJSON;


public class BallManager:MonoBehaviour{
	
	public delegate void EnterState(string stateID);
	public static event EnterState onEnterState;
	public static void enterState(string stateID){
		if(onEnterState!=null){
			onEnterState(stateID);
		}
	}
}
