using UnityEngine;

// A cubic Bezier curve from st to end, pulled by ctlA (the control point on the st side) and ctlB (the control
// point on the end side). t runs from 0 at st to 1 at end.
public class CubicBez
{
	public static Vector3 Interp(Vector3 st, Vector3 end, Vector3 ctlA, Vector3 ctlB, float t)
	{
		float u = 1 - t;
		return u * u * u * st + 3 * u * u * t * ctlA + 3 * u * t * t * ctlB + t * t * t * end;
	}

	// The derivative of Interp by t: 3(ctlA - st) at st, 3(end - ctlB) at end.
	public static Vector3 Velocity(Vector3 st, Vector3 end, Vector3 ctlA, Vector3 ctlB, float t)
	{
		float u = 1 - t;
		return 3 * u * u * (ctlA - st) + 6 * u * t * (ctlB - ctlA) + 3 * t * t * (end - ctlB);
	}

	// Draw the control polygon green and the curve white.
	public static void DebugDraw(Vector3 st, Vector3 end, Vector3 ctlA, Vector3 ctlB)
	{
		Debug.DrawLine(st, ctlA, Color.green);
		Debug.DrawLine(ctlA, ctlB, Color.green);
		Debug.DrawLine(ctlB, end, Color.green);

		Vector3 last = st;
		for (int i = 1; i <= 10; i++)
		{
			Vector3 cur = Interp(st, end, ctlA, ctlB, i / 10f);
			Debug.DrawLine(last, cur, Color.white);
			last = cur;
		}
	}
}
