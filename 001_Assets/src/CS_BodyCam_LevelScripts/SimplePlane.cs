/*
 * Replaces the attached mesh with a width by height quad in the local XY plane, cornered at the
 * origin and facing -Z, with UVs covering the whole texture.
 */
using UnityEngine;

public class SimplePlane : MonoBehaviour {
	public float width;
	public float height;
	
	void Start () {
		MeshFilter meshFilter = (MeshFilter)GetComponent("MeshFilter");
		meshFilter.mesh = new Mesh();
		
		meshFilter.mesh.vertices = new Vector3[]{
			Vector3.zero,
			Vector3.right * width,
			Vector3.up * height,
			Vector3.right * width + Vector3.up * height
		};
		
		// Both triangles wind clockwise seen from -Z, which Unity renders as the front.
		meshFilter.mesh.triangles = new int[]{ 0, 2, 1, 2, 3, 1 };
		
		meshFilter.mesh.normals = new Vector3[]{
			-Vector3.forward,
			-Vector3.forward,
			-Vector3.forward,
			-Vector3.forward
		};
		
		meshFilter.mesh.uv = new Vector2[]{
			Vector2.zero,
			Vector2.right,
			Vector2.up,
			Vector2.right + Vector2.up
		};
	}
}
