/*
 * Builds a four-sided open tube mesh whose z = 0 end is scaled by flare while the z = depth end
 * keeps the plain width and height, then gives the renderer a blank 32 by 32 texture. Start calls
 * InitMesh first and afterwards seeds the 32-cell prevRow from the bits of initPattern.
 */
using UnityEngine;

public class CA : MonoBehaviour {

	public bool [] rule;
	public int initPattern;
	public int accumDepth;
	public float width;
	public float height;
	public float depth;
	public float flare;
	
	public float spinSpeed;
	
	private Texture2D tex;
	private bool[] row;
	private bool[] prevRow;
		
	private int[] rowCount;

	private MeshFilter mf;
	
	private Vector2[] uv;
	
	void Start () {
		InitMesh();

		tex = new Texture2D(32, 32);
		renderer.material.mainTexture = tex;
			
		Color[] blankPixels = new Color[32 * 32];
		for(int i = 0; i < blankPixels.Length; i++){
			blankPixels[i] = Color.clear;
		}
		
		// Apply uploads the all-clear pixels; without it the SetPixels data would not show.
		tex.SetPixels(blankPixels);
		tex.Apply();
		
		
		prevRow = new bool[32];
		row = new bool[32];

		rowCount = new int[32];
		
		for(int j = 0; j < 32; j++){
			// Cell j takes bit j, lowest bit first: initPattern 5 (binary 101) sets cells 0 and 2
			// and leaves the rest false.
			prevRow[j] = ( initPattern >> j) % 2 == 1;	
		}
	}
	
	void InitMesh(){
		mf = (MeshFilter)gameObject.GetComponent("MeshFilter");
		
		float halfHeight = height / 2;
		float halfWidth = width / 2;
		
		// Each face has its own four vertices so it can carry its own UV strip and normal; flare 2
		// makes the z = 0 end twice as wide and tall as the far end.
		Vector3[] verts = new Vector3[]{
    										/* left */
    										new Vector3(halfWidth * flare, -halfHeight * flare, 0),
    										new Vector3(halfWidth * flare, halfHeight * flare, 0),
    										new Vector3(halfWidth, -halfHeight, depth),
    										new Vector3(halfWidth, halfHeight, depth),
    										
    										/* top */
    										new Vector3(halfWidth * flare, halfHeight * flare, 0),
    										new Vector3(-halfWidth * flare, halfHeight * flare, 0),
    										new Vector3(halfWidth, halfHeight, depth),
    										new Vector3(-halfWidth, halfHeight, depth),
    										
    										/* right */
    										new Vector3(-halfWidth * flare, halfHeight * flare, 0),
    										new Vector3(-halfWidth * flare, -halfHeight * flare, 0),
    										new Vector3(-halfWidth, halfHeight, depth),
    										new Vector3(-halfWidth, -halfHeight, depth),
    										
    										/* bottom */
    										new Vector3(-halfWidth * flare, -halfHeight * flare, 0),
    										new Vector3(halfWidth * flare, -halfHeight * flare, 0),
    										new Vector3(-halfWidth, -halfHeight, depth),
    										new Vector3(halfWidth, -halfHeight, depth)
  									};
  		mf.mesh.vertices = verts;

  		int[] tris = new int[]{
  								/* left */
  								0, 2, 3, 0, 3, 1,
  								
  								/* top */
  								4, 6, 7, 4, 7, 5,
  								
  								/* right */
  								8, 10, 11, 8, 11, 9,
  								
  								/* bottom */
  								12, 14, 15, 12, 15, 13
  								};
  		// Set after the vertices, since Unity checks each index against the current vertex count.
  		mf.mesh.triangles = tris;

  		// Each face takes a quarter of the texture's width, with V running from 0 at z = 0 to 1 at
  		// z = depth.
  		uv = new Vector2[]{
  			/* left */
  			new Vector2(1.00f, 0.00f),
  			new Vector2(0.75f, 0.00f),
  			new Vector2(1.00f, 1.00f),
  			new Vector2(0.75f, 1.00f),
  			
  			/* top */
  			new Vector2(0.75f, 0.00f),
  			new Vector2(0.50f, 0.00f),
  			new Vector2(0.75f, 1.00f),
  			new Vector2(0.50f, 1.00f),
  			
  			/* right */
  			new Vector2(0.50f, 0.00f),
  			new Vector2(0.25f, 0.00f),
  			new Vector2(0.50f, 1.00f),
  			new Vector2(0.25f, 1.00f),
  			
  			/* bottom */
  			new Vector2(0.25f, 0.00f),
  			new Vector2(0.00f, 0.00f),
  			new Vector2(0.25f, 1.00f),
  			new Vector2(0.00f, 1.00f)
  		};
  		mf.mesh.uv = uv;
  		
  		
  		// Each normal points from its face toward the tube's axis, so the inside is the lit side.
  		Vector3[] normals = new Vector3[]{
  			/* left */
  			-Vector3.right,
  			-Vector3.right,
  			-Vector3.right,
  			-Vector3.right,
  			
  			/* top */
  			-Vector3.up,
  			-Vector3.up,
  			-Vector3.up,
  			-Vector3.up,
  			
  			/* right */
  			Vector3.right,
  			Vector3.right,
  			Vector3.right,
  			Vector3.right,
  			
  			/* bottom */
  			Vector3.up,
  			Vector3.up,
  			Vector3.up,
  			Vector3.up
  			
  		};
  		mf.mesh.normals = normals;
	}

}
