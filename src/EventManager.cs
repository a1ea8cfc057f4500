/*
 * Reacts to game state changes. When the score state is entered after a win, it advances the level
 * or group unlocks and records a star rating for the level. The handler is attached only while the
 * component is enabled, and Start publishes the static instance.
 */
using UnityEngine;
using DraraDor;
using QualatraLevelManager;

public class EventManager : MonoBehaviour {
    public GameObject StartUpCamer;

    public static EventManager instance;

	// Use this for initialization
    void Start()
    {

        instance = this;
    }

    // Removing the handler in OnDisable stops a destroyed scene's EventManager from handling states.
    void OnEnable() { GameManager.onEnterState += UpdateStage; }
    void OnDisable() { GameManager.onEnterState -= UpdateStage; }

    private void UpdateStage(string stateID)
    {

        if (stateID == "SHOWSCORE")
        {
            if (BallScript.instance.m_won)
            {
                print("Win");

                int currentLevel = LevelManager.GetCurrentLevelInCurrentGroup();
                int currentGroup = LevelManager.GetCurrentGroup();
                
                int levelsCount = LevelManager.GetLevelsCountInGroup(currentGroup);
                int lastUnlocked = LevelManager.GetLastUnlockedLevelInGroup(currentGroup);
                // Progress moves only when this level is at or beyond the last unlocked one, so
                // replaying an older level unlocks nothing.
                if (currentLevel >= lastUnlocked)
                {
                    // Winning the group's last level opens the next group instead of a level past
                    // its end.
                    if (currentLevel != levelsCount)
                    {
                        LevelManager.UnlockNextLevelInGroup(currentGroup, currentLevel + 1);
                    }
                    else
                    {
                        // Only groups up to 4 are unlocked this way, so winning the last level of
                        // group 4 or higher unlocks nothing further.
                        if (currentGroup < 4)
                        {
                            LevelManager.UnlockGroup(currentGroup + 1);
                        }
                    }
                }
                SetupStar();
            }
           
            
           
        }
    }
    
    /// <summary>
    /// Rates the finished level by its strokes against par, stores the rating and returns it. Fewer
    /// strokes than par stores 3. Otherwise, 7 or fewer strokes gives 2 and more gives 1, and these
    /// are stored only when the saved rating is not already higher, so a worse replay never lowers
    /// the stars. Example: with par 4, 3 strokes gives 3, 5 strokes gives 2 and 9 strokes gives 1.
    /// </summary>
    public int SetupStar()
    {
        GameScript gs = GameScript.Instance;
        int currentNumOfStrokes = gs.currentNumberOfStrokes;
        int currentPar = gs.getPar();
        int currentNumOfStars = LevelManager.GetStars(LevelManager.GetCurrentGroup(), LevelManager.GetCurrentLevelInCurrentGroup());
        if (currentNumOfStrokes < currentPar)
        {
            LevelManager.SetStars(LevelManager.GetCurrentGroup(), LevelManager.GetCurrentLevelInCurrentGroup(), 3);

            return 3;
        }
        else if (currentNumOfStrokes <= 7)
        {
            if (currentNumOfStars <= 2)
            {
                LevelManager.SetStars(LevelManager.GetCurrentGroup(), LevelManager.GetCurrentLevelInCurrentGroup(), 2); 
            }
          
            return 2;
            
        }
        else if (currentNumOfStrokes > 7)
        {
            if (currentNumOfStars <= 1)
            {
                LevelManager.SetStars(LevelManager.GetCurrentGroup(), LevelManager.GetCurrentLevelInCurrentGroup(), 1);
                
            }
          
            return 1;
        }
        return 0;
    }
   
}
