using System;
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
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string here = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Environment.SetEnvironmentVariable("TA_EXAMPLE_HOSTS", here);
		return new Servers(here);
	}

	// The online build (settings GB.online = true) started by a student whose id is in TAStudentID.
	static string PlayOnline(string id, string commands) {
		Environment.SetEnvironmentVariable("TAStudentID", id);
		string settings = Path.Combine(Path.GetTempPath(), "ta-tests", "online.txt");
		File.WriteAllText(settings, "GB.updateFile = true\nGB.online = true\n");
		return Fresh.Play("PreSplash", commands, null, settings);
	}

	// An id the server doesn't know: it is asked for the game and the purchase status, and a new game starts in the Cell,
	// FREE (the free splash; the in-game shell has no Upgrade). The checkpoint's save goes to the server, which then holds
	// the game at checkpoint 1, and the next start with that id goes on from Dungeon1.
	[Fact]
	public void ANewIdPlaysTheFreeGameAndTheServerKeepsItForTheNextStart() {
		using (Servers servers = StartServers())
		using (new MacUrlHelper()) {
			string first = PlayOnline("Ada7", "frames 420\nscreen\nframes 580\nkey escape\nframes 30\nscreen\nkey escape\nframes 30\ntouch ScratchWrapper Trigger_Checkpoint\nframes 300\n");
			Assert.StartsWith("/Online/OnlineGIO.php?GAction=GetGData&gID=Ada7&", servers.requests[0]);
			Assert.StartsWith("/Online/OnlineGIO.php?GAction=GetPurchaseStatus&gID=Ada7&", servers.requests[1]);
			Assert.Equal(GB.GameVersionEnum.FREE, GB.gameVersion);
			Assert.Contains("texture \"GameBrain.splashFreeAsset\"", first);
			string menu = first.Substring(first.LastIndexOf("[screen]"));
			Assert.Contains("Button_Map.textureNorm", menu);
			Assert.DoesNotContain("Button_Upgrade", menu);
			Assert.Contains("[level] Cell", first);
			Assert.Contains("[level] Dungeon1", first);
			GameFileContents held = new GameFileContents("");
			held.DecodeFromString(servers.game.games["Ada7"]);
			Assert.Equal(1, held.whichCheckpointReached);

			string second = PlayOnline("Ada7", "frames 1000\n");
			Assert.DoesNotContain("[level] Cell", second);
			Assert.Contains("[level] Dungeon1", second);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
