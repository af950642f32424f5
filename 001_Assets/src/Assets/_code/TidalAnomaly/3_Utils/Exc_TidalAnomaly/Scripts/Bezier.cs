/*
 * Evaluates a Bezier curve of any degree from an array of control points as a sum weighted by
 * Bernstein polynomials. Six points (degree 5) use a hand-expanded path with fixed binomial
 * coefficients; other counts use NChooseK and Mathf.Pow. When built with debug lines on, each
 * evaluated point is stored in a buffer of 1000, and DoFrame draws red lines joining them in the
 * order they were evaluated.
 */
using UnityEngine;

public class Exc_Utils_Bezier
{
    public Exc_Utils_Bezier() { }
}

public class TABezier
{
    protected bool drawDebugLines;
    /// <summary>
    /// Buffer cap; once it is full, further evaluated points are not stored.
    /// </summary>
    protected int numDebugVerts = 1000;
    protected int numDebugVertsUsed;
    protected Vector3[] debugVerts;

    /// <summary>
    /// Binomial coefficients C(5,k) for k = 0..5, used as the constant in the degree-5 Bernstein
    /// path.
    /// </summary>
    protected int[] coeffs_5th = new int[] { 1, 5, 10, 10, 5, 1 };

    public TABezier() { _TABezier(false); }
    public TABezier(bool _drawDebugLines) { _TABezier(_drawDebugLines); }
    public Vector3 Eval(Vector3[] controlPoints, float t) { return _Eval(controlPoints, t); }
    public void DoFrame() { _DoFrame(); }

    protected void _TABezier(bool _drawDebugLines)
    {
        drawDebugLines = _drawDebugLines;
        if (drawDebugLines)
        {
            numDebugVertsUsed = 0;
            debugVerts = new Vector3[numDebugVerts];
        }
    }

    /// <summary>
    /// Degree is the point count minus one, so six points take the N == 5 path. An empty array
    /// returns Vector3.zero, and t is not clamped.
    /// </summary>
    protected Vector3 _Eval(Vector3[] controlPoints, float t)
    {
        int d = controlPoints.Length;

        Vector3 P = Vector3.zero;
        for (int k = 0; k < d; k++)
        {
            float b = BernsteinEval(d - 1, k, t);

            P += controlPoints[k] * b;
        }

        if (drawDebugLines && numDebugVertsUsed < numDebugVerts) 
        { debugVerts[numDebugVertsUsed++] = P; }

        return P;
    }

    public void _DoFrame()
    {
        if (!drawDebugLines) { return; }

        // Nothing here resets the count, so every stored point stays drawn on every frame.
        for (int i = 1; i < numDebugVertsUsed; i++)
        {
            Debug.DrawLine(debugVerts[i - 1], debugVerts[i], Color.red);
        }
    }

    /// <summary>
    /// Multiplicative binomial, returning 0 outside 0..n. Example n=5, k=2: r = 4/1 = 4, then 4*5/2
    /// = 10.
    /// </summary>
    protected int NChooseK(int n, int k)
    {
        if (k < 0) { return 0; }
        if (k > n) { return 0; }
        // Symmetry C(n,k) = C(n,n-k) keeps the loop short.
        if (k > n / 2) { k = n - k; }

        double r = 1.0;
        for (int dee = 1; dee <= k; dee++)
        {
            r *= n - k + dee;
            r /= dee;
        }

        // Adding 0.5 before the truncating cast rounds away floating-point error.
        return (int) (r+0.5);
    }

    /// <summary>
    /// Bernstein basis C(N,I) * t^I * (1-t)^(N-I). Example N=5, I=2: the constant is 10, term1
    /// becomes t^2 and term2 becomes (1-t)^3.
    /// </summary>
    protected float BernsteinEval(int N, int I, float t)
    {
        //no need for truly generic, this is all we need for the game
        if (N == 5)
        {
            float term1 = t;
            float term2 = 1-t;

            float t_2 = term1 * term1;
            float t_2_inv = term2 * term2;

            float constant = coeffs_5th[I];

            switch(I)
            {
                case 0:
                    term1 = 1f;
                    term2 = t_2_inv * t_2_inv * term2;
                    break;
                case 1:
                    term2 = t_2_inv * t_2_inv;
                    break;
                case 2:
                    term1 = t_2;
                    term2 = t_2_inv * term2;
                    break;
                case 3:
                    term1 = t_2 * term1;
                    term2 = t_2_inv;
                    break;
                case 4:
                    term1 = t_2 * t_2;
                    break;
                case 5:
                    term1 = t_2 * t_2 * term1;
                    term2 = 1;
                    break;
            }

            return constant * term1 * term2;
        }

        int a = NChooseK(N, I);
        double b = Mathf.Pow(t, I);
        double c = Mathf.Pow(1 - t, N - I);

        return (float) (a * b * c);
    }
}
