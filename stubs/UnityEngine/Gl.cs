// Plain stand-in for the Unity engine: immediate-mode GL that records each Begin..End batch into Engine.Drawn, and
// Gizmos that draw nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GL {
		public const int TRIANGLE_STRIP = 5;
		static Stack<bool> saved = new Stack<bool>();
		static bool ortho, open;
		static string texture = "";
		static float x0, y0, x1, y1;
		static int count;
		static UnityEngine.Color color = UnityEngine.Color.white;
		static Vector2 uv;

		// The texture of a pass: the one its shader binds (SetTexture [_Name]) from the material or the globals, else the main one.
		internal static void SetMaterial(Material m) {
			Texture t = m.shader == null || m.shader.textureProperty == null ? null
				: m.GetTexture(m.shader.textureProperty) ?? Shader.GetGlobal(m.shader.textureProperty) as Texture;
			if (t == null) t = m.mainTexture;
			texture = t == null ? "" : t.name;
		}

		public static void PushMatrix() { saved.Push(ortho); }
		public static void PopMatrix() { ortho = saved.Count > 0 ? saved.Pop() : false; }
		public static void LoadOrtho() { ortho = true; }
		public static void Begin(int mode) { open = true; count = 0; x0 = y0 = x1 = y1 = 0f; }
		public static void Color(Color c) { color = c; }
		public static void TexCoord2(float x, float y) { uv = new Vector2(x, y); }
		// After LoadOrtho a vertex is in 0..1 of the screen; otherwise it is in the world, seen by the main camera.
		public static void Vertex3(float x, float y, float z) {
			Vector3 p;
			if (ortho) p = new Vector3(x * Screen.width, y * Screen.height, 0f);
			else { Camera cam = Camera.main; p = cam == null ? new Vector3(x, y, z) : cam.WorldToScreen(new Vector3(x, y, z)); }
			if (count++ == 0) { x0 = x1 = p.x; y0 = y1 = p.y; }
			else { x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y); x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y); }
		}
		public static void End() {
			if (!open) return;
			open = false;
			DrawCall d = new DrawCall();
			d.kind = "gl";
			d.text = texture;
			d.rect = new Rect(x0, y0, x1 - x0, y1 - y0);
			Engine.Drawn.Add(d);
		}
	}

	public sealed class Gizmos {
		public static UnityEngine.Color color = UnityEngine.Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) {}
	}
}
