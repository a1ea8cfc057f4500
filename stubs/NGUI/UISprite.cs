// Stand-in for NGUI's UISprite: the tint of a sprite.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}
