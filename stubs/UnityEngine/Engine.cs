// Stand-in for the Unity engine: time, screen, input, preferences, resources, scene loading, the
// web request and the immediate-mode GUI, each as the host sets or reads it.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>A frame of d seconds advances time and deltaTime by d times this.</summary>
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets what the next frame sees; a press or release lasts one frame.</summary>
	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static bool mouseDown, mouseUp;

		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static void SetMouse(Vector3 position, bool down, bool up)
		{
			mousePosition = position;
			mouseDown = down;
			mouseUp = up;
		}

		public static void AddTouch(TouchPhase phase, Vector2 position) { touches.Add(new Touch { phase = phase, position = position }); }

		internal static void EndFrame()
		{
			touches.Clear();
			mouseDown = mouseUp = false;
		}
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { float v; return floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { floats[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Gives the prefab the host put under a path (Host.Prefab).</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject prefab;
			return prefabs.TryGetValue(path, out prefab) && systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	/// <summary>A load happens at the end of the frame (Host.Frame).</summary>
	public static class Application
	{
		internal static object pendingLevel;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>The host sets it.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>The url last opened.</summary>
		public static string openedURL;

		public static void LoadLevel(int index) { pendingLevel = index; }
		public static void LoadLevel(string name) { pendingLevel = name; }
		public static void LoadLevelAsync(int index) { pendingLevel = index; }
		public static void OpenURL(string url) { openedURL = url; }
	}

	/// <summary>Answered at once from PosterServer's table; a coroutine that yields it goes on next frame.</summary>
	public class WWW
	{
		public readonly string text;
		public readonly string error;
		/// <summary>Named after its url.</summary>
		public readonly Texture2D texture;

		public WWW(string url)
		{
			byte[] bytes;
			if (PosterServer.files.TryGetValue(url, out bytes))
			{
				text = Encoding.UTF8.GetString(bytes);
				texture = new Texture2D { name = url };
			}
			else
			{
				error = "404 Not Found";
			}
		}
	}

	/// <summary>Waits by Time.time.</summary>
	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUILayoutOption
	{
	}

	/// <summary>What was drawn in the last frame's OnGUI.</summary>
	public class Drawn
	{
		public string text;
		public Rect position;
		public Color color;
		public int fontSize;
		public bool button;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		public static readonly List<Drawn> drawn = new List<Drawn>();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { text = text, position = position, color = color, fontSize = style.fontSize });
		}

		public static void DragWindow() { }
	}

	/// <summary>A button is true in the frame in which the host clicks it (Host.Click).</summary>
	public static class GUILayout
	{
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text) { func(id); return screenRect; }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.drawn.Add(new Drawn { text = text, color = GUI.color });
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.drawn.Add(new Drawn { text = text, color = GUI.color, button = true });
			return Host.Clicked(text);
		}
	}
}
