// Plain stand-in for the Unity engine: shaders, materials, textures, meshes and renderers that keep their state
// and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum TextureWrapMode { Repeat, Clamp }

	public sealed class Shader : Object {
		internal static Dictionary<string, object> globals = new Dictionary<string, object>();
		internal string textureProperty;
		internal Shader(string name) { this.name = name; }
		public static void SetGlobalColor(string propertyName, Color color) { globals[propertyName] = color; }
		public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { globals[propertyName] = tex; }
		internal static object GetGlobal(string propertyName) { object v; return globals.TryGetValue(propertyName, out v) ? v : null; }
	}

	// Properties are kept by their shader names: "_Color", "_MainTex" and so on.
	public class Material : Object {
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;

		internal Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		internal Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		// Old Unity compiles a material from shader source: only the shader's name is read here.
		public Material(string contents) {
			string[] parts = contents.Split('"');
			shader = new Shader(parts.Length > 2 ? parts[1] : "");
			int at = contents.IndexOf("SetTexture [");
			if (at >= 0) shader.textureProperty = contents.Substring(at + 12, contents.IndexOf(']', at) - at - 12);
			name = shader.name;
		}
		internal override Object CloneObject() {
			Material copy = (Material)base.CloneObject();
			copy.props = new Dictionary<string, object>(props);
			return copy;
		}

		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		internal Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_Offset", Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { props[propertyName + "_Scale"] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_Scale", new Vector2(1f, 1f)); }
		// The pass is "drawn" by the GL batches that follow: they show the texture that this material binds.
		public bool SetPass(int pass) { GL.SetMaterial(this); return true; }
	}

	public class Texture : Object {
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
		public TextureWrapMode wrapMode;
	}

	public sealed class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}
		/// <summary>
		/// The format and mipmap arguments are ignored: pixels are always kept as Color values.
		/// Unity creates the texture in the given format, with or without mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; pixels = new Color[width * height]; }
		internal override Object CloneObject() {
			Texture2D copy = (Texture2D)base.CloneObject();
			copy.pixels = (Color[])pixels.Clone();
			return copy;
		}

		/// <summary>
		/// A pixel outside the texture is dropped here. Unity clamps or repeats the coordinates
		/// instead, following the texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		/// <summary>
		/// An array of the wrong length is copied only as far as both arrays reach, leaving the
		/// other pixels unchanged. Unity rejects an array whose length is not width times height.
		/// </summary>
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Both Apply overloads do nothing here. In Unity, Apply uploads the changed pixels to the
		/// graphics card.
		/// </summary>
		public void Apply() {}
		public void Apply(bool updateMipmaps) {}
		// Nothing is ever drawn, so the screen reads back black.
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		// A real PNG: 8-bit RGBA, rows from the top, each with filter byte 0.
		public byte[] EncodeToPNG() {
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--) {
					z.WriteByte(0);
					for (int x = 0; x < w; x++) {
						Color c = pixels[y * w + x];
						z.Write(new byte[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, 0, 4);
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			PutInt(header, 0, w); PutInt(header, 4, h);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data) {
			byte[] b = new byte[data.Length + 12];
			PutInt(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < data.Length + 8; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			PutInt(b, data.Length + 8, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public sealed class RenderTexture : Texture {
		/// <summary>
		/// The depth argument is ignored and no buffer is created. Unity's RenderTexture gets a
		/// depth buffer of that many bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { w = width; h = height; }
		public bool isPowerOfTwo;
	}

	public sealed class MovieTexture : Texture {
		bool playing;
		public bool loop;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Play only sets the flag, so isPlaying stays true until Stop is called. In Unity it turns
		/// false when a movie that does not loop reaches its end.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public sealed class Mesh : Object {
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		Bounds box;

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		internal override Object CloneObject() {
			Mesh copy = (Mesh)base.CloneObject();
			copy.verts = Copy(verts); copy.norms = Copy(norms); copy.uvs = Copy(uvs); copy.cols = Copy(cols); copy.tris = Copy(tris);
			return copy;
		}

		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); RecalculateBounds(); } }
		public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
		public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); } }
		public Bounds bounds { get { return box; } }

		public void Clear() { verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0]; tris = new int[0]; box = new Bounds(); }
		public void RecalculateBounds() {
			if (verts.Length == 0) { box = new Bounds(); return; }
			box = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) box.Encapsulate(v);
		}
		// Each vertex: the normalised sum of the face normals around it, weighted by the faces' areas.
		public void RecalculateNormals() {
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
	}

	public sealed class MeshFilter : Component {
		Mesh shared;
		bool owned;
		internal override Component CloneFor(GameObject go) {
			MeshFilter copy = (MeshFilter)base.CloneFor(go);
			copy.owned = false;
			return copy;
		}
		public Mesh sharedMesh { get { return shared; } set { shared = value; owned = false; } }
		// As in Unity, the first use of mesh gives this filter a copy of its own.
		public Mesh mesh {
			get {
				if (shared == null) { shared = new Mesh(); owned = true; }
				else if (!owned) { shared = (Mesh)Instantiate(shared); owned = true; }
				return shared;
			}
			set { shared = value; owned = true; }
		}
	}

	public class Renderer : Component {
		Material[] mats = new Material[0];
		bool owned;
		public bool enabled = true;

		internal override Component CloneFor(GameObject go) {
			Renderer copy = (Renderer)base.CloneFor(go);
			copy.mats = (Material[])mats.Clone();
			copy.owned = false;
			return copy;
		}

		// As in Unity, the first use of material(s) gives this renderer copies of its own.
		public Material material {
			get {
				if (mats.Length == 0) { mats = new Material[] { new Material(new Shader("Diffuse")) }; owned = true; }
				Own();
				return mats[0];
			}
			set { mats = new Material[] { value }; owned = true; }
		}
		public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); owned = true; } }
		void Own() {
			if (owned) return;
			for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = new Material(mats[i]);
			owned = true;
		}

		internal Material shownMaterial { get { return mats.Length == 0 ? null : mats[0]; } }

		// The mesh's box, moved and scaled with the object (rotation left out).
		public Bounds bounds {
			get {
				MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));
				Mesh m = this is SkinnedMeshRenderer ? ((SkinnedMeshRenderer)this).sharedMesh : mf == null ? null : mf.sharedMesh;
				if (m == null) return new Bounds(transform.position, Vector3.zero);
				return new Bounds(transform.TransformPoint(m.bounds.center), Vector3.Scale(m.bounds.extents * 2f, transform.lossyScale));
			}
		}
	}
	public sealed class MeshRenderer : Renderer {}
	public sealed class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
	}

	public sealed class Font : Object {}
}
