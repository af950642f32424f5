/*
 * Holds tuning values for placing pods and tentacles, a holder that pairs a GameObject with its
 * TentacleBehaviour component and an index, and an undirected graph that links every pair of
 * locations lying closer together than a minimum separation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StomachSupervisorParams {
	public Transform podLocHolder;//where the pods should go
	public Vector3 podOffset;
	public Vector3 podCentreOffset;
	public Transform platformCentreMark;
	public float platformRadius;
	public float landingRadius;
	public float minPodSeparation;
	public float maxTentacleStagger;
	public float tentOriginHeight;
	public float dropHeight;//used to determine where chompers descend from
	public float dropTime;
}


public class TentHolder {
	public GameObject go;
	public int index;
	
	public TentacleBehaviour script;
	
	public TentHolder(GameObject newGO, int newIndex) {
		go=newGO;
		script=(TentacleBehaviour)go.GetComponent("TentacleBehaviour");
		index=newIndex;
	}
}

public class TentaGraph {
	public int[][] nodeArcs;
	
	/// <summary>
	/// Each pair i&lt;j is tested once and added to both lists. Squared lengths are compared, so no
	/// square root is needed, and the test is strict: with minSep 2, points 1.5 apart are linked
	/// but points exactly 2 apart are not. A location with no close neighbours gets an empty array,
	/// not null.
	/// </summary>
	public TentaGraph(Vector3[] loc, float minSep) {
		ArrayList[] arcs = new ArrayList[loc.Length];
		for(int i = 0; i<arcs.Length; i++) {
			arcs[i] = new ArrayList();
		}
		
		float minSepSq = minSep*minSep;
		
		for(int i = 0; i<loc.Length; i++) {
			for(int j = i+1; j<loc.Length; j++) {
				if((loc[i]-loc[j]).sqrMagnitude<minSepSq) {
					arcs[i].Add(j);
					arcs[j].Add(i);
				}
			}
		}
		
		//convert to ints
		this.nodeArcs = new int[arcs.Length][];
		for(int i = 0; i<arcs.Length; i++) {
			nodeArcs[i] = new int[arcs[i].Count];
			for(int j = 0; j<nodeArcs[i].Length; j++) {
				nodeArcs[i][j] = (int)arcs[i][j];
			}
		}
	}
}
