/*
 * Draws red gizmo lines joining the points in order; fewer than two points draw nothing.
 */
using UnityEngine;

public class FormPath : MonoBehaviour
{
	public Vector3[] points;
	
	void OnDrawGizmos()
	{
		if (points.Length == 0)
			return;
		
		Vector3 prev = points[0];
		Gizmos.color = Color.red;
		for (int i = 1; i < points.Length; i++)
		{
			Vector3 current = (Vector3) points[i];
			Gizmos.DrawLine (current, prev);
			prev = current;
		}
	}
}
