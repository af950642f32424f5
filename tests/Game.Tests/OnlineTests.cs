using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TimezServers;
using UnityEngine;
using Xunit;

// The game's servers and the Mac URL helper (stubs/Servers) run beside the program, as a user starts them: on a free
// port of this machine that the setting TA_EXAMPLE_HOSTS names. Each test starts the stand-ins it needs and stops them.
public class OnlineTests {
	public static Servers StartServers() {
		// Port 0 lets the system choose a free port; it is released at once so Servers can listen
		// on it.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string here = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		// Set before the program starts, so its requests go to these servers.
		Environment.SetEnvironmentVariable("TA_EXAMPLE_HOSTS", here);
		return new Servers(here);
	}

	// The online build (settings GB.online = true) started by a student whose id is in TAStudentID; it goes on after the
	// commands, and what it printed is returned.
	static string PlayOnline(string id, string commands) {
		Environment.SetEnvironmentVariable("TAStudentID", id);
		string settings = Path.Combine(Path.GetTempPath(), "ta-tests", "online.txt");
		File.WriteAllText(settings, "GB.updateFile = true\nGB.online = true\n");
		Fresh.Start();
		StringWriter output = new StringWriter();
		Engine.Log = output;
		Program.Start("PreSplash", settings);
		foreach (string line in commands.Split('\n')) Program.Command(line);
		return output.ToString();
	}

	static void Until(Func<bool> done) {
		// 3000 frames cap a wait whose condition never comes; the asserts after it then fail.
		for (int f = 0; f < 3000 && !done(); f++) Program.Frames(1);
	}

	// An id the server doesn't know: it is asked for the game and the purchase status, and a new game starts in the Cell,
	// FREE (the free splash; the in-game shell has no Upgrade). The checkpoint's save goes to the server, which then holds
	// the game at checkpoint 1, and the next start with that id goes on from Dungeon1.
	[Fact]
	public void ANewIdPlaysTheFreeGameAndTheServerKeepsItForTheNextStart() {
		using (Servers servers = StartServers())
		using (new MacUrlHelper()) {
			string first = PlayOnline("Ada7", "frames 420\nscreen\nframes 580\nkey escape\nframes 30\nscreen\nkey escape\nframes 30\ntouch ScratchWrapper Trigger_Checkpoint\nframes 300\n");
			// The game is asked for before the purchase status, and both under the id in
			// TAStudentID.
			Assert.StartsWith("/Online/OnlineGIO.php?GAction=GetGData&gID=Ada7&", servers.requests[0]);
			Assert.StartsWith("/Online/OnlineGIO.php?GAction=GetPurchaseStatus&gID=Ada7&", servers.requests[1]);
			Assert.Equal(GB.GameVersionEnum.FREE, GB.gameVersion);
			Assert.Contains("texture \"GameBrain.splashFreeAsset\"", first);
			// The last screen dump is the in-game shell opened by escape.
			string menu = first.Substring(first.LastIndexOf("[screen]"));
			Assert.Contains("Button_Map.textureNorm", menu);
			Assert.DoesNotContain("Button_Upgrade", menu);
			Assert.Contains("[level] Cell", first);
			Assert.Contains("[level] Dungeon1", first);
			// The server keeps the game encoded as a string; decoding it shows the checkpoint
			// saved.
			GameFileContents held = new GameFileContents("");
			held.DecodeFromString(servers.game.games["Ada7"]);
			Assert.Equal(1, held.whichCheckpointReached);

			// Same id again: the server's game starts in Dungeon1 and the Cell never loads.
			string second = PlayOnline("Ada7", "frames 1000\n");
			Assert.DoesNotContain("[level] Cell", second);
			Assert.Contains("[level] Dungeon1", second);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A paid game held by the server, whose expiry date has passed (the server's answer), plays as FREE: the expiry check stays in force.
	[Fact]
	public void APaidGameWhoseExpiryHasPassedPlaysFree() {
		using (Servers servers = StartServers())
		using (new MacUrlHelper()) {
			servers.game.games["Dee4"] = new GameFileContents("Dee").EncodeToString();
			servers.game.SetPurchaseStatus("Dee4", "paid");
			string output = PlayOnline("Dee4", "frames 420\nscreen\n");
			// For a paid game the expiry date is the third request, after the game and the
			// purchase status.
			Assert.StartsWith("/Online/OnlineGIO.php?GAction=GetExpirationDate&gID=Dee4&", servers.requests[2]);
			Assert.Equal(GB.GameVersionEnum.FREE, GB.gameVersion);
			Assert.Contains("texture \"GameBrain.splashFreeAsset\"", output);
		}
	}

	// The classic game from the shell: a new game "Ada", Go, and the Cell is in play.
	const string InPlay = "frames 720\nclick 120 450\nframes 30\nclick 200 70\nframes 5\ntype Ada\nkey return\nframes 30\nkey return\nframes 300\n";

	// With UtilData.bin's ping bit set, and the pilot id, as the installer writes them, PilotIDCheck.php gets GameStart
	// when the game is loaded and GameEnd when the player goes Home from the in-game shell (Quit, then Home).
	[Fact]
	public void WithThePingBitPilotIDCheckGetsGameStartAtALoadAndGameEndAtHome() {
		using (Servers servers = StartServers()) {
			// The saves folder lies two levels above the data folder; UtilData.bin is read from
			// there.
			string data = Fresh.Start(), saves = Path.Combine(data, "..", "..", "TimezAttackData");
			Directory.CreateDirectory(saves);
			// The pilot id written here is the one both pings must carry.
			File.WriteAllBytes(Path.Combine(saves, "UtilData.bin"), new byte[] { 2, 0, 0, 0, 0, 0, (byte)'P', (byte)'I', (byte)'L', (byte)'O', (byte)'T', (byte)'0', (byte)'0', (byte)'0', (byte)'4', (byte)'2' });
			Fresh.Play("PreSplash", InPlay + "key escape\nframes 30\nclick 520 450\nframes 30\nclick 365 225\nframes 120\n", data);
			Assert.Equal(new string[] { "PilotID=PILOT00042&mode=GameStart", "PilotID=PILOT00042&mode=GameEnd&LoggedTime=0&Timezer=G2s" }, servers.game.pings);
		}
	}

	// Left shift held and p pressed three times in a level upload a PNG of the screen (800x500), which the server keeps.
	[Fact]
	public void LeftShiftAndPThreeTimesInALevelUploadTheScreenshot() {
		using (Servers servers = StartServers()) {
			Fresh.Play("PreSplash", InPlay + "hold left shift\nkey p\nkey p\nframes 10\nkey p\nrelease left shift\nframes 10\n");
			byte[] png = Assert.Single(servers.game.screenshots);
			// A PNG's first four signature bytes, then its IHDR width and height, each a
			// big-endian 32-bit integer.
			Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 3, 32, 0, 0, 1, 244 }, png[0..4].Concat(png[16..24]));
		}
	}

	// A FREE game is played in the Dungeon only: the server holds a game in the Machine world at the final basket, and it
	// loads Dungeon5. Its final battle won, the Recycle frame offers the worlds and refuses to load the Machine and the
	// Lava ("available in upgrade"); the Dungeon loads.
	[Fact]
	public void AFreeGamePlaysTheDungeonOnlyAndTheRecycleFrameRefusesTheMachineAndTheLava() {
		using (Servers servers = StartServers())
		using (new MacUrlHelper()) {
			GameFileContents game = new GameFileContents("Cy");
			game.whichCheckpointReached = 5;
			game.currentWorld = 1;
			servers.game.games["Cy3"] = game.EncodeToString();
			string output = PlayOnline("Cy3", "frames 1000\n");
			Assert.Contains("[level] Dungeon5", output);
			// Plays Dungeon5's final battle to its end.
			FinalBasketTests.FinalBattle();
			Until(() => TAWindowBase.isActiveResultsFrame);
			Until(() => !TAWindowBase.isActiveResultsFrame);
			Fresh.Enter("Trigger_LastDoor");
			Program.Frames(60);
			Fresh.Enter("Trigger_RoomB");
			Until(() => TAWindowBase.isActiveRecycleFrame);
			Assert.True(TAWindowBase.isActiveRecycleFrame);
			// The Machine's and the Lava's world buttons in turn; 523 382 asks to load the chosen
			// world.
			foreach (string world in new string[] { "525 176", "527 281" }) {
				Program.Command("click " + world);
				Program.Command("click 523 382");
				Program.Frames(60);
				// A refused world shows the "available in upgrade" texture at half alpha, and the
				// frame stays.
				Assert.Equal(0.5f, EnvironmentWindow.availableInUpgrade.guiTexture.color.a);
				Assert.True(TAWindowBase.isActiveRecycleFrame);
			}
			// The Dungeon's button; it is the one world that loads.
			Program.Command("click 461 81");
			Program.Command("click 523 382");
			Program.Frames(300);
			Assert.False(TAWindowBase.isActiveRecycleFrame);
			Assert.Equal("Dungeon1", Engine.loadedLevelName);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
