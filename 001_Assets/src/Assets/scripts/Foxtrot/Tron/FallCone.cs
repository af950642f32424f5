/*
 * Animates a cone of rings that slide away from its tip at the origin, rebuilding the whole mesh
 * every frame. Start gives the MeshFilter a fresh mesh, and Update feeds CalcConeGeom a looping
 * phase in [0, 1) from Time.time * fallSpeed. CalcConeGeom reads the baseCircleVerts and
 * baseCircleNormals fields, which need at least numRadialSegments + 1 entries since segment j also
 * uses j + 1.
 */
using UnityEngine;

public partial class FallCone : MonoBehaviour {

    public float height, radius;

    public int numHeightSegments, numRadialSegments;

    public float fallSpeed;

    MeshFilter mf;

    Vector3[] baseCircleVerts, baseCircleNormals;

    void Start() {
        mf = (MeshFilter)GetComponent("MeshFilter");
        mf.mesh = new Mesh();
        CalcBaseCircle();
    }

    void CalcConeGeom(float t) {
        // These locals shadow the fields of the same name, which are reached through this; each
        // quad gets four unshared vertices so it can carry its own UVs.
        Vector3[] baseCircleVerts = new Vector3[numRadialSegments * numHeightSegments * 4];
        Vector3[] baseCircleNormals = new Vector3[baseCircleVerts.Length];
        Vector2[] uvVerts = new Vector2[baseCircleVerts.Length];

        float gradient = radius / height;
        // Each ring is the base circle scaled by h = radius² / height and lifted by height, all
        // multiplied by that ring's y.
        float h = radius * gradient;
        Vector3 offset = Vector3.up * height;
        // Every quad gets one UV trapezoid: u from 0.5 - sizeUV to 0.5 + sizeUV at v = 0, full
        // width at v = 1; radius 1 and height 2 give 0.25 to 0.75.
        float sizeUV = gradient * 0.5f;
        Vector2[] uvBounds = new Vector2[] { new Vector2(0.5f - sizeUV, 0), new Vector2(0.5f + sizeUV, 0), new Vector2(0, 1), new Vector2(1, 1) };

        // The phase now shifts the bands by at most one band.
        t /= (float)numHeightSegments;

        for (int i = 0; i < numHeightSegments; i++) {

            float y1 = (float)(i + 0) / numHeightSegments + t;
            float y2 = (float)(i + 1) / numHeightSegments + t;
            // Squaring packs rings closer near the tip: with 4 bands and phase 0.5, t is 0.125,
            // band 0 spans 0.016 to 0.141 and band 3 spans 0.766 to 1.266.
            y1 *= y1;
            y2 *= y2;

            for (int j = 0; j < numRadialSegments; j++) {
                int offs = (i * numRadialSegments + j) * 4;
                baseCircleVerts[offs + 0] = (this.baseCircleVerts[j + 0] * h + offset) * y1;
                baseCircleVerts[offs + 1] = (this.baseCircleVerts[j + 1] * h + offset) * y1;

                baseCircleVerts[offs + 2] = (this.baseCircleVerts[j + 0] * h + offset) * y2;
                baseCircleVerts[offs + 3] = (this.baseCircleVerts[j + 1] * h + offset) * y2;

                baseCircleNormals[offs + 0] = this.baseCircleNormals[j + 0];
                baseCircleNormals[offs + 1] = this.baseCircleNormals[j + 1];
                baseCircleNormals[offs + 2] = this.baseCircleNormals[j + 0];
                baseCircleNormals[offs + 3] = this.baseCircleNormals[j + 1];

                uvVerts[offs + 0] = uvBounds[0];
                uvVerts[offs + 1] = uvBounds[1];
                uvVerts[offs + 2] = uvBounds[2];
                uvVerts[offs + 3] = uvBounds[3];
            }
        }

        mf.mesh.vertices = baseCircleVerts;
        mf.mesh.normals = baseCircleNormals;
        mf.mesh.uv = uvVerts;

        int[] triangles = new int[numHeightSegments * numRadialSegments * 2 * 3];

        for (int i = 0; i < numHeightSegments; i++) {
            for (int j = 0; j < numRadialSegments; j++) {
                int segmentOffs = i * numRadialSegments + j;
                int triOffs = segmentOffs * 2 * 3;
                int quadOffs = segmentOffs * 4;

                // Two triangles per quad, corners 0-1-3 and 0-3-2, with 0 and 1 on the y1 ring and
                // 2 and 3 on the y2 ring.
                triangles[triOffs + 0] = quadOffs + 0;
                triangles[triOffs + 1] = quadOffs + 1;
                triangles[triOffs + 2] = quadOffs + 3;

                triangles[triOffs + 3] = quadOffs + 0;
                triangles[triOffs + 4] = quadOffs + 3;
                triangles[triOffs + 5] = quadOffs + 2;
            }
        }

        mf.mesh.triangles = triangles;
    }

    void Update() {
        CalcConeGeom(Mathf.Repeat(Time.time * fallSpeed, 1));
    }

}
