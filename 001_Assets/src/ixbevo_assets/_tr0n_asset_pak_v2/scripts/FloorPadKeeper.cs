/*
 * In the editor, draws an arrow from each child to its marker's target in yellow. When a child has
 * no target, it draws cyan arrows to each activation point that is set.
 */
using UnityEngine;

public class FloorPadKeeper : MonoBehaviour
{
	public int[] padTriangles;
	public Vector3[] directions;
	public Vector3[] targets;
	
	void OnDrawGizmos()
	{
		foreach (Transform t in transform)
		{
			GameObject go = t.gameObject;
			// Every child is expected to carry a FloorPadMarker, since f is used without a null
			// check.
			FloorPadMarker f = (FloorPadMarker) go.GetComponent("FloorPadMarker");
			if (f.target != null)
			{
				Gizmos.color = Color.yellow;
				GizmoExtra.Arrow (t.position, f.target.position);
			}
			else
			{
				Gizmos.color = Color.cyan;
				for (int i = 0; i < f.activationPoints.Length; i++)
				{
					if (f.activationPoints[i] != null)
					{
						GizmoExtra.Arrow (t.position, f.activationPoints[i].position);
					}
				}
			}
		}
	}
}
