// Stand-in for the Unity engine: the frame loop, level loads, coroutines, input, time and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the engine does for the scripts. A level is a set-up in code registered under its name; the
	/// host starts one, sets input and runs frames.
	/// </summary>
	public static class Host
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		static readonly List<string> levelNames = new List<string>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static string nextLevel;
		static bool loading;

		public static void AddLevel(string name, Action setUp)
		{
			if (!levels.ContainsKey(name)) levelNames.Add(name);
			levels[name] = setUp;
		}

		/// <summary>Begins anew: every object goes, time and input start over, and the level loads.</summary>
		public static void Start(string level)
		{
			foreach (GameObject g in GameObject.all) g.Kill();
			GameObject.all.Clear();
			behaviours.Clear();
			routines.Clear();
			doomed.Clear();
			Input.axes.Clear();
			Input.down.Clear();
			Time.time = 0;
			Load(level, false);
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		/// <summary>Presses a key (a KeyCode name) or a button for the next frame.</summary>
		public static void Press(string name) { Input.down.Add(name); }

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			foreach (MonoBehaviour b in Running())
				if (!b.started && Runs(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			Each("FixedUpdate");
			Each("Update");
			foreach (Routine r in routines.ToArray())
				if (!r.owner) routines.Remove(r);
				else if (r.resumeAt <= Time.time) Step(r);
			Each("LateUpdate");
			foreach (EventType pass in new[] { EventType.Layout, EventType.Repaint })
			{
				Event.current = new Event { type = pass };
				Each("OnGUI");
			}
			Input.down.Clear();
			foreach (GameObject g in doomed) g.Kill();
			doomed.Clear();
			Prune();
			if (nextLevel != null) Load(nextLevel, true);
			Time.time += Time.deltaTime;
		}

		static void Step(Routine r)
		{
			if (!r.steps.MoveNext()) routines.Remove(r);
			else
			{
				WaitForSeconds wait = r.steps.Current as WaitForSeconds;
				r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			}
		}

		/// <summary>Every object not kept goes, the level is set up and wakes, then the scripts hear of the load unless it is the first.</summary>
		static void Load(string level, bool announce)
		{
			nextLevel = null;
			foreach (GameObject g in GameObject.all.ToArray())
				if (!g.kept) g.Kill();
			Prune();
			loading = true;
			levels[level]();
			loading = false;
			Application.loadedLevelName = level;
			WakeAll();
			if (announce)
				foreach (MonoBehaviour b in Running()) Send(b, "OnLevelWasLoaded", levelNames.IndexOf(level));
		}

		static void Prune()
		{
			GameObject.all.RemoveAll(g => g.dead);
			behaviours.RemoveAll(b => b.dead);
		}

		/// <summary>Awake, once, for each behaviour of an active object; held back while a level is set up.</summary>
		internal static void WakeAll()
		{
			for (int i = 0; !loading && i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.awoken && b && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			}
		}

		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Running() { return behaviours.FindAll(Runs); }

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Running())
				if (b.started && Runs(b)) Send(b, message);
		}

		/// <summary>Calls the script's method of that name, public or private, with as many of the arguments as it takes.</summary>
		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			Type type = b.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((type, message), out m))
				methods[(type, message)] = m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.nextLevel = name; }
	}

	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Backspace, Space, Alpha1, I, U, Y }

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> down = new HashSet<string>();

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}

		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
	}

	public static class Screen
	{
		public static bool lockCursor;
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum EventType { Layout, Repaint }

	/// <summary>The GUI event that OnGUI handles now; each frame has a layout pass, then a repaint pass.</summary>
	public class Event
	{
		public static Event current { get; internal set; }
		public EventType type { get; internal set; }
	}

	/// <summary>Nothing is drawn.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static float fogDensity;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Reads the files under Resources beside the program; a file is named after itself without its extension.</summary>
	public static class Resources
	{
		static string Folder(string path) { return Path.Combine(AppContext.BaseDirectory, "Resources", path); }

		public static T Load<T>(string path) where T : Object
		{
			string folder = Folder(Path.GetDirectoryName(path));
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder))
					if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path)) return (T)Make(typeof(T), file);
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Folder(path);
			List<T> found = new List<T>();
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder)) found.Add((T)Make(typeof(T), file));
			found.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			return found.ToArray();
		}

		static Object Make(Type type, string file)
		{
			Object made;
			if (type == typeof(Sprite)) made = new Sprite { texture = (Texture2D)Make(typeof(Texture2D), file) };
			else if (type == typeof(TextAsset)) made = new TextAsset { text = File.ReadAllText(file) };
			else made = (Object)Activator.CreateInstance(type);
			made.name = Path.GetFileNameWithoutExtension(file);
			return made;
		}
	}
}
