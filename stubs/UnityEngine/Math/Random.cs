// Plain stand-in for the Unity engine (UnityEngine.Random): only what the game's scripts call; the maths is real.
// Our own xorshift128 generator, deterministic for a given seed (set through Random.seed, as old Unity had it).
using System;

namespace UnityEngine {
	public static class Random {
		static int s_Seed;
		static uint s0, s1, s2, s3;

		static Random() { seed = Environment.TickCount; }

		public static int seed {
			get { return s_Seed; }
			set {
				s_Seed = value;
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		static uint Next() {
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max) {
			if (min == max) return min;
			if (min < max) return (int)(min + Next() % (long)((long)max - min));
			return (int)(min - Next() % (long)((long)min - max));
		}

		public static Vector2 insideUnitCircle {
			get {
				float r = (float)Math.Sqrt(value), a = value * 2f * Mathf.PI;
				return new Vector2(r * (float)Math.Cos(a), r * (float)Math.Sin(a));
			}
		}

		public static Vector3 onUnitSphere {
			get {
				float z = value * 2f - 1f, a = value * 2f * Mathf.PI, r = (float)Math.Sqrt(1f - z * z);
				return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
			}
		}
	}
}
