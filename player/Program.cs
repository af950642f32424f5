// The program's start: it plays Unity's part. It registers a builder for each scene that the game loads, opens the
// scene named on the command line, runs the frame loop and reads commands from standard input, one a line:
//   frames N | key NAME | type TEXT | move X Y | click X Y | hold NAME | release NAME | touch A B | leave A B | screen
// It stops at the end of its input or when the game calls Application.Quit. Before the first scene it sets the build
// switches that nothing in the code assigns from a settings file (settings.txt beside it, or --settings FILE).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		string first = null, settings = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) Engine.DataPath = Path.GetFullPath(args[++i]);
			else if (args[i] == "--settings" && i + 1 < args.Length) settings = args[++i];
			else first = args[i];
		}
		if (first == null) { Console.Error.WriteLine("usage: Player [--data DIR] [--settings FILE] SCENE < commands"); return 2; }
		Start(first, settings);
		Run(Console.In, Console.Out);
		return 0;
	}

	public static string DefaultSettings { get { return Path.Combine(AppContext.BaseDirectory, "settings.txt"); } }

	public static void Start(string firstScene, string settingsFile = null) {
		Directory.CreateDirectory(Engine.DataPath);
		ApplySettings(File.ReadAllLines(settingsFile ?? DefaultSettings));
		Scenes.RegisterAll();
		Engine.LoadFirstScene(firstScene);
	}

	public static void Run(TextReader input, TextWriter output) {
		string line;
		while (!Engine.quitRequested && (line = input.ReadLine()) != null) Command(line, output);
		if (Engine.quitRequested) output.WriteLine("[quit]");
		Engine.Shutdown();
	}

	// One line of input.
	public static void Command(string line, TextWriter output = null) {
		output = output ?? Engine.Log;
		string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
			case "frames": Frames(int.Parse(rest)); break;
			case "key": Input.PressKey(rest); Frames(1); break;
			case "type": Input.TypeText(rest); Frames(1); break;
			case "move": { float[] p = Point(rest); Input.MoveMouse(p[0], p[1]); Frames(1); break; }
			case "click": { float[] p = Point(rest); Input.Click(p[0], p[1]); Frames(1); break; }
			case "hold": Input.Hold(rest); Frames(1); break;
			case "release": Input.Release(rest); Frames(1); break;
			case "touch": Touch(rest, output, false); break;
			case "leave": Touch(rest, output, true); break;
			case "screen": PrintScreen(output); break;
			default: output.WriteLine("unknown command: " + line); break;
		}
	}

	public static void Frames(int n) {
		for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
	}

	// Each line "Class.field = value" sets that static field: a bool, number, string or enum value by name.
	public static void ApplySettings(string[] lines) {
		foreach (string raw in lines) {
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			int eq = line.IndexOf('='), dot = line.LastIndexOf('.', eq);
			Type type = typeof(GB).Assembly.GetType(line.Substring(0, dot).Trim());
			FieldInfo field = type == null ? null : type.GetField(line.Substring(dot + 1, eq - dot - 1).Trim(), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (field == null) throw new ArgumentException("settings: no static field " + line.Substring(0, eq).Trim());
			string value = line.Substring(eq + 1).Trim();
			field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value)
				: field.FieldType == typeof(string) ? value : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
		}
	}

	// What Unity's physics does when the objects named A and B meet (or part); then one frame runs.
	static void Touch(string names, TextWriter output, bool leave) {
		string[] ab = names.Split(' ');
		GameObject a = Toucher(ab[0]), b = ab.Length > 1 ? Toucher(ab[1]) : null;
		if (a == null || b == null) { output.WriteLine((leave ? "leave" : "touch") + ": no object named " + (a == null ? ab[0] : names.Substring(ab[0].Length).Trim())); return; }
		if (leave) Physics.Leave(a, b); else Physics.Touch(a, b);
		Frames(1);
	}

	// The object named so, as GameObject.Find finds it; where several carry the name, a moving body first (one at
	// rest starts no contact).
	static GameObject Toucher(string name) {
		GameObject found = GameObject.Find(name);
		if (found == null || name.Contains("/")) return found;
		foreach (GameObject go in Engine.SceneObjects())
			if (go.activeSelf && go.name == name && go.rigidbody != null && go.rigidbody.velocity != Vector3.zero) return go;
		return found;
	}

	static float[] Point(string s) {
		string[] xy = s.Split(' ');
		return new float[] { float.Parse(xy[0]), float.Parse(xy[1]) };
	}

	static void PrintScreen(TextWriter output) {
		output.WriteLine("[screen] " + Engine.loadedLevelName + " at " + Time.time.ToString("0.00") + " s");
		foreach (DrawCall d in Engine.Drawn) output.WriteLine("  " + d);
	}
}
