using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays, on its first Update, each audio setting left in its list, when "MusicActive" is 1.
/// </summary>
public class AudioController : MonoBehaviour
{
	[System.Serializable]
	public class AudioSetting
	{
		public string key = string.Empty;
		public AudioClip clip;
	}

	public static AudioController instance;
	public List<AudioSetting> audioController = new List<AudioSetting>();
	bool played;

	void Awake()
	{
		instance = this;
	}

	public int GetIndexByKey(string key)
	{
		return audioController.FindIndex(m => m.key == key);
	}

	void Update()
	{
		if (played)
		{
			return;
		}
		played = true;
		if (PlayerPrefs.GetInt("MusicActive", 1) == 1)
		{
			foreach (AudioSetting setting in audioController)
			{
				GetComponent<AudioSource>().PlayOneShot(setting.clip);
			}
		}
	}
}
