/*
 * Raises the gates of one of four doors when asked. Awake finds both gates of each door by name
 * and resets the shared state. Open marks a door opened and records the start time and height.
 * Update then lifts both gates linearly by openHgt over timeToSpendOpening seconds and switches to
 * OPENED. All state is static, so only one door animates at a time, and opening a second door
 * moves the animation to it.
 */
using UnityEngine;

public class Door_Dungeon_script : MonoBehaviour {

	/***************************************************************************
	 * static class instance variables
	 **************************************************************************/	
	public enum doorStatusEnum {OPENING, OPENED, CLOSING, CLOSED};
	public static doorStatusEnum doorStatus; // of the door opened last: the ogre behind it waits for OPENED
	
	// doors 0-2 close the mini boss rooms, door 3 the basket boss room; each door is two gates
	protected static GameObject[,] doorGates;
	protected static bool[] doorOpened;
	protected static int doorIdx;
	protected static float startOpenTime;
	protected static float startOpenY;
	
	public const float openHgt = 8.0f;
	public const float timeToSpendOpening = 5.25f;
	
	/***************************************************************************
	 * instance methods
	 **************************************************************************/		
	
	public void Awake() {
		doorGates = new GameObject[4, 2];
		for (int i = 0; i < 3; i++) {
			// Door i uses gates 2i and 2i + 1; for i = 1 these are "Mdoor2_c_" and "Mdoor3_c_".
			doorGates[i, 0] = GameObject.Find("Mdoor" + (i * 2) + "_c_");
			doorGates[i, 1] = GameObject.Find("Mdoor" + (i * 2 + 1) + "_c_");
		}
		doorGates[3, 0] = GameObject.Find("BDoor0_c_");
		doorGates[3, 1] = GameObject.Find("BDoor1_c_");
		
		doorOpened = new bool[4];
		// doorIdx stays -1 until Open; Update only reads it in OPENING, which only Open sets.
		doorIdx = -1;
		doorStatus = doorStatusEnum.CLOSED;
	}
	
	public void Update() {
		
		if (GB.noUpdate)
			return;
		
		if (doorStatus == doorStatusEnum.OPENING) {
			// fac is the fraction of the opening time passed; 2.625 s in gives 0.5, putting the
			// gates at startOpenY + 4.
			float fac = (Time.time - startOpenTime) / timeToSpendOpening;
			if (fac >= 1f) {
				fac = 1f;
				doorStatus = doorStatusEnum.OPENED;
				AudioUtils_script.PlayDelayedAtCamera(SndD.D.doorHeavyStone1End, Time.time, 1f);
			}
			
			// raise both gates
			float dHgt = startOpenY + openHgt * fac - doorGates[doorIdx, 0].transform.position.y;
			doorGates[doorIdx, 0].transform.position += new Vector3(0f, dHgt, 0f);
			doorGates[doorIdx, 1].transform.position += new Vector3(0f, dHgt, 0f);
		}
	}
	
	/***************************************************************************
	 * class methods
	 **************************************************************************/
	
	public static void Open(int _doorIdx) {
		// Each door opens once per Awake; later calls for the same door are ignored.
		if (doorOpened[_doorIdx])
			return;
		
		doorOpened[_doorIdx] = true;
		doorIdx = _doorIdx;
		doorStatus = doorStatusEnum.OPENING;
		startOpenTime = Time.time;
		// The base height comes from gate 0 alone; gate 1 follows by the same steps.
		startOpenY = doorGates[doorIdx, 0].transform.position.y;
		
		AudioUtils_script.PlayDelayedAtCamera(SndD.D.doorHeavyStone1Begin, Time.time, 1f);
	}
}
