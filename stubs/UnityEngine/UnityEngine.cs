// Stand-in for the Unity engine: the types and members the game's scripts use, doing plain work
// (no rendering, no physics). Not a rebuilt Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	// kept as Euler angles in degrees
	public struct Quaternion
	{
		Vector3 euler;
		public Vector3 eulerAngles
		{
			get { return new Vector3(Norm(euler.x), Norm(euler.y), Norm(euler.z)); }
			set { euler = value; }
		}
		static float Norm(float w) { w %= 360f; return w < 0 ? w + 360f : w; }
		public static Quaternion Euler(Vector3 e) { Quaternion q = new Quaternion(); q.euler = e; return q; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public static class Mathf { public static float Abs(float f) { return Math.Abs(f); } }

	public class Object
	{
		public string name;
		/// <summary>
		/// This is only a null check; Unity's bool conversion also gives false for destroyed
		/// objects.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
	}

	public class Texture2D : Object { public TextureWrapMode wrapMode; }
	public class AudioClip : Object { }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }
	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer }

	public class Material : Object
	{
		public Color color = Color.white;
		public readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		public void SetTexture(string name, Texture2D tex) { textures[name] = tex; }
	}

	public class GameObject : Object
	{
		readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// a name, or a path of names such as "kameras/2"
		public static GameObject Find(string name)
		{
			string[] teile = name.Split('/');
			GameObject o = Engine.objects.Find(g => g.name == teile[0]);
			for (int i = 1; i < teile.Length && o != null; i++)
			{
				Transform kind = o.transform.children.Find(t => t.name == teile[i]);
				o = kind == null ? null : kind.gameObject;
			}
			return o;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(routine, this); }
	}

	// positions follow the parent's position; a rotation is the parent's Euler angles plus the local ones
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		Quaternion localRotation;

		public new string name { get { return gameObject.name; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
		public Transform parent
		{
			get { return parentT; }
			set { parentT?.children.Remove(this); parentT = value; value?.children.Add(this); }
		}
		public Vector3 position
		{
			// Only the parent's position is added. Unity also applies the parent's rotation and
			// scale, so children here do not turn with their parent.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Quaternion rotation
		{
			// Parent and local Euler angles are added together here, whereas Unity composes the
			// two quaternions.
			get { return parentT == null ? localRotation : Quaternion.Euler(parentT.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles); }
		}
		public Vector3 forward
		{
			get
			{
				Vector3 e = rotation.eulerAngles;
				double p = e.x * Math.PI / 180, y = e.y * Math.PI / 180;
				return new Vector3((float)(Math.Sin(y) * Math.Cos(p)), (float)-Math.Sin(p), (float)(Math.Cos(y) * Math.Cos(p)));
			}
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 ziel)
		{
			Vector3 d = ziel - position;
			if (d.magnitude == 0) return;
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI);
			rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0));
		}
	}

	public class Renderer : Component { public bool enabled = true; public Material material = new Material(); }
	public class Camera : Behaviour { public float farClipPlane = 1000; }
	public class Skybox : Behaviour { public Material material = new Material(); }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		/// <summary>
		/// Only logs the clip name; Unity plays the sound.
		/// </summary>
		public void Play() { Debug.Log("Sound: " + clip.name + (loop ? " (loop)" : "")); }
	}

	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }

	public class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle(), window = new GUIStyle();
		public GUIStyle[] customStyles = { new GUIStyle() };
	}

	// draws nothing: records each control of the last OnGUI pass
	public static class GUI
	{
		static readonly GUISkin standard = new GUISkin();
		static GUISkin aktSkin;
		static Vector2 offset;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public delegate void WindowFunction(int id);

		public static GUISkin skin { get { return aktSkin ?? standard; } set { aktSkin = value; } }

		static Rect Record(string kind, Rect r, string text)
		{
			Rect a = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			Engine.controls.Add(kind + " " + a.x + "," + a.y + "," + a.width + "," + a.height + (text == null ? "" : " \"" + text + "\""));
			return a;
		}

		static bool Clicked(Rect a)
		{
			if (Engine.clickTaken || !Engine.click.HasValue || !a.Contains(Engine.click.Value)) return false;
			Engine.clickTaken = true;
			return true;
		}

		public static void Label(Rect r, string text) { Record("Label", r, text); }
		/// <summary>
		/// The style is ignored here; Unity draws the label with it.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text); }
		public static void Label(Rect r, Texture2D bild) { Record("Image", r, bild == null ? null : bild.name); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static bool Button(Rect r, string text) { return Clicked(Record("Button", r, text)); }
		public static bool Toggle(Rect r, bool wert, string text) { return Clicked(Record("Toggle", r, text + (wert ? " [x]" : " [ ]"))) ? !wert : wert; }
		public static string TextField(Rect r, string text) { return TextField(r, text, int.MaxValue); }
		public static string TextField(Rect r, string text, int max)
		{
			Rect a = Record("TextField", r, text);
			if (Engine.typeTaken || !Engine.typePoint.HasValue || !a.Contains(Engine.typePoint.Value)) return text;
			Engine.typeTaken = true;
			string neu = Engine.typeText;
			return neu.Length > max ? neu.Substring(0, max) : neu;
		}
		public static Rect Window(int id, Rect r, WindowFunction func, string titel) { return Fenster(id, r, func, titel); }
		public static Rect Window(int id, Rect r, WindowFunction func, Texture2D bild) { return Fenster(id, r, func, bild == null ? null : bild.name); }
		static Rect Fenster(int id, Rect r, WindowFunction func, string titel)
		{
			Record("Window", r, titel);
			Vector2 alt = offset;
			offset = new Vector2(alt.x + r.x, alt.y + r.y);
			try { func(id); }
			finally { offset = alt; }
			return r;
		}
		/// <summary>
		/// Empty here; in Unity it raises the window above the others.
		/// </summary>
		public static void BringWindowToFront(int id) { }
	}

	public static class Resources
	{
		// Resources/<path>.png or .wav beside the program
		public static Object Load(string path)
		{
			string basis = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(basis + ".png")) return new Texture2D { name = path };
			if (File.Exists(basis + ".wav")) return new AudioClip { name = path };
			return null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory only and are lost when the process ends; Unity stores PlayerPrefs
		/// on disk.
		/// </summary>
		static readonly Dictionary<string, object> werte = new Dictionary<string, object>();
		public static void SetString(string k, string v) { werte[k] = v; }
		public static string GetString(string k) { return werte.TryGetValue(k, out object v) ? v as string ?? "" : ""; }
		public static void SetInt(string k, int v) { werte[k] = v; }
		public static int GetInt(string k) { return werte.TryGetValue(k, out object v) && v is int i ? i : 0; }
		public static void DeleteAll() { werte.Clear(); }
	}

	public static class Application
	{
		public static int levelCount { get { return Engine.LevelCount; } }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		/// <summary>
		/// Fixed to LinuxPlayer, while Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 x 768, while Unity gives the current screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool lockCursor;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool GetKey(string name) { return Engine.key == name; }
		/// <summary>
		/// Uses the same test as GetKey, since a key is set for one frame only. Unity separates the
		/// frame of the press from holding the key.
		/// </summary>
		public static bool GetKeyDown(string name) { return Engine.key == name; }
		/// <summary>
		/// Any click counts as Fire1, while Unity maps buttons through its input manager.
		/// </summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && Engine.click.HasValue; }
	}

	public static class Time { public static float time; }

	public static class Debug { public static void Log(object text) { Console.WriteLine(text); } }

	public class WaitForSeconds
	{
		internal readonly float until;
		public WaitForSeconds(float s) { until = Time.time + s; }
	}

	// downloads its URL over HTTP
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly Task<byte[]> laden;
		string fehler;

		public WWW(string url)
		{
			laden = Task.Run(async () =>
			{
				try { return await client.GetByteArrayAsync(url); }
				catch (Exception e) { fehler = e.Message; return new byte[0]; }
			});
		}
		public bool isDone { get { return laden.IsCompleted; } }
		public string error { get { return laden.IsCompleted ? fehler : null; } }
		public byte[] bytes { get { return laden.Result; } }
		public string data { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string s) { return int.Parse(s); }
	}
}
