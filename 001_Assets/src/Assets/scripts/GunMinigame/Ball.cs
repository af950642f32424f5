/*
 * Builds a sphere mesh in code and reshapes it every frame according to stage. In stage 0 it is
 * squeezed into a tube, and in stage 1 it crawls along its own up axis. In stage 2 it is launched
 * as a physics body and wobbles, and from stage 3 on it keeps a plain sphere shape until deflation
 * shrinks and destroys it. A supervisor sets stage, scratch and supervisor from outside, and
 * collisions with scratch are reported back to it.
 */
using UnityEngine;

public partial class Ball : MonoBehaviour {
	
	
	// parameters
	
	public int numSegments = 12;
	public int numBands = 8;
	
	public float radius = 5.0f;
	public float tubeRadius = 3.0f;
	public float tubeLength = 3.0f;
	
	public float squashiness = 0.5f;
	public float wobbliness;
	
	public float wobbleFrequency = 5.0f;
	public float wobbleDuration = 1.0f;
	public float colliderDelay = 0.05f;
	public float firingVelocity = 50.0f;
	
	public float crawlDistance = 0.1f;
	public float crawlTime = 0.25f;
	public float tubePos;
	
	public float deflateDelay = 5.0f;
	public float deflateRamp = 0.5f;
	
	public int stage;
    public Transform scratch;
	public GunSupervisor supervisor;
	
	
	// internal state
	
	MeshFilter mf;
	
	SphereCollider sphere;
	
	float ballStartTime;
	float wobbleStartTime;
	float crawlStartTime;
	float deflateStartTime;
	
	bool starting = false;
	bool wobbling = false;
	bool crawling = false;
	bool colliderAdded = false;
	bool deflating = false;
	
	
	/// <summary>
	/// Normals are computed from mesh.vertices, so the vertices must be assigned first; later
	/// frames only reassign vertices and normals, and the triangles stay valid because the vertex
	/// count never changes.
	/// </summary>
	void Start() {
		mf = GetComponent("MeshFilter") as MeshFilter;
		mf.mesh = new Mesh();
		
		mf.mesh.vertices = CalcVerts();
		mf.mesh.triangles = CalcTriangles();
		mf.mesh.normals = CalcNormals(mf.mesh);
		mf.mesh.uv = CalcUV();
	}
	
	
	/// <summary>
	/// Vertices are stored as numBands+1 rings of numSegments points, at index
	/// band*numSegments+segment; theta is the ring's height on the local Y axis and phi is its
	/// radius, so with numBands 8 and radius 5, band 4 gives theta 0 and phi 5.
	/// </summary>
	Vector3[] CalcVerts() {
		Vector3[] verts = new Vector3[numSegments * (numBands+1)];
		float theta,phi;
		float tubeMin,tubeMax;
		float dt;
		
		for (int band=0; band<=numBands; band++) {
			theta = Mathf.Cos(Mathf.PI/numBands*band) * radius;
			phi = Mathf.Sin(Mathf.PI/numBands*band) * radius;
			if (stage==0 || stage==1) {
				// tube shape
				tubeMax = tubePos + tubeLength/2;
				tubeMin = tubePos - tubeLength/2;
				// Inside the tube span the ring radius is capped at tubeRadius; outside it, the
				// ring blends back to the full sphere as it gets further away, and Lerp clamps the
				// blend, so with squashiness 0.5 a ring 2 units past the end is already full size.
				if (theta < tubeMax && theta > tubeMin) {
					phi = Mathf.Min(phi, tubeRadius);
				} else if (theta > tubeMax) {
					phi = Mathf.Lerp(Mathf.Min(phi, tubeRadius), phi, (theta-tubeMax)*squashiness);
				} else {
					phi = Mathf.Lerp(Mathf.Min(phi, tubeRadius), phi, Mathf.Abs(theta-tubeMin)*squashiness);
				}
				// The crawl runs only while the last band is processed, so it advances once per
				// CalcVerts call; tubePos moves back by the same amount the object moves up, which
				// keeps the squeeze at the same place while the ball slides out.
				if (stage==1 && band==numBands) {
					if (!crawling) {
						crawling = true;
						crawlStartTime = Time.time;
					}
					dt = (Time.time-crawlStartTime) / crawlTime;
					transform.Translate(Vector3.up *(Time.deltaTime/crawlTime*crawlDistance));
					tubePos -= Time.deltaTime/crawlTime*crawlDistance;
					if (dt>=1) {
						stage = 2;
					}
				}
			} else if (stage==2) {
				// wobbly shape
				if (!wobbling) {
					wobbling = true;
					rigidbody.isKinematic = false;
					rigidbody.velocity = transform.TransformDirection(Vector3.up) * firingVelocity;
					wobbleStartTime = Time.time;
				}
				dt = Time.time-wobbleStartTime;
				if (!colliderAdded && dt>colliderDelay) {
					// delay adding the collider until the ball has had time to wobble a little
					sphere = gameObject.AddComponent("SphereCollider") as SphereCollider;
					sphere.radius = radius;
					colliderAdded = true;
				}
				// The first wobble frame is handled apart from the formula below because that
				// formula divides by dt.
				if (dt == 0) {
					phi *= 1+wobbliness;
				} else {
					// The wobble decays roughly as 1/dt; with wobbleFrequency 5 at dt 0.05 the
					// sine is 1, so dp is 10*wobbliness, and phi grows while theta shrinks by the
					// same factor.
					float dp = Mathf.Sin(dt*2*Mathf.PI*wobbleFrequency) / (dt*2) * wobbliness;
					phi *= 1+dp;
					theta *= 1-dp;
				}
				if (dt>wobbleDuration) {
					stage = 3;
					wobbling = false;
				}
			}
			for (int segment=0; segment<numSegments; segment++) {
				Vector3 point;
				point.x = Mathf.Cos(2*Mathf.PI/numSegments*segment)*phi;
				point.y = theta;
				point.z = Mathf.Sin(2*Mathf.PI/numSegments*segment)*phi;
				verts[band*numSegments+segment] = point;
			}
		}
		return verts;
	}
	/// <summary>
	/// Each band/segment cell becomes two triangles (six indices); the final segment of every band
	/// joins back to segment 0 so the ring closes, for example segment 11 to segment 0 when
	/// numSegments is 12.
	/// </summary>
	int[] CalcTriangles() {
		int[] tris = new int[numBands*numSegments*2*3];
		int t;
		for (int band=0; band<numBands; band++) {
			int segment = 0;
			for (; segment<numSegments-1; segment++) {
				t = (band*numSegments+segment)*2*3;
				tris[t+0] = ((band+0)*numSegments) + segment + 0;
				tris[t+1] = ((band+1)*numSegments) + segment + 1;
				tris[t+2] = ((band+1)*numSegments) + segment + 0;
				tris[t+3] = ((band+0)*numSegments) + segment + 0;
				tris[t+4] = ((band+0)*numSegments) + segment + 1;
				tris[t+5] = ((band+1)*numSegments) + segment + 1;
			}
			t = (band*numSegments+segment)*2*3;
			tris[t+0] = ((band+0)*numSegments) + segment + 0;
			tris[t+1] = ((band+1)*numSegments) + 0 + 0;
			tris[t+2] = ((band+1)*numSegments) + segment + 0;
			tris[t+3] = ((band+0)*numSegments) + segment + 0;
			tris[t+4] = ((band+0)*numSegments) + 0 + 0;
			tris[t+5] = ((band+1)*numSegments) + 0 + 0;
		}
		return tris;
	}
	/// <summary>
	/// Each normal points from the local origin through its vertex.
	/// </summary>
	Vector3[] CalcNormals(Mesh mesh) {
		Vector3[] norms = new Vector3[mesh.vertices.Length];
		for (int i=0; i<norms.Length; i++) {
			norms[i] = mesh.vertices[i].normalized;
		}
		return norms;
	}
	
	
	void Update() {
		if (!starting) {
			starting = true;
			ballStartTime = Time.time;
		}
		if (!deflating && Time.time-ballStartTime > deflateDelay && stage==3) {
			deflating = true;
			deflateStartTime = Time.time;
		}
		if (deflating) {
			// 0 radius
			float dr = 1-Mathf.InverseLerp(deflateStartTime, deflateDelay+deflateStartTime, Time.time);
			radius *= dr;
			if (sphere!=null) sphere.radius *= dr;
			if (radius<0.1f) Destroy(gameObject);
		}
		mf.mesh.vertices = CalcVerts();
		mf.mesh.normals = CalcNormals(mf.mesh);
	}
	
	
	/// <summary>
	/// Draws a line through consecutive vertices in world space.
	/// </summary>
	void DebugDrawCoathanger(Vector3[] verts) {
		for (int i=1; i<verts.Length; i++) {
			Debug.DrawLine(transform.TransformPoint(verts[i-1]),
			               transform.TransformPoint(verts[i]));
		}
	}
	
	
	/// <summary>
	/// Only the first contact point is passed on, together with the negated relative velocity.
	/// </summary>
	void OnCollisionEnter(Collision coll) {
		if (coll.transform == scratch) {
			supervisor.CollisionWithScratch(coll.contacts[0].point, -coll.relativeVelocity);
		}
	}
}
