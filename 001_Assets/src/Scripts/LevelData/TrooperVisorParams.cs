/*
 * Serializable, so Unity stores these scene references and tuning values with the component that
 * holds them and shows them in the inspector. There are doors, waypoint keepers, plotting
 * intervals, missile timing, spacing and the trooper count.
 */
using UnityEngine;

// Params

[System.Serializable]
public class TrooperVisorParams {
	
	public GameObject navKeeperObject;
	public Transform trooperStartPointKeeper;
	public Transform trooperFormationPointKeeper;
	public Transform trooperWaitPointKeeper;
	public Transform trooperPathKeeper;
	public Transform trooperTransWaitKeeper;
	public Transform anteRoomEntryMarker;
	
	public float maxPlotWait;
	public float plotInterval;
	
	public float attackDistance;
	public float missileDelay;
	public float missileTimeOut;
	
	public float answerTime;
	
	public float fadeTime;
	
	public float trooperPersonalSpace;
	
	public Door firstChamberExit;
	public float firstChamberDoorOpenTime;
	
	public Door transRoomDoor;
	
	public Vector3 trooperHomePointOffset;
	
	public int numTroopers;
}
