// Stand-in for the game's web servers: www.dorverix.example (Online/OnlineGIO.php, the online games; PilotIDCheck.php,
// the pings), www.systemcheck.example/SystemCheck.php (an empty answer) and www.screenshots.example/UploadScreenshots.php
// (keeps the PNG of the form field fileUpload). A game's purchase status is "free" (unpaid) unless a test's own call
// sets another; its expiry date has passed. What the game sends is kept here for as long as the server runs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace TimezServers {
	public sealed class GameServer {
		public readonly Dictionary<string, string> games = new Dictionary<string, string>();	// gID: the game string
		public readonly List<string> pings = new List<string>();		// PilotIDCheck.php's queries
		public readonly List<string> debugInfo = new List<string>();	// ReportDebugInfo's queries
		public readonly List<byte[]> screenshots = new List<byte[]>();
		public string screenshotFolder;		// where the screenshots are written too, when set
		readonly Dictionary<string, string> purchases = new Dictionary<string, string>();

		public void SetPurchaseStatus(string gID, string status) { purchases[gID] = status; }

		// The answer to a request, or null where the server has no such page.
		public byte[] Answer(HttpListenerRequest r, byte[] body) {
			string path = r.Url.AbsolutePath, query = r.Url.Query.TrimStart('?'), id = r.QueryString["gID"] ?? "", line;
			NameValueCollection q = r.QueryString;
			switch (path + (path == "/Online/OnlineGIO.php" ? "?" + q["GAction"] : "")) {
				case "/Online/OnlineGIO.php?GetGData": line = games.GetValueOrDefault(id, ""); break;
				case "/Online/OnlineGIO.php?SetGData": games[id] = q["gData"]; line = ""; break;
				case "/Online/OnlineGIO.php?GetPurchaseStatus": line = purchases.GetValueOrDefault(id, "free"); break;
				case "/Online/OnlineGIO.php?GetExpirationDate": line = DateTimeOffset.UtcNow.AddDays(-30).ToUnixTimeSeconds().ToString(); break;
				case "/Online/OnlineGIO.php?ReportDebugInfo": debugInfo.Add(query); line = ""; break;
				case "/PilotIDCheck.php": pings.Add(query); line = ""; break;
				case "/SystemCheck.php": return new byte[0];
				case "/UploadScreenshots.php": {
					byte[] png = FormFile(body, r.ContentType, "fileUpload");
					if (png == null) return null;
					screenshots.Add(png);
					if (screenshotFolder != null) File.WriteAllBytes(Path.Combine(screenshotFolder, "ScreenShot" + screenshots.Count + ".png"), png);
					return new byte[0];
				}
				default: return null;
			}
			return Encoding.UTF8.GetBytes(line + "\n");
		}

		// The contents of a multipart/form-data body's file field.
		static byte[] FormFile(byte[] body, string contentType, string field) {
			Match b = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)");
			if (!b.Success) return null;
			string text = Encoding.Latin1.GetString(body);
			foreach (string part in text.Split("--" + b.Groups[1].Value)) {
				int start = part.IndexOf("\r\n\r\n");
				if (start < 0 || !Regex.IsMatch(part.Substring(0, start), "name=\"?" + field + "\"?[;\r]")) continue;
				return Encoding.Latin1.GetBytes(part.Substring(start + 4, part.Length - start - 6));
			}
			return null;
		}
	}
}
