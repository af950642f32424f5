/*
 * Squashes a mesh along "axis" every frame. It projects the original vertices into a basis built
 * on that axis, remaps their position along it by a power curve, scales them across it, and maps
 * them back. Each frame starts again from origVerts, so the changes do not build up.
 */
using UnityEngine;

public class Squash : MonoBehaviour {
	
	public Vector3 axis; // set to bottom
	public float compression = 1;
	public float squashiness = 1;
	
	Vector3 rAxis, gAxis, bAxis;
	Matrix4x4 toRGB, toXYZ;
	MeshFilter mf;
	Vector3[] origVerts;
	
	void Start () {
		mf = ( MeshFilter ) GetComponent ( "MeshFilter" );
		origVerts = mf.mesh.vertices;
		toRGB = new Matrix4x4 ();
	}
	
	/// <summary>
	/// Builds an orthonormal basis whose first axis is "axis", crossing with right instead of up
	/// when the axis is nearly vertical. The rows of toRGB give the coordinates along each basis
	/// axis, and toXYZ maps them back.
	/// </summary>
	void CalcAxes () {
		rAxis = axis.normalized;
		if ( Vector3.Dot ( rAxis, Vector3.up ) > 0.9f ) {
			if ( Vector3.Dot ( rAxis, Vector3.right ) > 0.9f ) {
				gAxis = Vector3.Cross ( rAxis, Vector3.forward ).normalized;
			} else {
				gAxis = Vector3.Cross ( rAxis, Vector3.right ).normalized;
			}
		} else {
			gAxis = Vector3.Cross ( rAxis, Vector3.up ).normalized;
		}
		bAxis = Vector3.Cross ( rAxis, gAxis ).normalized;
		toRGB.SetRow ( 0, rAxis );
		toRGB.SetRow ( 1, gAxis );
		toRGB.SetRow ( 2, bAxis );
		toRGB.SetRow ( 3, new Vector4 ( 0, 0, 0, 1 ) );
		toXYZ = toRGB.inverse;
	}
	
	void DebugDrawAxes () {
		Debug.DrawLine ( transform.TransformPoint ( Vector3.zero ), transform.TransformPoint ( rAxis * 10 ), Color.red );
		Debug.DrawLine ( transform.TransformPoint ( Vector3.zero ), transform.TransformPoint ( gAxis * 10 ), Color.green );
		Debug.DrawLine ( transform.TransformPoint ( Vector3.zero ), transform.TransformPoint ( bAxis * 10 ), Color.blue );
	}
	
	void ProjBounds ( out Vector3 minRGB, out Vector3 maxRGB ){
		Vector3 [] verts = origVerts;
		// The first vertex seeds both bounds, so the mesh needs at least one vertex.
		minRGB = toRGB.MultiplyPoint3x4 ( verts [ 0 ] );
		maxRGB = minRGB;
		for ( int i = 1; i < verts.Length; i++ ) {
			Vector3 nV = toRGB.MultiplyPoint3x4 ( verts [ i ] );
			
			minRGB.x = Mathf.Min ( minRGB.x, nV.x );
			maxRGB.x = Mathf.Max ( maxRGB.x, nV.x );
			minRGB.y = Mathf.Min ( minRGB.y, nV.y );
			maxRGB.y = Mathf.Max ( maxRGB.y, nV.y );
			minRGB.z = Mathf.Min ( minRGB.z, nV.z );
			maxRGB.z = Mathf.Max ( maxRGB.z, nV.z );
		}
	}
	
	Vector3[] CalcVerts (){
		Vector3 minRGB, maxRGB;
		ProjBounds ( out minRGB, out maxRGB );
		float rMax = maxRGB.x - minRGB.x;
		float invCompression = 1 / compression;
		Vector3[] res = new Vector3[ origVerts.Length ];
		for ( int i = 0; i < res.Length; i++ ) {
			Vector3 r = toRGB.MultiplyPoint3x4 ( origVerts [ i ] );
			float rNorm = ( r.x - minRGB.x ) / rMax;
			// With compression 1 the exponent is 1 and gbMult is 1, so the mesh is unchanged. With
			// compression 2 the exponent is 0.125: an rNorm of 0.5 gives a squash of about 0.917
			// and, with squashiness 1, a gbMult of about 0.738.
			float squash = Mathf.Pow ( rNorm, invCompression * invCompression * invCompression );
			float gbMult;
			// The guard covers vertices at the low end of the axis, where rNorm is 0 and rNorm /
			// squash would divide by zero.
			if ( squash == 0 ) {
				gbMult = 1;
			} else {
				gbMult = Mathf.Pow ( rNorm / squash, rNorm * squashiness );
			}
			float rNew = squash / invCompression * rMax + minRGB.x;
			float gNew = r.y * gbMult;
			float bNew = r.z * gbMult;
			res [ i ] = toXYZ.MultiplyPoint3x4 ( new Vector3 ( rNew, gNew, bNew ) );
		}
		return res;
	}
	
	// Update is called once per frame
	void Update () {
		CalcAxes ();
		mf.mesh.vertices = CalcVerts ();
		DebugDrawAxes ();
	}
}
