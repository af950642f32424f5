/*
 * Each trigger volume carries this script, and the volume's own GameObject name selects which
 * shared static flag it sets when the ScratchWrapper collider enters or leaves. The in-flags mean
 * "inside now," while the door enter-flags are one-frame events. Triggers whose names start with
 * Trigger_Retrace instead save ScratchWrapper's position and rotation into GB.
 */
using UnityEngine;

public class TriggerTest_Machine_script : MonoBehaviour
{
	public static bool inTrigger_Door0;
	public static bool inTrigger_Door1;
	public static bool inTrigger_Door2;
	public static bool inTrigger_RoomA;
	public static bool inTrigger_RoomB;
	public static bool inTrigger_RoomC;
	public static bool inTrigger_RoomD;
	public static bool inTrigger_BattleA;
	public static bool inTrigger_BattleB;
    public static bool inTrigger_BattleC;
	public static bool inTrigger_Checkpoint;
	public static bool inTrigger_Elevator;
    public static bool inTrigger_ShortcutToTop;
	
	/// <summary>
	/// These are set in OnTriggerEnter and cleared in LateUpdate, so they read true only for the
	/// rest of that frame.
	/// </summary>
	public static bool enterTrigger_Door0;
	public static bool enterTrigger_Door1;
	public static bool enterTrigger_Door2;
	
	/// <summary>
	/// Every instance's Awake clears the shared in-flags listed here.
	/// </summary>
	public void Awake() {
		inTrigger_Door0 = false;
		inTrigger_Door1 = false;
		inTrigger_Door2 = false;
		inTrigger_RoomA = false;
		inTrigger_RoomB = false;
		inTrigger_RoomC = false;
		inTrigger_RoomD = false;
		inTrigger_BattleA = false;
		inTrigger_BattleB = false;
		inTrigger_BattleC = false;
		inTrigger_Checkpoint = false;
		inTrigger_Elevator = false;
	}
	
	/// <summary>
	/// Any instance clears the pulses here, so readers must check them in Update of the same frame;
	/// this works because physics trigger callbacks run before Update.
	/// </summary>
	public void LateUpdate() {
		enterTrigger_Door0 = false;
		enterTrigger_Door1 = false;
		enterTrigger_Door2 = false;
	}
	
	public void OnTriggerEnter(Collider other) {
		// Only the collider named ScratchWrapper counts; any other collider is ignored.
		if(other.name != "ScratchWrapper") { return; }

		if(name == "Trigger_Checkpoint") {
			inTrigger_Checkpoint = true;
		} else if(name == "Trigger_RoomA") {
			inTrigger_RoomA = true;
		} else if(name == "Trigger_RoomB") {
			inTrigger_RoomB = true;
		} else if(name == "Trigger_RoomC") {
			inTrigger_RoomC = true;
		} else if(name == "Trigger_RoomD") {
			inTrigger_RoomD = true;
		} else if(name == "Trigger_Elevator") {
			inTrigger_Elevator = true;
		} else if(name == "Trigger_Door0") {
			enterTrigger_Door0 = true;
			inTrigger_Door0 = true;
		} else if(name == "Trigger_Door1") {
			enterTrigger_Door1 = true;
			inTrigger_Door1 = true;
		} else if(name == "Trigger_Door2") {
			enterTrigger_Door2 = true;
			inTrigger_Door2 = true;
		} else if(name == "Trigger_BattleA") {
			inTrigger_BattleA = true;
		} else if(name == "Trigger_BattleB") {
                inTrigger_BattleB = true;
		} else if(name == "Trigger_BattleC") {
            inTrigger_BattleC = true;
        } else if(name == "Trigger_ShortcutToTop") {
            inTrigger_ShortcutToTop = true;
        } else if(name.StartsWith("Trigger_Retrace", System.StringComparison.Ordinal)) {
            GB.retracePosition = GB.scratchWrapper.transform.position;
            GB.retraceRotation = GB.scratchWrapper.transform.localRotation;
		}
	}
	
	/// <summary>
	/// This mirrors OnTriggerEnter for the in-flags; the door pulses and Retrace triggers have
	/// nothing to undo here.
	/// </summary>
	public void OnTriggerExit(Collider other) {
		if(other.name != "ScratchWrapper") { return; }
        
		if(name == "Trigger_Checkpoint") {
			inTrigger_Checkpoint = false;
		} else if(name == "Trigger_RoomA") {
			inTrigger_RoomA = false;
		} else if(name == "Trigger_RoomB") {
			inTrigger_RoomB = false;
		} else if(name == "Trigger_RoomC") {
			inTrigger_RoomC = false;
		} else if(name == "Trigger_RoomD") {
			inTrigger_RoomD = false;
		} else if(name == "Trigger_Elevator") {
			inTrigger_Elevator = false;
		} else if(name == "Trigger_Door0") {
			inTrigger_Door0 = false;
		} else if(name == "Trigger_Door1") {
			inTrigger_Door1 = false;
		} else if(name == "Trigger_Door2") {
			inTrigger_Door2 = false;
		} else if(name == "Trigger_BattleA") {
			inTrigger_BattleA = false;
		} else if(name == "Trigger_BattleB") {
                inTrigger_BattleB = false;
		} else if(name == "Trigger_BattleC") {
            inTrigger_BattleC = false;
        } else if(name == "Trigger_ShortcutToTop") {
            inTrigger_ShortcutToTop = false;
		}
	}
}
