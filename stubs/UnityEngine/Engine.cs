// Stand-in for the Unity engine: the frame loop that plays a level (Awake, Start, Update,
// coroutines, OnGUI), the level registry and the input of one frame. Not a rebuilt Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly List<List<MonoBehaviour>> awakeQueue = new List<List<MonoBehaviour>>();
		static readonly List<(IEnumerator routine, MonoBehaviour owner)> coroutines = new List<(IEnumerator, MonoBehaviour)>();
		static string pendingLevel;
		public static string loadedLevel = "";
		public static bool quit;

		// input of the current frame
		public static Vector2? click;
		internal static bool clickTaken;
		public static string key;
		public static Vector2? typePoint;
		public static string typeText;
		internal static bool typeTaken;

		public static readonly List<string> controls = new List<string>();

		public static int LevelCount { get { return levels.Count; } }

		public static void RegisterLevel(string name, Action build) { levels[name] = build; }

		public static void LoadLevel(string name) { pendingLevel = name; }

		public static void LoadNow(string name)
		{
			objects.Clear(); behaviours.Clear(); started.Clear(); coroutines.Clear();
			loadedLevel = name;
			awakeQueue.Add(new List<MonoBehaviour>());
			levels[name]();
			List<MonoBehaviour> wach = awakeQueue[awakeQueue.Count - 1];
			awakeQueue.RemoveAt(awakeQueue.Count - 1);
			foreach (MonoBehaviour b in wach) Call(b, "Awake");
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (awakeQueue.Count > 0) awakeQueue[awakeQueue.Count - 1].Add(b);
			else Call(b, "Awake");
		}

		// one frame with the given input; the level asked for during it is built after it
		public static void Frame()
		{
			clickTaken = false; typeTaken = false;
			// Input.mousePosition changes only in frames with a click, with y flipped to count
			// from the bottom. Unity updates it from the real mouse every frame.
			if (click.HasValue) Input.mousePosition = new Vector3(click.Value.x, Screen.height - click.Value.y, 0);
			List<MonoBehaviour> jetzt = new List<MonoBehaviour>(behaviours);
			foreach (MonoBehaviour b in jetzt)
				if (started.Add(b)) Call(b, "Start");
			foreach (MonoBehaviour b in jetzt)
				if (b.enabled && behaviours.Contains(b)) Call(b, "Update");
			StepCoroutines();
			controls.Clear();
			GUI.skin = null; GUI.color = Color.white; GUI.contentColor = Color.white;
			foreach (MonoBehaviour b in jetzt)
				if (b.enabled && behaviours.Contains(b)) Call(b, "OnGUI");
			click = null; key = null; typePoint = null; typeText = null;
			// Time.time steps by a fixed 0.02 s per frame, whereas Unity's follows the real clock,
			// so wait 1.2 runs about 60 frames.
			Time.time += 0.02f;
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				LoadNow(name);
			}
		}

		public static void Wait(float seconds)
		{
			float bis = Time.time + seconds;
			while (Time.time < bis && !quit)
			{
				Frame();
				// eine Anfrage braucht echte Zeit
				if (coroutines.Exists(c => c.routine.Current is WWW w && !w.isDone)) System.Threading.Thread.Sleep(20);
			}
		}

		internal static void StartCoroutine(IEnumerator routine, MonoBehaviour owner)
		{
			if (Step(routine, owner)) coroutines.Add((routine, owner));
		}

		static void StepCoroutines()
		{
			foreach (var c in new List<(IEnumerator routine, MonoBehaviour owner)>(coroutines))
			{
				object warte = c.routine.Current;
				if (warte is WaitForSeconds w && Time.time < w.until) continue;
				if (warte is WWW www && !www.isDone) continue;
				if (!Step(c.routine, c.owner)) coroutines.Remove(c);
			}
		}

		static bool Step(IEnumerator routine, MonoBehaviour owner)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Report(owner, e); return false; }
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { Report(b, e.InnerException); }
		}

		static void Report(MonoBehaviour b, Exception e)
		{
			Console.WriteLine("Exception in " + b.GetType().Name + ": " + e);
		}
	}
}
