// Stand-in for Unity's runtime services: Time, Screen, Input (fed by the host or a test), Debug,
// PlayerPrefs (kept in a file by the host, empty for tests), SystemLanguage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		internal static float unscaledDelta = 1f / 30f;
		public static float deltaTime { get { return unscaledDelta * timeScale; } }
		public static float time;
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public enum SystemLanguage { Japanese, English, Korean, Chinese, Unknown }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	/// <summary>Input as fed from outside (the host's commands or a test), with Unity's
	/// down/up-for-one-frame meaning: what is fed before a frame holds for that frame. A touch
	/// that has not ended stays down, Stationary, in the frames after.</summary>
	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
		internal static readonly HashSet<int> buttonsUp = new HashSet<int>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }
		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		/// <summary>Feeds a press of the mouse button at a screen point for the next frame.</summary>
		public static void FeedMouseDown(Vector3 at) { mousePosition = at; buttonsDown.Add(0); buttonsHeld.Add(0); }

		/// <summary>Feeds a release of the mouse button at a screen point for the next frame.</summary>
		public static void FeedMouseUp(Vector3 at) { mousePosition = at; buttonsUp.Add(0); buttonsHeld.Remove(0); }

		/// <summary>Feeds the finger's touch for the next frame.</summary>
		public static void FeedTouch(Vector2 at, TouchPhase phase) { touches.Clear(); touches.Add(new Touch { position = at, phase = phase }); }

		/// <summary>Feeds a key press and release for the next frame.</summary>
		public static void FeedKey(KeyCode key) { keysDown.Add(key); keysUp.Add(key); }

		internal static void EndFrame()
		{
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			touches.Clear();
			buttonsHeld.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host prints it, tests may read it.</summary>
		public static Action<string> sink = Console.WriteLine;

		public static void Log(object message) { sink(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { sink("Error: " + message); }
	}

	/// <summary>Typed keys with defaults. Kept in memory; Save writes them to the file that the
	/// host names (none for tests).</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static string file;

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static IEnumerable<KeyValuePair<string, object>> All() { return values; }

		public static void Save()
		{
			if (file == null) return;
			using (StreamWriter w = new StreamWriter(file))
				foreach (KeyValuePair<string, object> kv in values)
				{
					string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
					string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
					w.WriteLine(type + "\t" + kv.Key + "\t" + text.Replace("\\", "\\\\").Replace("\n", "\\n"));
				}
		}

		/// <summary>Loads the values that an earlier run saved in the file.</summary>
		public static void Load(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split(new[] { '\t' }, 3);
				if (parts.Length < 3) continue;
				string text = parts[2].Replace("\\n", "\n").Replace("\\\\", "\\");
				if (parts[0] == "i") values[parts[1]] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") values[parts[1]] = float.Parse(text, CultureInfo.InvariantCulture);
				else values[parts[1]] = text;
			}
		}
	}
}
