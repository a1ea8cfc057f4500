using UnityEngine;

/// <summary>
/// A paused game has time stopped.
/// </summary>
public static class GameConfig
{
	public static void setPaused(bool paused)
	{
		Time.timeScale = paused ? 0 : 1;
	}
}
