namespace QualatraTools
{
/// <summary>
/// Integer preferences over PreviewLabs.PlayerPrefs; 0 when unset.
/// </summary>
public static class PlayerPrefs
{
	public static int GetInt(string key)
	{
		return PreviewLabs.PlayerPrefs.GetInt(key, 0);
	}

	public static void SetInt(string key, int value)
	{
		PreviewLabs.PlayerPrefs.SetInt(key, value);
	}
}
}
