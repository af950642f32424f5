using UnityEngine;

public partial class BVH_script
{
	protected const int maxLeafTriangles = 8;	// a node with more triangles than this gets split
	protected const int maxDepth = 16;			// ... unless it is this deep already

	//----------------------------------------------------
	// Building the tree:
	//----------------------------------------------------

	// Splits a node's box in two halves, across X or across Z (alternating down the tree, the
	// level's floors spread out in X and Z), and hands each half the node's triangles that reach
	// into it. A triangle across the cut goes to both halves.
	// SAVE: the split is worked out and written to bvh.bin; otherwise it is read back from there.
	// Per node: a split flag, then for each half the count and numbers of the node's triangles.
	protected void ProcessChild(BVHNode node, bool splitX)
	{
		// triangles holds three vertex indices per triangle, so the count is a third of its
		// length.
		int numTris = node.triangles.Length/3;
		int[][] halves = new int[2][];

		// the two halves of the node's box
		Vector3 size = node.bounds.extents*2f;
		// extents is half the size. Each half is the full box halved along one axis, its centre
		// moved a quarter of the full size: a box 8 wide in X gives halves 4 wide, centred 2
		// either side of the old centre.
		Vector3 offset = Vector3.zero;
		if (splitX)
		{
			size.x *= 0.5f;
			offset.x = size.x*0.5f;
		}
		else
		{
			size.z *= 0.5f;
			offset.z = size.z*0.5f;
		}
		Bounds[] boxes = new Bounds[2];
		boxes[0] = new Bounds(node.bounds.center - offset, size);
		boxes[1] = new Bounds(node.bounds.center + offset, size);

		bool split;
		if (SAVE)
		{
			split = (numTris > maxLeafTriangles && node.depthMarker < maxDepth);
			if (split)
			{
				for (int h=0; h<2; h++)
				{
					int count = 0;
					// Sized for every triangle landing in this half, then trimmed to count by the
					// copy.
					int[] which = new int[numTris];
					for (int i=0; i<numTris; i++)
					{
						Vector3 P1 = GetWSPointFromNodeTList(i*3+0, node);
						Vector3 P2 = GetWSPointFromNodeTList(i*3+1, node);
						Vector3 P3 = GetWSPointFromNodeTList(i*3+2, node);
						if (PlaneWiseIncludes(boxes[h], P1, P2, P3))
							which[count++] = i;
					}
					halves[h] = new int[count];
					System.Array.Copy(which, halves[h], count);
				}
				// no half culls anything: splitting further gains nothing
				if (halves[0].Length == numTris && halves[1].Length == numTris)
					split = false;
			}
			// Reads below must mirror these writes exactly: flag, then count and indices for half
			// 0, then half 1, node by node in recursion order. Any change here leaves existing
			// bvh.bin files reading wrongly.
			bw.Write(split);
			if (split)
			{
				for (int h=0; h<2; h++)
				{
					bw.Write(halves[h].Length);
					for (int i=0; i<halves[h].Length; i++)
						bw.Write(halves[h][i]);
				}
			}
		}
		else
		{
			split = br.ReadBoolean();
			if (split)
			{
				for (int h=0; h<2; h++)
				{
					// The numbers index this node's own triangle list, not the mesh's.
					halves[h] = new int[br.ReadInt32()];
					for (int i=0; i<halves[h].Length; i++)
						halves[h][i] = br.ReadInt32();
				}
			}
		}

		if (!split)
			return;	// a leaf: DoSearchAction looks through its triangles

		BVHNode[] children = new BVHNode[2];
		for (int h=0; h<2; h++)
		{
			BVHNode child = new BVHNode();
			child.bounds = boxes[h];
			child.depthMarker = node.depthMarker + 1;
			child.color = Color.cyan;
			// Each child takes copies of its triangles' vertex indices and normals, so the numbers
			// in the next split are local to the child.
			child.triangles = new int[halves[h].Length*3];
			child.normals = new Vector3[halves[h].Length];
			for (int i=0; i<halves[h].Length; i++)
			{
				int t = halves[h][i];
				child.triangles[i*3+0] = node.triangles[t*3+0];
				child.triangles[i*3+1] = node.triangles[t*3+1];
				child.triangles[i*3+2] = node.triangles[t*3+2];
				child.normals[i] = node.normals[t];
			}
			children[h] = child;
		}
		node.child1 = children[0];
		node.child2 = children[1];

		// depth first, in the order they were written
		ProcessChild(node.child1, !splitX);
		ProcessChild(node.child2, !splitX);
	}

	//----------------------------------------------------
	// Searching a leaf:
	//----------------------------------------------------

	// Tries the leaf's triangles nearest to P (by distance to their planes) first; the first one
	// that has P inside gives the color, blended from its vertex colors by P's barycentrics.
	protected void DoSearchAction(BVHNode node, Vector3 P)
	{
		int numTris = node.triangles.Length/3;
		float[] dist = new float[numTris];
		for (int i=0; i<numTris; i++)
		{
			// Signed distance of P from the triangle's plane, measured from its first vertex; the
			// sorter hands out triangles in an order based on these.
			dist[i] = Vector3.Dot(node.normals[i], P - GetWSPointFromNodeTList(i*3, node));
		}

		DistanceSorter sorter = new DistanceSorter(dist);
		int n;
		while ((n = sorter.Next()) > -1)
		{
			float alpha, beta, gamma;
			if (!GetBarycentrics(node, n, P, out alpha, out beta, out gamma))
				continue;
			// The small negative tolerance keeps a point on an edge shared by two triangles from
			// falling outside both.
			if (alpha < -1E-4f || beta < -1E-4f || gamma < -1E-4f)
				continue;	// P is outside this one

			Color[] colors = mesh.colors;
			if (colors.Length == 0)
				return;		// a mesh without vertex colors keeps the default
			Color c0 = colors[node.triangles[n*3+0]];
			Color c1 = colors[node.triangles[n*3+1]];
			Color c2 = colors[node.triangles[n*3+2]];
			// Barycentrics 0.5, 0.25, 0.25 give half of c0 plus a quarter each of c1 and c2.
			returnColor = c0*alpha + c1*beta + c2*gamma;
			node.color = returnColor;	// debug: the leaf is drawn in the color it gave
			return;
		}
	}
}
