using UnityEngine;
using System.Collections.Generic;

namespace QualatraTools
{
/// <summary>
/// Draws the labels that other scripts add to its lists each frame, each with its size, colour and
/// alignment, at the screen point of its world position as seen by cam.
/// </summary>
public class TextTool : MonoBehaviour
{
	public static TextTool instance;

	public int fontSize = 40;
	public Camera cam;
	public List<TextAnchor> alignments = new List<TextAnchor>();
	public List<int> fontSizes = new List<int>();
	public List<Color> colors = new List<Color>();
	public List<string> labels = new List<string>();
	public List<Vector2> positions = new List<Vector2>();

	void Awake()
	{
		instance = this;
	}

	public static void Clear()
	{
		if (null == instance)
		{
			return;
		}
		instance.alignments.Clear();
		instance.fontSizes.Clear();
		instance.colors.Clear();
		instance.labels.Clear();
		instance.positions.Clear();
	}

	void OnGUI()
	{
		for (int i = 0; i < labels.Count; i++)
		{
			Vector3 point = cam.WorldToScreenPoint(positions[i]);
			GUIStyle style = new GUIStyle();
			style.fontSize = fontSizes[i];
			style.alignment = alignments[i];
			GUI.color = colors[i];
			// GUI rectangles count y from the top of the screen.
			GUI.Label(new Rect(point.x - Screen.width / 2, Screen.height - point.y - fontSizes[i] / 2, Screen.width, fontSizes[i]), labels[i], style);
		}
	}
}
}
