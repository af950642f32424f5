/*
 * Value struct carrying a node number, a distance and a branch probability.
 */
using UnityEngine;


public struct ProjTreePayload {
	public int nodeNum;
	public float distance;
	public float branchProb;

}//end struct
