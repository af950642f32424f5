/*
 * Draws a debug line for each arc of a digraph between vertex positions, translating arc labels
 * back to indices through LabelIndex.
 */
using UnityEngine;

public class GraphDisplay {
	public static void DebugDraw ( Digraph g, Vector3 [] verts, Color drawCol ) {
		for ( int i = 0; i < g.numNodes; i++ ) {
			int startNode = g.NodeLabel ( i );
			Vector3 st = verts [ i ];
			for ( int rec = 0; rec < g.NodeSize ( startNode ); rec++ ) {
				Vector3 en = verts [ g.LabelIndex ( g [ startNode, rec ] ) ];
				Debug.DrawLine ( st, en, drawCol );
			}
		}
	}
}
