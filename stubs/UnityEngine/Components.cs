// Stand-in for the Unity engine: the built-in components the scripts use, plain enough to be read
// back by the host and the tests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture2D : Object
	{
	}

	public class Shader : Object
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Keeps what is set on it, to be read back.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetTexture(string propertyName, Texture2D value) { textures[propertyName] = value; }
		public Texture2D GetTexture(string propertyName) { Texture2D t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;

		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	/// <summary>Orthographic, looking along +z; its rect is a part of the screen from 0 to 1.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return Host.Live(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		float height { get { return 2 * orthographicSize; } }
		float width { get { return height * Screen.width * rect.width / (Screen.height * rect.height); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x / width + 0.5f, d.y / height + 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3((position.x - 0.5f) * width, (position.y - 0.5f) * height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}
	}

	public class AudioListener : Behaviour
	{
	}

	/// <summary>Clips have no length: a played clip plays until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip played, in order.</summary>
		public List<AudioClip> played = new List<AudioClip>();

		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public class Animation : Behaviour
	{
		/// <summary>The clip last asked for.</summary>
		public string playing;

		public void CrossFade(string animation, float fadeLength = 0.3f) { playing = animation; }
		public void Play(string animation) { playing = animation; }
	}

	/// <summary>Each frame it moves by velocity and loses speed by drag, unless kinematic.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 velocity = Vector3.zero;
		public float drag;
	}

	/// <summary>A sphere, half the largest axis of the object's lossyScale across.</summary>
	public class Collider : Component
	{
		public bool isTrigger;

		internal float radius
		{
			get { Vector3 s = transform.lossyScale; return 0.5f * System.Math.Max(s.x, System.Math.Max(s.y, s.z)); }
		}
	}

	public class Collision
	{
		public Collider collider;
	}
}
