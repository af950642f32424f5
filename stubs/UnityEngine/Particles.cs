// Plain stand-in for the Unity engine: legacy particles kept as a list, neither moved nor drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Particle {
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float size;
		public Color color;
	}

	public sealed class ParticleEmitter : Behaviour {
		List<Particle> list = new List<Particle>();
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f;
		public float minEmission = 50f, maxEmission = 50f;
		public Vector3 worldVelocity, localVelocity;

		internal override void Reset() { list = new List<Particle>(); }

		public Particle[] particles { get { return list.ToArray(); } set { list = new List<Particle>(value); } }
		// A burst of minEmission..maxEmission particles at the emitter.
		public void Emit() {
			int count = (int)Random.Range(minEmission, maxEmission);
			for (int i = 0; i < count; i++) {
				Particle p = new Particle();
				p.position = transform.position;
				p.velocity = worldVelocity + transform.TransformDirection(localVelocity);
				p.size = Random.Range(minSize, maxSize);
				p.color = Color.white;
				list.Add(p);
			}
		}
	}
}
