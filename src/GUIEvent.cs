/*
 * Carries out a UI button's action according to its configured event type. OnClick starts, pauses
 * or resumes play through the state manager, loads scenes for replay and the main menu, or moves
 * to the next level. OnPress sets the ball's steering and fire inputs while the button is held and
 * clears them on release.
 */
using UnityEngine;
using System.Collections;
using QualatraLevelManager;

public class GUIEvent : MonoBehaviour  {

    private GameScript m_gameScript;

    public enumEventType eventType;

    public enum	enumEventType {none , Play ,RePlay ,pause ,Resume ,Take8 , MainMenue,Next,TrunLeft,TrunRight,Fire}


    // Use this for initialization
	void Start () {
	        GameObject GSO = GameObject.FindWithTag("Game");
        if (GSO)
        {
            // The game script is looked up by tag only once, here, and the Resume case calls it.
            m_gameScript = GSO.GetComponent<GameScript>();
        }
	}
    void OnClick()
    {

        
        switch (eventType){
                case enumEventType.Play: 
                                EventDelegate.StartGame();
                                 // The start event fires before the play state is entered, so its
                                 // handlers run first.
                                 GameManager.enterState(GameScript.State.PLAY.ToString());

                                 BallScript.instance.PlayRotaion();
                                 
                    break;
            case enumEventType.RePlay:

                Application.LoadLevel(3);
                
                break;
            case enumEventType.pause:

                GameManager.enterState(GameScript.State.PAUSE.ToString());
                GameConfig.setPaused( true);
                
                break;

            case enumEventType.Resume:

                GameManager.enterState(GameScript.State.PLAY.ToString());
                m_gameScript.resume();
                
                break;

                case enumEventType.MainMenue:
                
                     Time.timeScale = 1;
                     Application.LoadLevel(2);
                     
                    break;

            case enumEventType.Next:

                int level = LevelEdtior.Instance.CurrentLevel;
                int category = LevelEdtior.Instance.CurrentCategory;


                // The level counters advance only below 18, so at level 18 they stay put while the
                // camera offset is still reset. Example: level 5 becomes 6 in both the level
                // manager and the editor.
                if (level < 18)
                {
                    LevelManager.SetCurrentLevelInCurrentGroup(LevelManager.GetCurrentLevelInCurrentGroup()+1);
                    LevelEdtior.Instance.SetCurrentLevel(category, level+1);
                }

                InitCamera cameraScript = FindObjectOfType(typeof(InitCamera)) as InitCamera;
                if (cameraScript)
                {
                    // Applies the same camera offset reset as the GUI manager's next handler;
                    // nothing happens when no camera script is in the scene.
                    cameraScript.cameraOffset = Vector3.one;
                }

                break;
        }
        


    }


    /// <summary>
    /// A held left button steers +0.5 and a held right button −0.5. Releasing either one sets
    /// steering to 0, so releasing one while holding the other also stops the turn.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            switch (eventType)
            {
                case enumEventType.TrunLeft:
                    BallScript.instance.LeftOrRight = 0.5f;
                    break;
                case enumEventType.TrunRight:
                    BallScript.instance.LeftOrRight = -0.5f;
                    break;
                
                case enumEventType.Fire:
                    BallScript.instance.isFireButtonPressed = true;
                    break;
            }
        
        }
        else
        {
            switch (eventType)
            {
                case enumEventType.TrunLeft:
                    BallScript.instance.LeftOrRight = 0f;
                    break;
                case enumEventType.TrunRight:
                    BallScript.instance.LeftOrRight = 0f;
                    break;
                case enumEventType.Fire:
                    BallScript.instance.isFireButtonPressed = false;
                    break;
            
            }
        
        
        }
    }

    /// <summary>
    /// After the wait, removes the spawned level-completed object if one exists, then loads scene 1
    /// asynchronously.
    /// </summary>
    IEnumerator DestroyMyLevelCompleted(float waitingSeconds)
    {
        yield return new WaitForSeconds(waitingSeconds);
        if (GameObject.Find("LEVEL_COMPLETED(Clone)"))
        {
            Destroy(GameObject.Find("LEVEL_COMPLETED(Clone)"));
        }
        Application.LoadLevelAsync(1);
    }
}
