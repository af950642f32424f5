using UnityEngine;

// Array of line segments to define a general convex polygon
public partial class PolyHit
{
    // Interface as if it is an array are exposed
    public LineSegment2D[] lines;

    /// <summary>
    /// Corners go straight to InitWithCornerPts; normsIn says whether the normals face the
    /// polygon's inside.
    /// </summary>
    public PolyHit(bool normsIn, params Vector2[] cornerPts)
    {
        InitWithCornerPts(normsIn, cornerPts);
    }

    // A regular polygon defined by its centre, number of vertices, radius and initial vector
    // normsIn is true if the normals point into the middle of the polygon
    public PolyHit(Vector2 centre, int numSides, float radius, Vector2 startVec, bool normsIn)
    {
        InitRegularPolygon(centre, numSides, radius, startVec, normsIn);
    }

    // Same, but at the origin
    public PolyHit(int numSides, float radius, Vector2 startVec, bool normsIn)
    {
        InitRegularPolygon(Vector2.zero, numSides, radius, startVec, normsIn);
    }

    /// <summary>
    /// Returns the start point a of each line, so corners come back in line order.
    /// </summary>
    public Vector2 this[int index]
    {
        get {
            return lines[index].a;
        }
    }

    public int Count
    {
        get {
            return lines.Length;
        }
    }

    private void InitRegularPolygon(Vector2 centre, int numSides, float radius,
        Vector2 startVec, bool normsIn)
    {
        // Stackexchange http://gamedev.stackexchange.com/questions/43072/rotating-a-vector-by-an-arbitrary-angle
        // Stackexchange http://math.stackexchange.com/questions/31814/a-2-d-vector-that-is-an-angle-x-off-from-the-base-vector/31821#31821
        // We need to generate a regular polygon, find the angle of our starting vector
        // Then we create numSides corner points 2pi / numSides radians apart
        float startAng = Mathf.Atan2(startVec.y, startVec.x);

        // A numSides of zero gives an empty polygon; a negative value throws when the array is
        // created.
        Vector2[] pts = new Vector2[numSides];
        for(int i = 0; i < numSides; i++) {
            // Example: numSides 4 and i 1 give ci 0.25, so the corner sits at startAng + pi/2.
            // Mathf.Repeat keeps the angle in [0, 2pi).
            float ci = (float)i / (float)(numSides);
            float ang = Mathf.Repeat(ci * 2.0f * (float)Mathf.PI + startAng, 2.0f * (float)Mathf.PI);
            pts[i] = centre + radius * new Vector2(Mathf.Cos(ang), Mathf.Sin(ang));
        }

        InitWithCornerPts(normsIn, pts);
    }

    // Returns true and point where intercepted when it hits a wall
    public bool HitByLine(Vector2 origin, Vector2 dir, out Vector2 hitPoint)
    {
        // An out parameter must be set even when no wall is hit.
        hitPoint = Vector2.zero;
        // Only walls whose normal points along dir are tested. The first hit in line order is
        // returned, which need not be the nearest one.
        for(int i = 0; i < lines.Length; i++) {
            // Back-face cull
            if (Vector2.Dot(dir, lines[i].normal) > 0.0f) {
                // Line from origin in dir
                LineSegment2D ln = new LineSegment2D(origin, origin + dir);
                if (lines[i].CrossedWithinBoundsBy(ln, out hitPoint)) {
                    return true;
                }
            }
        }

        return false;
    }

    public void DebugDrawXY(float zCoord)
    {
        for(int i = 0; i < Count; i++) {
            Vector3 v1 = new Vector3(lines[i].a.x, lines[i].a.y, zCoord);
            Vector3 v2 = new Vector3(lines[i].b.x, lines[i].b.y, zCoord);
            Debug.DrawLine(v1, v2);
            // The normal is drawn from the edge midpoint at whatever length it has.
            Vector3 avg = v1 * 0.5f + v2 * 0.5f;
            Vector3 v3 = new Vector3(lines[i].normal.x, lines[i].normal.y, 0.0f);
            Debug.DrawLine(avg, avg + v3);
        }
    }

    /// <summary>
    /// The 2D y coordinate maps to world z; yCoord sets the height of the drawing.
    /// </summary>
    public void DebugDrawXZ(float yCoord)
    {
        for(int i = 0; i < Count; i++) {
            Vector3 v1 = new Vector3(lines[i].a.x, yCoord, lines[i].a.y);
            Vector3 v2 = new Vector3(lines[i].b.x, yCoord, lines[i].b.y);
            Debug.DrawLine(v1, v2);
            Vector3 avg = v1 * 0.5f + v2 * 0.5f;
            Vector3 v3 = new Vector3(lines[i].normal.x, 0.0f, lines[i].normal.y);
            Debug.DrawLine(avg, avg + v3);
        }
    }

    public void GizmoDrawXY(float zCoord)
    {
        // Gizmos.color is shared state, so it is set on every call.
        Gizmos.color = Color.white;
        for(int i = 0; i < Count; i++) {
            Vector3 v1 = new Vector3(lines[i].a.x, lines[i].a.y, zCoord);
            Vector3 v2 = new Vector3(lines[i].b.x, lines[i].b.y, zCoord);
            Gizmos.DrawLine(v1, v2);
            Vector3 avg = v1 * 0.5f + v2 * 0.5f;
            Vector3 v3 = new Vector3(lines[i].normal.x, lines[i].normal.y, 0.0f);
            Gizmos.DrawLine(avg, avg + v3);
        }
    }

    public void GizmoDrawXZ(float yCoord)
    {
        Gizmos.color = Color.white;
        for(int i = 0; i < Count; i++) {
            Vector3 v1 = new Vector3(lines[i].a.x, yCoord, lines[i].a.y);
            Vector3 v2 = new Vector3(lines[i].b.x, yCoord, lines[i].b.y);
            Gizmos.DrawLine(v1, v2);
            Vector3 avg = v1 * 0.5f + v2 * 0.5f;
            Vector3 v3 = new Vector3(lines[i].normal.x, 0.0f, lines[i].normal.y);
            Gizmos.DrawLine(avg, avg + v3);
        }
    }
}
