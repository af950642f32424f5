// Plain stand-in for the Unity engine: cameras (whose maths is real), lights, projectors and skyboxes that keep
// their state and render nothing.
namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2 }
	public enum LightType { Point = 2 }
	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }

	public sealed class Camera : Behaviour {
		float? fixedAspect;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public bool orthographic;
		public float orthographicSize = 100f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged "MainCamera", else another (an enabled, active one first).
		public static Camera main {
			get {
				Camera live = null, any = null;
				foreach (GameObject go in Engine.SceneObjects()) {
					Camera c = go.camera;
					if (c == null) continue;
					bool on = c.enabled && go.activeInHierarchy;
					if (on && go.tag == "MainCamera") return c;
					if (on && live == null) live = c;
					if (any == null) any = c;
				}
				return live ?? any;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }
		public Rect pixelRect {
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		// A ray from the near plane through a screen pixel.
		public Ray ScreenPointToRay(Vector3 position) {
			Rect pr = pixelRect;
			float vx = (position.x - pr.x) / pr.width * 2f - 1f, vy = (position.y - pr.y) / pr.height * 2f - 1f;
			Quaternion rot = transform.rotation;
			Vector3 eye = transform.position;
			if (orthographic) {
				Vector3 origin = eye + rot * new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, nearClipPlane);
				return new Ray(origin, rot * Vector3.forward);
			}
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 near = eye + rot * new Vector3(vx * t * aspect * nearClipPlane, vy * t * nearClipPlane, nearClipPlane);
			return new Ray(near, near - eye);
		}
		// Whether a world point is inside the view: in front between the clip planes, and within the screen's rectangle.
		internal bool Sees(Vector3 p) {
			Vector3 s = WorldToScreen(p);
			return s.z >= nearClipPlane && s.z <= farClipPlane && pixelRect.Contains(s);
		}
		// Screen pixels of a world point, z its distance along the view; for the GL batches drawn in the world.
		internal Vector3 WorldToScreen(Vector3 p) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Rect pr = pixelRect;
			float sx, sy;
			if (orthographic) { sx = v.x / (orthographicSize * aspect); sy = v.y / orthographicSize; }
			else {
				float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Mathf.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
				sx = v.x / (z * t * aspect); sy = v.y / (z * t);
			}
			return new Vector3(pr.x + (sx + 1f) * 0.5f * pr.width, pr.y + (sy + 1f) * 0.5f * pr.height, v.z);
		}
	}

	public sealed class Light : Behaviour {
		public LightType type = LightType.Point;
		public LightRenderMode renderMode;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public bool attenuate = true;
		public int cullingMask = -1;
	}

	public sealed class Projector : Behaviour {
		public bool isOrthoGraphic;
		public float orthoGraphicSize = 10f;
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public float fieldOfView = 60f;
		public float aspectRatio = 1f;
		public Material material;
		public int ignoreLayers;
	}

	public sealed class Skybox : Behaviour {}
}
