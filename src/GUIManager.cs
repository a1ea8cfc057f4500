/*
 * Shows and hides the HUD and menu buttons to match the game state. The state handler subscribed
 * in Start first hides the buttons and then maps the incoming state ID to a render state. Every
 * frame, Update activates the widgets for that render state and, during play, refreshes the
 * stroke, par and level labels. On a loss in the score state, it spawns the level-completed prefab
 * once, marked as a failure. The game script is found by tag in Start, and again in Update for as
 * long as it is missing.
 */
using UnityEngine;
using DraraDor;
using QualatraLevelManager;

public class GUIManager : MonoBehaviour
{

    public GameObject PlayButton;
    public GameObject PlayButton2;
    public GameObject Strock;
    public GameObject Pair;
    public GameObject Level;
    public GameObject Cover;
    public GameObject pause;
    public GameObject Resume;
    public GameObject TakeBig8;
    public GameObject BacktoMain;
    public GameObject Replay;
    public GameObject Next;
    public GameObject MOveLeft;
    public GameObject MoveRight;
    public GameObject Control;

    private GameScript m_gameScript;

    enum enumRenderState { initial, play, pause, gameOver ,Next }
    ;
    private enumRenderState RenderState, PreviousRenderState;

    bool m_on;
    // Use this for initialization
    void Start()
    {
        // Paired with the removal in OnDestroy so that a destroyed manager stops receiving state
        // changes.
        GameManager.onEnterState += onEnterState;

        GameObject GSO = GameObject.FindWithTag("Game");
        if (GSO)
        {
            m_gameScript = GSO.GetComponent<GameScript>();
        }


        RenderState = enumRenderState.initial;
    }

    void OnDestroy() { GameManager.onEnterState -= onEnterState; }


    /// <summary>
    /// Loads scene 2, the same scene the main-menu button loads.
    /// </summary>
    void CheckLevelCompletedMenuButton()
    {
        Application.LoadLevel(2);

    }

    /// <summary>
    /// Reloads scene 3, as the replay button does.
    /// </summary>
    void CheckLevelCompletedRestartButton()
    {
        Application.LoadLevel(3);
    }

   



    void CheckLevelCompletedNextButton()
    {
        InitCamera cameraScript = FindObjectOfType(typeof(InitCamera)) as InitCamera;
        if (cameraScript)
        {
            cameraScript.cameraOffset = Vector3.one;
        }
    }

    /// <summary>
    /// Set the first time the failure screen is spawned and never cleared here, so that screen
    /// appears only once per manager.
    /// </summary>
    bool isLevelFailedStarted = false;
    // Update is called once per frame
    void Update()
    {
        // While no game script is found, the render state is forced back to initial each frame, so
        // only the play-button branch runs.
        if (m_gameScript == null)
        {
            GameObject GSO = GameObject.FindWithTag("Game");
            if (GSO)
            {
                m_gameScript = GSO.GetComponent<GameScript>();
            }
            RenderState = enumRenderState.initial;
        }

        switch (RenderState)
        {
            case enumRenderState.initial:
                startGame();
                break;
            case enumRenderState.play:
                RenderPlayGUI();
                break;
            case enumRenderState.pause:
                RenderPauseGUI();
                break;
            case enumRenderState.gameOver:
                RenderGameOverGUI();
                break;
            
        }
        PreviousRenderState = RenderState;
    }

    void startGame()
    {
        if (!PlayButton.activeSelf)
        {
            PlayButton.SetActive(true);
        }
    }

  
    /// <summary>
    /// IDs that match none of the checks leave the previous render state in place, with the buttons
    /// still hidden. The play, water-hazard and roll states all share the play layout.
    /// </summary>
    public void onEnterState(string stateID)
    {
        ResetButtons();

        if (stateID.Equals(GameScript.State.INIT.ToString()))
        {
            RenderState = enumRenderState.initial;
        }
        if (stateID.Equals(GameScript.State.PLAY.ToString()) ||
        stateID.Equals(GameScript.State.WATER_HAZARD.ToString()) ||
        stateID.Equals(GameScript.State.ROLL.ToString()))
        {
            RenderState = enumRenderState.play;
        }
        if (stateID.Equals(GameScript.State.PAUSE.ToString()))
        {
            RenderState = enumRenderState.pause;
        }
        if (stateID.Equals(GameScript.State.SHOWSCORE.ToString()))
        {

            RenderState = enumRenderState.gameOver;
        }


    }


    void RenderPlayGUI()
    {
        if (!Strock.activeSelf)
        {
            Strock.SetActive(true);
        }
        if (!Pair.activeSelf)
        {
            Pair.SetActive(true);
        }
        if (!pause.activeSelf)
        {
            pause.SetActive(true);
        }
        
        
        if (!Cover.activeSelf)
        {
            Cover.SetActive(true);
        }
        if (!Level.activeSelf)
        {
            Level.SetActive(true);
        }
        if (!MOveLeft.activeSelf)
        {
            MOveLeft.SetActive(true);
        }
        if (!MoveRight.activeSelf)
        {
            MoveRight.SetActive(true);
        }
        if (!Control.activeSelf)
        {
            Control.SetActive(true);
        }
        
        // The labels are rewritten every frame, so changes to the stroke count or level appear
        // without any event.
        int curr = m_gameScript.getNomStrokes();
        int par = m_gameScript.getPar();
        Strock.GetComponent<UILabel>().text = "STROKES " + curr.ToString();
        Pair.GetComponent<UILabel>().text = "PAR " + par.ToString();
        Level.GetComponent<UILabel>().text = "Level " + LevelManager.GetCurrentLevelInCurrentGroup().ToString();

                
    }
   
    void RenderPauseGUI()
    {
        
        if (!Resume.activeSelf)
        {
            Resume.SetActive(true);
        }

        if (!BacktoMain.activeSelf)
        {
            BacktoMain.SetActive(true);
        }

        // ResetButtons does not touch the movement and control widgets, so they are hidden here on
        // every paused frame.
        PlayButton2.SetActive(true);
        MOveLeft.SetActive(false);
        MoveRight.SetActive(false);
        Control.SetActive(false);
    }

    /// <summary>
    /// Only a loss is handled here; after a win this method shows nothing.
    /// </summary>
    void RenderGameOverGUI()
    {
        if (!BallScript.instance.m_won)
        {
            if (isLevelFailedStarted)
            {
                return;
            }
            isLevelFailedStarted = true;

            BallScript.instance.gameObject.transform.rotation = Quaternion.identity;

            
            // Sets the level-completed screen's static values to 2 and to failure before spawning
            // the prefab named LEVEL_COMPLETED from the reference list.
            LevelCompleted.secondsCountPoints = 2;
            LevelCompleted.success = false;
            Instantiate(ReferenceScript.instance.ReferenceObjects.Find(m => m.name == "LEVEL_COMPLETED"));
        }
    }



    /// <summary>
    /// Null checks let scenes leave some buttons unassigned; TakeBig8 is not shown again.
    /// </summary>
    void ResetButtons()
    {

	    if( PlayButton ) {
		    PlayButton.SetActive(false );
	    }

	    if( Strock ) {
		    Strock.SetActive(false );
	    }

	    if( Pair ) {
		    Pair.SetActive(false );
	    }

	    if( pause ) {
		    pause.SetActive(false );
	    }

	    if( Resume ) {
		    Resume.SetActive(false );
	    }

	    if( TakeBig8 ) {
		    TakeBig8.SetActive(false );
	    }

	    if( BacktoMain ) {
		    BacktoMain.SetActive( false );
	    }
	    if( Replay ) {
		    Replay.SetActive(false );
	    }
	    if( Next ) {
		    Next.SetActive( false );
	    }

	    if( Cover ) {
		    Cover.SetActive(false );
	    }
	    if( PlayButton2 ) {
		    PlayButton2.SetActive(false );
	    }
	    if( Level ) {
		    Level.SetActive( false );
	    }


    }


    /// <summary>
    /// Returns true when the group's last unlocked level is at least the editor's current level
    /// plus one. Example: with current level 5, a last unlocked level of 6 returns true and 5
    /// returns false.
    /// </summary>
    bool checkNextLevelIsUnLoack()
    {
        int lastunlockedlevel = LevelManager.GetLastUnlockedLevelInGroup((LevelEdtior.Instance.CurrentCategory));
        if (lastunlockedlevel >= LevelEdtior.Instance.CurrentLevel+1)
        {
            return true;
        }

        return false;
    }
    

   

}
