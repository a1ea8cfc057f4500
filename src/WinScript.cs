/*
 * Plays the WIN animation and sound, then after two seconds computes the level score, records
 * whether it is a new best, fills LevelCompleted's static fields and spawns the level-completed
 * prefab before destroying itself. The score is stars times 10000 plus a time term, with 10000
 * more for a one-stroke finish, and it is saved under a per group-and-level key.
 */
using UnityEngine;
using QualatraLevelManager;
using DraraDor;

public class WinScript : MonoBehaviour {
	public AudioClip WinSound;
	
	void Start ()
	{
		GetComponent<Animation>().Play("WIN");
		nextTime = Time.time + 2;
		// The sound plays through an AudioSource found in the scene, and only when the MusicActive
		// preference is 1, which is also its default.
		AudioSource AS = FindObjectOfType(typeof(AudioSource)) as AudioSource;
		if (PlayerPrefs.GetInt ("MusicActive", 1) == 1) {
			AS.PlayOneShot (WinSound);
		}
		
	}
	
	/// <summary>
	/// This value is overwritten in Start, so the two-second delay is what applies.
	/// </summary>
	float nextTime = 0.01f;
	void Update ()
	{
		if( nextTime < Time.time ){
			if( LevelCompleted.instance != null){
				Destroy( LevelCompleted.instance.gameObject );
			}
			GameScript GMS = null;
			GameObject GM = GameObject.FindWithTag("Game");
			
			if(GM){
				GMS = GM.GetComponent<GameScript>();
			}
		
			int strokes = GMS.getNomStrokes();
			
			float startTime = BallScript.StartTime;
			
			// Example: 3 stars and 20 seconds since StartTime give 30000 + 2000 = 32000.
			int score = QualatraLevelManager.LevelManager.GetStars(QualatraLevelManager.LevelManager.GetCurrentGroup(),QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup()) * 10000 + GetTimeScore(startTime);
			
			if(strokes == 1){
				score = score + 10000;
			}
			

			// The key is the group and level joined by a dash, such as "2-5"; a missing key reads
			// as 0, so any positive first score counts as a record.
			int oldScore = PlayerPrefs.GetInt(LevelManager.GetCurrentGroup().ToString() + "-" + LevelManager.GetCurrentLevelInCurrentGroup(),0);

			if( score > oldScore){
				LevelCompleted.hasNewRecord = true;
			}else{
				LevelCompleted.hasNewRecord = false;
			}
			
			LevelCompleted.secondsCountPoints = 3.0f;
			
			LevelCompleted.stars = LevelManager.GetStars(LevelManager.GetCurrentGroup(), LevelManager.GetCurrentLevelInCurrentGroup());
			
			LevelCompleted.score = score;
			LevelCompleted.success = true;
			// The prefab is found by object name in ReferenceScript's list.
			Instantiate(ReferenceScript.instance.ReferenceObjects.Find(m=> m.name == "LEVEL_COMPLETED"));
			// The score is saved only when it beats the old record, so a lower one keeps the record.
			if( score > oldScore){
				PlayerPrefs.SetInt(LevelManager.GetCurrentGroup().ToString() + "-" + LevelManager.GetCurrentLevelInCurrentGroup(),score);
			}
			
			// Destroying itself ends Update, so this results block runs once.
			Destroy(this.gameObject);
			}
	}

	/// <summary>
	/// Turns the seconds since startTime into 100 points per second, or 0 past 100 seconds; for
	/// example, 12.5 s gives 1250 and 100.5 s gives 0.
	/// </summary>
	private int GetTimeScore(float startTime)
	{
		float elapsed = Time.time - startTime;
		
		if (elapsed > 100.0f) {
			return 0;
		}
		
		return System.Convert.ToInt32(100.0f * elapsed);
	}
	
}
