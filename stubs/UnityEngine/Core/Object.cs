// Plain stand-in for the Unity engine (UnityEngine.Object): names, Instantiate, Destroy at the end of the frame,
// and a destroyed object that compares equal to null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal static int nextID = 1;
		int instanceID = nextID++;
		string objectName = "";
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return instanceID; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return instanceID; }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal virtual Object CloneObject() {
			Object copy = (Object)MemberwiseClone();
			copy.instanceID = nextID++;
			return copy;
		}

		public static Object Instantiate(Object original) {
			if (original is GameObject) return ((GameObject)original).Clone(null);
			if (original is Component) return ((Component)original).gameObject.Clone((Component)original);
			Object copy = original.CloneObject();
			copy.name = original.name + "(Clone)";
			return copy;
		}
		/// <summary>
		/// Awake has already run inside Instantiate(original) before the position and rotation are
		/// set, unlike Unity, where Awake sees the object at the given place.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, Time.time + t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// The root of a child object is marked to survive a load here, unlike Unity, which
			// only acts on root objects and warns for others.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>
		/// Inactive objects and their components are returned too, unlike Unity's
		/// FindObjectsOfType(Type), which leaves out inactive ones.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
	}
}
