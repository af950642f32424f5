/*
 * Static editor drawing helpers for stars, polylines, arrows and circles around an axis. Star,
 * PolyLine, PolyArrow and Arrow draw through Gizmos, so they appear when called during gizmo
 * drawing. AxialCircle draws through Debug.DrawLine and builds its orientation with AxialMatrix.
 */
using UnityEngine;

public class GizmoExtra
{
	public GizmoExtra ()
	{
	}
	
	public static void Star (Vector3 pt)
	{
		Gizmos.DrawLine (pt, pt + Vector3.up);
		Gizmos.DrawLine (pt, pt - Vector3.up);	
		Gizmos.DrawLine (pt, pt + Vector3.right);
		Gizmos.DrawLine (pt, pt - Vector3.right);
		Gizmos.DrawLine (pt, pt + Vector3.forward);
		Gizmos.DrawLine (pt, pt - Vector3.forward);
	}
	
	public static void PolyLine (Vector3[] pts)
	{
		if (pts.Length == 0)
			return;
		
		Vector3 prev = pts[0];
		for (int i = 1; i < pts.Length; i++)
		{
			Vector3 current = (Vector3) pts[i];
			Gizmos.DrawLine (prev, current);
			prev = current;
		}
	}
	
	public static void PolyArrow (Vector3[] pts)
	{
		if (pts.Length == 0)
			return;
		
		Vector3 prev = pts[0];
		for (int i = 1; i < pts.Length; i++)
		{
			Vector3 current = (Vector3) pts[i];
			Arrow (prev, current);
			prev = current;
		}
	}
	
	public static void Arrow (Vector3 st, Vector3 en)
	{
		// The arrowhead sits at the midpoint. For st = 0 and en = (10,0,0): mid = (5,0,0), qr =
		// (4.5,0,0), cross = (0,0,0.225), so the barbs reach (4.5,0,±0.225).
		Vector3 mid = (st + en) / 2;
		Vector3 qr = (mid - st) * 0.9f;
		// The barbs spread at right angles to both the segment and world up, so on a vertical
		// segment cross is zero and the barbs lie on the line.
		Vector3 cross = Vector3.Cross (qr, Vector3.up) / 20;
		
		Gizmos.DrawLine (st, en);
		Gizmos.DrawLine (mid, st + qr + cross);
		Gizmos.DrawLine (mid, st + qr - cross);
	}
	
	public static void AxialCircle (Vector3 centre, float radius, Vector3 axis)
	{
		Matrix4x4 toXYZ = AxialMatrix (axis);
		AxialCircle (centre, radius, toXYZ);
	}
	
	public static Matrix4x4 AxialMatrix (Vector3 axis)
	{
		Vector3 i = axis;
		Vector3 j = Vector3.one;
		Vector3 k = Vector3.one; // tester vector
		
		// calculate a valid starting normal
		Vector3.OrthoNormalize (ref i, ref j, ref k);
		
		Matrix4x4 viewMat = new Matrix4x4();
      	viewMat.SetRow(0, i);
    	viewMat.SetRow(1, j);
      	viewMat.SetRow(2, k);
		viewMat.SetRow(3, new Vector4(0,0,0,1));
		
		// The rows form a rotation into the axis frame, and inverting it maps local X onto the
		// axis. Local (0, y, z) therefore lies in the plane perpendicular to it.
		return viewMat.inverse;
	}
	
	public static void AxialCircle (Vector3 centre, float radius, Matrix4x4 toXYZ)
	{
		Vector3 lastPoint = centre + toXYZ.MultiplyPoint3x4(Vector3.up * radius);
		// There are 18 steps of 20°, ending at 360°, so the last point meets the start at angle 0
		// and the circle closes.
		for (int i = 1; i <= 18; i++)
		{
			float cos = Mathf.Cos (Mathf.Deg2Rad * 20 * i);
			float sin = Mathf.Sin (Mathf.Deg2Rad * 20 * i);
			
			Vector3 newPoint = centre + toXYZ.MultiplyPoint3x4 (new Vector3(0, cos, sin) * radius);
			Debug.DrawLine (lastPoint, newPoint);
			lastPoint = newPoint;
		}
	}
}
