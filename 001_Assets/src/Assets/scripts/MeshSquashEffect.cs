/*
 * Squashes a mesh along an arbitrary axis. Each Update builds an orthonormal basis with r along
 * axis and g and b across it, and moves each vertex into that basis. It remaps the position along
 * r with a power curve set by compression, scales the two cross coordinates by a factor set by
 * squashiness, and maps the result back. It always starts from the vertices captured at
 * construction, so repeated updates do not compound.
 */
using UnityEngine;

public class MeshSquashEffect
{
	public Vector3			axis;		
	Vector3					rAxis;		
	Vector3					gAxis;		
	Vector3					bAxis;		
	public float			compression = 1;
	public float			squashiness = 1;

	Matrix4x4				toRGB;
	Matrix4x4 				toXYZ;

	MeshFilter				mf;
	Vector3[]				origVerts;

	public MeshSquashEffect(MeshFilter filt)
	{
		mf = filt;
		origVerts = mf.mesh.vertices;
		toRGB = new Matrix4x4();
	}



	void CalcAxes()
	{
		rAxis = axis.normalized;

		// If r is nearly vertical, crossing it with up would give an almost-zero vector, so a
		// horizontal reference is used instead.
		if (Mathf.Abs(Vector3.Dot(rAxis, Vector3.up))> .9f)
		{
			if (Vector3.Dot(rAxis, Vector3.right) > .9f)
			{
				gAxis = Vector3.Cross(rAxis, Vector3.forward).normalized;
			}
			else
			{
				gAxis = Vector3.Cross(rAxis, Vector3.right).normalized;
			}
		}
		else
		{
			gAxis = Vector3.Cross(rAxis, Vector3.up).normalized;
		}
		bAxis = Vector3.Cross(rAxis, gAxis).normalized;

		// The rows are the basis vectors, so this matrix rotates a point into (r,g,b) coordinates.
		// Its inverse, toXYZ, rotates it back.
		toRGB.SetRow(0, rAxis);
		toRGB.SetRow(1, gAxis);
		toRGB.SetRow(2, bAxis);
		toRGB.SetRow(3, new Vector4(0,0,0,1));
		toXYZ = toRGB.inverse;
	}

	public void DebugDrawAxes(Transform transform)
	{
		Debug.DrawLine(transform.TransformPoint(Vector3.zero), transform.TransformPoint(rAxis*10), Color.red);	
		Debug.DrawLine(transform.TransformPoint(Vector3.zero), transform.TransformPoint(gAxis*10), Color.green);	
		Debug.DrawLine(transform.TransformPoint(Vector3.zero), transform.TransformPoint(bAxis*10), Color.blue);	
	}

	void ProjBounds(out Vector3 minRGB, out Vector3 maxRGB)
	{
		// This reads element 0, so the mesh must have at least one vertex.
		Vector3[] inVs = origVerts;
		minRGB = toRGB.MultiplyPoint3x4(inVs[0]);
		maxRGB = minRGB;
		for (int i=1; i<inVs.Length; i++)
		{
			Vector3 vRGB = toRGB.MultiplyPoint3x4(inVs[i]);
			minRGB.x = Mathf.Min(minRGB.x, vRGB.x);
			maxRGB.x = Mathf.Max(maxRGB.x, vRGB.x);
			minRGB.y = Mathf.Min(minRGB.y, vRGB.y);
			maxRGB.y = Mathf.Max(maxRGB.y, vRGB.y);
			minRGB.z = Mathf.Min(minRGB.z, vRGB.z);
			maxRGB.z = Mathf.Max(maxRGB.z, vRGB.z);
		}
	}

	Vector3[] CalcVerts()
	{
		Vector3 minProj, maxProj;
		ProjBounds(out minProj, out maxProj);

		float projWidth = maxProj.x - minProj.x;
		float exp = 1/compression;
		Vector3[] outVerts = new Vector3[origVerts.Length];

		for (int i=0; i<outVerts.Length; i++)
		{
			Vector3 v = toRGB.MultiplyPoint3x4(origVerts[i]);
			// The value is 0 at the vertex furthest back along r and 1 at the one furthest
			// forward.
			float lerpBetweenMinMax = (v.x-minProj.x)/projWidth;

			// With compression 2, exp is 0.5 and the power is 0.125, so a vertex at 0.5 maps to
			// about 0.917.
			float xLerpAdjust = Mathf.Pow(lerpBetweenMinMax, exp*exp*exp);

			float yFactor;
			// This guards the division below for the vertex at the minimum end, where the adjusted
			// value is 0.
			if (xLerpAdjust == 0)
				yFactor = 1;
			else
				yFactor = Mathf.Pow(lerpBetweenMinMax/xLerpAdjust, lerpBetweenMinMax*squashiness);

			// Dividing by exp is the same as multiplying by compression, so with compression 2 the
			// 0.917 above lands at about 1.83 widths past minProj.
			float xSqueezed = (xLerpAdjust/exp) * projWidth + minProj.x;
			float ySqueezed = v.y * yFactor;
			float zSqueezed = v.z * yFactor;

			outVerts[i] = toXYZ.MultiplyPoint3x4(new Vector3(xSqueezed, ySqueezed, zSqueezed));
		}
		return outVerts;		
	}


	public void Update()
	{
		CalcAxes();
		mf.mesh.vertices = CalcVerts();
	}
}
