using UnityEngine;

public partial class FallTunnel : MonoBehaviour
{
	// An open tube along y, from 0 to height: heightSegments + 1 rings of circSegments + 1 vertices
	// (the last of a ring closes it on the first, with its own u). The faces and normals look in,
	// for the camera falls down the inside.
	void CalcGeom ()
	{
		// Both segment counts must be at least 1, because they divide below. 8 around and 2 up
		// give 9 × 3 = 27 vertices and 96 indices.
		int ring = circSegments + 1;
		Vector3[] verts = new Vector3[ring * (heightSegments + 1)];
		Vector3[] normals = new Vector3[verts.Length];
		uv = new Vector2[verts.Length];
		
		for (int i = 0; i <= heightSegments; i++)
		{
			float y = height * i / heightSegments;
			for (int j = 0; j <= circSegments; j++)
			{
				// Without its own u = 1, the last quad would run from u near 1 back to 0 and
				// squeeze the whole texture into it.
				float angle = 2 * Mathf.PI * j / circSegments;
				Vector3 dir = new Vector3 (Mathf.Cos (angle), 0, Mathf.Sin (angle));
				verts[i * ring + j] = dir * radius + Vector3.up * y;
				normals[i * ring + j] = -dir;
				uv[i * ring + j] = new Vector2 ((float)j / circSegments, (float)i / heightSegments);
			}
		}
		
		int[] triangles = new int[heightSegments * circSegments * 2 * 3];
		for (int i = 0; i < heightSegments; i++)
		{
			for (int j = 0; j < circSegments; j++)
			{
				int t = (i * circSegments + j) * 2 * 3;
				int v = i * ring + j;
				
				triangles[t + 0] = v;
				triangles[t + 1] = v + 1;
				triangles[t + 2] = v + 1 + ring;
				
				triangles[t + 3] = v;
				triangles[t + 4] = v + 1 + ring;
				triangles[t + 5] = v + ring;
			}
		}
		
		mf.mesh.vertices = verts;
		mf.mesh.normals = normals;
		mf.mesh.uv = uv;
		mf.mesh.triangles = triangles;
	}
	
	// The texture runs along the tunnel at moveSpeed (in v per second).
	void AnimateUV ()
	{
		for (int i = 0; i < uv.Length; i++)
		{
			uv[i].y += moveSpeed * Time.deltaTime;
		}
		mf.mesh.uv = uv;
	}
}
