// Stand-in for the asset server, assets.example/OnlineAssetResources/Assets/: the splash and font bundles that the L0
// kernel asks for (LM_DownloadManagerAssetList names them), in the form LM_DownloadableAsset checks: "UnityWeb", the
// payload, one byte, then the Base64 MD5 of all before that byte. The art is missing: a splash or font texture is a blank
// PNG of its size, a font's width table gives every glyph the same width. The level prefabs are not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TimezServers {
	public sealed class AssetServer {
		public const string Folder = "/OnlineAssetResources/Assets/";
		readonly HashSet<string> lost = new HashSet<string>();

		// A test's own call: a bundle that this server no longer has.
		public void Lose(string bundle) { lost.Add(bundle); }

		public byte[] Bundle(string name) {
			byte[] payload = lost.Contains(name) ? null : Payload(name);
			if (payload == null) return null;
			MemoryStream m = new MemoryStream();
			m.Write(Encoding.ASCII.GetBytes("UnityWeb"));
			m.Write(payload);
			string md5 = Convert.ToBase64String(MD5.HashData(m.ToArray()));
			m.WriteByte(0);
			m.Write(Encoding.ASCII.GetBytes(md5));
			return m.ToArray();
		}

		static byte[] Payload(string name) {
			Match m = Regex.Match(name, @"^(?:Presplash(1|2|3a|3b)Texture|Font_(?:TA_Full|TA_Half|ComicSansB12|ArialNB16|ArialNB24|ArialNB32|ArialNB48)(_Widths)?)_V1\.assetbundle$");
			if (!m.Success) return null;
			if (m.Groups[2].Success) {
				// the width of each of the 128 glyphs (at most 4 rows of 32), a line "glyph<tab>width<CR><LF>" each
				StringBuilder table = new StringBuilder();
				for (int i = 0; i < 128; i++) table.Append(i).Append("\t16\r\n");
				return Encoding.ASCII.GetBytes(table.ToString());
			}
			string splash = m.Groups[1].Value;
			return new Texture2D(splash.StartsWith("3") ? 1024 : 512, splash == "2" ? 256 : 512).EncodeToPNG();
		}
	}
}
