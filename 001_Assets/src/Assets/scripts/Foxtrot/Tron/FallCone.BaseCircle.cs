using UnityEngine;

public partial class FallCone : MonoBehaviour {

    // Unit circle in the xz plane, numRadialSegments + 1 points (the last closes the circle on the first).
    // Going round from +x to +z makes CalcConeGeom's quads face the inside of the cone, where the camera
    // falls, so the normals point in to the cone's axis.
    void CalcBaseCircle() {
        baseCircleVerts = new Vector3[numRadialSegments + 1];
        baseCircleNormals = new Vector3[numRadialSegments + 1];

        // j runs to numRadialSegments inclusive, so the last point comes back round onto the first
        // and the seam gets its own vertex. Four segments give (1,0,0), (0,0,1), (-1,0,0),
        // (0,0,-1), (1,0,0).
        for (int j = 0; j <= numRadialSegments; j++) {
            float angle = 2 * Mathf.PI * j / numRadialSegments;
            baseCircleVerts[j] = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
            baseCircleNormals[j] = -baseCircleVerts[j];
        }
    }

}
