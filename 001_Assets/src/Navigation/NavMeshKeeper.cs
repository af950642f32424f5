/*
 * Unity component that keeps the navigation triangles as a flat array of vertex GameObjects, three
 * per triangle, and builds a NavMesh from them. Each distinct GameObject gets a dense vertex index
 * in first-seen order, cached in vertLookup. GetVertices and GetTriIndices both read through that
 * cache, so their indices agree, and AddTriangle clears it. MakeNavMesh hands this object to the
 * NavMesh constructor, which also reads bannedArcs. OnDrawGizmos draws the raw triangles and, once
 * the mesh is usable, its graph and a fixed route.
 */
using UnityEngine;
using System.Collections;

// Holds the navigation triangles as groups of three vertex objects and
// builds the NavMesh from them
public class NavMeshKeeper : MonoBehaviour
{
    /// <summary>
    /// Each run of three consecutive entries forms one triangle; using the same GameObject in
    /// several triangles makes them share a vertex.
    /// </summary>
    public GameObject[] triangles;   // Three vertex objects per triangle
    public GameObject[] specialTriangles;   // Special triangles, three vertex objects each
    /// <summary>
    /// Read by NavMesh in pairs, each a directed (from, to) pair of triangle indices whose link is
    /// left out.
    /// </summary>
    public int[] bannedArcs;
    public NavMesh nav;

    // Gizmos
    public int showTriangle;
    public bool drawGraph;
    public bool drawRoute;
    public bool drawTriangles;

    /// <summary>
    /// Maps each vertex GameObject to its index; null means it is rebuilt on the next read.
    /// </summary>
    System.Collections.Hashtable vertLookup;

    void Start()
    {
    }

    public Vector3[] GetVertices()
    {
        // Shared with GetTriIndices so both see the same vertex numbering.
        if (vertLookup == null) {
            vertLookup = BuildVertLookup();
        }

        return VertPositions(vertLookup);
    }

    public int[] GetTriIndices()
    {
        if (vertLookup == null) {
            vertLookup = BuildVertLookup();
        }

        return TriangleIndices(vertLookup);
    }

    public void AddTriangle(GameObject a, GameObject b, GameObject c)
    {
        // Add to our array of vertices
        System.Array.Resize(ref triangles, triangles.Length + 3);
        triangles[triangles.Length - 3] = a;
        triangles[triangles.Length - 2] = b;
        triangles[triangles.Length - 1] = c;
        // Cleared so the next read numbers any newly added objects.
        vertLookup = null;
    }

    public void AddSpecialTriangle(GameObject a, GameObject b, GameObject c)
    {
        // Add to our array of vertices
        System.Array.Resize(ref specialTriangles, specialTriangles.Length + 3);
        specialTriangles[specialTriangles.Length - 3] = a;
        specialTriangles[specialTriangles.Length - 2] = b;
        specialTriangles[specialTriangles.Length - 1] = c;
    }

    private int EstablishID(System.Collections.Hashtable hash, object key, ref int idVar)
    {
        if (hash.Contains(key)) {
            return (int)hash[key];
        }
        hash.Add(key, idVar);
        return idVar++;
    }

    // Establish a unique index for each (empty) GameObject
    private System.Collections.Hashtable BuildVertLookup()
    {
        // Indices follow first appearance: for [P,Q,R,Q,S,R] P gets 0, Q 1, R 2 and S 3.
        System.Collections.Hashtable vertLookup = new System.Collections.Hashtable();
        int j = 0;
        // Need a way to serialize vertex positions in array by index
        for(int i = 0; i < triangles.Length; i++) {
            // Assign an index to object, or get the existing index
            EstablishID(vertLookup, triangles[i], ref j);
        }

        return vertLookup;
    }

    private Vector3[] VertPositions(System.Collections.Hashtable vLookup)
    {
        Vector3[] arr = new Vector3[vLookup.Count];
        foreach (System.Collections.DictionaryEntry kv in vLookup) {
            GameObject v = (GameObject)kv.Key;
            int i = (int)kv.Value;
            // Positions are read at call time, so moving a vertex object changes the next build.
            arr[i] = v.transform.position;
        
		}

        return arr;
    }

    private int PackTripleKey(int a, int b, int c)
    {
        // Establish Order
        int i = a;
        int j = b;
        int k = c;
        int t;
        // Three compare-and-swap steps sort i, j and k ascending, so any order of the same three
        // vertices gives the same key.
        if (i > j) { t = j; j = i; i = t; }
        if (j > k) { t = k; k = j; j = t; }
        if (i > j) { t = j; j = i; i = t; }

        // 10 bits for each vertex index
        return ((i << 10 | j) << 10 | k);
    }

    // Flat vertex index list, three per triangle, skipping duplicate triangles
    private int[] TriangleIndices(System.Collections.Hashtable vLookup)
    {
        System.Collections.Hashtable ht = new System.Collections.Hashtable();
        System.Collections.ArrayList arr = new System.Collections.ArrayList();

        for(int i = 0; i < triangles.Length; i += 3) {
            int a = (int)vLookup[triangles[i + 0]];
            int b = (int)vLookup[triangles[i + 1]];
            int c = (int)vLookup[triangles[i + 2]];

            int key = PackTripleKey(a, b, c);

            // Only the first copy of a triangle, in its own vertex order, is kept; a dropped copy
            // shifts later NavMesh triangle numbers away from the i/3 that showTriangle uses.
            if (!ht.Contains(key)) {
                ht[key] = i / 3;
                arr.Add(a);
                arr.Add(b);
                arr.Add(c);
            }
        }

        int[] siArr = new int[arr.Count];
        arr.CopyTo(siArr, 0);
        return siArr;
    }

    public void MakeNavMesh()
    {
        // Builds the mesh from the current vertex positions; later moves need another call.
        nav = new NavMesh(this);
    }

    private void GizmoDrawRoute()
    {
        int[] wantedPath = new int[]{ 96,95,94,93,92,119,9,8,5,33,34,26,29,30,27,
                    31,35,39,36,37,38,40,41,43,42,32,28,24,44,45,46,47,48,50,51,
                    53,57,56,54,55,60,61,59,58,52,49,25,22,23,2,10,12,13,11,14,
                    15,62,63,64,65,67,66,68,69,71,70,72,73,75,74,76,77,79,78,80,
                    81,82,83,84,85,20,21,17,19,18,16,4,3,0,1,6,7,86,87,88,89,90,
                    97,99,104,106,105,103,102,101,107,108,109,110,111,112,100,
                    98,91,116,115,114,113,117,118,120,96
                };

        Gizmos.color = Color.cyan;
        Vector3 prev = nav.TriangleCentroid(wantedPath[0]);
        for(int i = 1; i < wantedPath.Length; i++) {
            Vector3 cCent = nav.TriangleCentroid(wantedPath[i]);
            // Offset in XZ orthog to dif vector a bit
            Vector3 dif = cCent - prev;
            Vector3 off = (new Vector3(-dif.z, 0.0f, dif.x)).normalized * 0.1f;
            Gizmos.DrawLine(prev + off, cCent + off);
            prev = cCent;
        }
    }

    void OnDrawGizmos()
    {
        if (drawTriangles) {
            int cnt = triangles.Length;
            // Draw the triangles in red, highlight showTriangle in cyan
            for(int i = 0; i < triangles.Length; i += 3) {
                // cnt counts the entries still unread, so one or two leftover objects are not
                // drawn as a triangle.
                if (cnt < 3) { break; }

                Vector3 v1 = triangles[i + 0].transform.position;
                Vector3 v2 = triangles[i + 1].transform.position;
                Vector3 v3 = triangles[i + 2].transform.position;
                Vector3 a1 = Vector3.Lerp(v1, (v2 + v3) / 2.0f, 0.2f);
                Vector3 a2 = Vector3.Lerp(v2, (v1 + v3) / 2.0f, 0.2f);
                Vector3 a3 = Vector3.Lerp(v3, (v1 + v2) / 2.0f, 0.2f);
                if (i / 3 == showTriangle) {
                    Gizmos.color = Color.cyan;
                } else {
                    Gizmos.color = Color.red;
                }
                Gizmos.DrawLine(a1, a2);
                Gizmos.DrawLine(a2, a3);
                Gizmos.DrawLine(a1, a3);
                cnt -= 3;
            }
        }

        if (nav.usable) {
            if (drawGraph) {
                nav.GizmoDrawGraph();
            }

            if (drawRoute) {
                GizmoDrawRoute();
            }
        }
    }
}
