// Stand-in for the game's servers, all on one address of this machine: the setting TA_EXAMPLE_HOSTS (as the Unity
// stand-in's WWW and the Mac URL helper read it) points the .example hosts there, and each request is told apart by its
// path: the game, system-check and screenshot servers (GameServer) and the asset server (AssetServer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace TimezServers {
	public sealed class Servers : IDisposable {
		public readonly GameServer game = new GameServer();
		public readonly AssetServer assets = new AssetServer();
		public readonly List<string> requests = new List<string>();	// each request's path and query, in order
		public TextWriter log = TextWriter.Null;
		readonly HttpListener listener = new HttpListener();

		// address: "127.0.0.1:PORT"
		public Servers(string address) {
			listener.Prefixes.Add("http://" + address + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve() {
			while (true) {
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (Exception) { return; }
				string path = c.Request.Url.AbsolutePath;
				lock (requests) requests.Add(c.Request.Url.PathAndQuery);
				log.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery);
				MemoryStream body = new MemoryStream();
				c.Request.InputStream.CopyTo(body);
				byte[] answer = path.StartsWith(AssetServer.Folder) ? assets.Bundle(path.Substring(AssetServer.Folder.Length))
					: game.Answer(c.Request, body.ToArray());
				c.Response.StatusCode = answer == null ? 404 : 200;
				answer = answer ?? new byte[0];
				c.Response.OutputStream.Write(answer, 0, answer.Length);
				c.Response.Close();
			}
		}

		public void Dispose() { listener.Close(); }
	}
}
