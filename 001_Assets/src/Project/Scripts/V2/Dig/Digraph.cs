using UnityEngine;
using System.Collections;

// make a digraph helper to avoid building matrix
// have to specify number of edges ahead of time
// so use several arrays
// first one of size num vertices
// add to that what to look up in the edges
// then do the edges

public class DigraphBuilder {
	/// <summary>
	/// nodes holds, for each node, the arc count when it was added, which is the start of its arcs;
	/// a node's arcs must follow its NextNode.
	/// </summary>
	ArrayList nodes, arcs;
	Hashtable lookup;
	public DigraphBuilder (){
		nodes = new ArrayList ();
		arcs = new ArrayList ();
		lookup = new Hashtable ();
	}
	
	public int currNode {
		get {
			return nodes.Count - 1;
		}
	}
	
	public void NextArc ( params int [] targetNodes ) {
		arcs.AddRange ( targetNodes );
	}
	
	public void NextNode () {
		// A node added without a label is labelled with its own index.
		lookup [ nodes.Count ] = nodes.Count;
		nodes.Add ( arcs.Count );
	}

	public void NextNode ( int nodeNum ) {
		lookup [ nodeNum ] = nodes.Count;
		nodes.Add ( arcs.Count );
	}
	
	/// <summary>
	/// When every label equals its index, a plain Digraph is enough.
	/// </summary>
	private bool Unlabelled (){
		foreach ( DictionaryEntry de in lookup ) {
			if ( ! de.Key.Equals ( de.Value ) ) {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// For example, node 0 with arcs 1 and 2, then node 1 with arc 0, gives nodes {0,2,3} and arcs
	/// {1,2,0}.
	/// </summary>
	public Digraph Freeze () {
		Digraph g;
		bool unlabelled = Unlabelled ();
		if ( unlabelled ) {
			g = new Digraph ( nodes.Count, arcs.Count );
			arcs.CopyTo ( g.arcs, 0 );
		} else {
			LabelledGraph lg= new LabelledGraph ( nodes.Count, arcs.Count );
			lg.trans = lookup;
			for ( int i = 0; i < arcs.Count; i++ ) {
				// Arc targets are given as labels and stored as indices; unboxing a label never
				// passed to NextNode throws.
				lg.arcs[ i ] = ( int ) lookup [ ( int ) arcs [ i ] ];
			}
			foreach ( DictionaryEntry de in lookup ) {
				// backTrans maps each index back to its label.
				lg.backTrans [ ( int ) de.Value ] = ( int ) de.Key;
			}
			g = lg;
		}
		
		nodes.CopyTo ( g.nodes, 0 );
		// add a fake at the end for easy lookup
		g.nodes[ g.nodes.Length - 1 ] = arcs.Count;
		return g;
	}
}

// one-off structure that is easily searchable
// but harder to specify
// do not have edges for the last one
// use the last node for easy lookup
public class Digraph {
	public int [] nodes;
	public int [] arcs;
	
	public Digraph ( int newNumNodes, int newNumArcs ){
		// The extra slot holds the total arc count so the last node's size is found the same way
		// as the others.
		nodes = new int [ newNumNodes + 1 ];
		arcs = new int [ newNumArcs ];
	}
	
	public int numNodes {
		get {
			return nodes.Length - 1;
		}
	}

	public int numArcs {
		get {
			return arcs.Length;
		}
	}
	
	/// <summary>
	/// arcIndex must be below NodeSize(nodeIndex), or this reads the next node's arcs.
	/// </summary>
	public virtual int this [ int nodeIndex, int arcIndex ] {
		get {
			return arcs [ nodes [ nodeIndex ] + arcIndex ];
		}
		set {
			arcs [ nodes [ nodeIndex ] + arcIndex ] = value;
		}
	}
	
	public bool HasArcBetween ( int st, int en ) {
		for ( int i = 0; i < NodeSize ( st ); i++ ) {
			if ( this [ st, i ] == en ) {
				return true;
			}
		}
		return false;
	}

	public virtual int NodeLabel ( int index ) {
		return index;
	}
	
	public virtual int LabelIndex ( int label ) {
		return label;
	}
	
	public virtual int NodeSize ( int nodeNum ) {
		return nodes [ nodeNum + 1 ] - nodes [ nodeNum ];
	}

	// returns -1 if it passes, index of error otherwise
	public int DebugArcCheck () {
		for ( int nA = 0; nA < numArcs; nA++ ) {
			// Stored targets are indices, so they must lie from 0 to numNodes - 1.
			if ( arcs [ nA ] < 0 || arcs [ nA ] >= numNodes ) {
				return nA;
			}
		}
		return -1;
	}

	public void Dump () {
		for ( int i = 0; i < numNodes; i++ ) {
			int label = NodeLabel ( i );
			string s = label + ": ";
			for ( int j = 0; j < NodeSize ( label ); j++ ) {
				s += string.Format ( "{0} ", this [ label, j ] );
				
			}
			Debug.Log ( s );
		}
	}
}

public class LabelledGraph : Digraph {
	public Hashtable trans;
	public int [] backTrans;
	
	public LabelledGraph ( int newNumNodes, int newNumArcs ) : base ( newNumNodes, newNumArcs ) {
		trans = new Hashtable ();
		backTrans = new int [ numNodes ];
	}
	
	/// <summary>
	/// This takes labels: trans turns the node label into an index, and backTrans turns the stored
	/// target back into a label.
	/// </summary>
	public override int this [ int nodeIndex, int arcIndex ] {
		get {
			return backTrans [ arcs [ nodes [ ( int ) trans [ nodeIndex ] ] + arcIndex ] ];
		}
		set {
			arcs [ nodes [ ( int ) trans [ nodeIndex ] ] + arcIndex ] = ( int ) trans [ value ];
		}
	}
	
	public override int NodeLabel ( int index ) {
		return backTrans [ index ];
	}
	
	public override int LabelIndex ( int label ) {
		return ( int ) trans [ label ];
	}
	
	public override int NodeSize ( int nodeNum ) {
		int index = ( int ) trans [ nodeNum ];
		return nodes [ index + 1 ] - nodes [ index ];
	}
}
