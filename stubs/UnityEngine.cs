// Stand-in for the Unity engine (UnityEngine, its SceneManagement and UI): plain objects whose
// messages the host sends through SendMessage; nothing is rendered, no physics, no sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Truthiness here is only a null check, unlike Unity, which also treats a destroyed object
		/// as false.
		/// </summary>
		public static implicit operator bool (Object o) => o != null;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		List<Component> components = new List<Component> ();

		public GameObject () {
			transform = AddComponent<Transform> ();
		}

		/// <summary>
		/// Only the flag changes in this stub, unlike Unity, which also runs OnEnable or OnDisable
		/// on the object's scripts.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// A component without the method is skipped silently in this stub, unlike Unity, which by
		/// default logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (var c in components.ToArray ())
				c.Call (methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal void Call (string methodName, object value) {
			var m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new [] { value }, null);
		}
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// The delay is ignored and the method runs at once in this stub, unlike Unity, which calls
		/// it after the given seconds.
		/// </summary>
		public void Invoke (string methodName, float time) => Call (methodName, null);
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localPosition { get => position; set => position = value; }
		public Quaternion rotation;
		public Vector3 localEulerAngles;
	}

	public class Rigidbody : Component {
		public bool freezeRotation;
	}

	public class Collider : Component {
	}

	public class Collision {
	}

	public class AsyncOperation {
		internal string scene;
		public bool allowSceneActivation, isDone;
		/// <summary>
		/// Progress jumps straight to 0.9 in this stub, unlike Unity, where it climbs from 0 while
		/// the scene loads.
		/// </summary>
		public float progress => isDone ? 1 : 0.9f;
	}

	public struct Vector2 {
		public float x, y;
		public static readonly Vector2 zero;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) {
			t = Mathf.Clamp (t, 0, 1);
			return new Vector2 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal System.Numerics.Vector3 numerics => new System.Numerics.Vector3 (x, y, z);
		public float magnitude => numerics.Length ();
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		System.Numerics.Quaternion q;

		public static Quaternion Euler (float x, float y, float z) {
			const float rad = MathF.PI / 180;
			return new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll (y * rad, x * rad, z * rad) };
		}

		public static Quaternion LookRotation (Vector3 forward) {
			const float deg = 180 / MathF.PI;
			return Euler (-MathF.Asin (forward.y / forward.magnitude) * deg, MathF.Atan2 (forward.x, forward.z) * deg, 0);
		}

		public static Vector3 operator * (Quaternion r, Vector3 v) {
			var n = System.Numerics.Vector3.Transform (v.numerics, r.q);
			return new Vector3 (n.X, n.Y, n.Z);
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Time {
		/// <summary>
		/// The frame time is fixed here, unlike Unity, which measures it each frame.
		/// </summary>
		public static float deltaTime = 0.02f, timeScale = 1;
	}

	public static class Screen {
		public static int sleepTimeout, width = 1280, height = 720;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key) => values.TryGetValue (key, out var v) && v is int i ? i : 0;
		public static float GetFloat (string key) => values.TryGetValue (key, out var v) && v is float f ? f : 0;
		public static void SetInt (string key, int value) => values [key] = value;
		public static void SetFloat (string key, float value) => values [key] = value;
		public static bool HasKey (string key) => values.ContainsKey (key);
		public static void DeleteAll () => values.Clear ();
	}

	public static class Application {
		public static void LoadLevel (string name) => SceneManagement.SceneManager.LoadScene (name);
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static List<string> loaded = new List<string> ();
		static string active;

		static List<AsyncOperation> loads = new List<AsyncOperation> ();

		public static AsyncOperation LoadSceneAsync (string name) {
			loads.Add (new AsyncOperation { scene = name });
			return loads [^1];
		}

		public static void Update () {
			foreach (var load in loads.FindAll (load => load.allowSceneActivation)) {
				loaded.Add (load.scene);
				load.isDone = loads.Remove (load);
			}
		}

		/// <summary>
		/// The scene counts as loaded at once in this stub, unlike Unity, which finishes the load
		/// in a later frame.
		/// </summary>
		public static void LoadScene (string name, LoadSceneMode mode = LoadSceneMode.Single) {
			if (mode == LoadSceneMode.Single) {
				loaded.Clear ();
				active = name;
			}
			loaded.Add (name);
		}

		public static Scene GetSceneByName (string name) => new Scene { name = loaded.Contains (name) ? name : null };
		public static Scene GetActiveScene () => new Scene { name = active };

		public static void SetActiveScene (Scene scene) => active = scene.name ?? throw new ArgumentException ();

		public static void UnloadScene (string name) => loaded.Remove (name);
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		float fill;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp (value, 0, 1); }
	}
}
