using System.IO;
using UnityEngine;
using Xunit;

public class BvhTests {
	// A 4x4 floor of 32 triangles, each with its own vertices in its own colour (red = its number / 32):
	// the colour under a point names the triangle that the tree's search found there.
	[Fact]
	public void BvhSearchFindsTheTriangleUnderAPoint() {
		// Init writes bvh.bin to the working directory. Each run gets a new folder, so a file left
		// by another run cannot pass the check at 117.
		Directory.SetCurrentDirectory(Fresh.Start());
		Vector3[] verts = new Vector3[96];
		Color[] colors = new Color[96];
		int[] tris = new int[96];
		for (int t = 0; t < 32; t++) {
			// Two triangles per square and four squares per row: t = 12 gives x = 6 % 4 = 2 and z
			// = 12 / 8 = 1.
			int x = (t / 2) % 4, z = t / 8;
			Vector3 o = new Vector3(x, 0, z);
			// Even triangles hold the square's corner o; odd ones hold the opposite corner (1, 0,
			// 1). The diagonal between (0, 0, 1) and (1, 0, 0) splits the square.
			Vector3[] corners = t % 2 == 0
				? new[] { o, o + new Vector3(0, 0, 1), o + new Vector3(1, 0, 0) }
				: new[] { o + new Vector3(1, 0, 1), o + new Vector3(1, 0, 0), o + new Vector3(0, 0, 1) };
			for (int k = 0; k < 3; k++) {
				verts[t * 3 + k] = corners[k];
				colors[t * 3 + k] = new Color(t / 32f, 0, 0, 1);
				tris[t * 3 + k] = t * 3 + k;
			}
		}
		GameObject floor = new GameObject("Floor", typeof(MeshFilter), typeof(MeshCollider));
		// The floor stands 10 along x, so world point 12.2 is local 2.2. The search has to take
		// the object's position off.
		floor.transform.position = new Vector3(10, 0, 0);
		Mesh mesh = ((MeshFilter)floor.GetComponent(typeof(MeshFilter))).mesh;
		mesh.vertices = verts;
		mesh.colors = colors;
		mesh.triangles = tris;

		BVH_script.Init();
		Assert.True(new FileInfo("bvh.bin").Length > 1);
		RaycastHit hit = new RaycastHit();
		hit.collider = (Collider)floor.GetComponent(typeof(Collider));
		hit.point = new Vector3(12.2f, 0, 1.3f);	// square (2,1), below its diagonal: triangle 2*2 + 8 = 12
		Assert.Equal(12 / 32f, BVH_script.GetVertexColor(hit).r, 4);
		// Local (3.9, 3.8): row 3 starts at triangle 24, square 3 adds 6, and the odd half adds 1,
		// giving 31.
		hit.point = new Vector3(13.9f, 0, 3.8f);	// square (3,3), above its diagonal: triangle 31
		Assert.Equal(31 / 32f, BVH_script.GetVertexColor(hit).r, 4);
	}
}
