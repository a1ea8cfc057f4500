/*
 * On its first collision with anything but the ball, this tells the camera to start moving left.
 */
using UnityEngine;

public class BlueMonsterTriger : MonoBehaviour {

    public AudioClip AcClip;

    private bool isCollisionEnter;
    // Use this for initialization
    void Start () {
	
	}

    void OnCollisionEnter(Collision ci)
    {
        if (isCollisionEnter)
            return;
        // Hits from the ball neither move the camera nor set the flag.
        if (ci.collider.GetComponent<BallScript>())
            return;

        InitCamera.Instance.StartMovingLeft();
        isCollisionEnter = true;
    }
}
