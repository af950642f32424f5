/*
 * Evaluates a uniform cubic B-spline from an array of control points by a 0..1 parameter.
 * Position, first and second derivative share one mapping of that parameter onto four consecutive
 * points; the rest measures the control polygon or draws the curve.
 */
using UnityEngine;

public class BSpline {
	
  public BSpline() {}

  public static Vector3 Interp(Vector3[] points, float pm) {

    // Each segment uses four control points, so n points give n - 3 segments, and at least four
    // points are needed.
    int     npoints = points.Length - 3;

    // Clamping keeps pm = 1 in the last segment: with 6 points, pm = 1 gives floor(3) = 3, clamped
    // to 2, so scaledPm = 1; pm = 0.5 gives segment 1 with scaledPm 0.5.
    int     interval = Mathf.Min((Mathf.FloorToInt(pm * npoints)), npoints - 1);

    float scaledPm = pm * npoints - interval;

    float     uns = 1.0f - scaledPm;

    Vector3	v1 = points[interval + 0];
    Vector3	v2 = points[interval + 1];
    Vector3	v3 = points[interval + 2];
    Vector3	v4 = points[interval + 3];

    // Uniform B-spline basis with each weight divided by 6; the weights sum to 1, so at scaledPm 0
    // the result is (v1 + 4 v2 + v3) / 6.
    return ((((    1.0f - scaledPm) * uns * uns) * v1
            + (3 * scaledPm * scaledPm * scaledPm - 6 * scaledPm * scaledPm + 4.0f) * v2
            + (-3 * scaledPm * scaledPm * scaledPm + 3 * scaledPm * scaledPm + 3 * scaledPm + 1.0f) * v3
            + scaledPm * scaledPm * scaledPm * v4) * 0.166666666666666667f);
	}

  public static Vector3 Velocity(Vector3[] points, float pm)
  {
    int     npoints = points.Length - 3;

    int     interval = Mathf.Min((Mathf.FloorToInt(pm * npoints)), npoints - 1);

    float scaledPm = pm * npoints - interval;

    Vector3	v1 = points[interval + 0];
    Vector3	v2 = points[interval + 1];
    Vector3	v3 = points[interval + 2];
    Vector3	v4 = points[interval + 3];

    // Derivative of the Interp weights with respect to scaledPm; for the rate per unit pm,
    // multiply by npoints.
    return((-0.5f + scaledPm - 0.5f * scaledPm * scaledPm) * v1 +
           (1.5f * scaledPm * scaledPm - 2.0f * scaledPm) * v2 +
           (0.5f + scaledPm - 1.5f * scaledPm * scaledPm) * v3 +
           0.5f * scaledPm * scaledPm * v4);
  }

  public static Vector3 Acceleration(Vector3[] points, float pm)
  {
    int     npoints = points.Length - 3;

    int     interval = Mathf.Min((Mathf.FloorToInt(pm*npoints)), npoints-1);
    
    float     scaledPm = pm*npoints-interval;

    Vector3	v1 = points[interval + 0];
    Vector3	v2 = points[interval + 1];
    Vector3	v3 = points[interval + 2];
    Vector3	v4 = points[interval + 3];

    // Second derivative with respect to scaledPm. It is linear, going from v1 - 2 v2 + v3 at the
    // segment start to v2 - 2 v3 + v4 at its end.
    return( ((-v1 + 3 * v2 - 3 * v3 + v4) * scaledPm) + v1 - 2 * v2 + v3);
  }

  /// <summary>
  /// Sums the straight distances between consecutive control points: the control polygon length,
  /// not the curve length.
  /// </summary>
  public static float HullLength(Vector3[] points)
  {
    float result = 0.0f;

    for(int i = 1; i < points.Length; i++)
         result += (points[i] - points[i - 1]).magnitude;

    return(result);
  }

  public static void DebugDraw(Transform transform, Vector3[] points, int steps)
  {
    for(int i = 1; i <= steps; i++)
    {

      float   t2 = (float)i / (float)steps,   // Fraction of the curve elapsed
              t1 = (float)(i - 1) / (float)steps;

      // Compute the world space equivalent of the points
      Vector3   wp1 = Interp(points, t2),
                wp2 = Interp(points, t1);

      // Draw a debug line between them
      Debug.DrawLine(transform.TransformPoint(wp1),
                     transform.TransformPoint(wp2), Color.red);
    }
  }

  public static void DebugDraw(Vector3[] points, int steps)
  {
    for(int i = 1; i <= steps; i++)
    {

      float   t2 = (float)i / (float)steps,   // Fraction of the curve elapsed
              t1 = (float)(i - 1) / (float)steps;

      // Compute the points on the curve
      Vector3   wp1 = Interp(points, t2),
                wp2 = Interp(points, t1);

      // Draw a debug line between them
      Debug.DrawLine(wp1, wp2, Color.red);
    }
  }

  public static void DebugDraw(Vector3[] points)
  {
    DebugDraw(points, 20);
  }

  /// <summary>
  /// Draws the control polygon in white, then the curve as steps straight chords in red, all mapped
  /// from local to world space through transform.
  /// </summary>
  public static void GizmoDraw(Transform transform, Vector3[] points, int steps)
  {
    {
      Gizmos.color = Color.white;

      for(int i = 1; i < points.Length; i++)
      {
        Gizmos.DrawLine(transform.TransformPoint(points[i-1]),
                        transform.TransformPoint(points[i]));
      }
    }

    {
      Gizmos.color = Color.red;

      for(int i = 1; i <= steps; i++)
      {
        float   t1 = (float)i/(float)steps,
                t2 = (float)(i-1)/(float)steps;
        
        Vector3   wp1 = Interp(points, t1),
                  wp2 = Interp(points, t2);

        Gizmos.DrawLine(transform.TransformPoint(wp1),
                        transform.TransformPoint(wp2));
      }
    }
  }

}
