/*
 * Start gives the object's MeshFilter a fresh mesh and fills it with CalcGeom; Update then calls
 * AnimateUV every frame.
 */
using UnityEngine;

public partial class FallTunnel : MonoBehaviour
{
	public float height;
	public float radius;
	public int circSegments;
	public int heightSegments;
	public float moveSpeed;
	MeshFilter mf;
	Vector2[] uv;
	
	void Start()
	{
		mf = (MeshFilter) gameObject.GetComponent("MeshFilter");
		mf.mesh = new Mesh();
		CalcGeom ();
	}
	
	void Update()
	{
		AnimateUV ();
	}
}
