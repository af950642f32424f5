// The stand-ins as one program: the game's servers on the address that TA_EXAMPLE_HOSTS gives (127.0.0.1:PORT) and the
// Mac URL helper, printing each request, until it is stopped. --screenshots DIR also writes the uploaded PNGs there.
using System;
using System.Threading;

namespace TimezServers {
	public static class Program {
		public static int Main(string[] args) {
			string here = Environment.GetEnvironmentVariable("TA_EXAMPLE_HOSTS");
			if (string.IsNullOrEmpty(here)) { Console.Error.WriteLine("usage: TA_EXAMPLE_HOSTS=127.0.0.1:PORT Servers [--screenshots DIR]"); return 2; }
			Servers servers = new Servers(here) { log = Console.Out };
			if (args.Length == 2 && args[0] == "--screenshots") servers.game.screenshotFolder = args[1];
			new MacUrlHelper() { log = Console.Out };
			Console.WriteLine("serving the .example hosts on " + here);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
