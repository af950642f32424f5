// Plain stand-in for the Unity engine: physics that casts rays against the colliders' boxes and keeps a character on
// the ground where it was placed. The level geometry is missing art, so it finds no contacts by itself: Touch sends
// what Unity sends when two objects meet (the player's `touch A B`), and Leave what it sends when they part (`leave A B`).
using System.Collections.Generic;

namespace UnityEngine {
	public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public sealed class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static float bounceThreshold = 2f;
		public static int solverIterationCount = 7;

		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		// The nearest collider whose box the ray enters within the distance; a box around the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.GetComponents(typeof(Collider))) {
					Bounds b = ((Collider)c).bounds;
					float enter = 0f, exit = Mathf.Infinity;
					int axis = -1;
					for (int i = 0; i < 3 && enter <= exit; i++) {
						if (Mathf.Abs(dir[i]) < 1e-9f) { if (origin[i] < b.min[i] || origin[i] > b.max[i]) exit = -1f; continue; }
						float t0 = (b.min[i] - origin[i]) / dir[i], t1 = (b.max[i] - origin[i]) / dir[i];
						if (t0 > t1) { float t = t0; t0 = t1; t1 = t; }
						if (t0 > enter) { enter = t0; axis = i; }
						exit = Mathf.Min(exit, t1);
					}
					if (axis < 0 || enter > exit || enter > distance || (hitInfo.collider != null && enter >= hitInfo.distance)) continue;
					hitInfo.collider = (Collider)c;
					hitInfo.distance = enter;
					hitInfo.point = origin + dir * enter;
					Vector3 normal = Vector3.zero;
					normal[axis] = dir[axis] > 0f ? -1f : 1f;
					hitInfo.normal = normal;
				}
			}
			return hitInfo.collider != null;
		}

		// A and B meet: a trigger tells both; else A's character controller hits B; else both collide.
		public static void Touch(GameObject a, GameObject b) {
			Collider ca = a.collider, cb = b.collider;
			if ((ca != null && ca.isTrigger) || (cb != null && cb.isTrigger)) {
				a.SendMessage("OnTriggerEnter", cb, SendMessageOptions.DontRequireReceiver);
				b.SendMessage("OnTriggerEnter", ca, SendMessageOptions.DontRequireReceiver);
			} else if (ca is CharacterController) {
				ControllerColliderHit hit = new ControllerColliderHit();
				hit.collider = cb;
				hit.point = b.transform.position;
				a.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			} else {
				a.SendMessage("OnCollisionEnter", Collision.With(cb, b, a), SendMessageOptions.DontRequireReceiver);
				b.SendMessage("OnCollisionEnter", Collision.With(ca, a, b), SendMessageOptions.DontRequireReceiver);
			}
		}

		// A and B part: a trigger tells both.
		public static void Leave(GameObject a, GameObject b) {
			Collider ca = a.collider, cb = b.collider;
			if ((ca != null && ca.isTrigger) || (cb != null && cb.isTrigger)) {
				a.SendMessage("OnTriggerExit", cb, SendMessageOptions.DontRequireReceiver);
				b.SendMessage("OnTriggerExit", ca, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public int triangleIndex;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public sealed class PhysicMaterial : Object {
		public float bouncyness;
	}

	public class Collider : Component {
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();
		public Rigidbody attachedRigidbody { get { return rigidbody; } }
		// The collider's own box in the world: its local box placed, turned and scaled by its transform.
		public Bounds bounds {
			get {
				Bounds local = LocalBox();
				Matrix4x4 m = transform.localToWorldMatrix;
				Bounds world = new Bounds(m.MultiplyPoint3x4(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z)));
				return world;
			}
		}
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.zero); }
	}
	public sealed class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}
	public sealed class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * radius * 2f); }
	}
	public sealed class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public sealed class CharacterController : Collider {
		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 center;
		public Vector3 velocity;
		float ground, movedTo;
		bool moved, grounded = true;
		internal override Bounds LocalBox() { return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }

		// The floor is missing art: the ground is the height where the scene or the code last placed the character.
		public bool isGrounded { get { return grounded; } }

		public CollisionFlags Move(Vector3 motion) {
			Vector3 p = transform.position;
			if (!moved || Mathf.Abs(p.y - movedTo) > 1e-4f) ground = p.y;
			p += motion;
			grounded = p.y <= ground;
			if (grounded) p.y = ground;
			velocity = (p - transform.position) / Time.deltaTime;
			transform.position = p;
			movedTo = transform.position.y;
			moved = true;
			return grounded ? CollisionFlags.CollidedBelow : CollisionFlags.None;
		}
	}

	public sealed class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float angularDrag = 0.05f;
		public void AddForce(Vector3 force) {}
		public void AddTorque(Vector3 torque) {}
		public void AddTorque(float x, float y, float z) {}
	}

	public sealed class Collision {
		internal static Collision With(Collider other, GameObject go, GameObject self) {
			Collision c = new Collision();
			c.collider = other;
			ContactPoint p = new ContactPoint();
			p.point = go.transform.position;
			c.contacts = new ContactPoint[] { p };
			Rigidbody r = self.rigidbody;
			c.relativeVelocity = r == null ? Vector3.zero : r.velocity;
			return c;
		}
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public sealed class ControllerColliderHit {
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public Vector3 moveDirection;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
