// Plain stand-in for the Unity engine (UnityEngine.Component and Behaviour): the parts that sit on a GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Components reach their GameObject through owner and forward lookups and messages to it. A
	/// Behaviour wakes once, when its object is active, never on a prefab, and only after the scene
	/// builder has finished. Cloning for a new object clears that flag, so the copy wakes again.
	/// </summary>
	public class Component : Object {
		GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner == null ? null : owner.transform; } }
		public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner != null) owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public GUIText guiText { get { return owner.guiText; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Camera camera { get { return owner.camera; } }
		public Light light { get { return owner.light; } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)owner.GetComponent(typeof(ParticleEmitter)); } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }

		internal void AttachTo(GameObject go) { owner = go; }

		internal virtual Component CloneFor(GameObject go) {
			Component copy = (Component)CloneObject();
			copy.owner = go;
			return copy;
		}
		internal void RemapReferences(Dictionary<Object, Object> map) {
			for (Type t = GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Object value = f.GetValue(this) as Object;
					Object mapped;
					if ((object)value != null && map.TryGetValue(value, out mapped)) f.SetValue(this, mapped);
				}
			}
		}
		internal override void DestroyNow() {
			if (destroyed) return;
			if (this is MonoBehaviour && ((MonoBehaviour)this).awoken) Engine.Call(this, "OnDestroy", null, false);
			if (owner != null) owner.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool awoken;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.active) Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}

		internal override Component CloneFor(GameObject go) {
			Behaviour copy = (Behaviour)base.CloneFor(go);
			copy.awoken = false;
			copy.Reset();
			return copy;
		}
		internal virtual void Reset() {}

		internal void Added() {
			if (gameObject.isPrefab) return;
			if (Engine.deferAwake) Engine.pendingAwake.Add(this);
			else if (gameObject.active) DoAwake();
		}
		internal void DoAwake() {
			if (awoken || destroyed) return;
			awoken = true;
			Engine.Call(this, "Awake", null, false);
			if (isEnabled && !destroyed) Engine.Call(this, "OnEnable", null, false);
		}
		internal void ActivityChanged() {
			if (gameObject.isPrefab || Engine.deferAwake) return;
			if (!awoken) { if (gameObject.active) DoAwake(); return; }
			if (isEnabled) Engine.Call(this, gameObject.active ? "OnEnable" : "OnDisable", null, false);
		}
	}
}
