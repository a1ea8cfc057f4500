/*
 * Flags the ball as being inside an obstacle while it is within this trigger volume. Entering or
 * staying sets the flag on the ball, and leaving clears it. Colliders without a ball component
 * only produce the debug prints.
 */
using UnityEngine;

public class MillTriger : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        
        print("MIllllll");
        if (other.GetComponent<BallScript>())
        { 
            other.GetComponent<BallScript>().isInObstical = true;
        }

    }

    void OnTriggerStay(Collider other)
    {
        
        print("MIllllll");
        if (other.GetComponent<BallScript>())
        {
            other.GetComponent<BallScript>().isInObstical = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        
        print("MIlxxxxx");
        if (other.GetComponent<BallScript>())
        {
            other.GetComponent<BallScript>().isInObstical = false;
            print("MIXXXXX");
        }
    }
}
