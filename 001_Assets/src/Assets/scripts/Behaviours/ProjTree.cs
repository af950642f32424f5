using UnityEngine;
using System.Collections;

/// <summary>
/// Node in a tree of projected nav mesh triangles.
/// </summary>
public class ProjTree
{
	/// <summary>
	/// The node's triangle and its projected likelihood.
	/// </summary>
	public ProjTreePayload load;
	public ProjTree[] children;
	public ProjTree parent;

	/// <summary>
	/// Flattens the tree into an array, depth first.
	/// </summary>
	/// <returns>All nodes of the tree.</returns>
	public ProjTree[] Trav()
	{
		ArrayList nodes = new ArrayList();
		this.TravInner(nodes, this);
		ProjTree[] flat = new ProjTree[nodes.Count];
		nodes.CopyTo(flat, 0);
		return flat;
	}

	/// <summary>
	/// Pre-order walk: a node comes before its children. Null child slots, which ProjNodes leaves
	/// at the depth limit, are skipped. children itself must not be null.
	/// </summary>
	private void TravInner(ArrayList nodes, ProjTree t)
	{
		nodes.Add(t);
		for (int i = 0; i < t.children.Length; i++)
		{
			if (t.children[i] != null)
			{
				this.TravInner(nodes, t.children[i]);
			}
		}
	}

	/// <summary>
	/// Walks up to the root, collecting triangle numbers.
	/// </summary>
	/// <returns>Triangle numbers from this node to the root.</returns>
	public int[] Backtrace()
	{
		// The order runs from this node first to the root last.
		ArrayList nodes = new ArrayList();
		for (ProjTree t = this; t != null; t = t.parent)
		{
			nodes.Add(t.load.nodeNum);
		}
		int[] path = new int[nodes.Count];
		nodes.CopyTo(path, 0);
		return path;
	}
}
