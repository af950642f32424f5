using UnityEngine;

public partial class NaturalSpline
{
  // Control points that the curve must interpolate.
  private Vector3[] pts;
  
  // Equilibrium acceleration at each of the points.
  private Vector3[] eq;

  /// <summary>
  /// The points are copied, so later edits to the caller's array do not change the curve.
  /// </summary>
  public NaturalSpline(Vector3[] points)
  {
    // Copy points.
    pts = new Vector3[points.Length];
    points.CopyTo(pts, 0);
    
    // Build coefficients.
    BuildCoeffs(pts);
  }

  // Interpolate using the coefficient matrix. Preferred way of accessing.
  public Vector3 Interp(int pt, float t)
  {
    // Segment pt with t in [0,1]: t=0 yields pts[pt] and t=1 yields pts[pt+1]. pt must be between
    // 0 and Length-2.
    Vector3 A = (eq[pt + 1] - eq[pt]) / 6.0f;
    Vector3 B = eq[pt] / 2.0f;
    Vector3 C = pts[pt + 1] - pts[pt] - (2.0f * eq[pt] + eq[pt + 1])/6.0f;
    
    Vector3 D = pts[pt];

    return A * t * t * t + B * t * t + C * t + D;
  }

  public Vector3 Interp(float pm)
  {
    // pm must be in [0,1]. With 5 points, pm=0.6 maps to 2.4, giving segment 2 at t=0.4. The Min
    // keeps pm=1 on the last segment at t=1 instead of indexing past the end.
    int whichPt = Mathf.FloorToInt(Mathf.Min((pm * (pts.Length - 1)), pts.Length - 2));
    float t = (pm - ((float) whichPt) / (pts.Length - 1)) * (pts.Length - 1);
    
    return Interp(whichPt, t);
  }

  // Calculate at parameter t in pt[index, index + 1]
  public Vector3 Velocity(int pt, float t)
  {
    Vector3 A = (eq[pt + 1] - eq[pt]) / 6.0f;
    Vector3 B = eq[pt] / 2.0f;
    Vector3 C = pts[pt + 1] - pts[pt] - (2.0f * eq[pt] + eq[pt + 1])/6.0f;

    // This is a derivative with respect to t within one segment; multiply by Length-1 to get it
    // per unit of pm.
    return 3.0f * A * t * t + 2.0f * B * t + C;
  }
  
  // pm is a fractional parameter between 0.0 and 1.0.
  public Vector3 Velocity(float pm)
  {
    int whichPt = Mathf.FloorToInt(Mathf.Min((pm * (pts.Length - 1)), pts.Length - 2));
    float t = (pm - ((float) whichPt) / (pts.Length - 1)) * (pts.Length - 1);
    
    return Velocity(whichPt, t);
    
  }

  // Calculate at parameter t in pt[index, index + 1]
  public Vector3 Acceleration(int pt, float t)
  {
    Vector3 A = (eq[pt + 1] - eq[pt]) / 6.0f;
    Vector3 B = eq[pt] / 2.0f;
    
    // Equals eq[pt] at t=0 and eq[pt+1] at t=1, so eq holds the second derivative at each point.
    return 6.0f * A * t + 2.0f * B;
  }

  public Vector3 Acceleration(float pm)
  {
    // which point am I moving away from?
    int whichPt = Mathf.FloorToInt(Mathf.Min((pm * (pts.Length - 1)), pts.Length - 2));
    float t = (pm - ((float) whichPt) / (pts.Length - 1)) * (pts.Length - 1);
    
    return Acceleration(whichPt, t);
  }
  
  /// <summary>
  /// The curve passes through every control point, so this is never more than the curve's own
  /// length.
  /// </summary>
  public float PolyLineLength()
  {
    // Return the length of the polyline formed by the control points.
    float len = 0.0f;
    
    for(int i = 1; i < pts.Length; i++)
    {
      len += (pts[i] - pts[i - 1]).magnitude;
    }
    
    return len;
  }

  public int Length { get { return pts.Length; } }
  public Vector3 this[int index] { get { return pts[index]; } }

  public void DebugDraw(Transform tr)
  {
    Vector3 last = tr.TransformPoint(pts[0]);
    for(int i = 0; i < pts.Length - 1; i++)
    {
      for(float t = 0.0f; t <= 1.0f; t += 0.1f)
      {
        Vector3 cur = tr.TransformPoint(Interp(i, t));
        Debug.DrawLine(last, cur, Color.red);
        last = cur;
      }
    }
    // Accumulated 0.1 steps can stop just short of 1, so this closes the gap to the last point.
    Debug.DrawLine(tr.TransformPoint(pts[pts.Length - 1]), last, Color.red);
  }

  // Draw the curve, polyline as green, curve as white.
  public void DebugDraw()
  {
    for(int i = 1; i < pts.Length; i++)
    {
      Debug.DrawLine(pts[i], pts[i - 1], Color.green);
    }
    
    Vector3 last = pts[0];
    for(int i = 0; i < pts.Length - 1; i++)
    {
      for(float t = 0.0f; t <= 1.0f; t += 0.1f)
      {
        Vector3 cur = Interp(i, t);
        Debug.DrawLine(last, cur, Color.white);
        last = cur;
      }
    }
    Debug.DrawLine(pts[pts.Length - 1], last, Color.white);
  }
}
