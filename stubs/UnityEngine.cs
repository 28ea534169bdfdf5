// Stand-in for the Unity engine, which can't run here: only the types and members that src/ calls,
// plus the player-loop driver (Loop) that the host and the tests call. It renders, plays and reads
// nothing: each change a player would see or hear is printed as one line, and each draw is kept in
// screen pixels for the host to print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		public override string ToString() => $"{x},{y},{z}";
	}

	public struct Quaternion { public static Quaternion identity => new Quaternion(); }

	// Only scaling is kept: the scripts build no other matrix.
	public struct Matrix4x4
	{
		public Vector3 scale;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { scale = s };
		public static Matrix4x4 identity => TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		/// <summary>
		/// Prints four space-separated numbers, which MenuTests parses back; Unity's Rect prints
		/// labelled fields in parentheses.
		/// </summary>
		public override string ToString() => $"{x} {y} {width} {height}";
	}

	public class GUIStyleState { }

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public int fontSize;
	}

	public class GUISkin { public GUIStyle[] customStyles; }

	public enum KeyCode { Escape }

	public static class Input { public static bool GetKeyUp(KeyCode key) => key == KeyCode.Escape && Loop.escape; }

	public static class Screen { public static int width = 1920, height = 1080; }

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
		public static void Quit() => Console.WriteLine("Quit");
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Console.WriteLine("LoadLevelAsync " + name);
			// The new scene replaces every object not kept on the next frame.
			foreach (var g in Loop.scene.Where(g => !g.kept)) Object.Destroy(g, Loop.step);
			return new AsyncOperation();
		}
	}

	// Already finished when it is returned.
	public class AsyncOperation { }

	// Kept in playerprefs.txt in the working folder, one key=value a line.
	public static class PlayerPrefs
	{
		const string path = "playerprefs.txt";
		static Dictionary<string, string> Read() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		public static bool HasKey(string key) => Read().ContainsKey(key);
		public static string GetString(string key) => Read().GetValueOrDefault(key, "");
		/// <summary>
		/// Parses whatever string the key holds. Unity keeps ints and strings apart, so there
		/// GetInt on a key set with SetString gives the default.
		/// </summary>
		public static int GetInt(string key) => int.TryParse(GetString(key), out var v) ? v : 0;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		public static void SetString(string key, string value)
		{
			var all = Read();
			all[key] = value;
			File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix;
		static Rect Scaled(Rect r) => new Rect(r.x * matrix.scale.x, r.y * matrix.scale.y, r.width * matrix.scale.x, r.height * matrix.scale.y);
		public static void DrawTexture(Rect r, Texture2D t) => Loop.draws.Add($"texture {t.name} {Scaled(r)}");
		public static void Label(Rect r, string text, GUIStyle s) => Loop.draws.Add($"label {text} {Scaled(r)}");
		// True for the first button whose scaled rect holds this frame's click.
		public static bool Button(Rect r, string text, GUIStyle s)
		{
			var p = Scaled(r);
			Loop.draws.Add($"button {s.name} {p}");
			if (Loop.click is not { } c || c.x < p.x || c.y < p.y || c.x >= p.x + p.width || c.y >= p.y + p.height) return false;
			Loop.click = null;
			return true;
		}
	}

	public class Object
	{
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Accepts only a GameObject. Its components other than the Transform become shallow
			// MemberwiseClone copies, and no child objects are copied as Unity would copy them.
			var o = (GameObject)original;
			var copy = new GameObject(o.name + "(Clone)", o.tag);
			foreach (var c in o.comps.Skip(1))
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.comps.Add(k);
			}
			copy.transform.position = position;
			Console.WriteLine($"Instantiate {copy.name} at {position}");
			return copy;
		}

		/// <summary>
		/// Accepts only a GameObject: a component passed here throws on the cast, where Unity
		/// removes just that component. The delay is rounded to whole 0.1 s frames.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Loop.ends.Add((Loop.frame + Loop.Frames(t), (GameObject)obj));

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class Texture2D : Object { }

	public class GameObject : Object
	{
		public string tag;
		public Transform transform;
		internal List<Component> comps = new List<Component>();
		internal bool kept;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name, string tag = "Untagged")
		{
			this.name = name;
			this.tag = tag;
			transform = AddComponent<Transform>();
			Loop.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this, name = name };
			comps.Add(c);
			return c;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			activeSelf = value;
			Console.WriteLine($"SetActive {name} {value}");
		}

		public void SendMessage(string method)
		{
			bool received = false;
			foreach (var s in comps.OfType<MonoBehaviour>().ToList()) received |= s.Call(method);
			if (!received) Console.WriteLine($"SendMessage {method} has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag) => Loop.scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string method) => gameObject.SendMessage(method);
	}

	public class Transform : Component { public Vector3 position; }

	public class Collider : Component { }

	public class Behaviour : Component { public virtual bool enabled { get; set; } = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Unity calls the scripts' own methods by name, private ones too.
		internal bool Call(string method)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, null);
			return m != null;
		}

		public void Invoke(string method, float time) => Loop.invokes.Add((Loop.frame + Loop.Frames(time), this, method));
		public void CancelInvoke(string method) => Loop.invokes.RemoveAll(i => i.script == this && i.method == method);
		// Runs to its first yield at once, then a step a frame.
		public void StartCoroutine(IEnumerator routine)
		{
			// Yielded values are ignored, so any yielded wait lasts one frame here, unlike Unity,
			// which honours it.
			if (routine.MoveNext()) Loop.coroutines.Add(routine);
		}
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Light : Behaviour
	{
		public override bool enabled
		{
			get => base.enabled;
			set { base.enabled = value; Console.WriteLine($"Light {name} {(value ? "on" : "off")}"); }
		}
	}

	public class ParticleEmitter : Component { public void Emit() => Console.WriteLine("Emit " + name); }

	public class AudioSource : Behaviour
	{
		bool muted;
		public bool mute
		{
			get => muted;
			set { if (value != muted) Console.WriteLine($"Mute {name} {(value ? "on" : "off")}"); muted = value; }
		}
		// A muted source plays unheard.
		public void Play() { if (!muted) Console.WriteLine("Play " + name); }
	}

	public static class Physics
	{
		/// <summary>
		/// Measures from each object's position and needs only that a Collider exists; Unity tests
		/// the collider's shape against the sphere.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Loop.scene.Where(g => g.activeSelf && Vector3.Distance(g.transform.position, position) <= radius)
				.Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToArray();
	}

	// The player loop: the host's part, not Unity's API. Every frame is 0.1 s of game time.
	public static class Loop
	{
		public const float step = 0.1f;
		public static int frame;
		public static List<GameObject> scene = new List<GameObject>();
		public static List<string> draws = new List<string>();
		public static (float x, float y)? click;
		public static bool escape;
		internal static List<(int due, MonoBehaviour script, string method)> invokes = new();
		internal static List<IEnumerator> coroutines = new();
		internal static List<(int due, GameObject obj)> ends = new();

		public static int Frames(float seconds) => (int)MathF.Round(seconds / step);

		public static void Reset()
		{
			frame = 0;
			scene.Clear(); draws.Clear(); invokes.Clear(); coroutines.Clear(); ends.Clear();
		}

		static List<MonoBehaviour> Scripts() =>
			scene.Where(g => g.activeSelf).SelectMany(g => g.comps.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

		public static void Frame()
		{
			var fresh = Scripts().Where(s => !s.started).ToList();
			// Awake runs on the first frame after a script appears; Unity calls it when the
			// component is added or instantiated.
			foreach (var s in fresh) { s.Call("Awake"); s.Call("OnEnable"); }
			foreach (var s in fresh) { s.started = true; s.Call("Start"); }
			foreach (var s in Scripts().Where(s => s.started)) s.Call("Update");
			foreach (var i in invokes.Where(i => i.due <= frame).ToList()) { invokes.Remove(i); i.script.Call(i.method); }
			coroutines.RemoveAll(c => !c.MoveNext());
			draws.Clear();
			// OnGUI runs once a frame here; Unity calls it once for each GUI event, often more
			// than once a frame.
			foreach (var s in Scripts().Where(s => s.started)) { GUI.matrix = Matrix4x4.identity; s.Call("OnGUI"); }
			click = null;
			escape = false;
			foreach (var e in ends.Where(e => e.due <= frame).ToList())
			{
				ends.Remove(e);
				if (scene.Remove(e.obj)) Console.WriteLine("Destroy " + e.obj.name);
			}
			frame++;
		}
	}
}
