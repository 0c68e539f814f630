// Stand-in for the Unity engine (no renderer, no sound output): the player loop in simulated time, scenes, Time, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Behaviour> pending = new List<Behaviour>();
		internal static int deferDepth, frameCount;
		internal static double time, fixedTime;
		internal static bool inFixed;
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static string sceneToLoad;
		internal static int sceneIndex = -1;
		internal static string sceneName = "";
		static string dataPath;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static float FrameTime = 0.02f;
		public static TextWriter Log = Console.Out;
		public static int ErrorCount { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static string DataPath
		{
			get { return dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string e && e != "" ? e : Path.Combine(Directory.GetCurrentDirectory(), "savedata"); }
			set { dataPath = value; PlayerPrefs.Forget(); }
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void ClearScenes() { scenes.Clear(); }
		internal static string SceneName(int i) => i >= 0 && i < scenes.Count ? scenes[i].Key : null;

		public static void Reset()
		{
			foreach (var g in objects.ToArray()) if (g.transform._parent == null) Kill(g);
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); pending.Clear();
			deferDepth = frameCount = 0; time = fixedTime = 0; inFixed = false;
			sceneToLoad = null; sceneIndex = -1; sceneName = "";
			Time.fixedDeltaTime = 0.02f;
			ErrorCount = 0; QuitRequested = false;
			Input.Clear(); Random.Reset(); PlayerPrefs.Forget();
			AudioListener.volume = 1f; QualitySettings.level = 5;
		}

		public static void LoadFirst(string scene) { LoadNow(scene); }

		public static void Run(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end) Frame();
		}

		// input: the player's taps of this frame, handled as the event system does, after the physics step and before Update.
		public static void Frame(Action input = null)
		{
			frameCount++;
			time += FrameTime;
			Time.deltaTime = FrameTime;
			Input.BeginFrame();
			for (int guard = 0; guard < 10; guard++)
			{
				var ns = Live().Where(b => !b.started).ToList();
				if (ns.Count == 0) break;
				foreach (var b in ns) if (!b.started && Ok(b)) { b.started = true; Call(b, "Start", null); }
			}
			float fdt = Time.fixedDeltaTime;
			while (fixedTime + fdt <= time + 1e-9)
			{
				fixedTime += fdt;
				inFixed = true; Time.deltaTime = fdt;
				Send("FixedUpdate");
				try { Physics.Step(fdt); } catch (Exception e) { Exception(e, "Physics"); }
				inFixed = false; Time.deltaTime = FrameTime;
			}
			try { input?.Invoke(); } catch (Exception e) { Exception(e, "input"); }
			Send("Update");
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.wait is WaitForEndOfFrame || c.frame >= frameCount) continue;
				if (c.wait is WaitForSeconds && time < c.until - 1e-9) continue;
				if (c.wait is Coroutine n && !n.done) continue;
				Step(c);
			}
			Send("LateUpdate");
			// OnGUI is sent once per frame here, whereas Unity calls it at least twice per frame
			// (layout and repaint) and again for each input event.
			Send("OnGUI");
			foreach (var c in coroutines.ToArray()) if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
			coroutines.RemoveAll(c => c.done);
			var q = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (var o in q) Kill(o);
			if (sceneToLoad != null) { var s = sceneToLoad; sceneToLoad = null; LoadNow(s); }
			Input.EndFrame();
		}

		internal static void RequestLoad(string name) { sceneToLoad = name; }

		static void LoadNow(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			foreach (var g in objects.ToArray()) if (g.transform._parent == null && !g.keep) Kill(g);
			sceneIndex = i; sceneName = name;
			deferDepth++;
			try { scenes[i].Value(); }
			catch (Exception e) { Exception(e, "scene " + name); }
			finally { deferDepth--; }
			FlushPending();
		}

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetAcceleration(Vector3 a) { Input.acceleration = a; }
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase) { Input.SetTouch(fingerId, position, phase); }

		internal static void Dispatch(GameObject target, string message, object arg)
		{
			foreach (var c in target.components.ToArray())
				if (c is MonoBehaviour b && b._enabled && b.Alive) Call(b, message, arg);
		}

		// Messages
		static bool Ok(Behaviour b) => b._enabled && b.Alive && b.onEnabled && b.go.activeInHierarchy;
		static List<Behaviour> Live()
		{
			var r = new List<Behaviour>();
			foreach (var g in objects.ToArray())
				if (g.activeInHierarchy) foreach (var c in g.components) if (c is Behaviour b && b.onEnabled && b._enabled) r.Add(b);
			return r;
		}
		static void Send(string msg)
		{
			foreach (var b in Live()) if (b.started && Ok(b) && FindMethod(b.GetType(), msg) != null) Call(b, msg, null);
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((t, name), out m)) return m;
			for (var x = t; m == null && x != null && x != typeof(Component); x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}

		internal static void Call(Behaviour b, string msg, object arg)
		{
			var m = FindMethod(b.GetType(), msg);
			if (m == null) return;
			try
			{
				var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Exception(e.InnerException, b.GetType().Name + "." + msg); }
		}

		internal static void Exception(Exception e, string where)
		{
			var at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
			Error(e.GetType().Name + ": " + e.Message + " (in " + where + ") " + at);
		}
		internal static void Error(string line) { ErrorCount++; Log.WriteLine("Error: " + line); }

		internal static void Step(Coroutine c)
		{
			if (!c.owner.Alive) { c.done = true; return; }
			try
			{
				if (!c.e.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Exception(e, c.owner.GetType().Name + " coroutine"); return; }
			c.wait = c.e.Current;
			c.frame = frameCount;
			if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
		}

		// Life cycle
		internal static void Added(Component c)
		{
			if (c is not Behaviour b) return;
			if (deferDepth > 0) { b.pending = true; pending.Add(b); }
			else if (c.go.activeInHierarchy) Wake(b);
		}
		internal static void FlushPending()
		{
			if (deferDepth > 0) return;
			var list = pending.ToArray();
			pending.Clear();
			foreach (var b in list) b.pending = false;
			foreach (var b in list) if (b.Alive && b.go.activeInHierarchy) Wake(b);
		}
		internal static void Wake(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b._enabled && !b.onEnabled && b.Alive && b.go.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable", null); }
		}
		internal static void Sleep(Behaviour b)
		{
			if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null); }
		}
		internal static void ActivateTree(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is Behaviour b && !b.pending && g.activeInHierarchy) Wake(b);
			foreach (var t in g.transform.children.ToArray()) if (t.go._active && g.activeInHierarchy) ActivateTree(t.go);
		}
		internal static void DeactivateTree(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is Behaviour b) { Sleep(b); foreach (var co in coroutines) if (co.owner == b) co.done = true; }
			foreach (var t in g.transform.children.ToArray()) if (t.go._active) DeactivateTree(t.go);
		}

		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) DeactivateTree(g);
				KillTree(g);
				g.transform._parent?.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
				if (c is Behaviour b)
				{
					Sleep(b);
					foreach (var co in coroutines) if (co.owner == b) co.done = true;
					if (b.awoken) Call(b, "OnDestroy", null);
				}
				c.destroyed = true;
				c.go?.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void KillTree(GameObject g)
		{
			foreach (var t in g.transform.children.ToArray()) KillTree(t.go);
			foreach (var c in g.components.ToArray())
			{
				if (c is Behaviour b && b.awoken) Call(b, "OnDestroy", null);
				c.destroyed = true;
			}
			g.destroyed = true;
			objects.Remove(g);
		}
	}

	public static class Time
	{
		public static float time => (float)(EngineHost.inFixed ? EngineHost.fixedTime : EngineHost.time);
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum RuntimePlatform { WindowsEditor = 7, WindowsPlayer = 2, Android = 11, IPhonePlayer = 8 }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, whereas Unity reports the platform the player actually runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>
		/// Comes from EngineHost.DataPath, which is the GAME_DATA_DIR environment variable or else
		/// a savedata folder in the working directory, and the folder is created on every read;
		/// Unity picks a platform-specific folder.
		/// </summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath; } }
		public static int loadedLevel => EngineHost.sceneIndex;
		public static string loadedLevelName => EngineHost.sceneName;
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(EngineHost.SceneName(index) ?? "#" + index); }
		/// <summary>
		/// Only writes the URL to EngineHost.Log; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Log.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// Only logs and sets QuitRequested, so frames keep running until the host checks that
		/// flag; Unity shuts the player down.
		/// </summary>
		public static void Quit() { EngineHost.Log.WriteLine("Application.Quit"); EngineHost.QuitRequested = true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		/// <summary>
		/// The mode is ignored, so Additive also destroys every root object not marked by
		/// DontDestroyOnLoad, unlike Unity, which keeps the current scene loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.RequestLoad(sceneName); }
	}
}
