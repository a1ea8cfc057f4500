/*
 * Plays a character's looping animation clips based on a state value that other code changes
 * through the static animation-change event. Start subscribes the handler and publishes the static
 * instance, and OnDestroy unsubscribes it. Every frame, Update cross-fades over 0.2 seconds to the
 * clip that matches the current state. A raised event therefore shows on the next Update, and
 * states with no case here play nothing new.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {

    public static AnimationManager instance;

    public EnumAnimationType AnimationType;
    void Start()
    {
        AnimationType = EnumAnimationType.Idile;
        EventDelegate.onAnimationChange += AnimationChang;
        AnimationType = EnumAnimationType.Idile;
        instance = this;
    }

    void OnDestroy() { EventDelegate.onAnimationChange -= AnimationChang; }

    void Update()
    {

        switch (AnimationType)
        {
            case EnumAnimationType.Idile:
                GetComponent<Animation>().CrossFade("idle2",0.2f); 
                break;
            // The wrapping and roll states both fade to the same "Roll position" clip.
            case EnumAnimationType.wrrapingToRoll:
                GetComponent<Animation>().CrossFade("Roll position", 0.2f);
                break;
            case EnumAnimationType.RollPosition:
                GetComponent<Animation>().CrossFade("Roll position", 0.2f);
                break;
            case EnumAnimationType.BackWordWalking:
                GetComponent<Animation>().CrossFade("backward_walk",0.2f);
                break;
            case EnumAnimationType.fly:
                GetComponent<Animation>().CrossFade("fly", 0.2f);
                break;
            case EnumAnimationType.Win:
                GetComponent<Animation>().CrossFade("WIN", 0.2f);
                break;
        }
    }

    private void AnimationChang(EnumAnimationType animationType)
    {
        AnimationType = animationType;

    }
}
