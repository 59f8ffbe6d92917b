// Stand-in for the Unity engine: only what the scripts and the host (example/) call. No rendering or
// physics; the host runs frames (Engine.Frame), presses keys and sends the collisions.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public static class Mathf {
		public static float Round (float f) => (float)System.Math.Round (f);
		public static float Clamp (float value, float min, float max) => System.Math.Clamp (value, min, max);
	}

	public static class Random {
		static System.Random random = new System.Random ();
		// The upper bound is excluded.
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Time {
		public static float deltaTime, time;
	}

	// A key that the host presses is down for the next frame only.
	public static class Input {
		internal static HashSet<string> pressed = new HashSet<string> ();
		public static void Press (string key) => pressed.Add (key);
		/// <summary>
		/// GetKeyDown is true on every frame the host presses the key, unlike Unity, where it is
		/// true only on the first frame the key is held.
		/// </summary>
		public static bool GetKeyDown (string key) => pressed.Contains (key);
		public static bool GetKey (string key) => pressed.Contains (key);
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static bool HasKey (string key) => prefs.ContainsKey (key);
		public static float GetFloat (string key) => prefs.TryGetValue (key, out var v) ? (float)v : 0;
		public static void SetFloat (string key, float value) => prefs[key] = value;
		public static int GetInt (string key) => prefs.TryGetValue (key, out var v) ? (int)v : 0;
		public static void SetInt (string key, int value) => prefs[key] = value;
		public static void DeleteAll () => prefs.Clear ();
	}

	// The loaded scene's objects, and the host's frame: Start on the scripts that have not started,
	// then Update, then the Destroys that are due.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			foreach (var script in Scripts ().Where (s => !s.started)) {
				script.started = true;
				script.Call ("Start");
			}
			foreach (var script in Scripts ().Where (s => s.started))
				script.Call ("Update");
			Time.time += deltaTime;
			foreach (var o in objects.Where (o => o.destroyAt <= Time.time).ToList ())
				o.Remove ();
			Input.pressed.Clear ();
		}

		/// <summary>
		/// Only each object's own activeSelf is checked. A child of an inactive object still runs,
		/// unlike Unity, which uses activeInHierarchy.
		/// </summary>
		static List<MonoBehaviour> Scripts () => objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (s => s.enabled).ToList ();
	}

	public class Object {
		// An active copy of the prefab with its children, whose OnEnable has run.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var copy = original.Copy ();
			copy.activeSelf = false;
			copy.transform.position = position;
			copy.SetActive (true);
			return copy;
		}

		public static void Destroy (GameObject obj, float t = 0) {
			// With no delay the object is removed at once, unlike Unity, which destroys it at the
			// end of the current frame.
			if (t <= 0)
				obj.Remove ();
			else
				obj.destroyAt = Time.time + t;
		}
	}

	public class Transform {
		public GameObject gameObject;
		public Transform parent;
		public List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		/// <summary>
		/// The local position is kept, so the child's world position moves with the parent. Unity
		/// keeps the world position by default.
		/// </summary>
		public void SetParent (Transform p) { parent = p; p.children.Add (this); }
	}

	public class GameObject : Object {
		public string name, tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform = new Transform ();
		internal List<Component> components = new List<Component> ();
		internal float destroyAt = float.MaxValue;

		public GameObject (string name) {
			this.name = name;
			transform.gameObject = this;
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) {
			bool was = activeSelf;
			activeSelf = value;
			// Only activation sends OnEnable, and only to this object's scripts. Deactivating
			// sends no OnDisable, unlike Unity.
			if (value && !was)
				SendMessage ("OnEnable");
		}

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> () where T : Component =>
			GetComponent<T> () ?? transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);

		// Calls the method of that name, public or not, on each script of this object.
		public void SendMessage (string methodName, object value = null) {
			// A method name that no script defines is skipped silently. Unity's default
			// RequireReceiver logs an error instead.
			foreach (var script in components.OfType<MonoBehaviour> ().ToList ())
				script.Call (methodName, value);
		}

		internal GameObject Copy () {
			var copy = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			copy.transform.localPosition = transform.localPosition;
			foreach (var c in components)
				copy.components.Add (c.CopyTo (copy));
			foreach (var child in transform.children)
				child.gameObject.Copy ().transform.SetParent (copy.transform);
			return copy;
		}

		internal void Remove () {
			Engine.objects.Remove (this);
			foreach (var child in transform.children)
				child.gameObject.Remove ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
		public void SendMessage (string methodName) => gameObject.SendMessage (methodName);

		internal Component CopyTo (GameObject owner) {
			var c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal void Call (string methodName, object value = null) {
			var method = GetType ().GetMethod (methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			method?.Invoke (this, method.GetParameters ().Length == 0 ? null : new[] { value });
		}

		public static void print (object message) => System.Console.WriteLine (message);
	}

	public class SpriteRenderer : Behaviour { }
	public class CircleCollider2D : Behaviour { }

	public class Camera : Behaviour {
		public static Camera main => Engine.objects.FirstOrDefault (o => o.tag == "MainCamera")?.GetComponent<Camera> ();
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		// A force over one physics step of 0.02 s, on a mass of 1.
		public void AddForce (Vector2 force) {
			velocity.x += force.x * .02f;
			velocity.y += force.y * .02f;
		}
	}

	public class TextMesh : Component {
		public string text;
		public int fontSize;
	}

	public class ParticleSystem : Component {
		public bool playOnAwake = true;
		// Particles are visual only.
		public void Play () { }
	}

	public class Collision2D {
		public GameObject gameObject;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The scene last asked for; the host builds it again.
		public static string loadedScene;
		public static void LoadScene (string sceneName) {
			loadedScene = sceneName;
			Engine.objects.Clear ();
		}
	}
}
