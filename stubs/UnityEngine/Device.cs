// Stand-in for the Unity engine's view of the device: Application (scenes, Quit, OpenURL, the
// Android platform), Debug, PlayerPrefs kept in a file, Input fed by the host, Screen, Handheld,
// SystemInfo and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Set by Quit; the host ends when it sees it.</summary>
		public static bool quitRequested;

		/// <summary>The scene is built at the end of the frame, after every object not kept is cleared.</summary>
		public static void LoadLevel(string name) { PlayerLoop.RequestScene(name); }
		public static void LoadLevel(int index) { PlayerLoop.RequestScene(PlayerLoop.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { quitRequested = true; Console.WriteLine("[Quit]"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Console.WriteLine("[Movie] " + path);
			return true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "stand-in-device"; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>Files under the folder named by the GAME_RESOURCES setting (default: Resources), by
	/// name without extension, as text.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? "Resources";
			if (!Directory.Exists(folder)) return null;
			foreach (string file in Directory.GetFiles(folder, path + ".*"))
				return new TextAsset { name = path, text = File.ReadAllText(file) };
			return null;
		}
	}

	/// <summary>Saved values kept in a text file between runs, as on a device. The path comes from the
	/// GAME_PREFS setting (default: playerprefs.txt); delete the file for a first launch.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static bool dirty;
		public static string FilePath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt";

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] part = line.Split('\t');
					if (part.Length < 3) continue;
					string text = string.Join("\t", part, 2, part.Length - 2);
					values[part[0]] = part[1] == "i" ? (object)int.Parse(text) : text.Replace("\\n", "\n");
				}
				return values;
			}
		}

		/// <summary>Forgets what was read, so the next access reads the file again.</summary>
		public static void Reload() { values = null; dirty = false; }

		public static IEnumerable<KeyValuePair<string, object>> All() { return Values; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; dirty = true; }
		public static void SetString(string key, string value) { Values[key] = value; dirty = true; }

		/// <summary>Writes the file when anything changed; the player calls it at the end of every frame.</summary>
		public static void Save()
		{
			if (!dirty) return;
			dirty = false;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value.ToString().Replace("\n", "\\n"));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public enum KeyCode { None, A, D, W, Escape, Alpha1, Alpha2 }

	/// <summary>Keys and the mouse, fed by the host before each frame.</summary>
	public static class Input
	{
		static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		static int mouseDownFrame = -1;
		public static Vector3 mousePosition;

		/// <summary>Holds or lets go of a key; it counts as pressed down in the next frame.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held[key] = Time.frameCount + 1;
			else held.Remove(key);
		}
		/// <summary>Mouse button 0 is down during the next frame.</summary>
		public static void Click() { mouseDownFrame = Time.frameCount + 1; }

		public static bool GetKey(KeyCode key) { int f; return held.TryGetValue(key, out f) && f <= Time.frameCount; }
		public static bool GetKeyDown(KeyCode key) { int f; return held.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetKeyDown(string name) { KeyCode key; return Enum.TryParse(name, true, out key) && GetKeyDown(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDownFrame == Time.frameCount; }
	}
}
