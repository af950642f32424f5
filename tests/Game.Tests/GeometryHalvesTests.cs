using UnityEngine;
using Xunit;

// The procedural meshes of the Tron fall and the lobby's teleporter beam.
public class GeometryHalvesTests {
	static Mesh Build(System.Type script, System.Action<MonoBehaviour> set) {
		Fresh.Start();
		GameObject go = new GameObject("mesh");
		go.AddComponent(typeof(MeshRenderer));
		MeshFilter mf = (MeshFilter)go.AddComponent(typeof(MeshFilter));
		set((MonoBehaviour)go.AddComponent(script));
		// One frame lets the script's Start build the mesh from the fields set just above; an
		// exception there fails here, not later as an empty mesh.
		Engine.Frame();
		Assert.Empty(Engine.Exceptions);
		return mf.mesh;
	}

	// Every face (and the vertex normals at its corners) looks towards the y axis when inward, away from it when not.
	static void AssertFacesLook(Mesh mesh, bool inward) {
		Vector3[] v = mesh.vertices, n = mesh.normals;
		int[] t = mesh.triangles;
		Assert.Equal(v.Length, n.Length);
		int faces = 0;
		for (int i = 0; i < t.Length; i += 3) {
			// The cross product (b - a) x (c - a) points out of the triangle's front as its
			// winding gives it, so its sign against the radial direction tells which way the face
			// looks.
			Vector3 face = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
			// Degenerate triangles, such as a cone tip's or a seam's, have no direction and are
			// skipped.
			if (face.magnitude < 1e-4f) continue;
			Vector3 centre = (v[t[i]] + v[t[i + 1]] + v[t[i + 2]]) / 3f;
			// The radial direction from the y axis; the height is dropped so sloped faces are
			// judged only by their sideways lean.
			Vector3 outward = new Vector3(centre.x, 0, centre.z);
			Assert.True(Vector3.Dot(face, outward) * (inward ? -1 : 1) > 0);
			for (int k = 0; k < 3; k++) Assert.True(Vector3.Dot(face, n[t[i + k]]) > 0);
			faces++;
		}
		// Without this, a mesh whose triangles were all skipped would pass.
		Assert.True(faces > 0);
	}

	// Scratch falls down the inside of the cone and then of the tunnel, so that is where their faces must look.
	[Fact]
	public void TheFallConeAndTunnelFaceTheirInsideAndTheTunnelTextureRunsAlongIt() {
		AssertFacesLook(Build(typeof(FallCone), delegate(MonoBehaviour s) {
			FallCone c = (FallCone)s;
			c.height = 10; c.radius = 4; c.numHeightSegments = 3; c.numRadialSegments = 8; c.fallSpeed = 0.5f;
		}), true);

		FallTunnel tunnel = null;
		Mesh mesh = Build(typeof(FallTunnel), delegate(MonoBehaviour s) {
			tunnel = (FallTunnel)s;
			tunnel.height = 20; tunnel.radius = 3; tunnel.circSegments = 8; tunnel.heightSegments = 4; tunnel.moveSpeed = 0.5f;
		});
		AssertFacesLook(mesh, true);
		Vector3[] v = mesh.vertices;
		Assert.True((v[8] - v[0]).magnitude < 1e-4f);	// the ring closes on itself
		float v0 = mesh.uv[0].y;
		for (int i = 0; i < 30; i++) Engine.Frame();
		// The texture's v moves at moveSpeed per second: 0.5 * 30 frames * deltaTime, e.g. 0.25 at
		// a deltaTime of 1/60.
		Assert.Equal(v0 + 0.5f * 30 * Time.deltaTime, mesh.uv[0].y, 3);
	}

	// The beam is seen from outside, standing on the teleporter from y = 0 to its height.
	[Fact]
	public void TheTransporterBeamFacesOutFromItsBaseToItsHeight() {
		Mesh mesh = Build(typeof(Transporter), delegate(MonoBehaviour s) {
			Transporter b = (Transporter)s;
			b.height = 6; b.fullHeight = 8; b.radius = 2; b.numCylSegments = 12; b.gridSize = 4; b.texSize = 8;
		});
		AssertFacesLook(mesh, false);
		Bounds box = mesh.bounds;
		// The base sits at y = 0 and the top at height (6), not fullHeight (8); the widest x is
		// the radius.
		Assert.Equal(0f, box.min.y, 4);
		Assert.Equal(6f, box.max.y, 4);
		Assert.Equal(2f, box.max.x, 4);
	}
}
