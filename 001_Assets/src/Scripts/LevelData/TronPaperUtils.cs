/*
 * Pairs a trooper controller with a path of points; the parameterless constructor leaves both
 * null.
 */
using UnityEngine;

public class PathReply {
	public TrooperController trooper;
	public Vector3[] path;
	
	public PathReply(TrooperController newTrooper, Vector3[] newPath) {
		trooper = newTrooper;
		path = newPath;
	}
	
	public PathReply() {
		trooper = null;
		path = null;
	}
}
