/*
 * Holds a position offset, a rotation and a win-object offset that are set in the Inspector.
 */
using UnityEngine;

public class CameraOffSet : MonoBehaviour {
    public Vector3 OffSet = Vector3.zero;
    public Quaternion Rotation = Quaternion.identity;
    public Vector3 winObjectOffset = Vector3.zero;

}
