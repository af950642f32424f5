// Plain stand-in for the Unity engine (Application, Time, Screen, Debug, PlayerPrefs, Resources, SystemInfo,
// RenderSettings): the player's settings and services, kept as plain state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	/// <summary>
	/// Player settings and services kept as plain static state: levels load through Engine after
	/// the frame, Time steps by fixed frames scaled by timeScale, and PlayerPrefs reads its
	/// tab-separated file once and rewrites it on every SetInt.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor }

	public sealed class Application {
		public static string dataPath { get { return Engine.DataPath; } }
		/// <summary>
		/// Always false and always OSXPlayer here, where Unity reports the platform actually
		/// running.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.OSXPlayer; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Always true here, where Unity gives false for a level that is not in the build.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string name) { return true; }
		public static void Quit() { Engine.quitRequested = true; }
		public static void OpenURL(string url) { Engine.Log.WriteLine("[url] " + url); }
		public static void DontDestroyOnLoad(Object target) { Object.DontDestroyOnLoad(target); }
	}

	// Game time runs at timeScale (0 stops it, as a pause does); real time runs on.
	public sealed class Time {
		public const float frameTime = 1f / 60f;
		static float now, real, levelStart;
		public static float timeScale = 1f;
		internal static void Reset() { now = 0f; real = 0f; levelStart = 0f; timeScale = 1f; }
		/// <summary>
		/// Both clocks move in fixed steps of one sixtieth of a second, unlike Unity, where they
		/// follow the real frame time.
		/// </summary>
		internal static void Advance() { now += frameTime * timeScale; real += frameTime; }
		internal static void LevelLoaded() { levelStart = now; }
		public static float time { get { return now; } }
		public static float deltaTime { get { return frameTime * timeScale; } }
		public static float smoothDeltaTime { get { return frameTime * timeScale; } }
		public static float realtimeSinceStartup { get { return real; } }
		public static float timeSinceLevelLoad { get { return now - levelStart; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public struct Resolution {
		public int width;
		public int height;
		public int refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public sealed class Screen {
		static int w, h;
		static bool full;
		internal static void Reset() { w = 1024; h = 768; full = false; showCursor = true; }
		static Screen() { Reset(); }
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get { return full; } set { full = value; } }
		public static bool showCursor;
		public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; full = fullscreen; }
		// Full screen, the screen's own mode; in a window, the desktop's (1280x800 here).
		public static Resolution currentResolution {
			get { Resolution r = new Resolution(); r.width = full ? w : 1280; r.height = full ? h : 800; r.refreshRate = 60; return r; }
		}
	}

	public sealed class Debug {
		public static void Log(object message) { Engine.Log.WriteLine(message); }
		public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}
		public static void DrawRay(Vector3 start, Vector3 dir) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) {}
	}

	// Kept in a text file under the data folder, a line "key<TAB>value" each.
	public sealed class PlayerPrefs {
		static Dictionary<string, string> values;
		internal static void Reset() { values = null; }
		static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values() {
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return values;
		}
		public static void SetInt(string key, int value) {
			Values()[key] = value.ToString();
			Directory.CreateDirectory(Application.dataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
		public static int GetInt(string key, int defaultValue) {
			string s;
			return Values().TryGetValue(key, out s) ? int.Parse(s) : defaultValue;
		}
	}

	// Missing art: each path loads a blank placeholder prefab of that name, built further where the start registered one.
	public sealed class Resources {
		public static Object Load(string path) { return Engine.LoadResource(path); }
	}

	public sealed class SystemInfo {
		public static string graphicsDeviceName { get { return "Stand-in Graphics Device"; } }
	}

	public sealed class RenderSettings {
		public static Color ambientLight;
	}
}
