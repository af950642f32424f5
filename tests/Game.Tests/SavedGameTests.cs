using UnityEngine;
using Xunit;

public class SavedGameTests {
	// A game whose every field differs from a new game's.
	static GameFileContents Played() {
		GameFileContents g = new GameFileContents("Ana_2 B");
		g.studentName = "Ana Ruiz";
		g.options.resX = 1024; g.options.resY = 768; g.options.window = 1; g.options.aspect = 1; g.options.camera = 1;
		g.options.volume = 0.5f; g.options.brightness = 0.25f;
		for (int i = 0; i < 12; ++i) {
			g.timeserStats[i].numMinutesOnTimeser = 100 + i; g.timeserStats[i].attempts = 200 + i;
			g.timeserStats[i].challenges = 300 + i; g.timeserStats[i].finished = i % 2; g.timeserStats[i].skip = 1 - i % 2;
			for (int j = 0; j < 12; ++j) {
				g.factPairs[i, j].attempts = 1000 + i * 12 + j; g.factPairs[i, j].successes = 2000 + i * 12 + j;
				g.factPairs[i, j].completed = (i + j) % 2;
			}
			g.repeatTimesee[i] = (i < 5) ? 1 : 0;
		}
		g.whichCheckpointReached = 3; g.levelLock = 2; g.currentWorld = 1;
		g.repeat = 1; g.repeatTimeser = 7; g.repeatBasketMarker = 3; g.repeatMiniBossMarker = 2;
		g.timeserOrder = new int[] { 12, 11, 9, 8, 7, 6, 5, 4, 3, 2 };
		g.baseAnswerTime = 2.5f;
		return g;
	}

	static void AssertSame(GameFileContents a, GameFileContents b, bool withMarkers) {
		Assert.Equal(a.gameName, b.gameName);
		Assert.Equal(a.studentName, b.studentName);
		Assert.Equal(a.options.EncodeToString(), b.options.EncodeToString());
		for (int i = 0; i < 12; ++i) {
			Assert.Equal(a.timeserStats[i], b.timeserStats[i]);
			for (int j = 0; j < 12; ++j) Assert.Equal(a.factPairs[i, j], b.factPairs[i, j]);
		}
		Assert.Equal(new[] { a.whichCheckpointReached, a.levelLock, a.currentWorld, a.repeat, a.repeatTimeser },
			new[] { b.whichCheckpointReached, b.levelLock, b.currentWorld, b.repeat, b.repeatTimeser });
		Assert.Equal(a.repeatTimesee, b.repeatTimesee);
		if (withMarkers) Assert.Equal(new[] { a.repeatBasketMarker, a.repeatMiniBossMarker }, new[] { b.repeatBasketMarker, b.repeatMiniBossMarker });
		Assert.Equal(a.timeserOrder, b.timeserOrder);
		Assert.Equal(a.baseAnswerTime, b.baseAnswerTime);
	}

	// The online game travels as one line (in a URL) and comes back whole.
	[Fact]
	public void AGameSentAsOneLineComesBackWhole() {
		Fresh.Start();
		GameFileContents sent = Played();
		string line = sent.EncodeToString();
		Assert.DoesNotContain(" ", line);
		Assert.DoesNotContain("&", line);
		GameFileContents got = new GameFileContents("");
		got.DecodeFromString(line);
		AssertSame(sent, got, true);
	}

	// A game saved to disk and loaded back keeps every field that the file holds (the repeat markers are worked out
	// again from repeatTimesee on loading).
	[Fact]
	public void AGameSavedToDiskLoadsBackWhole() {
		string file = System.IO.Path.Combine(Fresh.Start(), "hm0.txt");
		GB.online = false; GB.pingHome = false; GB.gameVersion = GB.GameVersionEnum.FULL;
		FileIO_script.currentGame = null;
		GameFileContents saved = Played();
		FileIO_script.SaveGame(file, saved);
		FileIO_script.LoadGame(file);
		AssertSame(saved, FileIO_script.currentGame, false);
	}

	// From the start: a new game reaches Dungeon1 (the Cell's checkpoint), plays a minute on timeser 2, marks 3 to skip
	// on the map and quits. The next start loads it from its slot into Dungeon1 with its minute, skip and checkpoint.
	[Fact]
	public void AGameQuitAndLoadedAgainGoesOnInItsBasketWithItsMinutesAndSkips() {
		Fresh.Play("PreSplash", ShellTests.InPlay + "touch ScratchWrapper Trigger_Checkpoint\nframes 300\nframes 3660\nkey escape\nframes 30\n" +
			"click 220 450\nframes 30\nclick 550 65\nframes 5\nclick 340 290\nframes 5\nclick 520 450\nframes 30\nclick 365 190\nframes 5\n");
		Fresh.Start(Engine.DataPath);
		Program.Start("PreSplash");
		Fresh.Commands(ShellTests.Slot1 + "click 582 364\nframes 30\nclick 632 284\nframes 300\n");
		Assert.Equal("Dungeon1", Engine.loadedLevelName);
		Assert.Equal(1, FileIO_script.currentGame.timeserStats[1].numMinutesOnTimeser);
		Assert.True(FileIO_script.GetTimeserStats_Skip(3));
		Assert.Equal(1, FileIO_script.GetWhichCheckpointReached());
	}
}
