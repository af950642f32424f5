using UnityEngine;

/// <summary>
/// Copying this struct copies the times and flags but shares the same GameObjects, so flag changes
/// must go to the stored copy.
/// </summary>
public struct DoorData {
	public GameObject doorGeometry;
	public GameObject doorStartLoc;
	public GameObject doorStopLoc;

	public float startTime;

	public float timeToSpendOpening;

	public bool activated;
	public bool finished;//flag that shows the door has finished moving

}//end struct DoorData


public struct DragonHeadData {
	public GameObject dragonHeadGeometry;
	public GameObject dragonHeadStartLoc;
	public GameObject dragonHeadStopLoc;

	public GameObject cardGeometry;
	public GameObject cardStartLoc;
	public GameObject cardStopLoc;

	public GameObject barrierGeometry;
	public GameObject dragonBarrierGeometry;

	public float startTime;

	public float timeToSpendOpening;

	public bool activated;
	public bool finished;//flag that shows the dragon head has finished moving
	public bool dropActivated;//flag that shows we have activated the card drop
	public bool dropFinished;//flag that shows dropped

}//end struct DragonHeadData
