// Plain stand-in for the Unity engine: the player loop that Unity runs around the scripts. The program's start
// (player/) registers a builder for each scene name, feeds the input and runs frames; what each frame draws is kept
// in Drawn so that it can be printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Runs Unity's player loop by hand. The start registers scene and prefab builders. Each Frame
	/// advances time, runs Start for scripts not yet started, then Update, the scripts' timers,
	/// LateUpdate and OnPostRender. It records in Drawn the GUI textures and texts, the renderers
	/// the main camera sees and the clips that are heard, then runs OnGUI and the timers again.
	/// Destroys that are due run at the frame's end. After them, a quit request ends the frame, or
	/// a requested level replaces every root object not kept on load.
	/// </summary>
	public struct DrawCall {
		public string kind;
		public string text;
		public Rect rect;
		public override string ToString() {
			return string.Format("{0} \"{1}\" at ({2:0},{3:0},{4:0},{5:0})", kind, text, rect.x, rect.y, rect.width, rect.height);
		}
	}

	public static class Engine {
		static List<GameObject> scene = new List<GameObject>();
		static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static List<string> levelNames = new List<string>();
		static Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static bool buildingPrefab;
		internal static bool deferAwake;
		internal static List<Behaviour> pendingAwake = new List<Behaviour>();
		internal static string pendingLevel;
		internal static int frameCount;

		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static bool quitRequested;
		public static List<DrawCall> Drawn = new List<DrawCall>();
		public static List<Exception> Exceptions = new List<Exception>();
		public static TextWriter Log = Console.Out;
		public static string DataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "Data");

		// Back to a new process's state: no objects, no scenes, time 0. Tests start each from here.
		public static void Reset() {
			scene.Clear(); sceneBuilders.Clear(); levelNames.Clear(); prefabBuilders.Clear(); loaded.Clear();
			toDestroy.Clear(); pendingAwake.Clear(); Drawn.Clear(); Exceptions.Clear();
			pendingLevel = null; loadedLevelName = ""; loadedLevel = 0; quitRequested = false; deferAwake = false;
			frameCount = 0;
			Time.Reset(); Input.Reset(); Screen.Reset(); PlayerPrefs.Reset(); Random.seed = 0;
			Object.nextID = 1;      // instance ids (objects' hash codes: the order a Hashtable of objects walks) as in a new process
		}

		public static void RegisterScene(string name, Action builder) {
			sceneBuilders[name] = builder;
			if (!levelNames.Contains(name)) levelNames.Add(name);
		}
		public static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }
		public static void RegisterPrefab(string path, Action<GameObject> builder) { prefabBuilders[path] = builder; }

		internal static Object LoadResource(string path) {
			Object o;
			if (loaded.TryGetValue(path, out o)) return o;
			bool wasBuilding = buildingPrefab;
			buildingPrefab = true;
			GameObject prefab = new GameObject(Path.GetFileName(path));
			Action<GameObject> builder;
			if (prefabBuilders.TryGetValue(path, out builder)) builder(prefab);
			buildingPrefab = wasBuilding;
			loaded[path] = prefab;
			return prefab;
		}

		internal static void Register(GameObject go) { scene.Add(go); }
		internal static void Unregister(GameObject go) { scene.Remove(go); }
		public static List<GameObject> SceneObjects() { return scene.FindAll(delegate(GameObject g) { return !g.destroyed; }); }
		internal static void ScheduleDestroy(Object o, float when) { toDestroy.Add(new KeyValuePair<Object, float>(o, when)); }

		internal static Type FindType(string name) {
			Type t;
			if (typeCache.TryGetValue(name, out t)) return t;
			try { Assembly.Load("Assembly-CSharp"); } catch (IOException) {}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) break;
			}
			typeCache[name] = t;
			return t;
		}
		internal static MethodInfo FindMethod(Type type, string name, bool withArg) {
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int n = m.GetParameters().Length;
					if (m.Name == name && (n == 0 || (withArg && n == 1))) { found = m; if (n == (withArg ? 1 : 0)) break; }
				}
			}
			methodCache[key] = found;
			return found;
		}

		// Calls a script's message method by name; false when it has none. Exceptions are logged, as Unity does.
		internal static bool Call(Component target, string name, object arg, bool withArg) {
			MethodInfo m = FindMethod(target.GetType(), name, withArg);
			if (m == null) return false;
			try {
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is System.Collections.IEnumerator && target is MonoBehaviour)
					((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
			} catch (TargetInvocationException e) {
				ReportException(e.InnerException);
			}
			return true;
		}
		public static void ReportException(Exception e) {
			Exceptions.Add(e);
			Log.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static List<MonoBehaviour> Live() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.active)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).awoken) list.Add((MonoBehaviour)c);
			return list;
		}

		// Builds a scene: the builder makes the objects, then every new script wakes, as when Unity opens a scene.
		static void BuildScene(string name) {
			loadedLevelName = name;
			loadedLevel = levelNames.IndexOf(name);
			if (loadedLevel < 0) { levelNames.Add(name); loadedLevel = levelNames.Count - 1; }
			Time.LevelLoaded();
			Log.WriteLine("[level] " + name);
			Action builder;
			deferAwake = true;
			try { if (sceneBuilders.TryGetValue(name, out builder)) builder(); }
			finally { deferAwake = false; }
			List<Behaviour> woken = new List<Behaviour>(pendingAwake);
			pendingAwake.Clear();
			foreach (Behaviour b in woken) if (!b.destroyed && b.gameObject.active) b.DoAwake();
		}
		public static void LoadFirstScene(string name) { BuildScene(name); }

		static void SwapLevel() {
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
			BuildScene(name);
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnLevelWasLoaded", loadedLevel, true);
		}

		// One frame of Unity's player loop.
		public static void Frame() {
			frameCount++;
			// No FixedUpdate or physics step runs in this loop, unlike Unity's.
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && mb.enabled && !mb.destroyed) { mb.started = true; Call(mb, "Start", null, false); }
			foreach (MonoBehaviour mb in Live()) if (mb.enabled && !mb.destroyed) Call(mb, "Update", null, false);
			foreach (MonoBehaviour mb in Live()) if (!mb.destroyed) mb.RunTimers(false);
			foreach (MonoBehaviour mb in Live()) if (mb.enabled && !mb.destroyed) Call(mb, "LateUpdate", null, false);
			Drawn.Clear();
			foreach (MonoBehaviour mb in Live()) if (mb.enabled && !mb.destroyed && mb.GetComponent(typeof(Camera)) != null) Call(mb, "OnPostRender", null, false);
			foreach (GameObject go in scene.ToArray()) {
				if (go.destroyed || !go.active) continue;
				GUITexture gt = go.guiTexture;
				if (gt != null && gt.enabled) Drawn.Add(gt.Drawn());
				GUIText tx = go.guiText;
				if (tx != null && tx.enabled) Drawn.Add(tx.Drawn());
			}
			DrawWorld();
			// Called once per frame here, where Unity calls OnGUI once for each GUI event, at
			// least a layout and a repaint.
			foreach (MonoBehaviour mb in Live()) if (mb.enabled && !mb.destroyed) Call(mb, "OnGUI", null, false);
			foreach (MonoBehaviour mb in Live()) if (!mb.destroyed) mb.RunTimers(true);
			foreach (KeyValuePair<Object, float> d in toDestroy.ToArray()) {
				if (d.Value > Time.time) continue;
				toDestroy.Remove(d);
				try { d.Key.DestroyNow(); } catch (Exception e) { ReportException(e); }
			}
			if (quitRequested) {
				foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit", null, false);
				return;
			}
			if (pendingLevel != null) SwapLevel();
		}

		// The renderers in the main camera's view (object, texture and its offset) and the clips that are heard.
		static void DrawWorld() {
			Camera cam = Camera.main;
			foreach (GameObject go in scene.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				Renderer r = go.renderer;
				if (cam != null && r != null && r.enabled && (cam.cullingMask & (1 << go.layer)) != 0 && cam.Sees(r.bounds.center)) {
					Material m = r.shownMaterial;
					Texture tex = m == null ? null : m.mainTexture;
					Vector2 offset = m == null ? Vector2.zero : m.mainTextureOffset;
					Vector3 at = cam.WorldToScreen(r.bounds.center);
					Drawn.Add(new DrawCall { kind = "renderer", text = go.name + " " + (tex == null ? "-" : tex.name) + " offset " + Mathf.Format(offset.x, "0.###") + "," + Mathf.Format(offset.y, "0.###"), rect = new Rect(at.x, at.y, 0f, 0f) });
				}
				foreach (Component c in go.GetComponents(typeof(AudioSource)))
					if (((AudioSource)c).enabled)
						foreach (AudioClip clip in ((AudioSource)c).Heard()) Drawn.Add(new DrawCall { kind = "clip", text = clip.name + " on " + go.name });
			}
		}

		// The window closes: scripts hear OnApplicationQuit once.
		public static void Shutdown() {
			if (quitRequested) return;
			quitRequested = true;
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit", null, false);
		}
	}
}
