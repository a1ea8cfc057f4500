/*
 * Static events that broadcast game start and animation-state changes. The two static methods
 * raise them and do nothing when no handler is subscribed. Any number of subscribers can listen,
 * including the animation manager.
 */
using UnityEngine;

public class EventDelegate : MonoBehaviour {


    public delegate void StartGameDelegate();

    public static event StartGameDelegate onStartGame;

    public static void StartGame()
    {
        if (onStartGame != null)
        {
            onStartGame();
        }
    }


    public delegate void AnimationChangeDelegate(EnumAnimationType animationType);

    public static event AnimationChangeDelegate onAnimationChange;

    public static void AnimationChange(EnumAnimationType  animationType )
    {
        if (onAnimationChange != null)
        {
            onAnimationChange(animationType);
        }
    }

    
}
