// Stand-in for the Unity engine: the host's side. It keeps the scene, runs a frame (Start, physics,
// Update, coroutines, LateUpdate, OnGUI, destroys, scene loads), makes prefabs and copies them,
// and loads scenes through the builders the host gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the imitation engine. The host builds prefabs and scenes; each Frame then calls Start,
	/// moves the bodies, sends Update, steps the coroutines, sends LateUpdate and OnGUI, and
	/// finally carries out the deferred destroys and any pending scene load. Messages go through
	/// Call, which finds a method of any access by reflection and starts a coroutine from any
	/// IEnumerator it returns. Instantiate goes through Clone, which copies a tree field by field
	/// and points references inside the tree at the copies.
	/// </summary>
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
			public int frame;
		}

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static readonly Dictionary<object, Action> builders = new Dictionary<object, Action>();
		static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static readonly Dictionary<string, int> clicks = new Dictionary<string, int>();
		static readonly Dictionary<string, int> buttonsSeen = new Dictionary<string, int>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static bool makingPrefab;
		static int frameCount;

		// ---- for the host ----

		/// <summary>Builds an object that stays out of the scene (not found, given no messages) until
		/// it is instantiated; with a path, Resources.Load gives it.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			makingPrefab = true;
			try
			{
				GameObject prefab = build();
				if (path != null) Resources.prefabs[path] = prefab;
				return prefab;
			}
			finally
			{
				makingPrefab = false;
			}
		}

		/// <summary>What Application.LoadLevel of that index or name builds.</summary>
		public static void AddScene(int index, string name, Action build)
		{
			builders[index] = build;
			builders[name] = build;
			sceneNames[index] = name;
		}

		/// <summary>Clicks the GUILayout button of that text in the next frame; which counts the
		/// buttons of the same text in drawing order.</summary>
		public static void Click(string text, int which = 0) { clicks[text] = which; }

		/// <summary>One frame: Start where not yet run, physics, Update, coroutines, LateUpdate,
		/// OnGUI, then the destroys and the scene load asked for in it.</summary>
		public static void Frame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started || !IsLive(b)) continue;
				b.started = true;
				Call(b, "Start", null);
			}
			// Physics runs once per frame with that frame's deltaTime, unlike Unity, which steps
			// physics at a fixed timestep, zero or more times per frame.
			Physics();
			Send("Update");
			foreach (Routine r in routines.ToList())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frameCount && Time.time >= r.until && !Step(r)) routines.Remove(r);
			}
			Send("LateUpdate");
			GUI.drawn.Clear();
			buttonsSeen.Clear();
			// OnGUI is sent once per frame, unlike Unity, which sends it once per GUI event, such
			// as layout and repaint.
			Send("OnGUI");
			clicks.Clear();
			Input.EndFrame();
			foreach (Object o in doomed.ToList()) Destroy(o, true);
			doomed.Clear();
			LoadPendingLevel();
		}

		/// <summary>Runs frames of dt seconds for that long.</summary>
		public static void Run(float seconds, float dt = 1f / 60)
		{
			for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Frame(dt);
		}

		/// <summary>Runs frames until done holds or the time is up; says whether it held.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60)
		{
			for (float t = 0; t < maxSeconds; t += dt)
			{
				if (done()) return true;
				Frame(dt);
			}
			return done();
		}

		/// <summary>Empties the scene, the preferences, the time, the screen, the input and the tables.</summary>
		public static void Reset()
		{
			foreach (GameObject g in scene.ToList()) Destroy(g, true);
			scene.Clear();
			routines.Clear();
			doomed.Clear();
			contacts.Clear();
			builders.Clear();
			sceneNames.Clear();
			clicks.Clear();
			Resources.prefabs.Clear();
			PlayerPrefs.ints.Clear();
			PlayerPrefs.floats.Clear();
			PreviewLabs.PlayerPrefs.ints.Clear();
			PosterServer.files.Clear();
			Input.EndFrame();
			GUI.drawn.Clear();
			Screen.width = 640;
			Screen.height = 960;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Random.source = new System.Random(1);
			Application.pendingLevel = null;
			Application.loadedLevel = 0;
			Application.loadedLevelName = null;
			Application.openedURL = null;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		// ---- for the stand-in ----

		internal static void Register(GameObject g)
		{
			if (makingPrefab) return;
			g.inScene = true;
			scene.Add(g);
		}

		internal static IEnumerable<GameObject> Scene() { return scene.Where(g => g.activeInHierarchy).ToList(); }

		internal static IEnumerable<Component> Live(Type type)
		{
			return Scene().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Live(typeof(MonoBehaviour)).Cast<MonoBehaviour>(); }

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && IsLive(b)) Call(b, message, null);
		}

		internal static bool IsLive(Behaviour b) { return b && b.gameObject.inScene && b.gameObject.activeInHierarchy && b.enabled; }

		internal static void Switched(Behaviour b, bool wasLive)
		{
			bool live = IsLive(b);
			if (live != wasLive) Call(b, live ? "OnEnable" : "OnDisable", null);
		}

		internal static void Awaken(Component c)
		{
			if (!c || c.awoken || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Call(c, "Awake", null);
			Behaviour b = c as Behaviour;
			if (IsLive(b)) Call(b, "OnEnable", null);
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> all = new List<GameObject> { root };
			foreach (Transform child in root.transform.children.ToList()) all.AddRange(Tree(child.gameObject));
			return all;
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.active == value) return;
			List<Component> components = Tree(g).SelectMany(o => o.components).ToList();
			List<Behaviour> behaviours = components.OfType<Behaviour>().ToList();
			List<bool> wasLive = behaviours.Select(IsLive).ToList();
			List<bool> wasAwake = behaviours.Select(b => b.awoken).ToList();
			g.active = value;
			foreach (Component c in components) Awaken(c);
			for (int i = 0; i < behaviours.Count; i++)
				if (wasAwake[i]) Switched(behaviours[i], wasLive[i]);
		}

		/// <summary>Calls the method of that name, of any access, with the value if it takes one;
		/// says whether there was one.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			if (!c) return false;
			Tuple<Type, string> key = Tuple.Create(c.GetType(), name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = c.GetType(); method == null && t != typeof(Component); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = method;
			}
			if (method == null) return false;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			object result = method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			if (Step(r)) routines.Add(r);
		}

		static bool Step(Routine r)
		{
			if (!r.steps.MoveNext()) return false;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.until = Time.time + (wait != null ? wait.seconds : 0);
			r.frame = frameCount;
			return true;
		}

		internal static bool Clicked(string text)
		{
			int seen, which;
			buttonsSeen.TryGetValue(text, out seen);
			buttonsSeen[text] = seen + 1;
			return clicks.TryGetValue(text, out which) && which == seen;
		}

		/// <summary>Copies the whole tree: every component field by field, with references to objects
		/// and components inside the tree pointed at their copies. Awake and OnEnable run at once.</summary>
		internal static GameObject Clone(GameObject original, bool place = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, copies);
			copy.name = original.name + "(Clone)";
			if (place)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			foreach (Component c in Tree(copy).SelectMany(g => g.components).ToList()) Awaken(c);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = copy;
				copy.components.Add(n);
				copies[c] = n;
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> copies)
		{
			// Every instance field is copied, private and non-serialized ones included, unlike
			// Unity's Instantiate, which copies only serialized fields and leaves the others at
			// their defaults.
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), copies));
		}

		/// <summary>Lists, arrays and serializable classes are copied as Unity's serializer would.</summary>
		static object CopyValue(object value, Dictionary<Object, Object> copies)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object copy;
				return copies.TryGetValue(o, out copy) ? copy : o;
			}
			// An array is copied shallowly, so any references it holds into the tree keep pointing
			// at the originals, unlike Unity, which points them at the copies.
			if (value is Array) return ((Array)value).Clone();
			if (value is IList)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(CopyValue(item, copies));
				return list;
			}
			if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && value.GetType().Assembly != typeof(object).Assembly)
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, copies);
				return copy;
			}
			return value;
		}

		/// <summary>An object is destroyed with its children; OnDisable runs on what was live, OnDestroy
		/// on what had awoken.</summary>
		internal static void Destroy(Object obj, bool immediate)
		{
			if (!obj) return;
			if (!immediate)
			{
				doomed.Add(obj);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				Retire(component);
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject root = (GameObject)obj;
			foreach (GameObject g in Tree(root))
			{
				foreach (Component c in g.components.ToList()) Retire(c);
				g.destroyed = true;
				scene.Remove(g);
			}
			root.transform.SetParent(null);
		}

		static void Retire(Component c)
		{
			Behaviour b = c as Behaviour;
			if (IsLive(b) && b.awoken) Call(b, "OnDisable", null);
			if (c.awoken) Call(c, "OnDestroy", null);
			c.destroyed = true;
		}

		static void LoadPendingLevel()
		{
			object level = Application.pendingLevel;
			if (level == null) return;
			Application.pendingLevel = null;
			foreach (GameObject g in scene.Where(o => o.transform.parent == null && !o.kept).ToList()) Destroy(g, true);
			string name;
			if (level is int)
			{
				Application.loadedLevel = (int)level;
				Application.loadedLevelName = sceneNames.TryGetValue((int)level, out name) ? name : null;
			}
			else
			{
				name = (string)level;
				Application.loadedLevelName = name;
				Application.loadedLevel = sceneNames.Where(s => s.Value == name).Select(s => s.Key).DefaultIfEmpty(-1).First();
			}
			Action build;
			if (builders.TryGetValue(level, out build)) build();
		}

		/// <summary>Moves the bodies, then tells the objects of each pair of colliders, one of them on a
		/// Rigidbody, that begin, go on or stop overlapping.</summary>
		static void Physics()
		{
			foreach (Rigidbody body in Live(typeof(Rigidbody)).Cast<Rigidbody>())
			{
				if (body.isKinematic) continue;
				body.transform.position += body.velocity * Time.deltaTime;
				body.velocity = body.velocity * Mathf.Clamp(1 - body.drag * Time.deltaTime, 0f, 1f);
			}
			List<Collider> colliders = Live(typeof(Collider)).Cast<Collider>().ToList();
			contacts.RemoveWhere(pair => !pair.Item1 || !pair.Item2);
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					bool touching = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
					bool was = contacts.Contains(pair);
					if (!touching && !was) continue;
					if (touching) contacts.Add(pair); else contacts.Remove(pair);
					if (a.isTrigger || b.isTrigger)
					{
						string message = !touching ? "OnTriggerExit" : was ? "OnTriggerStay" : "OnTriggerEnter";
						a.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
						b.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
					}
					else if (touching && !was)
					{
						// Colliders that are not triggers get only OnCollisionEnter and pass
						// through each other, unlike Unity, which pushes them apart and also sends
						// OnCollisionStay and OnCollisionExit.
						a.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
						b.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
