// Plain stand-in for the Unity engine (UnityEngine.Vector3): only what the game's scripts call; the maths is real.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		/// <summary>
		/// Any index other than 0 or 1 reads or writes z in this stub. Unity's indexer accepts only
		/// 0, 1 and 2 and throws for any other index.
		/// </summary>
		public float this[int index] {
			get { return index == 0 ? x : index == 1 ? y : z; }
			set { if (index == 0) x = value; else if (index == 1) y = value; else z = value; }
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return Normalize(this); } }
		public void Normalize() { this = Normalize(this); }
		static Vector3 Normalize(Vector3 v) {
			float m = v.magnitude;
			return m > 1E-05f ? v / m : zero;
		}

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static float Angle(Vector3 from, Vector3 to) {
			float d = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1E-15f) return 0f;
			return (float)Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			float la = a.magnitude, lb = b.magnitude;
			if (la < 1E-05f || lb < 1E-05f) return Lerp(a, b, t);
			Vector3 na = a / la, nb = b / lb;
			float len = la + (lb - la) * t;
			float d = Mathf.Clamp(Dot(na, nb), -1f, 1f);
			if (d > 0.9995f) return Normalize(Lerp(na, nb, t)) * len;
			Vector3 perp = nb - na * d;
			if (perp.sqrMagnitude < 1E-10f) perp = AnyPerpendicular(na);
			perp = Normalize(perp);
			float th = (float)Math.Acos(d) * t;
			return (na * (float)Math.Cos(th) + perp * (float)Math.Sin(th)) * len;
		}

		public static Vector3 Project(Vector3 v, Vector3 onNormal) {
			float s = Dot(onNormal, onNormal);
			if (s < float.Epsilon) return zero;
			return onNormal * (Dot(v, onNormal) / s);
		}

		public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) { return -2f * Dot(inNormal, inDirection) * inNormal + inDirection; }

		public static void OrthoNormalize(ref Vector3 normal, ref Vector3 tangent) {
			normal = Normalize(normal);
			if (normal.sqrMagnitude == 0f) normal = right;
			tangent = Normalize(tangent - normal * Dot(normal, tangent));
			if (tangent.sqrMagnitude == 0f) tangent = AnyPerpendicular(normal);
		}

		public static void OrthoNormalize(ref Vector3 normal, ref Vector3 tangent, ref Vector3 binormal) {
			OrthoNormalize(ref normal, ref tangent);
			binormal = Normalize(binormal - normal * Dot(normal, binormal) - tangent * Dot(tangent, binormal));
			if (binormal.sqrMagnitude == 0f) binormal = Cross(normal, tangent);
		}

		static Vector3 AnyPerpendicular(Vector3 n) {
			Vector3 p = Cross(n, right);
			if (p.sqrMagnitude < 1E-10f) p = Cross(n, up);
			return Normalize(p);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object o) { if (!(o is Vector3)) return false; Vector3 v = (Vector3)o; return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z); }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return "(" + Mathf.Format(x, "F1") + ", " + Mathf.Format(y, "F1") + ", " + Mathf.Format(z, "F1") + ")"; }
	}
}
