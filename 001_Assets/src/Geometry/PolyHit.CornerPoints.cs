using UnityEngine;

public partial class PolyHit
{
    // One line per side, from each corner to the next, so that this[i] is corner i.
    // A line's normal points to the left of its direction: when that side is not the one asked for
    // (into the middle if normsIn, out otherwise), the side runs from the corner back to the previous one.
    private void InitWithCornerPts(bool normsIn, Vector2[] pts)
    {
        // Signed area (shoelace): positive when the corners go anticlockwise, and the left is inside
        float area = 0.0f;
        // Shoelace terms sum to twice the signed area. For example, (0,0), (1,0), (1,1), (0,1)
        // gives +2.
        for(int i = 0; i < pts.Length; i++) {
            Vector2 p = pts[i];
            Vector2 q = pts[(i + 1) % pts.Length];
            area += p.x * q.y - q.x * p.y;
        }
        // A zero area (collinear corners, or no corners) counts as clockwise.
        bool leftIsIn = (area > 0.0f);

        lines = new LineSegment2D[pts.Length];
        for(int i = 0; i < pts.Length; i++) {
            if (leftIsIn == normsIn) {
                lines[i] = new LineSegment2D(pts[i], pts[(i + 1) % pts.Length]);
            }
            else {
                // The side is reversed so that its left faces the other way.
                lines[i] = new LineSegment2D(pts[i], pts[(i + pts.Length - 1) % pts.Length]);
            }
        }
    }
}
