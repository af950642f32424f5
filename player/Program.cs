// The program's start: it plays Unity's part. It registers a builder for each scene that the game loads, opens the
// scene named on the command line, runs the frame loop and reads commands from standard input, one a line:
//   frames N | key NAME | type TEXT | move X Y | click X Y | screen
// It stops at the end of its input or when the game calls Application.Quit.
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		string first = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) Engine.DataPath = Path.GetFullPath(args[++i]);
			else first = args[i];
		}
		if (first == null) { Console.Error.WriteLine("usage: Player [--data DIR] SCENE < commands"); return 2; }
		Start(first);
		Run(Console.In, Console.Out);
		return 0;
	}

	public static void Start(string firstScene) {
		Directory.CreateDirectory(Engine.DataPath);
		Scenes.RegisterAll();
		Engine.LoadFirstScene(firstScene);
	}

	public static void Run(TextReader input, TextWriter output) {
		string line;
		while (!Engine.quitRequested && (line = input.ReadLine()) != null) {
			string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			string rest = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
				case "frames": Frames(int.Parse(rest)); break;
				case "key": Input.PressKey(rest); Frames(1); break;
				case "type": Input.TypeText(rest); Frames(1); break;
				case "move": { float[] p = Point(rest); Input.MoveMouse(p[0], p[1]); Frames(1); break; }
				case "click": { float[] p = Point(rest); Input.Click(p[0], p[1]); Frames(1); break; }
				case "screen": PrintScreen(output); break;
				default: output.WriteLine("unknown command: " + line); break;
			}
		}
		if (Engine.quitRequested) output.WriteLine("[quit]");
		Engine.Shutdown();
	}

	public static void Frames(int n) {
		for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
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
