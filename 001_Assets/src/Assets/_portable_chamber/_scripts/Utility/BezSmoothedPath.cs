/*
 * Builds a smooth curve through the given points as a chain of cubic Bezier segments and samples
 * it by a 0..1 parameter. Init stores the points interleaved with tangent offsets. Interp,
 * Velocity and Acceleration map the parameter onto one segment the same way before evaluating it,
 * and the draw methods show points, tangent handles and a sampled curve.
 */
using UnityEngine;

public class BezSmoothedPath {
  /// <summary>
  /// Even indices hold the points the curve passes through, and each following odd index holds that
  /// point's tangent offset; a segment's inner handles are point + offset and next point - next
  /// offset.
  /// </summary>
  private Vector3[] points;

  public BezSmoothedPath(Vector3 startVec, params Vector3[] pts) {
    Init(startVec, pts);
  }
  public BezSmoothedPath(params Vector3[] pts) {
    // With no explicit start direction, the direction of the first segment is used.
    Init((pts[1] - pts[0]), pts);
  }
  public void Init(Vector3 startVec, Vector3[] pts) {
    points = new Vector3[pts.Length * 2];
    
    // Build up the point/vector interleave
    for (int i = 0; i < pts.Length; i++) {
      points[i * 2] = pts[i];
    }

    // Compute the vectors
    for (int i = 2; i < points.Length - 2; i += 2) {
      // An interior tangent is one sixth of the span from the previous to the next point, which is
      // the halved central difference divided by 3 for Bezier handles, as in Catmull-Rom.
      points[i + 1] = (points[i + 2] - points[i - 2]) * 0.5f / 3;
    }
    // The end tangents have a neighbour on only one side, so they come from startVec and from the
    // final segment. With two input points the loop above runs zero times.
    points[1] = startVec * 0.5f / 3;
    points[points.Length - 1] = (points[points.Length - 2] - points[points.Length - 4]) * 0.5f / 3;

  }
  public float PolyLineLength() {
    float result = 0;

    for (int i = 2; i < points.Length; i += 2) {
      result += (points[i] - points[i - 2]).magnitude;
    }
    return (result);
  }
  public Vector3 Interp(float prm) {
    // At prm >= 1 the segment index would equal nsegs and read past the array, so the last point
    // is returned directly.
    if(prm >= 1.0f) return(points[points.Length - 2]);

    // There is one segment per pair of consecutive input points. For example, with 3 points nsegs
    // is 2, and prm 0.75 gives seg 1, step 0.5 and t = (0.75 - 0.5) / 0.5 = 0.5.
    int nsegs = points.Length / 2 - 1;
    int seg = Mathf.FloorToInt(prm * nsegs);

    float step = 1.0f / nsegs;
    float t = (prm - seg * step) / step;
    
    Vector3 v1 = points[(seg * 2)];
    Vector3 v2 = points[(seg * 2) + 2];
    Vector3 v3 = points[(seg * 2)] + points[(seg * 2) + 1];
    Vector3 v4 = points[(seg * 2) + 2] - points[(seg * 2) + 3];
    float umt = 1.0f-t;     // "Un Minus T"

    // Cubic Bezier in Bernstein form, with control points in the order v1, v3, v4, v2.
    return(
        ( umt * umt * umt ) * v1 +
        ( 3 * t * umt * umt ) * v3 +
        ( 3 * t * t * umt ) * v4 +
        ( t * t * t ) * v2 );
  }

  public Vector3 Velocity(float prm) {
    if(prm >= 1.0f) return(points[points.Length - 1]);
    
    int nsegs = points.Length / 2 - 1;
    int seg = Mathf.FloorToInt(prm * nsegs);

    float step = 1.0f / nsegs;
    float t = (prm - seg * step) / step;
    
    Vector3 v1 = points[(seg * 2)];
    Vector3 v2 = points[(seg * 2) + 2];
    Vector3 v3 = points[(seg * 2)] + points[(seg * 2) + 1];
    Vector3 v4 = points[(seg * 2) + 2] - points[(seg * 2) + 3];
    // Derivative with respect to the local t, so its scale is per segment, not per unit prm.
    return( (-3 * v1 + 9 * v3 - 9 * v4 + 3 * v2) * (t * t) +
            ( 6 * v1 - 12 * v3 + 6 * v4) * t +
            (-3 * v1 + 3 * v3) );
  }
  
  public Vector3 Acceleration(float prm)
  {    
    if(prm >= 1.0f) return(points[points.Length - 1]);
    
    int nsegs = points.Length / 2 - 1;
    int seg = Mathf.FloorToInt(prm * nsegs);

    float step = 1.0f / nsegs;
    float t = (prm - seg * step) / step;
    
    Vector3 v1 = points[(seg * 2)];
    Vector3 v2 = points[(seg * 2) + 2];
    Vector3 v3 = points[(seg * 2)] + points[(seg * 2) + 1];
    Vector3 v4 = points[(seg * 2) + 2] - points[(seg * 2) + 3];

    return((6 * v1 * (1 - t)) +
           (6 * v3 * (3 * t - 2)) +
           (6 * v4 * (1 - 3 * t)) +
           (6 * v2 * t));
  }

  public Vector3 RandomNormal(float prm)
  {
    Vector3   v = Velocity(prm),
              n = Random.onUnitSphere;
      
    // OrthoNormalize normalizes v and makes n a unit vector perpendicular to it, giving a random
    // direction at right angles to the curve.
    Vector3.OrthoNormalize(ref v, ref n);

    return(n);
  }
  /// <summary>
  /// Draws the input polyline in white, the tangent handles in red and 40 chords of the curve in
  /// green, mapped into world space through t.
  /// </summary>
  public void DebugDraw(Transform t)
  {
    {
      for (int i = 2; i < points.Length; i += 2) {
        Debug.DrawLine(t.TransformPoint(points[i]),
                       t.TransformPoint(points[i - 2]), Color.white);
      }
    }
    {
      for (int i = 1; i < points.Length; i += 2) {
        Debug.DrawLine(t.TransformPoint(points[i - 1] + points[i]),
                       t.TransformPoint(points[i - 1]), Color.red);
      }
    }
    {
      int   steps = 40;

      for(int i = 1; i <= steps; i++)
      {
        float   t2 = (float)i / (float)steps,   // Fraction of the curve elapsed
                t1 = (float)(i - 1) / (float)steps;

        // Compute the world space equivalent of the points
        Vector3   wp2 = Interp(t2),
                  wp1 = Interp(t1);

        // Draw a debug line between them
        Debug.DrawLine(t.TransformPoint(wp2),
                       t.TransformPoint(wp1), Color.green);
      }
    }
  }
  public void DebugDraw() {
    {
      for (int i = 2; i < points.Length; i += 2) {
        Debug.DrawLine(points[i],
                       points[i - 2], Color.white);
      }
    }
    {
      for (int i = 1; i < points.Length; i += 2) {
        Debug.DrawLine(points[i - 1] + points[i],
                       points[i - 1], Color.red);
      }
    }
    {
      int steps = 40;

      for (int i = 1; i <= steps; i++) {
        float t2 = (float)i / (float)steps,   // Fraction of the curve elapsed
                t1 = (float)(i - 1) / (float)steps;
        
        // Compute the points on the curve
        Vector3 wp2 = Interp(t2),
                  wp1 = Interp(t1);
        
        // Draw a debug line between them
        Debug.DrawLine(wp2,
                       wp1, Color.green);
      }
    }
  }
  public void GizmoDraw(Transform t) {
    Gizmos.color = Color.red;

    for (int i = 1; i < points.Length; i += 2) {
      Gizmos.DrawLine(t.TransformPoint(points[i - 1] + points[i]),
                      t.TransformPoint(points[i - 1]));
    }

    {
      int   steps = 40;

      Gizmos.color = Color.green;

      for(int i = 1; i <= steps; i++)
      {
        float   t1 = (float)i/(float)steps,
                t2 = (float)(i-1)/(float)steps;
        
        Vector3   wp1 = Interp(t1),
                  wp2 = Interp(t2);

        Gizmos.DrawLine(t.TransformPoint(wp1),
                        t.TransformPoint(wp2));
      }
    }
  }

}
