/*
 * Before each render, places this camera at the main camera's position and rotation. It then sets
 * the y of every vertex in each listed geometry's mesh to the world height of GB.scratchWrapper;
 * geometries without a MeshFilter are skipped.
 */
using UnityEngine;

public class ShadowCam_script : MonoBehaviour {
	//// CONFIGURATION ////
	public GameObject targetObj;
	public GameObject[] geometries;
	public Vector3 localScaleOrig;
	//// CONFIGURATION ////

	public void Awake() {
	}
	
    public void OnPreRender() {
		transform.position = Camera.main.transform.position;
		transform.rotation = Camera.main.transform.rotation;
	
		float y = GB.scratchWrapper.transform.position.y;
		for (int l = 0; l < geometries.Length; l++)
		{
			MeshFilter filter = geometries[l].GetComponent(typeof(MeshFilter)) as MeshFilter;
			if (filter != null)
			{
				Mesh m = filter.mesh;			
				Vector3[] pos = m.vertices;
				Vector3[] pos2 = new Vector3[pos.Length];
				
				for(int v = 0; v < pos.Length; ++v)
				{
					Vector3 shiftedWorld = pos[v];
					shiftedWorld.y = y;
					pos2[v] = shiftedWorld;                
				}
				m.vertices = pos2;
			}
		}
	}
	
	public void OnPostRender() {
	}
}
