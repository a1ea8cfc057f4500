/*
 * Sets this tile's floor or wall material from MatrialChanger's list, using the first entry whose
 * group matches and whose LeveFrom to LevelTo range contains the level. Start reads the group and
 * level from LevelManager, while ApplyMatiral uses LevelEdtior's stored category and level. When
 * no entry matches, the material is left unchanged.
 */
using UnityEngine;
using QualatraLevelManager;

public class TilesScript : MonoBehaviour {

	
	public bool isfloor ;
	MatrialChanger Mc;
	void Start () {
		Mc = MatrialChanger.Instance;
		
		int GroupID = QualatraLevelManager.LevelManager.GetCurrentGroup();
		
		int LevelNo = QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup();
		
		// The range is inclusive, so an entry with LeveFrom 1 and LevelTo 5 covers levels 1
		// through 5.
		ChangeMatrial CH = Mc.Matriles.Find( m => m.GroupID == GroupID && m.LeveFrom <= LevelNo && m.LevelTo >= LevelNo);
		
		if(CH != null){
			if(isfloor){
				GetComponent<Renderer>().material = CH.floor;
			}
			else{
				GetComponent<Renderer>().material = CH.Wall;
			}
		}
	}
	
	
	public void ApplyMatiral()
	{
		int GroupID = LevelEdtior.Instance.CurrentCategory;
		int LevelNo = LevelEdtior.Instance.CurrentLevel;
		
		if(Mc == null){
			Mc = MatrialChanger.Instance;
		}
		
		ChangeMatrial CH = Mc.Matriles.Find( m => m.GroupID == GroupID && m.LeveFrom <= LevelNo && m.LevelTo >= LevelNo);
		
		if(CH != null){
			if(isfloor){
				GetComponent<Renderer>().material = CH.floor;
			}
			else{
				GetComponent<Renderer>().material = CH.Wall;
			}
		}
		print("script was enabled");
	}
}
