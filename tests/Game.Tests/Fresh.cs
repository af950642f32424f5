// Each test starts from a new process's state: no objects, time 0, and a data folder of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh {
	// dataDir: the data folder of an earlier run, for a second start of the game on the same machine.
	public static string Start(string dataDir = null) {
		Engine.Reset();
		Engine.Log = TextWriter.Null;
		// The data folder is two levels deep (App/Data), so ../.., where saved games and settings
		// go, stays inside this test's own random folder.
		string dir = dataDir ?? Path.Combine(Path.GetTempPath(), "ta-tests", Path.GetRandomFileName(), "App", "Data");
		Directory.CreateDirectory(dir);
		Engine.DataPath = dir;
		ResetGameStatics();
		// Every test draws the same random numbers from this seed.
		UnityEngine.Random.seed = 1;
		return dir;
	}

	// The game keeps its state in statics: each test gets them back as they were when the classes were first set up
	// (a class's static initializer runs once in a process, so their first values are kept and copied back; one made
	// from the data folder, as LM_DownloadManager's cache folder, names this test's folder).
	static Dictionary<FieldInfo, object> firstValues;
	static string firstDataPath;
	static void ResetGameStatics() {
		// Only on the first call: the values are recorded once, then copied back for every later
		// test.
		if (firstValues == null) {
			firstDataPath = Engine.DataPath;
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GB).Assembly.GetTypes()) {
				// Open generic types have no static fields to read or run.
				if (t.ContainsGenericParameters) continue;
				// Static initializers are run now, before any test changes a field, so the
				// recorded values are the initial ones.
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = Copy(f.GetValue(null));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> kv in firstValues)
			kv.Key.SetValue(null, kv.Value is string ? ((string)kv.Value).Replace(firstDataPath, Engine.DataPath) : Copy(kv.Value));
	}
	/// <summary>
	/// Copies go one level deep: arrays and other ICloneable values through Clone, generic
	/// collections through their constructor that takes a collection. The elements themselves are
	/// shared.
	/// </summary>
	static object Copy(object v) {
		if (v is ICloneable && !(v is string)) return ((ICloneable)v).Clone();
		if (v is ICollection && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
		return v;
	}

	// Starts the program on a scene (settings: the lines of a settings file, as --settings reads it), feeds it the
	// commands and returns what it printed.
	public static string Play(string scene, string commands, string dataDir = null, string settings = null) {
		Start(dataDir);
		StringWriter output = new StringWriter();
		Engine.Log = output;
		// settings.txt goes one folder above the data folder.
		string file = settings == null ? null : Path.Combine(Engine.DataPath, "..", "settings.txt");
		if (file != null) File.WriteAllText(file, settings);
		Program.Start(scene, file);
		Program.Run(new StringReader(commands), output);
		return output.ToString();
	}

	// Feeds the started program commands, one a line, as Play does, and leaves it running.
	public static void Commands(string lines) {
		foreach (string line in lines.Split('\n')) Program.Command(line);
	}

	// From the program's start, the splashes and the shell: Play, a new game "Ada" and Go load the Cell; returns the data
	// folder.
	public static string NewGame() {
		string data = Start();
		Program.Start("PreSplash");
		// 720 frames, twelve seconds at 60 fps, run through the splashes before the shell takes
		// clicks.
		Program.Frames(720);
		// The same point as Play in PlaySaved.
		Input.Click(120, 450); Program.Frames(31);
		Input.Click(200, 70); Program.Frames(6);
		Input.TypeText("Ada"); Program.Frames(1);
		Input.PressKey("return"); Program.Frames(31);
		Input.PressKey("return"); Program.Frames(300);
		return data;
	}

	// The game set up by the test is saved in slot 1; from the program's start it is chosen in the shell (Play, the
	// slot, Select) and Go loads its basket (LevelControl_script.GetBasketName).
	public static void PlaySaved(GameFileContents game) {
		string home = Path.Combine(Start(), "..", "..", "TimezAttackData", "SavedGames", "Home");
		Directory.CreateDirectory(home);
		FileIO_script.SaveGame(Path.Combine(home, "hm0.txt"), game);
		// Cleared so the game played is the one the shell reads from the file.
		FileIO_script.currentGame = null;
		Program.Start("PreSplash");
		Program.Frames(720);
		Input.Click(120, 450); Program.Frames(31);   // Play
		Input.Click(200, 370); Program.Frames(31);   // the first saved game
		Input.Click(480, 250); Program.Frames(31);   // Select
		Input.Click(530, 160); Program.Frames(300);  // Go
	}

	// Frames run until done (at most 5000).
	public static void FramesUntil(Func<bool> done) {
		// Reaching the cap does not fail the test; the caller's asserts do.
		for (int f = 0; f < 5000 && !done(); f++) Program.Frames(1);
	}

	// The player types a number on the number pad (past ten digits on the top row a level's next card pauses the game
	// for the tip to use the pad), a digit a frame.
	public static void Type(int number) {
		// Number-pad keys are named "[d]". One frame passes per digit.
		foreach (char c in number.ToString()) { Input.PressKey("[" + c + "]"); Program.Frames(1); }
	}

	// Where a fact shows: the battle card's digits, the mini bosses' card's, the ogres', the dragons' and the robots'
	// bellies' (the timeser's ones and tens, then the timesee's).
	public static readonly string[] Card = { "Timeser1 (bottom)", "Timeser2 (bottom)", "Timesee1 (top)", "Timesee2 (top)" };
	public static readonly string[] MiniCard = Array.ConvertAll(Card, n => "M_" + n);
	public static readonly string[] RobotBelly = { "R03:Timezer1", "R03:Timezer10", "R03:Timezee1", "R03:Timezee10" };
	public static readonly string[] OgreBelly = { "RO1_TimeZer1s", "RO1_Timezer10s", "RO1_TimeZee1s", "RO1_TimeZee10s" };
	public static readonly string[] DragonBelly = { "RO1_cards", "RO1_cards5", "RO1_cards1", "RO1_cards2" };

	// The answer to the fact on the screen, as the player reads it off the screen command's renderers: each digit is
	// a place on the digit strip (offsets of 1/12: 1-9, then 0, then blank).
	public static int Shown(string[] digits) {
		StringWriter screen = new StringWriter();
		Program.Command("screen", screen);
		int product = 1;
		for (int i = 0; i < digits.Length; i += 2) {
			int n = 0;
			foreach (string digit in new string[] { digits[i + 1], digits[i] }) {
				// Only the first offset, the x one, after the renderer's name is used. It is
				// parsed with the invariant culture so the '.' always reads as a decimal point.
				Match m = Regex.Match(screen.ToString(), "renderer \"" + Regex.Escape(digit) + " \\S+ offset ([0-9.]+),");
				Assert.True(m.Success, digit + " is not on the screen");
				// Offsets are printed rounded, so the position is rounded back: 0.083 x 12 = 0.996
				// gives 1.
				int k = (int)Math.Round(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * 12);
				n = n * 10 + (k < 9 ? k + 1 : 0);
			}
			product *= n;
		}
		return product;
	}

	// Each fact is read off the screen where it shows and answered as soon as it is asked (one more where wrong says
	// so), until done (at most frames frames).
	public static void Answer(Func<bool> done, string[] shown, Func<bool> wrong = null, int frames = 8000) {
		for (int f = 0; f < frames && !done(); f++) {
			if (ScoreControl_script.factInProgress && AnswerInput_script.mode == 0 && !AnswerInput_script.answered)
				Type(Shown(shown) + (wrong != null && wrong() ? 1 : 0));
			Program.Frames(1);
		}
	}

	// Scratch walks into a trigger (or the key): the player's touch.
	public static void Enter(string trigger) {
		Program.Command("touch ScratchWrapper " + trigger);
		// Four frames let the touch take effect before the caller goes on.
		Program.Frames(4);
	}

	// Scratch bumps into each creature as it hatches from its card's ball, throws (f) what he holds, and the thrown ball
	// hits the battle room's door (named by the room), until every bundle is thrown: the player's touch and key commands.
	public static void ThrowEveryBundle(Func<int, string> door) {
		// This stops as soon as the card's think notification is sent, or after 1800 frames.
		for (int f = 0; f < 1800 && !BattleControl_script.sentThinkNotification; f++) {
			foreach (GameObject b in BattleControl_script.pickupBundles) {
				PickupBundle_Parent_script bundle = (PickupBundle_Parent_script)b.GetComponent(typeof(PickupBundle_Parent_script));
				// The pickedUp and throwing checks keep a bundle that stays in one mode from being
				// touched or thrown again each frame.
				if (bundle.mode == 7 && !bundle.pickedUp) Program.Command("touch ScratchWrapper PickupWrapper");
				if (bundle.mode == 13 && !WalkScratch_script.throwing) Input.PressKey("f");
				if (bundle.mode == 15) Program.Command("touch BallWrapper " + door(BattleControl_script.battleRoomIdx));
			}
			Program.Frames(1);
		}
	}
}
