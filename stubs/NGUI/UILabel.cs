// Stand-in for NGUI's UILabel: the text of a HUD label.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}
