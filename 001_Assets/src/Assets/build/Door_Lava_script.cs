/*
 * Builds a static table of scene doors when the level loads, then animates each door from its
 * closed locator to its open locator once it is triggered. Awake counts the numbered locators,
 * snaps each door to its closed pose, and puts an optional boss door after the ordinary ones. Each
 * frame, Update polls the trigger flags, which call Open to record a start time, and then moves
 * every activated door that has not finished. The table is static, so Open and
 * IsBasketBossDoorOpened depend on Awake having run first.
 */
using UnityEngine;

public class Door_Lava_script : MonoBehaviour {
	public AudioClip	doorClip;

	protected static DoorData[]	doorData;
	protected static int		numOrdinalDoors;
	protected static int		numTotalDoors;
	protected static bool		bossDoorFound;

	public static float	lastOpenTime = -10f;

	/// <summary>
	/// Reads the finished flag of the slot just after the ordinary doors, which is where Awake
	/// stores the boss door when one is found.
	/// </summary>
	public static bool IsBasketBossDoorOpened()
	{
		return doorData[numOrdinalDoors+0].finished;
	}


void Awake()
{
	numOrdinalDoors = 0;
	// Counts locators from 0 upward and stops at the first missing number, so locators 0, 1 and 3
	// give two ordinary doors.
	while (true)
	{
		if (GameObject.Find("DoorLocator" + numOrdinalDoors.ToString() + "_C") == null)
		break;

		numOrdinalDoors++;
	}

	numTotalDoors = numOrdinalDoors;

	bossDoorFound = false;
	if (GameObject.Find("DoorLocatorBoss_C") != null)
	{
		bossDoorFound = true;

		numTotalDoors = numOrdinalDoors+1;
	}

	doorData = new DoorData[numTotalDoors];
	
	for (int i = 0; i < numOrdinalDoors; i++)
	{
		doorData[i].doorGeometry		= GameObject.Find("Door" + i.ToString() + "_c_");
		doorData[i].doorStartLoc		= GameObject.Find("DoorLocator" + i.ToString() + "_C");
		doorData[i].doorStopLoc			= GameObject.Find("DoorLocator" + i.ToString() + "_O");
		doorData[i].startTime			= 0.0f;
		// Opening takes 4.365 seconds; Update divides the elapsed time by this value to get the
		// fraction opened.
		doorData[i].timeToSpendOpening	= 4.365f;
		doorData[i].activated			= false;
		doorData[i].finished			= false;
		doorData[i].doorGeometry.transform.position	= doorData[i].doorStartLoc.transform.position;
		doorData[i].doorGeometry.transform.rotation	= doorData[i].doorStartLoc.transform.rotation;
		
		doorData[i].doorGeometry.layer		= 11;
	}

	if (bossDoorFound)
	{
		doorData[numOrdinalDoors+0].doorGeometry		= GameObject.Find("DoorBoss_c_");
		doorData[numOrdinalDoors+0].doorStartLoc		= GameObject.Find("DoorLocatorBoss_C");
		doorData[numOrdinalDoors+0].doorStopLoc			= GameObject.Find("DoorLocatorBoss_O");
		doorData[numOrdinalDoors+0].startTime			= 0.0f;
		doorData[numOrdinalDoors+0].timeToSpendOpening	= 4.365f;
		doorData[numOrdinalDoors+0].activated			= false;
		doorData[numOrdinalDoors+0].finished			= false;
		doorData[numOrdinalDoors+0].doorGeometry.transform.position	= doorData[numOrdinalDoors+0].doorStartLoc.transform.position;
		doorData[numOrdinalDoors+0].doorGeometry.transform.rotation	= doorData[numOrdinalDoors+0].doorStartLoc.transform.rotation;
	}
}
	
	
static public void Open(int _doorIdx)
{
	if (doorData[_doorIdx].activated == false)
	{
		doorData[_doorIdx].startTime		= Time.time;
		doorData[_doorIdx].activated		= true;

		// The sound plays only if more than one second has passed since the previous activation,
		// and lastOpenTime is updated on every activation. Opens at 5.0 and 5.6 therefore give one
		// sound, and a later open at 6.7 gives another.
		if (Time.time - lastOpenTime > 1.0f)
		{
			AudioClip	_clip = SndL.L.doorStoneBig;
			float	time = Time.time;
			float	vol = 0.65f;
			Vector3	pos = Camera.main.transform.position + new Vector3(0, 10, 0);
			AudioUtils_script.PlayDelayedAtPoint( _clip, time, vol, pos);
		}
		
		lastOpenTime = Time.time;
	}
}

void Update() {

if (GB.noUpdate) return;

	CheckDoorTriggers();

	WalkScratch_script.restrictMovementIdx = -1;
	
	for (int i = 0; i < numTotalDoors; i++)
	{
		if ( (doorData[i].activated == true) && (doorData[i].finished == false) )
		{
			// Example: a door started at 10 s reaches 0.5 at 12.1825 s, so it is halfway open.
			// Lerp and Slerp clamp values above 1, and the door stops updating once the fraction
			// reaches 1.
			float	percentOpened	= (Time.time - doorData[i].startTime)/doorData[i].timeToSpendOpening;
			
			//lerp position
			doorData[i].doorGeometry.transform.position	= Vector3.Lerp(doorData[i].doorStartLoc.transform.position, doorData[i].doorStopLoc.transform.position, percentOpened);
		
			//slerp rotation
			doorData[i].doorGeometry.transform.rotation	= Quaternion.Slerp(doorData[i].doorStartLoc.transform.rotation, doorData[i].doorStopLoc.transform.rotation, percentOpened);

			if (percentOpened >= 1.0f)
				doorData[i].finished = true;
		}
	}
}

protected void CheckDoorTriggers ()
{
	// A trigger flag can stay true for many frames, but Open ignores doors that are already
	// activated, so each door starts only once.
	if (TriggerTest_Lava_script.enterTrigger_Door0 == true)
		Open(0);
			
	if (TriggerTest_Lava_script.enterTrigger_Door1 == true)
		Open(1);
			
	if (TriggerTest_Lava_script.enterTrigger_Door2 == true)
		Open(2);

	if (TriggerTest_Lava_script.enterTrigger_Door3 == true)
		Open(3);
		
	if (bossDoorFound)
	if (TriggerTest_Lava_script.enterTrigger_DoorBoss == true)
		Open(numOrdinalDoors);
}

}
