// Plain stand-in for the Unity engine (UnityEngine.Matrix4x4): only what the game's scripts (and the stand-in's Transform) call; the maths is real.
using System;

namespace UnityEngine {
	public struct Matrix4x4 {
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		float[] ToArray() { return new float[] { m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33 }; }
		static Matrix4x4 FromArray(float[] a) {
			Matrix4x4 m;
			m.m00 = a[0]; m.m10 = a[1]; m.m20 = a[2]; m.m30 = a[3];
			m.m01 = a[4]; m.m11 = a[5]; m.m21 = a[6]; m.m31 = a[7];
			m.m02 = a[8]; m.m12 = a[9]; m.m22 = a[10]; m.m32 = a[11];
			m.m03 = a[12]; m.m13 = a[13]; m.m23 = a[14]; m.m33 = a[15];
			return m;
		}

		public static Matrix4x4 identity { get { Matrix4x4 m = new Matrix4x4(); m.m00 = m.m11 = m.m22 = m.m33 = 1f; return m; } }

		public void SetRow(int i, Vector4 v) {
			switch (i) {
				case 0: m00 = v.x; m01 = v.y; m02 = v.z; m03 = v.w; break;
				case 1: m10 = v.x; m11 = v.y; m12 = v.z; m13 = v.w; break;
				case 2: m20 = v.x; m21 = v.y; m22 = v.z; m23 = v.w; break;
				case 3: m30 = v.x; m31 = v.y; m32 = v.z; m33 = v.w; break;
				default: throw new IndexOutOfRangeException("Invalid row index!");
			}
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			Vector3 c0 = q * new Vector3(s.x, 0f, 0f), c1 = q * new Vector3(0f, s.y, 0f), c2 = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = identity;
			m.m00 = c0.x; m.m10 = c0.y; m.m20 = c0.z;
			m.m01 = c1.x; m.m11 = c1.y; m.m21 = c1.z;
			m.m02 = c2.x; m.m12 = c2.y; m.m22 = c2.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) {
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		public Matrix4x4 inverse {
			get {
				float[] a = ToArray();
				double[] inv = new double[16];
				inv[0] = a[5] * a[10] * a[15] - a[5] * a[11] * a[14] - a[9] * a[6] * a[15] + a[9] * a[7] * a[14] + a[13] * a[6] * a[11] - a[13] * a[7] * a[10];
				inv[4] = -a[4] * a[10] * a[15] + a[4] * a[11] * a[14] + a[8] * a[6] * a[15] - a[8] * a[7] * a[14] - a[12] * a[6] * a[11] + a[12] * a[7] * a[10];
				inv[8] = a[4] * a[9] * a[15] - a[4] * a[11] * a[13] - a[8] * a[5] * a[15] + a[8] * a[7] * a[13] + a[12] * a[5] * a[11] - a[12] * a[7] * a[9];
				inv[12] = -a[4] * a[9] * a[14] + a[4] * a[10] * a[13] + a[8] * a[5] * a[14] - a[8] * a[6] * a[13] - a[12] * a[5] * a[10] + a[12] * a[6] * a[9];
				inv[1] = -a[1] * a[10] * a[15] + a[1] * a[11] * a[14] + a[9] * a[2] * a[15] - a[9] * a[3] * a[14] - a[13] * a[2] * a[11] + a[13] * a[3] * a[10];
				inv[5] = a[0] * a[10] * a[15] - a[0] * a[11] * a[14] - a[8] * a[2] * a[15] + a[8] * a[3] * a[14] + a[12] * a[2] * a[11] - a[12] * a[3] * a[10];
				inv[9] = -a[0] * a[9] * a[15] + a[0] * a[11] * a[13] + a[8] * a[1] * a[15] - a[8] * a[3] * a[13] - a[12] * a[1] * a[11] + a[12] * a[3] * a[9];
				inv[13] = a[0] * a[9] * a[14] - a[0] * a[10] * a[13] - a[8] * a[1] * a[14] + a[8] * a[2] * a[13] + a[12] * a[1] * a[10] - a[12] * a[2] * a[9];
				inv[2] = a[1] * a[6] * a[15] - a[1] * a[7] * a[14] - a[5] * a[2] * a[15] + a[5] * a[3] * a[14] + a[13] * a[2] * a[7] - a[13] * a[3] * a[6];
				inv[6] = -a[0] * a[6] * a[15] + a[0] * a[7] * a[14] + a[4] * a[2] * a[15] - a[4] * a[3] * a[14] - a[12] * a[2] * a[7] + a[12] * a[3] * a[6];
				inv[10] = a[0] * a[5] * a[15] - a[0] * a[7] * a[13] - a[4] * a[1] * a[15] + a[4] * a[3] * a[13] + a[12] * a[1] * a[7] - a[12] * a[3] * a[5];
				inv[14] = -a[0] * a[5] * a[14] + a[0] * a[6] * a[13] + a[4] * a[1] * a[14] - a[4] * a[2] * a[13] - a[12] * a[1] * a[6] + a[12] * a[2] * a[5];
				inv[3] = -a[1] * a[6] * a[11] + a[1] * a[7] * a[10] + a[5] * a[2] * a[11] - a[5] * a[3] * a[10] - a[9] * a[2] * a[7] + a[9] * a[3] * a[6];
				inv[7] = a[0] * a[6] * a[11] - a[0] * a[7] * a[10] - a[4] * a[2] * a[11] + a[4] * a[3] * a[10] + a[8] * a[2] * a[7] - a[8] * a[3] * a[6];
				inv[11] = -a[0] * a[5] * a[11] + a[0] * a[7] * a[9] + a[4] * a[1] * a[11] - a[4] * a[3] * a[9] - a[8] * a[1] * a[7] + a[8] * a[3] * a[5];
				inv[15] = a[0] * a[5] * a[10] - a[0] * a[6] * a[9] - a[4] * a[1] * a[10] + a[4] * a[2] * a[9] + a[8] * a[1] * a[6] - a[8] * a[2] * a[5];
				double det = a[0] * inv[0] + a[1] * inv[4] + a[2] * inv[8] + a[3] * inv[12];
				if (Math.Abs(det) < 1e-30) return new Matrix4x4();
				float[] r = new float[16];
				for (int i = 0; i < 16; i++) r[i] = (float)(inv[i] / det);
				return FromArray(r);
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			float[] x = a.ToArray(), y = b.ToArray(), r = new float[16];
			for (int row = 0; row < 4; row++)
				for (int col = 0; col < 4; col++)
					r[row + col * 4] = x[row] * y[col * 4] + x[row + 4] * y[col * 4 + 1] + x[row + 8] * y[col * 4 + 2] + x[row + 12] * y[col * 4 + 3];
			return FromArray(r);
		}

		public override string ToString() {
			float[] a = ToArray();
			string s = "";
			for (int row = 0; row < 4; row++) s += Mathf.Format(a[row], "F5") + "\t" + Mathf.Format(a[row + 4], "F5") + "\t" + Mathf.Format(a[row + 8], "F5") + "\t" + Mathf.Format(a[row + 12], "F5") + "\n";
			return s;
		}
	}
}
