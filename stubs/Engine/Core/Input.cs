// Stand-in for the Unity engine (no renderer, no sound output): Input set by the host, Touch, KeyCode, PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift = 304
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> downNext = new HashSet<KeyCode>(), upNext = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 acceleration { get; internal set; }
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		/// <summary>
		/// Only "Jump" is known here, held while Space is down; any other name gives false, where
		/// Unity reads the buttons set in its Input Manager.
		/// </summary>
		public static bool GetButton(string buttonName) => buttonName == "Jump" && held.Contains(KeyCode.Space);
		public static float GetAxis(string axisName)
		{
			// These axes jump straight to -1, 0 or 1 from the arrow keys alone, without the
			// smoothing or the A/D and W/S keys of Unity's default axes.
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			// On a phone the first finger moves the mouse: its movement this frame, at the mouse axes' sensitivity of 0.1.
			if (axisName == "Mouse X" && touchList.Count > 0) return touchList[0].deltaPosition.x * 0.1f;
			if (axisName == "Mouse Y" && touchList.Count > 0) return touchList[0].deltaPosition.y * 0.1f;
			return 0;
		}
		public static Touch[] touches => touchList.ToArray();
		public static int touchCount => touchList.Count;
		public static Touch GetTouch(int index) => touchList[index];

		internal static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown && held.Add(key)) downNext.Add(key);
			if (!isDown && held.Remove(key)) upNext.Add(key);
		}
		internal static void SetTouch(int id, Vector2 pos, TouchPhase phase)
		{
			int i = touchList.FindIndex(t => t.fingerId == id);
			var old = i >= 0 ? touchList[i].position : pos;
			var t = new Touch { fingerId = id, position = pos, deltaPosition = pos - old, phase = phase };
			if (i >= 0) touchList[i] = t; else touchList.Add(t);
		}
		internal static void BeginFrame()
		{
			down = downNext; up = upNext;
			downNext = new HashSet<KeyCode>(); upNext = new HashSet<KeyCode>();
		}
		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				var t = touchList[i];
				t.deltaPosition = Vector2.zero;
				if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
		}
		internal static void Clear()
		{
			held.Clear(); downNext.Clear(); upNext.Clear(); down.Clear(); up.Clear(); touchList.Clear();
			acceleration = Vector3.zero;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> read;
		// Read from the file the first time the preferences are used, as a new process does.
		static Dictionary<string, object> prefs => read ??= Load();
		static string File => Path.Combine(EngineHost.DataPath, "playerprefs.txt");

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		/// <summary>
		/// Each setter and DeleteKey rewrites the whole file at once, where Unity holds changes
		/// until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static void SetFloat(string key, float value) { prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; Save(); }
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			System.IO.File.WriteAllLines(File, prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + " " + Uri.EscapeDataString(kv.Key) + " " +
				Uri.EscapeDataString(kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
		}
		internal static void Forget() { read = null; }
		static Dictionary<string, object> Load()
		{
			var prefs = new Dictionary<string, object>();
			if (!System.IO.File.Exists(File)) return prefs;
			foreach (var line in System.IO.File.ReadAllLines(File))
			{
				var p = line.Split(' ');
				if (p.Length != 3) continue;
				var v = Uri.UnescapeDataString(p[2]);
				prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
			}
			return prefs;
		}
	}
}
