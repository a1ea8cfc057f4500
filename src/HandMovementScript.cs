/*
 * Runs a hint animation in which a hand sprite follows the ball while the script slides the ball
 * forward at 0.6 units per second. Start freezes the ball's physics and places the sprite. Update
 * moves the ball, redraws its line and keeps the sprite over it. After 2.5 seconds the ball snaps
 * back to where it started, its physics and animating flag are released, and the sprite fades out
 * and destroys itself.
 */
using UnityEngine;
using QualatraLevelManager;

public class HandMovementScript : MonoBehaviour {

    int Times;
    float nextTime;

    Vector3 initialPos;
    Vector3 BallInitialPosition;
    public Camera ballCamera;
    public Camera guiCamera;

    bool isFading;
    float speed = 3f;
	// Use this for initialization
	void Start () {
        
        transform.position = new Vector3(BallScript.instance.transform.position.x, 0, BallScript.instance.transform.position.z + 3);

        initialPos = transform.position;
        BallInitialPosition = BallScript.instance.transform.position;
        ballCamera = Camera.main;
        nextTime = Time.time + 2.5f;


        // The ball is made kinematic with frozen rotation so physics does not fight the scripted
        // sliding until Times reaches 1.
        BallScript.instance.GetComponent<Rigidbody>().freezeRotation = true;
        BallScript.instance.GetComponent<Rigidbody>().isKinematic = true;
        // Converts the ball's position to viewport coordinates on the main camera and then to
        // world space on the GUI camera, so the sprite sits over the ball on screen before being
        // nudged down and left.
        Vector3 vp = ballCamera.WorldToViewportPoint(BallScript.instance.transform.position);
        vp = guiCamera.ViewportToWorldPoint(vp);
        vp.z = 0;
        vp.y -= 0.7F;
    vp.x -= 0.2f;

        transform.position = vp;
	}
	
	// Update is called once per frame
	void Update () {
        if ( isFading)
        {
            Color tmp = gameObject.GetComponent<UISprite>().color;
            // At speed 3, alpha falls from 1 to 0 in about a third of a second.
            gameObject.GetComponent<UISprite>().color = new Color(tmp.r, tmp.g, tmp.b, tmp.a - (speed * Time.deltaTime));
            if (gameObject.GetComponent<UISprite>().color.a <= 0 )
            {
                Destroy(gameObject);
            }
            return;
        }
        if (nextTime < Time.time)
        {
            transform.position = initialPos;
            BallScript.instance.transform.position = BallInitialPosition;
            nextTime = Time.time + 2;
            Times++;
        }

        BallScript.instance.transform.position += Vector3.forward * Time.deltaTime * 0.6f;
        BallScript.instance.DrawLine();


        Vector3 vp = ballCamera.WorldToViewportPoint(BallScript.instance.transform.position);
        vp = guiCamera.ViewportToWorldPoint(vp);
        vp.z = 0;
        vp.y -= 0.25F;
        vp.x -= 0.2f;
    
         
        transform.position = vp;

        // Checked after the move on every frame, so it triggers on the same frame as the first
        // reset.
        if(Times==1)
        {
            BallScript.instance.isAnimating = false;
            BallScript.instance.GetComponent<Rigidbody>().freezeRotation = false;
            BallScript.instance.GetComponent<Rigidbody>().isKinematic = false;
            isFading = true;
        }
	}
}
