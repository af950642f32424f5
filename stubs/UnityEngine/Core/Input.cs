// Plain stand-in for the Unity engine (UnityEngine.Input): the keys, text and mouse that the start feeds in.
// A pressed key is down for one frame and up the next, as a quick tap on a real keyboard; a held key (or the mouse
// button, "mouse") stays down until it is released.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Input {
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), holding = new HashSet<string>();
		static List<string> queuedKeys = new List<string>();
		static string queuedText = "", text = "";
		static Vector3 mouse, lastMouse, queuedMouse;
		static bool queuedClick;

		internal static void Reset() {
			held.Clear(); down.Clear(); up.Clear(); queuedKeys.Clear(); holding.Clear();
			queuedText = ""; text = ""; mouse = lastMouse = queuedMouse = Vector3.zero; queuedClick = false;
		}

		// Feeds for the next frame.
		// As on a real keyboard, a key that types a character also puts it into inputString (return "\n", backspace "\b").
		public static void PressKey(string name) {
			queuedKeys.Add(name);
			if (name.Length == 1) queuedText += name;
			else if (name == "return" || name == "enter") queuedText += "\n";
			else if (name == "backspace") queuedText += "\b";
		}
		public static void TypeText(string s) { foreach (char c in s) PressKey(c.ToString()); }
		public static void MoveMouse(float x, float y) { queuedMouse = new Vector3(x, y, 0f); }
		public static void Click(float x, float y) { MoveMouse(x, y); queuedClick = true; }
		public static void Hold(string name) {
			string k = name == "mouse" ? "mouse 0" : name;
			holding.Add(k);
			if (k == "mouse 0") queuedKeys.Add(k); else PressKey(k);
		}
		public static void Release(string name) { holding.Remove(name == "mouse" ? "mouse 0" : name); }

		internal static void BeginFrame() {
			up.Clear();
			foreach (string k in new List<string>(held)) if (!queuedKeys.Contains(k) && !holding.Contains(k)) { held.Remove(k); up.Add(k); }
			down.Clear();
			foreach (string k in queuedKeys) { down.Add(k); held.Add(k); }
			queuedKeys.Clear();
			if (queuedClick) { down.Add("mouse 0"); held.Add("mouse 0"); queuedClick = false; }
			text = queuedText;
			queuedText = "";
			lastMouse = mouse;
			mouse = queuedMouse;
		}

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse " + button); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static bool anyKey { get { return held.Count > 0; } }
		public static string inputString { get { return text; } }
		public static Vector3 mousePosition { get { return mouse; } }

		public static float GetAxis(string axisName) {
			switch (axisName) {
				case "Mouse X": return (mouse.x - lastMouse.x) * 0.1f;
				case "Mouse Y": return (mouse.y - lastMouse.y) * 0.1f;
				case "Horizontal": return (held.Contains("right") || held.Contains("d") ? 1f : 0f) - (held.Contains("left") || held.Contains("a") ? 1f : 0f);
				case "Vertical": return (held.Contains("up") || held.Contains("w") ? 1f : 0f) - (held.Contains("down") || held.Contains("s") ? 1f : 0f);
			}
			return 0f;
		}
	}
}
