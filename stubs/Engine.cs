// Stand-in for the Unity engine, not a rebuild: only the members that the game's scripts, the
// example and the tests call, each behaving as Unity does for what these scripts use.
// Engine is the host's side of it: the scene's objects, the build's levels and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject> (); // prefabs stay out of it
		public static string[] levels;
		public static Action<string> build; // builds the named level's objects
		public static bool quit;
		static readonly List<Routine> routines = new List<Routine> ();
		static int frame;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
		}

		// One frame of the given real time: Start, Update, bodies, then coroutines.
		public static void Frame (float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var behaviours = scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var b in behaviours.Where (b => !b.started).ToList ()) {
				if (b && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (var b in behaviours) {
				if (b && b.gameObject.activeInHierarchy)
					Call (b, "Update");
			}
			foreach (var g in scene.Where (g => g.activeInHierarchy).ToList ()) {
				var body = g.GetComponent<Rigidbody2D> ();
				if (body)
					g.transform.position += (Vector3)(body.velocity * Time.deltaTime);
			}
			foreach (var r in routines.Where (r => frame >= r.frame && Time.time >= r.until).ToList ())
				Step (r);
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body) => Step (new Routine { owner = owner, body = body });

		static void Step (Routine r) {
			routines.Remove (r);
			// Routines here stop only when their owner is destroyed; Unity also stops them when
			// the owner's object is deactivated.
			if (!r.owner || !r.body.MoveNext ())
				return;
			r.frame = frame + 1;
			r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			routines.Add (r);
		}

		internal static object Call (object target, string method, params object[] args) =>
			target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, args);
	}

#pragma warning disable 660, 661
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object equals null and converts to false, as in Unity.
		public static bool operator == (Object a, Object b) => ((object)a == null || a.destroyed) && ((object)b == null || b.destroyed) || ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public static implicit operator bool (Object o) => o != null;

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var copy = new GameObject (original.name + "(Clone)") { tag = original.tag };
			// Only the original's own components are copied, shallowly, and the copy keeps the
			// original's parent. Unity clones the whole hierarchy, children included, and puts the
			// copy at the root.
			copy.components.Clear ();
			foreach (var c in original.components)
				copy.components.Add (c.CopyTo (copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object obj) {
			// Destruction here happens at once, mid-frame, children included; Unity delays it
			// until after the current Update loop.
			obj.destroyed = true;
			if (obj is GameObject g) {
				Engine.scene.Remove (g);
				g.components.ForEach (c => c.destroyed = true);
				foreach (var child in Engine.scene.Where (o => ReferenceEquals (o.transform.parent, g.transform)).ToList ())
					Destroy (child);
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		bool active = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => active = value;
		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		public Component AddComponent (Type type) {
			var c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.scene.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();

		// Calls the method, public or not, on each of the object's behaviours; inactive objects get no messages.
		public void SendMessage (string method, object value = null) {
			if (activeInHierarchy) {
				foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
					Engine.Call (b, method, value == null ? new object[0] : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		internal Component CopyTo (GameObject owner) {
			var c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	// A child follows its parent's position and activity.
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get => parent ? parent.position + localPosition : localPosition;
			set => localPosition = parent ? value - parent.position : value;
		}

		public void Translate (Vector3 translation) => position += rotation * translation;
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) => Engine.Run (this, routine);
		public void StartCoroutine (string method) => StartCoroutine ((IEnumerator)Engine.Call (this, method));
		public static void print (object message) => Debug.Log (message);
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		/// <summary>
		/// The force goes straight into velocity here, ignoring mass, the body's rotation and the
		/// time step, and no gravity ever acts. Unity applies force through its physics steps, with
		/// gravity on by default.
		/// </summary>
		public void AddRelativeForce (Vector2 force) => velocity += force;
	}

	public class Collider2D : Component { }

	public class Collision2D {
		public readonly GameObject gameObject;
		public Collision2D (GameObject other) => gameObject = other;
		public Transform transform => gameObject.transform;
	}

	public class SerializeField : Attribute { }

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Application {
		public static int loadedLevel { get; private set; }
		public static void LoadLevel (int index) => LoadLevel (Engine.levels[index]);

		// Static fields keep their values; the scene's objects go and the host builds the new level.
		public static void LoadLevel (string name) {
			// The new level replaces the old one at once here; Unity finishes a level load in the
			// next frame.
			Engine.scene.ToList ().ForEach (Object.Destroy);
			loadedLevel = Array.IndexOf (Engine.levels, name);
			Engine.build (name);
		}

		public static void Quit () => Engine.quit = true;
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key) => ints.TryGetValue (key, out var value) ? value : 0;
		public static void SetInt (string key, int value) => ints[key] = value;
		public static void DeleteAll () => ints.Clear ();
	}

	// The engine's log goes to standard error.
	public static class Debug {
		public static void Log (object message) => Console.Error.WriteLine (message);
	}
}
