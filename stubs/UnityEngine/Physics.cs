// Plain stand-in for the Unity engine: physics that keeps its state, finds no hits and moves a character freely.
namespace UnityEngine {
	public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public sealed class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static float bounceThreshold = 2f;
		public static int solverIterationCount = 7;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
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
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public sealed class BoxCollider : Collider {}
	public sealed class SphereCollider : Collider {
		public float radius = 0.5f;
	}
	public sealed class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public sealed class CharacterController : Collider {
		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 center;
		public Vector3 velocity;
		public bool isGrounded { get { return true; } }

		public CollisionFlags Move(Vector3 motion) {
			velocity = motion / Time.deltaTime;
			transform.position += motion;
			return CollisionFlags.None;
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
