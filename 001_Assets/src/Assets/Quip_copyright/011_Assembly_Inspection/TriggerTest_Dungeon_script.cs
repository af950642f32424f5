/*
 * Tracks whether something is inside each named trigger volume by copying each trigger's enter and
 * exit events into shared static flags. Every trigger object carries this script, and its own
 * object name picks which flag it sets; a name that matches none of the checks changes nothing.
 */
using UnityEngine;

public class TriggerTest_Dungeon_script : MonoBehaviour {

	public static bool inTrigger_RoomA;
	public static bool inTrigger_RoomB;
	public static bool inTrigger_RoomC;
	public static bool inTrigger_RoomD;
	public static bool inTrigger_Checkpoint;
	public static bool inTrigger_Growl;
	public static bool inTrigger_Elevator;
	public static bool inTrigger_Pit;
	public static bool inTrigger_FirstFall;
	public static bool inTrigger_ShortcutToTop;
	public static bool inTrigger_LastDoor;

	/// <summary>
	/// Each instance's Awake clears the flags it lists, so a trigger that wakes after another has
	/// already been entered resets that flag as well.
	/// </summary>
	public void Awake() {
		inTrigger_RoomA = false;
		inTrigger_RoomB = false;
		inTrigger_RoomC = false;
		inTrigger_RoomD = false;
		inTrigger_Checkpoint = false;
		inTrigger_Growl = false;
		inTrigger_Elevator = false;
		inTrigger_Pit = false;
		inTrigger_FirstFall = false;
		inTrigger_LastDoor = false;
	}

	/// <summary>
	/// The handler takes no collider, so any collider counts. Each flag is a single bool rather
	/// than a count, so when two colliders overlap one trigger and one of them leaves, the flag
	/// turns false while the other is still inside.
	/// </summary>
	public void OnTriggerEnter() {
	
		if (name == "Trigger_Checkpoint") {
			inTrigger_Checkpoint = true;
		}
		else if (name == "Trigger_Growl") {
			inTrigger_Growl = true;
		}
		else if (name == "Trigger_RoomA") {
			inTrigger_RoomA = true;
		}
		else if (name == "Trigger_RoomB") {
			inTrigger_RoomB = true;
		}
		else if (name == "Trigger_RoomC") {
			inTrigger_RoomC = true;
		}
		else if (name == "Trigger_RoomD") {
			inTrigger_RoomD = true;
		}
		else if (name == "Trigger_Elevator") {
			inTrigger_Elevator = true;
		}
		else if (name == "Trigger_Pit") {
			inTrigger_Pit = true;
		}
		else if (name == "Trigger_FirstFall") {
			inTrigger_FirstFall = true;
		}
		else if (name == "Trigger_ShortcutToTop") {
			inTrigger_ShortcutToTop = true;
		}
		else if (name == "Trigger_LastDoor") {
			inTrigger_LastDoor = true;
		}
	
	}
	
	public void OnTriggerExit() {
		if (name == "Trigger_Checkpoint") {
			inTrigger_Checkpoint = false;
		}
		else if (name == "Trigger_Growl") {
			inTrigger_Growl = false;
		}
		else if (name == "Trigger_RoomA") {
			inTrigger_RoomA = false;
		}
		else if (name == "Trigger_RoomB") {
			inTrigger_RoomB = false;
		}
		else if (name == "Trigger_RoomC") {
			inTrigger_RoomC = false;
		}
		else if (name == "Trigger_RoomD") {
			inTrigger_RoomD = false;
		}
		else if (name == "Trigger_Elevator") {
			inTrigger_Elevator = false;
		}
		else if (name == "Trigger_Pit") {
			inTrigger_Pit = false;
		}
		else if (name == "Trigger_FirstFall") {
			inTrigger_FirstFall = false;
		}
		else if (name == "Trigger_ShortcutToTop") {
			inTrigger_ShortcutToTop = false;
		}
		else if (name == "Trigger_LastDoor") {
			inTrigger_LastDoor = false;
		}
	}
}
