// Stand-in for Unity's Application, Screen, Input, PlayerPrefs, Debug and Resources (engine not available here): state the host sets and reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Unknown = 42 }

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public static class Application
	{
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>
		/// Platform and system language are fixed values, unlike Unity, which reports the device
		/// the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Chinese; } }

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "norviza", "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only records the URL, whereas Unity opens it in the system browser or handler.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); }
		public static void Quit() { EngineLoop.QuitRequested = true; }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			EngineLoop.RequestLevel(index);
			return new AsyncOperation();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, whereas Unity reports the current screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	// Mouse and keys as the host or a test sets them.
	public static class Input
	{
		static readonly bool[] held = new bool[3];
		static readonly int[] downFrame = { -1, -1, -1 };
		static readonly Dictionary<KeyCode, int> keyFrame = new Dictionary<KeyCode, int>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return downFrame[button] == Time.frameCount; }
		public static bool GetKeyDown(KeyCode key) { int f; return keyFrame.TryGetValue(key, out f) && f == Time.frameCount; }

		// Held from the next frame on (GetMouseButtonDown true in that frame) until set up again.
		public static void SetMouseButton(int button, bool down)
		{
			if (down && !held[button]) downFrame[button] = Time.frameCount + 1;
			held[button] = down;
		}

		// GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key) { keyFrame[key] = Time.frameCount + 1; }

		internal static void Reset()
		{
			for (int i = 0; i < held.Length; i++) { held[i] = false; downFrame[i] = -1; }
			keyFrame.Clear();
			mousePosition = new Vector3(0f, 0f, 0f);
		}
	}

	// In memory; the host loads and saves them as a JSON file of {"key": ["int"|"float"|"string", "value"]}.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }

		// Replaces the prefs with the file's (none if the file does not exist).
		public static void LoadFile(string path)
		{
			prefs.Clear();
			if (!File.Exists(path)) return;
			foreach (KeyValuePair<string, string[]> p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)))
			{
				if (p.Value[0] == "int") prefs[p.Key] = int.Parse(p.Value[1], CultureInfo.InvariantCulture);
				else if (p.Value[0] == "float") prefs[p.Key] = float.Parse(p.Value[1], CultureInfo.InvariantCulture);
				else prefs[p.Key] = p.Value[1];
			}
		}

		public static void SaveFile(string path)
		{
			Dictionary<string, string[]> d = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, object> p in prefs)
				d[p.Key] = new string[] { p.Value is int ? "int" : p.Value is float ? "float" : "string", Convert.ToString(p.Value, CultureInfo.InvariantCulture) };
			File.WriteAllText(path, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	// To stderr (stdout is the host's screen).
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		/// <summary>
		/// Unloads nothing and returns an operation that is already done, unlike Unity, which frees
		/// unused assets in the background.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
