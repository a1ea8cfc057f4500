/*
 * Keeps this object a fixed height above the object tagged Player, tilted by a fixed angle on X.
 */
using UnityEngine;

public class ShadowFollow : MonoBehaviour
{
	private Transform m_playerTransform;
	public float shadowHeight = 10f;
	public float m_initalRotX = 88f;

	void Start ()
	{
	
	}
	private void findPlayer()
	{
		GameObject player = GameObject.FindWithTag("Player");
		if (player)
		{
			m_playerTransform = player.transform;
		}
	}

	/// <summary>
	/// Searching every frame picks up a player that appears later; when none is found, the previous
	/// transform is kept.
	/// </summary>
	void Update ()
	{
		// find player
		findPlayer();

		if (m_playerTransform)
		{
			transform.position = m_playerTransform.position + Vector3.up * shadowHeight;
			transform.rotation = Quaternion.Euler(m_initalRotX, 0, 0);
		}
	}
}
