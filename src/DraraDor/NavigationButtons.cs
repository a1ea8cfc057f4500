/*
 * Makes a scaled object act as a button on the level-completed screen. Each frame Update turns a
 * press or release of the first touch, or else the left mouse button, into a world point through
 * LevelCompleted's camera and tests it against the object's axis-aligned box. A press inside sends
 * ButtonActionStart. A release inside runs the Next, Restart or Menu actions chosen by flags,
 * which read the LastLevelPlayed code that LevelCompleted left and adjust LevelManager. A scene
 * load then comes through a video-ad object or QualatraVideoAdFinished, and a delayed coroutine
 * destroys the screen or notifies eventListener.
 */
using UnityEngine;
using System.Collections;
using QualatraLevelManager;


namespace DraraDor
{    
    public class NavigationButtons : MonoBehaviour
    {       
        /// <summary>
        /// The flags are checked one after another, so an object with several set runs each action
        /// on the same release.
        /// </summary>
        public bool isNext = true;
        public bool isReload;
        public bool isMenu;
        public string gameFinishScene = "gameFinishScene";
        public string gameSceneName = "GAME";
         
        /// <summary>
        /// Holds the LastLevelPlayed value read by the last Next or Restart;
        /// QualatraVideoAdFinished compares it against 5.
        /// </summary>
        int checkValue;        
        	
        Vector3 currTouchPos;
	
        void Update()
        {
            GetComponent<Renderer>().enabled = true;
	
            bool isStart = false;


            // Touch is checked before the mouse. A touch that is only moving or stationary returns
            // without falling through to the mouse checks.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase.Equals(TouchPhase.Ended))
                {
                    currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.GetTouch(0).position);
                }
                else if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
                {
                    currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.GetTouch(0).position);
                    isStart = true;
                }
                else
                {
                    return;
                }

            }
            else if (Input.GetMouseButtonUp(0))
            {
                currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.mousePosition);
            }
            else if (Input.GetMouseButtonDown(0))
            {
                currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.mousePosition);
                isStart = true;
            }
            else
            {
                return;
            }

            // Builds the box from the centre and lossyScale, treating the scale as world width and
            // height: at (2,1) with scale (4,2) it spans x 0..4 and y 0..2. Rotation is ignored.
            Rect boxRect = new Rect(transform.position.x - transform.lossyScale.x * 0.5f,

            transform.position.y - transform.lossyScale.y * 0.5f, transform.lossyScale.x, transform.lossyScale.y);

            // Only x and y count; the depth from ScreenToWorldPoint is dropped.
            if (boxRect.Contains(new Vector3(currTouchPos.x, currTouchPos.y, 0)))
            {
                if (isStart)
                {
                    // A press only notifies. The actions run on any release inside the box, even
                    // if the press started outside it.
                    transform.SendMessage("ButtonActionStart", currTouchPos, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    if (isNext)
                    {
                        DisableAds();
                        checkValue = QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed");
                        // Codes 1 and 5 are reset to 0 after being read, while checkValue keeps
                        // the read value for QualatraVideoAdFinished.
                        if (checkValue == 1)
                        {                           
                            QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);                            
                        }
                        else if (checkValue == 5)
                        {                           
                            QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);                            
                        }                       

                        // Does nothing when eventListener is set; that path is notified by the
                        // coroutine instead.
                        LoadLevel();

                        // If a "QualatraVideoAds" object exists, it is sent this gameObject with
                        // the show request. Otherwise the scene load happens at once through
                        // QualatraVideoAdFinished(true).
                        if (GameObject.Find("QualatraVideoAds"))
                        {
                            GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
                        }
                        else
                        {
                            QualatraVideoAdFinished(true);
                        }

                    }

                    if (isReload)
                    {
                        DisableAds();

                        checkValue = QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed");

                        // Code 0 means the win already moved the current level forward, so it
                        // steps back one: winning level 3 made level 4 current, and this sets
                        // level 3 again.
                        if (checkValue == 0)
                        {
                            QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup() - 1);
                            QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed", 0);
                            LoadLevel();
                        }
                        else if (checkValue == 1)
                        {
                            // Code 1 means the win moved to the next group's level 1. The previous
                            // group's level count is read while the group is still the new one,
                            // and only after that is the group stepped back.
                            QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(QualatraLevelManager.LevelManager.GetLevelsCountInGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1));
                            QualatraLevelManager.LevelManager.SetCurrentGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1);
                            LoadLevel();
                        }
                        else if (checkValue == 5)
                        {
                            // Code 5 is a failed level; the current level was never moved, so it
                            // is reloaded as it is.
                            LoadLevel();
                        }
                        else
                        {
                            // For any other code, such as 99, it steps back to the previous
                            // group's last level only if the next group is not coming soon and the
                            // current level is 1. Otherwise the current level is reloaded.
                            if (!QualatraLevelManager.LevelManager.IsGroupCoomingSoon(QualatraLevelManager.LevelManager.GetCurrentGroup() + 1) && QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup() == 1)
                            {
                                QualatraLevelManager.LevelManager.SetCurrentLevelInCurrentGroup(QualatraLevelManager.LevelManager.GetLevelsCountInGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1));
                                QualatraLevelManager.LevelManager.SetCurrentGroup(QualatraLevelManager.LevelManager.GetCurrentGroup() - 1);
                            }

                            LoadLevel();

                        }

                        if (GameObject.Find("QualatraVideoAds"))
                        {
                            GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
                        }
                        else
                        {
                            QualatraVideoAdFinished(true);
                        }
                    }

                    if (isMenu)
                    {
                        DisableAds();
                        // The flag is stored for later; the coroutine then loads build index 1.
                        PlayerPrefs.SetInt("HomeButtonPressedInGame", 1);
                    }

                    // Runs on every release inside the box, whether or not any flag is set.
                    StartCoroutine(DestroyMyLevelCompleted(0.3f));
                }
            }           
        }

        /// <summary>
        /// Sends QualatraChangeLevel to the "Level Editor" object, which reloads build index 3 in
        /// LevelEditor. The call is skipped when eventListener is set or that object is absent.
        /// </summary>
        void LoadLevel()
        {
            if (null == LevelCompleted.eventListener)
            {
                if( GameObject.Find("Level Editor"))
			    {
			    	GameObject.Find ("Level Editor").SendMessage("QualatraChangeLevel");
			    }

            }
        }
               
        /// <summary>
        /// After the delay, with no listener the LevelCompleted object is destroyed. With a
        /// listener, and this is not the menu button, the listener gets the callback, and
        /// RequireReceiver makes Unity log an error if it has no matching method.
        /// </summary>
        IEnumerator DestroyMyLevelCompleted(float waitingSeconds)
        {
            yield return new WaitForSeconds(waitingSeconds);                   

            if (null == LevelCompleted.eventListener)
            {
                if (null != LevelCompleted.instance)
                {
                    Destroy(LevelCompleted.instance.gameObject);
                }
            }
            else
            {
                if (!isMenu)
                {
                    LevelCompleted.eventListener.SendMessage(LevelCompleted.loadLevelCallbackName, SendMessageOptions.RequireReceiver);
                }
            }

            if (isMenu)
            {
                Application.LoadLevelAsync(1);

            }
        }        
       
        /// <summary>
        /// A checkValue above 5 (for example 99) loads gameFinishScene. Otherwise the game scene
        /// loads only when there is no eventListener; with a listener nothing is loaded here.
        /// </summary>
        public void QualatraVideoAdFinished(bool videoPlayStatus)
        {
         	if (checkValue > 5)
            {
         		Application.LoadLevel(gameFinishScene);
            }      
         	else if (null == LevelCompleted.eventListener)
			{
        		Application.LoadLevel(gameSceneName);
			}
            
        }
	
	
        /// <summary>
        /// Undoes what LevelCompleted.Init turns on: each appSpot component found is disabled.
        /// </summary>
        void DisableAds()
        {
            if (GameObject.Find("App Spot Android"))
            {
                GameObject.Find("App Spot Android").SetActive(true);
                GameObject.Find("App Spot Android").GetComponent<appSpot>().enabled = false;
            }

            if (GameObject.Find("App Spot IOS Free"))
            {
                GameObject.Find("App Spot IOS Free").SetActive(true);
                GameObject.Find("App Spot IOS Free").GetComponent<appSpot>().enabled = false;
            }

            if (GameObject.Find("App Spot IOS Premium"))
            {
                GameObject.Find("App Spot IOS Premium").SetActive(true);
                GameObject.Find("App Spot IOS Premium").GetComponent<appSpot>().enabled = false;
            }

            if (GameObject.Find("App Spot Windows Phone"))
            {
                GameObject.Find("App Spot Windows Phone").SetActive(true);
                GameObject.Find("App Spot Windows Phone").GetComponent<appSpot>().enabled = false;
            }
        }
    }
}
