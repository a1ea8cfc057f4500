// Stand-in for the ad spot component: ads are not rebuilt, so it only has the `enabled` of any
// MonoBehaviour, which LevelCompleted and NavigationButtons switch.
using UnityEngine;

public class appSpot : MonoBehaviour
{
}
