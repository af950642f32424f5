using UnityEngine;

public partial class MorphTarget_script : MonoBehaviour {
	
	// all vertex colours white, so that a debug colouring shows on the mesh
	public void ColorMeWhite(Mesh mesh)
	{
		// Mesh colours need one entry per vertex.
		Color[] colors = new Color[mesh.vertices.Length];
		for(int i = 0; i < colors.Length; i++)
		{
			colors[i] = Color.white;
		}
		mesh.colors = colors;
	}
	
	// like Debug2MorphTarget, but marks triangle 'next' in red instead of moving it, and takes the
	// previous one back to white: called on two targets with the same index, it shows whether their
	// triangles match
	public void Debug3MorphTarget(Mesh mesh, int next)
	{
		int i = next;
		// The mesh must already have vertex colours, for example from ColorMeWhite. Otherwise this
		// array is empty and the indexing below fails.
		Color[] colors = mesh.colors;
		if(next > 0)
		{
			// Triangle k uses triangle indices 3k to 3k + 2.
			colors[mesh.triangles[(i-1)*3 + 0]] = Color.white;
			colors[mesh.triangles[(i-1)*3 + 1]] = Color.white;
			colors[mesh.triangles[(i-1)*3 + 2]] = Color.white;
		}
		colors[mesh.triangles[i*3 + 0]] = Color.red;
		colors[mesh.triangles[i*3 + 1]] = Color.red;
		colors[mesh.triangles[i*3 + 2]] = Color.red;
		mesh.colors = colors;
	}
}
