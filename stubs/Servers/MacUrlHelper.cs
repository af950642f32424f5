// Stand-in for the Mac URL helper, the installer's program that GetURLFromPluginUsingFileMessages talks to. It watches
// /Library/Application Support/TimezAttack/ (the folder the game names; the helper makes it, as the installer did):
// when request_msg.txt holds the HMAC-SHA1 of request_data.txt's address under the key that the game builds, it fetches
// the address (through the Unity stand-in's WWW, so that the .example hosts reach the servers here) and writes
// response_data.txt, then response_msg.txt holding "done". A request whose HMAC doesn't match is refused: it is
// deleted unanswered.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

namespace TimezServers {
	public sealed class MacUrlHelper : IDisposable {
		public const string Folder = "/Library/Application Support/TimezAttack/";
		public TextWriter log = TextWriter.Null;
		volatile bool stopped;

		public MacUrlHelper() {
			Directory.CreateDirectory(Folder);
			new Thread(Watch) { IsBackground = true }.Start();
		}

		void Watch() {
			for (; !stopped; Thread.Sleep(20)) {
				byte[] mac;
				try { mac = File.ReadAllBytes(Folder + "request_msg.txt"); } catch (IOException) { continue; }
				if (mac.Length < 20) continue;	// still being written
				string url = File.ReadAllText(Folder + "request_data.txt");
				File.Delete(Folder + "request_msg.txt");
				File.Delete(Folder + "request_data.txt");
				// GetURLFromPluginUsingFileMessages.MakeRequest's key, built on a Mac player
				if (!HMACSHA1.HashData(Encoding.UTF8.GetBytes("sAfE1ty"), Encoding.UTF8.GetBytes(url)).SequenceEqual(mac)) {
					log.WriteLine("helper: refused " + url);
					continue;
				}
				log.WriteLine("helper: " + url);
				File.WriteAllBytes(Folder + "response_data.txt", new WWW(url).bytes);
				File.WriteAllText(Folder + "response_msg.txt", "done");
			}
		}

		public void Dispose() { stopped = true; }
	}
}
