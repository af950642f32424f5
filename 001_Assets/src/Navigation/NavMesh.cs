/*
 * Builds a navigation graph from the triangles a NavMeshKeeper supplies and answers queries on it.
 * The constructor gives each distinct vertex pair an edge id, records which triangles lie on each
 * edge, and links triangles that share an edge. Directed pairs listed in bannedArcs are left out
 * of the links, which go into a Digraph. It also builds a lookup from a pair of triangles to their
 * shared edge. Expand and EstDistance feed an A* search. The other methods locate points by
 * barycentric tests in the XZ plane, walk a sight line across edges, shorten triangle paths and
 * turn them into XZ points.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NavMesh : AStarExpander
{
    /// <summary>
    /// Vertex positions, indexed by the ids NavMeshKeeper assigned; every geometry query reads
    /// corner positions from here.
    /// </summary>
    public Vector3[] verts;
    public int[,] triangles;  // Each triangle has three verts in order
    // Indicies are of verts so range from [0, verts.Length - 1]
    public int[,] triEdges;   // ' ' has three edges, (generally AB, BC, AC)
    /// <summary>
    /// Rows are unpacked from the sorted PackPairKey, so column 0 holds the smaller vertex index
    /// and column 1 the larger.
    /// </summary>
    public int[,] edges;      // Each edge has two verts in triangles[,]
    /// <summary>
    /// Slot 0 gets the first triangle found on the edge and slot 1 the next; a -1 left in slot 1
    /// marks a border edge with only one triangle.
    /// </summary>
    public int[,] trisSharingEdge;  // Each edge belongs to two tris
    // Maps a packed pair of adjacent triangles to their common edge
    System.Collections.Hashtable trisCommonEdge;
    // Actual triangles graph
    public Digraph graph;

    /// <summary>
    /// Multiplying by this with Vector3.Scale zeroes the y component, flattening a point onto the
    /// XZ plane.
    /// </summary>
    private Vector3 xz = Vector3.right + Vector3.forward;

    // NavMeshKeeper logs triangles and has a method for baking the mesh
    public NavMesh(NavMeshKeeper triKeeper)
    {
        // Next edge id to hand out, shared by every EstablishID call below so ids stay dense from
        // 0.
        int leastAssigned = 0;
        // Maps a packed vertex pair to its edge id; later passes reuse it to find each triangle's
        // edges again.
        System.Collections.Hashtable tmpEdges = new System.Collections.Hashtable();

        triangles = RecodeTriangles(triKeeper.GetTriIndices());
        verts = triKeeper.GetVertices();

        // Assing / generate the triangle edges

        triEdges = new int[triangles.GetLength(0), 3];
        for(int i = 0; i < triangles.GetLength(0); i++) {
            int v1 = triangles[i, 0];
            int v2 = triangles[i, 1];
            int v3 = triangles[i, 2];

            // Because PackPairKey sorts its inputs, a triangle that lists the same two vertices in
            // the opposite order gets the same edge id. E.g. triangle (0,1,2) gets ids 0, 1, 2,
            // and a later triangle (2,1,3) finds id 1 for its edge 2-1.
            int key  = PackPairKey(v1, v2);
            triEdges[i, 0] = EstablishID(tmpEdges, key, ref leastAssigned);

            key = PackPairKey(v2, v3);
            triEdges[i, 1] = EstablishID(tmpEdges, key, ref leastAssigned);

            key = PackPairKey(v1, v3);
            triEdges[i, 2] = EstablishID(tmpEdges, key, ref leastAssigned);
        }

        // Edge ids run from 0 to Count-1 with none skipped, so each row is written exactly once by
        // the loop below.
        edges = new int[tmpEdges.Count, 2];
        foreach (System.Collections.DictionaryEntry kv in tmpEdges) {
            int edge = (int)kv.Value;
            int pkey = (int)kv.Key;
            int v1, v2;
            // E.g. key 12293 unpacks to 3 and 5 (3 << 12 is 12288, plus 5); the split only returns
            // the right indices when each vertex index is below 4096.
            UnpackPairKey(pkey, out v1, out v2);
            edges[edge, 0] = v1;
            edges[edge, 1] = v2;
        }

        trisSharingEdge = new int[edges.GetLength(0), 2];
        for(int i = 0; i < trisSharingEdge.GetLength(0); i++) {
            trisSharingEdge[i, 0] = -1;
            trisSharingEdge[i, 1] = -1;
        }

        // Second pass visits each triangle's edges in the same AB, BC, AC order to record which
        // triangles touch each edge.
        for(int i = 0; i < triangles.GetLength(0); i++) {
            int key = PackPairKey(triangles[i, 0], triangles[i, 1]);
            int edge = (int)tmpEdges[key];
            if (trisSharingEdge[edge, 0] == -1)
                trisSharingEdge[edge, 0] = i;
            else
                trisSharingEdge[edge, 1] = i;

            key = PackPairKey(triangles[i, 1], triangles[i, 2]);
            edge = (int)tmpEdges[key];
            if (trisSharingEdge[edge, 0] == -1)
                trisSharingEdge[edge, 0] = i;
            else
                trisSharingEdge[edge, 1] = i;

            key = PackPairKey(triangles[i, 0], triangles[i, 2]);
            edge = (int)tmpEdges[key];
            if (trisSharingEdge[edge, 0] == -1)
                trisSharingEdge[edge, 0] = i;
            else
                trisSharingEdge[edge, 1] = i;
        }

        // Establish the banned arcs
        System.Collections.Hashtable bannedPairs = new System.Collections.Hashtable();
        // Consecutive entries i and i+1 form one directed pair, from one triangle index to
        // another.
        int[] bannedInds = triKeeper.bannedArcs;
        for(int i = 0; i < bannedInds.Length; i += 2) {
            // The ordered key keeps direction, so banning 4 to 7 (key 16391) leaves 7 to 4 (key
            // 28676) in the graph.
            int key = PackPairKeyOrdered(bannedInds[i], bannedInds[i + 1]);
            bannedPairs[key] = true;
        }

        // Build the graph of this set of triangles
        DigraphBuilder dgb = new DigraphBuilder();
        // Adds one graph node per triangle, in triangle order, with arcs to the triangles across
        // its edges.
        for(int i = 0; i < triangles.GetLength(0); i++) {
            int cnt = 0;
            int[] nbrs = new int[3];
            int key = PackPairKey(triangles[i, 0], triangles[i, 1]);
            int edge = (int)tmpEdges[key];
            // Only edges with a second triangle give a neighbour; border edges are skipped, so cnt
            // ends between 0 and 3.
            if (trisSharingEdge[edge, 1] != -1) {
                // Takes whichever slot is not this triangle.
                if (trisSharingEdge[edge, 0] != i) {
                    nbrs[cnt] = trisSharingEdge[edge, 0];
                } else {
                    nbrs[cnt] = trisSharingEdge[edge, 1];
                }
                cnt++;
            }

            key = PackPairKey(triangles[i, 1], triangles[i, 2]);
            edge = (int)tmpEdges[key];
            if (trisSharingEdge[edge, 1] != -1) {
                if (trisSharingEdge[edge, 0] != i) {
                    nbrs[cnt] = trisSharingEdge[edge, 0];
                } else {
                    nbrs[cnt] = trisSharingEdge[edge, 1];
                }
                cnt++;
            }

            key = PackPairKey(triangles[i, 0], triangles[i, 2]);
            edge = (int)tmpEdges[key];
            if (trisSharingEdge[edge, 1] != -1) {
                if (trisSharingEdge[edge, 0] != i) {
                    nbrs[cnt] = trisSharingEdge[edge, 0];
                } else {
                    nbrs[cnt] = trisSharingEdge[edge, 1];
                }
                cnt++;
            }

            // Called for every triangle, even one with no surviving arcs, so node positions keep
            // step with the triangle indices that Neighbours and HasArcBetween receive.
            dgb.NextNode();
            // Eliminate any pairs that are within the bannedArcs excluded list
            for(int j = 0; j < cnt; j++) {
                // Only the direction from i to the neighbour is checked here; the reverse arc is
                // decided when the neighbour's own row is built.
                int orKey = PackPairKeyOrdered(i, nbrs[j]);
                if (!bannedPairs.Contains(orKey)) {
                    dgb.NextArc(new int[] { nbrs[j] });
                }
            }
        }

        graph = dgb.Freeze();

        // The below table helps us find the edge that is common between
        // any two triangles
        trisCommonEdge = new System.Collections.Hashtable();
        // Only edges with two triangles get an entry, keyed by the unordered triangle pair, so
        // either order of the two triangles finds the edge.
        for(int i = 0; i < trisSharingEdge.GetLength(0); i++) {
            int triA = trisSharingEdge[i, 0];
            int triB = trisSharingEdge[i, 1];
            if (triA != -1 && triB != -1) {
                // Shared edge
                int key = PackPairKey(triA, triB);
                trisCommonEdge[key] = i;
            }
        }
    }

    /// <summary>
    /// Turns true once the constructor assigns triangles; NavMeshKeeper checks it before drawing
    /// gizmos from the mesh.
    /// </summary>
    public bool usable
    {
        get {
            return triangles != null;
        }
    }

    /// <summary>
    /// Counts rows after NavMeshKeeper has dropped repeated triangles.
    /// </summary>
    public int numTriangles
    {
        get {
            return triangles.GetLength(0);
        }
    }

    /// <summary>
    /// Returns the stored id for a known key; otherwise stores idVar and post-increments it, so ids
    /// come out 0, 1, 2 in first-seen order and a repeated key never uses up an id.
    /// </summary>
    private int EstablishID(System.Collections.Hashtable hash, object key, ref int idVar)
    {
        if (hash.Contains(key)) {
            return (int)hash[key];
        }
        hash.Add(key, idVar);
        return idVar++;
    }

    private int PackPairKey(int a, int b)
    {
        // Sorting a and b makes the key order-independent: PackPairKey(5, 3) and PackPairKey(3, 5)
        // both give 12293.
        return (Mathf.Min(a, b) << 12 | Mathf.Max(a, b));
    }

    private int PackPairKeyOrdered(int a, int b)
    {
        // Unlike PackPairKey this keeps order: (2, 5) gives 8197 and (5, 2) gives 20482.
        return (a << 12 | b);
    }

    private void UnpackPairKey(int key, out int a, out int b)
    {
        // Bits above the low 12 give a and the low 12 give b, reversing either packer.
        a = key >> 12;
        b = key & 0xFFF;
    }

    // Reshape the flat index list into one row of three vertex indices
    // per triangle
    private int[,] RecodeTriangles(int[] rawTriangles)
    {
        // Row i/3 takes flat entries i, i+1 and i+2, so the input length is taken as a multiple of
        // three.
        int[,] newTris = new int[rawTriangles.Length / 3, 3];
        for(int i = 0; i < rawTriangles.Length; i += 3) {
            int a = rawTriangles[i + 0];
            int b = rawTriangles[i + 1];
            int c = rawTriangles[i + 2];
            newTris[i / 3, 0] = a;
            newTris[i / 3, 1] = b;
            newTris[i / 3, 2] = c;
        }

        return newTris;
    }

    // Barycentric coordinates of pt relative to the triangle, taken in the
    // XZ plane
    private Vector3 BarycentricCoords(int triIndex, Vector3 pt)
    {
        Vector3 a = verts[triangles[triIndex, 0]];
        Vector3 b = verts[triangles[triIndex, 1]];
        Vector3 c = verts[triangles[triIndex, 2]];

        // Uses c as the origin, with v0 and v1 the two edges leaving it; the y components are
        // never read.
        Vector3 v0 = a - c;
        Vector3 v1 = b - c;
        Vector3 v2 = pt - c;

        // The denominator is twice the signed XZ area. E.g. a=(1,0,0), b=(0,0,1), c at the origin
        // and pt=(0.25,y,0.25) give denom 1, u=0.25, v=0.25 and a third weight of 0.5.
        float invDenom = 1.0f / (v0.x * v1.z - v1.x * v0.z);
        float u = (v1.z * v2.x - v1.x * v2.z) * invDenom;
        float v = (-v0.z * v2.x + v0.x * v2.z) * invDenom;

        // x weights corner a, y weights b and z weights c, the same order BarycentricLerp uses;
        // the three always sum to 1.
        Vector3 bary = new Vector3(u, v, 1.0f - u - v);

        return bary;
    }

    // Lerp based on barycentric coord
    private Vector3 BarycentricLerp(int triIndex, Vector3 bary)
    {
        Vector3 a = verts[triangles[triIndex, 0]];
        Vector3 b = verts[triangles[triIndex, 1]];
        Vector3 c = verts[triangles[triIndex, 2]];

        // Gives the point on the triangle's plane at the same XZ position, with height taken from
        // the corners.
        return bary.x * a + bary.y * b + bary.z * c;
    }

    public bool PointInTriangle(int triIndex, Vector3 point)
    {
        Vector3 bary = BarycentricCoords(triIndex, point);
        // Zero weights pass, so points on edges and corners count as inside.
        return bary.x >= 0.0f && bary.y >= 0.0f && bary.z >= 0.0f;
    }

    // Not a very efficient brute force algorithm
    public int PointInWhichTriangle(Vector3 point)
    {
        int tri = -1;
        // Starting bound: a triangle qualifies only if its reconstructed point lies within about
        // 316 units (the square root of 100000).
        float closestDist = 100000.0f;

        for(int i = 0; i < triangles.GetLength(0); i++) {
            Vector3 bary = BarycentricCoords(i, point);
            // Where triangles overlap in XZ, such as stacked levels, several can pass this test.
            if (bary.x >= 0.0f && bary.y >= 0.0f && bary.z >= 0.0f) {
                Vector3 cRec = BarycentricLerp(i, bary);
                // The reconstruction shares the point's XZ position, so this is in effect the
                // squared height gap, which picks the nearest level.
                float dist = (point - cRec).sqrMagnitude;
                // Strict comparison keeps the earlier index on ties, e.g. for a point on an edge
                // shared by two coplanar triangles.
                if (dist < closestDist) {
                    tri = i;
                    closestDist = dist;
                }
            }
        }

        // Returns -1 if the point lies in no triangle
        return tri;
    }

    public int[] Neighbours(int triIndex)
    {
        // Sized from the graph, so banned arcs are absent and the neighbour relation can be
        // one-way.
        int[] nbrs = new int[graph.NodeSize(triIndex)];
        for(int i = 0; i < nbrs.Length; i++) {
            nbrs[i] = graph[triIndex, i];
        }

        return nbrs;
    }

    // Edge shared by two triangles
    public int EdgeBetweenTriangles(int nodeA, int nodeB) {
        // The key is unordered, so (3, 8) and (8, 3) find the same edge.
        int orderedPKey = PackPairKey(nodeA, nodeB);
        if (trisCommonEdge.Contains(orderedPKey)) {
            return (int)trisCommonEdge[orderedPKey];
        }

        // Node A and node B do not share an edge
        return -1;
    }

    // Interpolate between edge vertices
    public Vector3 EdgeLerp(int edgeIndex, float t) {
        Vector3 v1 = verts[edges[edgeIndex, 0]];
        Vector3 v2 = verts[edges[edgeIndex, 1]];
        // t=0 gives vertex edges[e,0] (the smaller index) and t=1 the other one; t is not clamped,
        // so values outside 0 to 1 extrapolate.
        return (1.0f - t) * v1 + t * v2;
    }

    public Vector3 TriangleCentroid(int triIndex)
    {
        Vector3 v1 = verts[triangles[triIndex, 0]];
        Vector3 v2 = verts[triangles[triIndex, 1]];
        Vector3 v3 = verts[triangles[triIndex, 2]];
        return (v1 + v2 + v3) / 3.0f;
    }

    // Straight-line distance between triangle centroids
    public float EstDistance(int a, int b)
    {
        // Measured in 3D, so height differences add to the estimate.
        return (TriangleCentroid(a) - TriangleCentroid(b)).magnitude;
    }

    // Expansion step for the A* search
    public int[] Expand(int orig)
    {
        // Follows outgoing arcs only, so the search never crosses a banned pair in its banned
        // direction.
        return Neighbours(orig);
    }

    // Tested in the XZ plane
    public bool LineCrossesEdge(LineSegment2D line, int edge)
    {
        // Drops y from both edge vertices so the test is made in the XZ plane.
        Vector3 v1 = verts[edges[edge, 0]];
        Vector3 v2 = verts[edges[edge, 1]];
        Vector2 a2 = new Vector2(v1.x, v1.z);
        Vector2 b2 = new Vector2(v2.x, v2.z);
        LineSegment2D l = new LineSegment2D(a2, b2);
        return l.CrossedWithinBoundsBy(line);
    }

    private int OtherTriSharingEdge(int edge, int thisTri)
    {
        // Returns slot 0 unless that is thisTri; for a border edge whose slot 0 is thisTri this
        // gives the -1 left in slot 1.
        return (trisSharingEdge[edge, 0] != thisTri) ?
			trisSharingEdge[edge, 0] : trisSharingEdge[edge, 1];
    }

    // This is generated in 3D but it has to be projected to the XZ plane
    public bool VisibleFrom(Vector3 star, Vector3 scope)
    {
        Vector2 sco = new Vector2(scope.x, scope.z);
        Vector2 star2 = new Vector2(star.x, star.z);
        LineSegment2D l = new LineSegment2D(sco, star2);

        // triScope is the triangle the scopes in
        int triScope = PointInWhichTriangle(scope);
        int triStar = PointInWhichTriangle(star);

        // The walk may leave the first triangle through any edge, provided no edge id equals 9999.
        int cameFrom = 9999; // Give impossible starting edge
        // Steps triangle by triangle from the scope's triangle along the segment, ending on
        // reaching the star's triangle or on -1.
        while (triScope != -1 && triScope != triStar) {
            int edge;
            for(edge = 0; edge < 3; edge++) {
                // Skips the edge just entered through so the walk cannot step back; the first
                // crossing edge in AB, BC, AC order is taken.
                if (triEdges[triScope, edge] != cameFrom &&
                    LineCrossesEdge(l, triEdges[triScope, edge])) {
                    break;
                }
            }

            if (edge < 3) {
                cameFrom = triEdges[triScope, edge];
                int nextTri = OtherTriSharingEdge(triEdges[triScope, edge],
                                                  triScope);
                // A step with no graph arc to the next triangle, such as a banned one, ends the
                // walk and blocks sight.
                if (graph.HasArcBetween(triScope, nextTri)) {
                    triScope = nextTri;
                } else {
                    triScope = -1;
                }
            } else {
                // Line does not cross any edges in tri, so it is not visible
                triScope = -1;
            }
        }

        return triScope == triStar;
    }

    // Project a direction vector onto the map, tell us the next tri
    // returns -1 if the line crosses no edge of the current triangle
    public int NextInLine(Vector3 pos, Vector3 dir)
    {
        // The probe runs from pos to pos + dir in XZ, so the length of dir sets its reach; a probe
        // that stays inside the current triangle gives -1.
        Vector2 p2 = new Vector2(pos.x, pos.z);
        Vector2 d2 = new Vector2(dir.x, dir.z);
        LineSegment2D l = new LineSegment2D(p2, p2 + d2);

        int triNow = PointInWhichTriangle(pos);
        if (triNow == -1)
            return -1;
        for(int i = 0; i < 3; i++) {
            if (LineCrossesEdge(l, triEdges[triNow, i])) {
                // The graph is not consulted, so banned arcs are not applied; crossing a border
                // edge returns -1 through OtherTriSharingEdge.
                return OtherTriSharingEdge(triEdges[triNow, i], triNow);
            }
        }

        return -1;
    }

    // Drop intermediate triangles whose centroids can be seen past
    public int[] StraightenPath(int[] path)
    {
        System.Collections.ArrayList newPath = new System.Collections.ArrayList();

        // The first entry is kept unconditionally.
        newPath.Add(path[0]);

        // Holds the last kept triangle; sight to later centroids is tested from its centroid.
        int flag = path[0];
        // Greedy pass: for [A,B,C,D], if C is visible from A but D is not, C is kept and becomes
        // the new flag, giving [A,C,D].
        for(int i = 2; i < path.Length; i++) {
            if (!(VisibleFrom(TriangleCentroid(path[i]),
                              TriangleCentroid(flag)))) {
                newPath.Add(path[i - 1]);
                flag = path[i - 1];
            }
        }

        // The last entry is appended unconditionally, so a one-entry path comes back with that
        // triangle twice.
        newPath.Add(path[path.Length - 1]);

        int[] arr = new int[newPath.Count];
        newPath.CopyTo(arr, 0);

        return arr;
    }

    public float PathLength(int[] path)
    {
        float len = 0.0f;
        for(int i = 1; i < path.Length; i++) {
            // Sums 3D distances between consecutive centroids; fewer than two entries give 0.
            len += (TriangleCentroid(path[i]) - TriangleCentroid(path[i - 1])).magnitude;
        }

        return len;
    }

    // Start point, triangle centroids and end point, flattened to the XZ plane
    public Vector3[] PathToPointsXZ(int[] path, Vector3 startPt, Vector3 endPt)
    {
        Vector3[] traj = new Vector3[path.Length];
        traj[0] = Vector3.Scale(startPt, xz);
        // The ends are the given points rather than centroids; with a one-entry path both writes
        // hit index 0 and endPt wins.
        traj[traj.Length - 1] = Vector3.Scale(endPt, xz);

        for(int i = 1; i < path.Length - 1; i++) {
            // Interior entries use their triangle centroids, flattened the same way.
            traj[i] = Vector3.Scale(TriangleCentroid(path[i]), xz);
        }

        return traj;
    }

    private void DumpGraph()
    {
        // Logs one line per node, listing the triangle indices its arcs lead to.
        for(int i = 0; i < graph.nodes.Length; i++) {
            string msg = string.Format("Node {0}: ", i);
            for(int j = 0; j < graph.NodeSize(i); j++) {
                msg += string.Format("{0}  ", graph[i, j]);
            }
            Debug.Log(msg);
        }
    }

    // This function is for debugging only
    public void DebugDrawTriangles()
    {
        for(int i = 0; i < triangles.GetLength(0); i++) {
            Vector3 v1 = verts[triangles[i, 0]];
            Vector3 v2 = verts[triangles[i, 1]];
            Vector3 v3 = verts[triangles[i, 2]];
            // Red inset triangles
            Vector3 a1 = Vector3.Lerp(v1, (v2 + v3) / 2.0f, 0.2f);
            Vector3 a2 = Vector3.Lerp(v2, (v1 + v3) / 2.0f, 0.2f);
            Vector3 a3 = Vector3.Lerp(v3, (v1 + v2) / 2.0f, 0.2f);
            Debug.DrawLine(a1, a2, Color.red);
            Debug.DrawLine(a2, a3, Color.red);
            Debug.DrawLine(a1, a3, Color.red);
        }
    }

    public void DebugHighlightTriangle(int tri)
    {
        Vector3 A = verts[triangles[tri, 0]];
        Vector3 B = verts[triangles[tri, 1]];
        Vector3 C = verts[triangles[tri, 2]];
        Debug.DrawLine(A, B, Color.cyan);
        Debug.DrawLine(B, C, Color.cyan);
        Debug.DrawLine(A, C, Color.cyan);
    }

    public void DebugHighlightEdge(int edge)
    {
        Vector3 v1 = verts[edges[edge, 0]];
        Vector3 v2 = verts[edges[edge, 1]];
        Debug.DrawLine(v1, v2, Color.green);
    }

    public void DebugDrawEdges()
    {
        for(int i = 0; i < edges.GetLength(0); i++) {
            Vector3 v1 = verts[edges[i, 0]];
            Vector3 v2 = verts[edges[i, 1]];
            Debug.DrawLine(v1, v2, Color.green);
        }
    }

    public void DebugDrawGraph()
    {
        for(int i = 0; i < triangles.GetLength(0); i++) {
            Vector3 v1 = verts[triangles[i, 0]];
            Vector3 v2 = verts[triangles[i, 1]];
            Vector3 v3 = verts[triangles[i, 2]];
            Vector3 ma = (v1 + v2 + v3) / 3.0f;
            for(int j = 0; j < graph.NodeSize(i); j++) {
                int ni = graph[i, j];
                v1 = verts[triangles[ni, 0]];
                v2 = verts[triangles[ni, 1]];
                v3 = verts[triangles[ni, 2]];

                Vector3 mb = (v1 + v2 + v3) / 3.0f;
                Vector3 off;
                Color col;
                // The two directions of a linked pair are drawn on opposite offsets in different
                // colours, so a one-way arc shows as a single line.
                if (i < ni) {
                    off = new Vector3(0.1f, 0.0f, 0.1f);
                    col = Color.green;
                } else {
                    off = new Vector3(-0.1f, 0.0f, -0.1f);
                    col = Color.red;
                }

                Debug.DrawLine(ma + off, mb + off, col);
            }
        }
    }

    public void GizmoDrawGraph()
    {
        // Returns early so the gizmo draw does nothing until the mesh has triangles.
        if (triangles == null)
            return;
        for(int i = 0; i < triangles.GetLength(0); i++) {
            Vector3 v1 = verts[triangles[i, 0]];
            Vector3 v2 = verts[triangles[i, 1]];
            Vector3 v3 = verts[triangles[i, 2]];
            Vector3 ma = (v1 + v2 + v3) / 3.0f;
            for(int j = 0; j < graph.NodeSize(i); j++) {
                int ni = graph[i, j];
                v1 = verts[triangles[ni, 0]];
                v2 = verts[triangles[ni, 1]];
                v3 = verts[triangles[ni, 2]];

                Vector3 mb = (v1 + v2 + v3) / 3.0f;
                Vector3 off;
                if (i < ni) {
                    off = new Vector3(0.1f, 0.0f, 0.1f);
                    Gizmos.color = Color.green;
                } else {
                    off = new Vector3(-0.1f, 0.0f, -0.1f);
                    Gizmos.color = Color.red;
                }
                Gizmos.DrawLine(ma + off, mb + off);
            }
        }
    }
}
