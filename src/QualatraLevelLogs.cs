using UnityEngine;

/// <summary>
/// Writes a log line of each play.
/// </summary>
public class QualatraLevelLogs : MonoBehaviour
{
	public static QualatraLevelLogs instance;

	void Awake()
	{
		instance = this;
	}

	public void makeLog(int level, int group, bool finished)
	{
		Debug.Log("Level log: group " + group + ", level " + level + (finished ? ", finished" : ", not finished"));
	}
}
