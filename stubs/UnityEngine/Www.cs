// Plain stand-in for the Unity engine: WWW reads file:// addresses from disk and talks HTTP to this machine only;
// every other host is refused as if it could not be found. The game's servers (the .example hosts) are stand-ins here
// (stubs/Servers): the setting TA_EXAMPLE_HOSTS, an address and port of this machine, points those hosts at them. A
// request to this machine has its answer at once, before the next frame. Also TextAsset and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public sealed class WWWForm {
		List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) {
			files.Add(Tuple.Create(fieldName, contents, fileName, mimeType));
		}
		// multipart/form-data when there is a file, as Unity sends it, else an empty url-encoded body.
		internal HttpContent Content() {
			if (files.Count == 0) return new FormUrlEncodedContent(new KeyValuePair<string, string>[0]);
			MultipartFormDataContent m = new MultipartFormDataContent();
			foreach (Tuple<string, byte[], string, string> f in files) {
				ByteArrayContent b = new ByteArrayContent(f.Item2);
				b.Headers.TryAddWithoutValidation("Content-Type", f.Item4 ?? "application/octet-stream");
				m.Add(b, f.Item1, f.Item3);
			}
			return m;
		}
	}

	public sealed class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient();
		bool done;
		byte[] result = new byte[0];
		string failure, url;
		AssetBundle bundle;

		public WWW(string url) : this(url, (WWWForm)null) {}
		public WWW(string url, WWWForm form) {
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				string path = Uri.UnescapeDataString(url.Substring(7));
				try { result = File.ReadAllBytes(path); } catch (Exception) { failure = "Couldn't open file " + path; }
				done = true;
				return;
			}
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) { Fail("Malformed URL: " + url); return; }
			string here = Environment.GetEnvironmentVariable("TA_EXAMPLE_HOSTS");
			if (uri.Host.EndsWith(".example") && !string.IsNullOrEmpty(here)) uri = new Uri("http://" + here + uri.PathAndQuery);
			if (!uri.IsLoopback) { Fail("Could not resolve host: " + uri.Host); return; }
			try {
				HttpResponseMessage r = client.Send(new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri) { Content = form == null ? null : form.Content() });
				MemoryStream body = new MemoryStream();
				r.Content.ReadAsStream().CopyTo(body);
				result = body.ToArray();
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) {
				failure = e.GetBaseException().Message;
			}
			done = true;
		}
		void Fail(string message) { failure = message; done = true; }

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? result : new byte[0]; } }
		public string data { get { return Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle {
			get { if (bundle == null && done && failure == null) bundle = new AssetBundle(url, result); return bundle; }
		}
		public void Dispose() {}

		// As Unity's: a space is '+', control, non-ASCII and reserved characters are %xx (lower case).
		public static string EscapeURL(string s) {
			StringBuilder b = new StringBuilder();
			foreach (byte c in Encoding.UTF8.GetBytes(s)) {
				if (c == ' ') b.Append('+');
				else if (c < 32 || c > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)c) >= 0) b.Append('%').Append(c.ToString("x2"));
				else b.Append((char)c);
			}
			return b.ToString();
		}
	}

	public class TextAsset : Object {
		string contents = "";
		public TextAsset(string text) { contents = text ?? ""; }
		public string text { get { return contents; } }
	}

	// A bundle as the asset server sends it: "UnityWeb", the payload, one byte, then the Base64 MD5 of all before that
	// byte. Its main asset is the payload: a PNG gives a blank Texture2D of its size, anything else a TextAsset of its text.
	public sealed class AssetBundle : Object {
		public Object mainAsset;
		internal AssetBundle(string url, byte[] data) {
			name = Path.GetFileNameWithoutExtension(url.Split('?')[0]);
			if (data.Length >= 33 && Encoding.ASCII.GetString(data, 0, 8) == "UnityWeb") data = data[8..^25];
			if (data.Length >= 24 && data[0] == 137 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				int w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				mainAsset = new Texture2D(w, h);
			}
			else mainAsset = new TextAsset(Encoding.UTF8.GetString(data));
			mainAsset.name = name;
		}
		public void Unload(bool unloadAllLoadedObjects) {}
	}
}
