// Stand-in for the Unity engine: the frame loop that calls the scripts, and time, input, screen, application, PlayerPrefs and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host (the start program and the tests) uses to run the game: scenes, frames, the seed, quitting, the PlayerPrefs file.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool building;
		internal static string pendingScene;
		internal static int frame;

		/// <summary>Where Debug.Log and the stand-ins print.</summary>
		public static TextWriter Out = Console.Out;

		public static bool HasQuit { get; internal set; }

		/// <summary>Starts a new game: no objects, time zero, the PlayerPrefs kept in the given file.</summary>
		public static void Reset(string playerPrefsFile, int seed)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			colliders = new List<Collider>();
			coroutines = new List<Coroutine>();
			scenes = new Dictionary<string, Action>();
			pendingScene = null;
			frame = 0;
			HasQuit = false;
			Time.time = Time.fixedTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			Input.Set(Vector3.zero, false, false);
			Random.Seed(seed);
			PlayerPrefs.Open(playerPrefsFile);
			Physics.Reset();
			PoolManager.Pools.Clear();
			FacebookAndroid.Reset();
		}

		/// <summary>A scene that Application.LoadLevelAdditiveAsync can load by name.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Builds a scene; its scripts wake (Awake, OnEnable) only once the whole scene is built.</summary>
		public static void BuildScene(Action build)
		{
			int first = behaviours.Count;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (MonoBehaviour mb in behaviours.GetRange(first, behaviours.Count - first))
			{
				if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy)
					continue;
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.enabled)
					Call(mb, "OnEnable");
			}
		}

		/// <summary>One frame of 1/60 s with the host's input: fixed steps (FixedUpdate, then triggers), Update, coroutines, LateUpdate.</summary>
		public static void Step(Vector3 mousePosition, bool mouseHeld, bool escapeDown)
		{
			Input.Set(mousePosition, mouseHeld, escapeDown);
			Time.realtimeSinceStartup += FrameTime;
			float dt = FrameTime * Time.timeScale;
			Time.time += dt;
			RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.SendTriggers();
			}
			Time.deltaTime = dt;
			RunStarts();
			CallAll("Update");
			RunCoroutines();
			CallAll("LateUpdate");
			if (pendingScene != null)
			{
				BuildScene(scenes[pendingScene]);
				pendingScene = null;
			}
			frame++;
		}

		public static void ApplicationPause(bool pause)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (IsLive(mb))
					Call(mb, "OnApplicationPause", pause);
		}

		/// <summary>Awake, enabled, and on an active object: checked at each call, since a script may turn another off mid-frame.</summary>
		static bool IsLive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || !IsLive(mb))
					continue;
				mb.started = true;
				Call(mb, "Start");
			}
		}

		static void CallAll(string methodName)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && IsLive(mb))
					Call(mb, methodName);
			}
		}

		/// <summary>Calls a script's own method by name, whatever its visibility; an exception is printed and the frame goes on.</summary>
		internal static void Call(MonoBehaviour mb, string methodName, params object[] args)
		{
			MethodInfo method = Find(mb.GetType(), methodName, args.Length);
			if (method == null)
				return;
			try
			{
				method.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Log("Exception in " + mb.GetType().Name + "." + methodName + ": " + e.InnerException);
			}
		}

		static MethodInfo Find(Type type, string methodName, int argCount)
		{
			var key = (type, methodName, argCount);
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == methodName && m.GetParameters().Length == argCount)
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs a coroutine to its next yield: null or a number waits a frame, WaitForSeconds waits game time.</summary>
		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Log("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeFrame = frame + 1;
			c.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c))
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (frame >= c.resumeFrame && Time.time >= c.resumeTime)
					Advance(c);
			}
		}

		internal static void StopCoroutines(GameObject go)
		{
			coroutines.RemoveAll(c => c.owner.gameObject == go);
		}

		internal static void Log(object message)
		{
			Out.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		internal static float fixedTime;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static bool held, wasHeld, escape;

		public static Vector3 mousePosition { get; private set; }

		internal static void Set(Vector3 position, bool mouseHeld, bool escapeDown)
		{
			wasHeld = held;
			held = mouseHeld;
			mousePosition = position;
			escape = escapeDown;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && held && !wasHeld;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && escape;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static int sleepTimeout { get; set; }
	}

	public class AsyncOperation { }

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static bool isLoadingLevel { get { return Engine.pendingScene != null; } }

		public static void Quit()
		{
			Engine.Log("Application.Quit");
			Engine.HasQuit = true;
		}

		public static void OpenURL(string url)
		{
			Engine.Log("OpenURL " + url);
		}

		/// <summary>Builds the scene that the host registered under that name, at the end of this frame.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Engine.pendingScene = levelName;
			return new AsyncOperation();
		}
	}

	/// <summary>Ints kept in a plain file of key=value lines, written on each change, so they outlive the program.</summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, int> values = new Dictionary<string, int>();

		internal static void Open(string file)
		{
			path = file;
			values = new Dictionary<string, int>();
			if (path != null && File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int eq = line.LastIndexOf('=');
					if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v))
						values[line.Substring(0, eq)] = v;
				}
			}
		}

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out int v) ? v : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (path == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log(message);
		}
	}
}
