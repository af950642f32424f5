/*
 * Each frame casts a mouse ray from the camera, and on hitting a mesh collider it takes the struck
 * triangle's corners and normals into world space. It computes the hit point's barycentric
 * weights, blends the vertex normals with them into N, and draws N as a green debug line.
 */
using UnityEngine;

[System.Serializable]
public class Barycentric : MonoBehaviour {
	public Vector3 P;
	public Vector3 P1;
	public Vector3 P2;
	public Vector3 P3;
	
	public Vector3 N;
	
	public Vector3 N1;
	public Vector3 N2;
	public Vector3 N3;
	
	public void Update() {
		RaycastHit hit = new RaycastHit();
		if (!Physics.Raycast(this.camera.ScreenPointToRay (Input.mousePosition), out hit)) return;
		
		var meshCollider = hit.collider as MeshCollider;
		if (meshCollider == null || meshCollider.sharedMesh == null) return;
	
		var mesh = meshCollider.sharedMesh;
		var vertices = mesh.vertices;
		var normals = mesh.normals;
		var triangles = mesh.triangles;
		// Triangle k's three vertex indices sit at entries 3k to 3k+2.
		Vector3 p0 = vertices[triangles[hit.triangleIndex * 3 + 0]];
		Vector3 p1 = vertices[triangles[hit.triangleIndex * 3 + 1]];
		Vector3 p2 = vertices[triangles[hit.triangleIndex * 3 + 2]];
		var n0 = normals[triangles[hit.triangleIndex * 3 + 0]];
		var n1 = normals[triangles[hit.triangleIndex * 3 + 1]];
		var n2 = normals[triangles[hit.triangleIndex * 3 + 2]];
		Transform hitTransform = (Transform)hit.collider.transform;
		p0 = hitTransform.TransformPoint(p0);
		p1 = hitTransform.TransformPoint(p1);
		p2 = hitTransform.TransformPoint(p2);
		n0 = hitTransform.TransformDirection(n0);
		n1 = hitTransform.TransformDirection(n1);
		n2 = hitTransform.TransformDirection(n2);
		P = hit.point;
		
		Vector3 v0 = p1 - p0, v1 = p2 - p0, v2 = P - p0;
		Vector3 n = Vector3.Cross(v0, v1);
		
		Vector3 vA = p2 - p1, vB = P - p1;
		Vector3 vC = p0 - p2, vD = P - p2;
		
		Vector3 nB = Vector3.Cross(vA, vB); // bcp
		Vector3 nC = Vector3.Cross(vC, vD); // cap
		Vector3 nD = Vector3.Cross(v0, v2); // abp

		// div is |n|², and each weight below is a sub-triangle's cross product dotted with n over
		// it, so the three weights sum to one; for example, at P = p0, alpha = 1 and beta = gamma
		// = 0.
		float div = n.sqrMagnitude;
		if (div < 0.001f) Debug.Log("triangle vertices are too close");
		div = 1 / div;

		// baricentric coords
		float alpha = Vector3.Dot(nB, n) * div;
		float beta = Vector3.Dot(nC, n) * div;
		float gamma = Vector3.Dot(nD, n) * div;

		N = (n0 * alpha);
		N += (n1 * beta);
		N += (n2 * gamma);

		N.Normalize();
		// Direction and length are blended separately: the unit direction is scaled to the
		// weighted average of the corner normals' lengths.
		N *= (n0.magnitude * alpha) + (n1.magnitude * beta) + (n2.magnitude * gamma);
		
		Debug.DrawLine(P, P + N, Color.green);
	}
	
	
	public void Main () {
		
		
		
	}
}
