using UnityEngine;

public partial class NaturalSpline
{
  // Solve for the equilibrium acceleration at each point. The curve passes through every point with
  // continuous velocity and acceleration, and is free (zero acceleration) at both ends:
  //   eq[i - 1] + 4 eq[i] + eq[i + 1] = 6 (pts[i + 1] - 2 pts[i] + pts[i - 1]),  eq[0] = eq[n - 1] = 0
  // The system is tridiagonal, solved by forward elimination and back substitution.
  private void BuildCoeffs(Vector3[] points)
  {
    int n = points.Length;
    eq = new Vector3[n];
    // With fewer than 3 points, every acceleration stays zero.
    if(n < 3)
    {
      return;
    }

    float[] c = new float[n];
    Vector3[] d = new Vector3[n];
    for(int i = 1; i < n - 1; i++)
    {
      // c[0] and d[0] stay 0, which encodes eq[0] = 0. So the first pivot is 4.
      float m = 4.0f - c[i - 1];
      c[i] = 1.0f / m;
      d[i] = (6.0f * (points[i + 1] - 2.0f * points[i] + points[i - 1]) - d[i - 1]) / m;
    }

    // eq[n - 1] stays 0 from allocation, which is the free end the substitution starts from. For
    // example, y values 0, 1, 0 give eq[1].y = 6 * (-2) / 4 = -3.
    for(int i = n - 2; i > 0; i--)
    {
      eq[i] = d[i] - c[i] * eq[i + 1];
    }
  }
}
