/*
 * Static hub that passes state changes and scene advances on to any subscribed listeners; with no
 * handler attached, each raise does nothing.
 */
using UnityEngine;

public static class GameManager
{
	public delegate void EnterState(string stateID);
	public delegate void OnNextScene();

	public static event EnterState onEnterState;
	public static event OnNextScene onNextScene;

	public static void enterState(string stateID) 
	{ 
		if (onEnterState != null)
		{
			onEnterState(stateID);
		}
	}

	public static void nextScene()
	{
		if (onNextScene != null)
		{
			onNextScene();
		}
	}
}
