using UnityEngine;

/// <summary>
/// The round on the object tagged "Game": its states, the strokes and the par of this scene.
/// </summary>
public class GameScript : MonoBehaviour {

	public enum State { INIT, PLAY, PAUSE, ROLL, WATER_HAZARD, SUBMTSCORE, SHOWSCORE }

	public static GameScript Instance;

	public int maxNomStrokes = 8;
	public int currentNumberOfStrokes;
	public int par = 3;

	void Awake () {
		Instance = this;
	}

	void Start () {
		GameConfig.setPaused(false);
		GameManager.enterState(State.INIT.ToString());

		PallRandomAnimation[] palls = FindObjectsOfType(typeof(PallRandomAnimation)) as PallRandomAnimation[];
		foreach(PallRandomAnimation pall in palls)
		{
			pall.StartAnimation();
		}
	}

	public int getPar () {
		return par;
	}

	public int getNomStrokes () {
		return currentNumberOfStrokes;
	}

	public void resume () {
		GameConfig.setPaused(false);
	}
}
