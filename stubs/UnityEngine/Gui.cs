// Plain stand-in for the Unity engine: GUI elements and immediate-mode GUI that only record what they would draw
// into Engine.Drawn.
namespace UnityEngine {
	/// <summary>
	/// Only two of Unity's nine anchors are defined here.
	/// </summary>
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1 }
	public enum TextAlignment { Left = 0, Center = 1 }

	public class GUIElement : Behaviour {
		// Screen rectangle in pixels, origin bottom left, from the object's position and scale plus the inset.
		internal Rect ScreenRect(Rect inset) {
			Vector3 p = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w * 0.5f + inset.x, p.y * h - s.y * h * 0.5f + inset.y, s.x * w + inset.width, s.y * h + inset.height);
		}
		internal virtual Rect ScreenRect() { return ScreenRect(new Rect()); }
		public bool HitTest(Vector3 screenPosition) { return ScreenRect().Contains(screenPosition); }
	}

	public sealed class GUITexture : GUIElement {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		internal override Rect ScreenRect() { return ScreenRect(pixelInset); }
		internal DrawCall Drawn() {
			DrawCall d = new DrawCall();
			d.kind = "texture";
			d.text = texture == null ? "" : texture.name;
			d.rect = ScreenRect();
			return d;
		}
	}

	public sealed class GUIText : GUIElement {
		Material fontMaterial;
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;

		internal override void Reset() { fontMaterial = null; }
		public Material material {
			get { if (fontMaterial == null) fontMaterial = new Material(new Shader("GUI/Text Shader")); return fontMaterial; }
			set { fontMaterial = value; }
		}
		internal DrawCall Drawn() {
			DrawCall d = new DrawCall();
			d.kind = "text";
			d.text = text;
			Vector3 p = transform.position;
			d.rect = new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y, 0f, 0f);
			return d;
		}
	}

	public sealed class GUILayer : Behaviour {}

	public sealed class GUIStyleState {
		public Color textColor = Color.black;
	}
	public sealed class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public sealed class GUI {
		/// <summary>
		/// The style is ignored and only the rectangle and text are recorded, unlike Unity, which
		/// draws with the style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) {
			DrawCall d = new DrawCall();
			d.kind = "label";
			d.text = text ?? "";
			d.rect = position;
			Engine.Drawn.Add(d);
		}
	}
}
