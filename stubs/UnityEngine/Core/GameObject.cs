// Plain stand-in for the Unity engine (UnityEngine.GameObject): components, Find by name and tag, activity,
// and messages sent by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane }

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal bool isPrefab;
		bool isActive = true;
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) : this(name, new Type[0]) {}
		public GameObject(string name, params Type[] components) {
			this.name = name;
			isPrefab = Engine.buildingPrefab;
			AddComponent(typeof(Transform));
			if (!isPrefab) Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool active {
			get { return isActive; }
			set {
				if (isActive == value) return;
				isActive = value;
				foreach (Component c in components.ToArray()) if (c is Behaviour) ((Behaviour)c).ActivityChanged();
			}
		}
		public bool activeSelf { get { return isActive; } }
		public bool activeInHierarchy { get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }
		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type) {
			if (type == null) return null;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.AttachTo(this);
			components.Add(c);
			if (c is Behaviour) ((Behaviour)c).Added();
			return c;
		}
		public Component AddComponent(string className) {
			Type t = Engine.FindType(className);
			if (t == null) Debug.LogError("Can't add component '" + className + "': no such class");
			return AddComponent(t);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type) { Type t = Engine.FindType(type); return t == null ? null : GetComponent(t); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) {
			List<Component> found = new List<Component>();
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
		/// <summary>
		/// Inactive children are searched and can be returned here, whereas Unity's
		/// GetComponentInChildren(Type) returns a component only from an active GameObject.
		/// </summary>
		public Component GetComponentInChildren(Type type) {
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in transform.children) {
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		/// <summary>
		/// Components of inactive objects are included here, whereas Unity's
		/// GetComponentsInChildren(Type) leaves out inactive ones unless includeInactive is passed.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>(GetComponents(type));
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// No error is logged when nothing receives the message, because each object is sent with
		/// DontRequireReceiver; Unity's BroadcastMessage(string, object) defaults to
		/// RequireReceiver and logs it.
		/// </summary>
		public void BroadcastMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value);
		}

		public static GameObject Find(string name) {
			if (name.IndexOf('/') >= 0) {
				string[] parts = name.Trim('/').Split(new char[] { '/' }, 2);
				GameObject root = Find(parts[0]);
				Transform t = root == null ? null : root.transform.Find(parts[1]);
				return t == null ? null : t.gameObject;
			}
			// Only the object's own flag (activeSelf) is tested, so a child whose own flag is on
			// but whose parent is inactive can be found here, unlike Unity, which returns only
			// objects active in the hierarchy.
			foreach (GameObject go in Engine.SceneObjects()) if (go.isActive && go.name == name) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike Unity, which throws for
		/// an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject go in Engine.SceneObjects()) if (go.isActive && go.tag == tag) return go;
			return null;
		}
		public static GameObject CreatePrimitive(PrimitiveType type) {
			GameObject go = new GameObject(type.ToString());
			go.AddComponent(typeof(MeshFilter));
			go.AddComponent(typeof(MeshRenderer));
			// Capsule and Cylinder get a BoxCollider here, unlike Unity, which gives both a
			// CapsuleCollider; the MeshFilter is added with no mesh assigned.
			go.AddComponent(type == PrimitiveType.Sphere ? typeof(SphereCollider) : type == PrimitiveType.Plane ? typeof(MeshCollider) : typeof(BoxCollider));
			return go;
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public Light light { get { return (Light)GetComponent(typeof(Light)); } }

		internal Object Clone(Component wanted) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = Engine.buildingPrefab;
			Engine.buildingPrefab = false;
			GameObject copy = CloneTree(null, map);
			Engine.buildingPrefab = wasBuilding;
			copy.name = name + "(Clone)";
			foreach (Object o in map.Values) if (o is Component) ((Component)o).RemapReferences(map);
			copy.AwakeTree();
			return wanted == null ? (Object)copy : map[wanted];
		}
		GameObject CloneTree(Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = (GameObject)CloneObject();
			copy.components = new List<Component>();
			copy.isPrefab = false;
			copy.keepOnLoad = false;
			map[this] = copy;
			Engine.Register(copy);
			foreach (Component c in components) {
				Component cc = c.CloneFor(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform.children.Clear();
			copy.transform.SetParentRaw(parent);
			foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}
		void AwakeTree() {
			foreach (Component c in components.ToArray()) if (c is Behaviour) ((Behaviour)c).Added();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
		}

		internal override void DestroyNow() {
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			foreach (Component c in components.ToArray()) c.DestroyNow();
			destroyed = true;
			Engine.Unregister(this);
		}
	}
}
