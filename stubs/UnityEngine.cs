// A plain stand-in for the Unity engine, which is not to be had here: not Unity, and no renderer. It keeps one
// scene of GameObjects, steps the engine's loop when the host calls Engine.Frame, and holds only the members
// that this project's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool dead(Object o) { return o is null || o.destroyed; }
		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return dead(a) || dead(b) ? dead(a) && dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Makes only an empty GameObject with the name and layer copied. Unity instead copies
		/// every component and child, and also accepts any Object, not just a GameObject.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject g = (GameObject)original;
			GameObject copy = new GameObject(g.name + "(Clone)");
			copy.layer = g.layer;
			return copy;
		}

		public static void DestroyImmediate(Object o)
		{
			if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; return; }
			GameObject g = (GameObject)o;
			foreach (Transform child in g.transform.children.ToArray()) DestroyImmediate(child.gameObject);
			g.transform.parent = null;
			GameObject.scene.Remove(g);
			foreach (Component each in g.components) each.destroyed = true;
			g.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene) scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Matches the whole name only, unlike Unity, which also takes a "/"-separated path.
		/// </summary>
		public static GameObject Find(string name) { return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Type.GetType(className, true)); }

		Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.type) == null) AddComponent(need.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			// Awake is sent even when the object is inactive. Unity waits until the object is
			// activated.
			if (c is MonoBehaviour m) m.Send("Awake");
			return c;
		}

		Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>
		/// Includes inactive children, unlike Unity, whose default leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = components.OfType<T>().ToList();
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal void Send(string message)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { method?.Invoke(this, null); }
			catch (TargetInvocationException e) { Debug.Log("Exception in " + GetType().Name + "." + message + ": " + e.InnerException); }
		}

		/// <summary>
		/// Returns nothing, whereas Unity returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(routine); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// Adds the parent's position without its rotation or scale, unlike Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles
		{
			// Angles are summed axis by axis, whereas Unity composes the rotations.
			get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
		}

		// Kept as the euler angles it stands for (the engine's Z, X, Y order).
		public Quaternion localRotation
		{
			set
			{
				Quaternion q = value;
				const float deg = 180f / MathF.PI;
				localEulerAngles = new Vector3(MathF.Asin(Math.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1)) * deg,
					MathF.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y)) * deg,
					MathF.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z)) * deg);
			}
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main { get { return GameObject.scene.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>(); } }

		// An orthographic projection: orthographicSize is half the screen's height in world units.
		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			// Ignores the camera's rotation and rect, which Unity's projection takes into account.
			float pixelsPerUnit = Screen.height / (2 * orthographicSize);
			Vector3 d = point - transform.position;
			return new Vector3(Screen.width / 2f + d.x * pixelsPerUnit, Screen.height / 2f + d.y * pixelsPerUnit, d.z);
		}
	}

	public class Rigidbody : Component { public bool useGravity; }
	public class ParticleSystem : Component { }
	public class AudioClip : Object { }
	public class TextAsset : Object { public string text; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set. In Unity it turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return (x, y, width, height).GetHashCode(); }
		public override string ToString() { return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")"; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Screen
	{
		public static int width = 1024, height = 768;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public class Time
	{
		public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { A = 97 }

	public class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
	}

	public class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Application
	{
		// Scenes are not written: the scene asked for is only recorded.
		public static string levelToLoad;
		public static void LoadLevel(string name) { levelToLoad = name; Debug.Log("LoadLevel " + name); }
	}

	public class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// Reads the Resources folder beside the build: text as a TextAsset, a prefab as a new (unplaced)
		// GameObject, a sound as an AudioClip.
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
			if (file == null) return null;
			Object found;
			switch (Path.GetExtension(file))
			{
			// The prefab's content is not read: the object has no components or children, unlike
			// the asset Unity loads.
			case ".prefab": found = new GameObject(name, false); break;
			case ".wav": found = new AudioClip { name = name }; break;
			default: found = new TextAsset { name = name, text = File.ReadAllText(file) }; break;
			}
			return type.IsInstanceOfType(found) ? found : null;
		}
	}

	public class LayerMask
	{
		// The layer names of the project's settings, one "index name" a line.
		public static int NameToLayer(string layerName)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt")))
			{
				string[] layer = line.Split(' ');
				if (layer[1] == layerName) return int.Parse(layer[0]);
			}
			return -1;
		}
	}

	public class Random
	{
		static System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// The host's side of the stand-in: what the engine's player does around the scripts.
	/// </summary>
	public static class Engine
	{
		class Routine { public IEnumerator body; public float resumeAt; public int frame; }
		static List<Routine> routines = new List<Routine>();
		static int frameCount;
		static float fixedTime;

		// A new scene: every object destroyed, the clocks and the scene asked for cleared.
		public static void Reset()
		{
			foreach (GameObject g in GameObject.scene.ToArray()) if (g.transform.parent == null) Object.DestroyImmediate(g);
			routines.Clear();
			Time.time = fixedTime = 0;
			Time.timeScale = 1;
			Application.levelToLoad = null;
		}

		// Holds a key down for the next frame.
		public static void Press(KeyCode key) { Input.pressed.Add(key); }

		// One frame of deltaTime seconds: Start, FixedUpdate for each fixed step of scaled time, Update,
		// the coroutines that are due, LateUpdate.
		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Live(false)) { m.started = true; m.Send("Start"); }
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
				foreach (MonoBehaviour m in Live(true)) m.Send("FixedUpdate");
			foreach (MonoBehaviour m in Live(true)) m.Send("Update");
			foreach (Routine r in routines.ToArray())
				if (r.frame < frameCount && Time.time >= r.resumeAt) { routines.Remove(r); Resume(r.body); }
			foreach (MonoBehaviour m in Live(true)) m.Send("LateUpdate");
			Input.pressed.Clear();
		}

		static List<MonoBehaviour> Live(bool started)
		{
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled && m.started == started).ToList();
		}

		internal static void Resume(IEnumerator body)
		{
			if (!body.MoveNext()) return;
			WaitForSeconds wait = body.Current as WaitForSeconds;
			routines.Add(new Routine { body = body, resumeAt = Time.time + (wait == null ? 0 : wait.seconds), frame = frameCount });
		}
	}
}
