/*
 * Spawns one copy of musicGO at the origin and keeps it across scene loads. The static K_MUSIC
 * reference stops later instances from spawning another.
 */
using UnityEngine;

public class Music : MonoBehaviour {

	public GameObject musicGO;

	public void Awake()
	{
		createMusic();
	}
	
	static GameObject K_MUSIC = null;
		
	void createMusic(){
		if(musicGO != null){
			if(K_MUSIC == null){
				GameObject MUSIC = (GameObject)Instantiate(musicGO, Vector3.zero, Quaternion.identity);
				if(K_MUSIC == null && MUSIC != null){
					DontDestroyOnLoad(MUSIC);
					K_MUSIC = MUSIC;
				}
			}
		}
	}
}
