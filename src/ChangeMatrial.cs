/*
 * A serializable entry that pairs wall and floor materials with a group ID and a level range.
 */
using UnityEngine;


[System.Serializable]
public class ChangeMatrial {

    public Material Wall;
    public Material floor;
    public int GroupID;
    public int LeveFrom;
    public int LevelTo;
}
