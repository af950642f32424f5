/*
 * LabLiftParams holds the lift's inspector settings. LabLift runs a state machine through
 * StateController: it waits until the player is within triggerDistance of the lift horizontally.
 * It then raises the lift from the ground-floor marker to the first-floor marker over raiseTime,
 * carrying the player's height with it. Finally it asks the supervisor to open the doors and moves
 * to an idle state. The strings given to state.state match the names of the [StateAction] methods.
 */
using System;
using UnityEngine;

[Serializable]
public class LabLiftParams
{
	public Transform lift;
	public Transform groundFloorMarker, firstFloorMarker, secondFloorMarker;
	public float raiseTime;
	public float triggerDistance;
}

public class LabLift : MessageExchanger
{
	private LabLiftParams p;
	private LabSupervisor supervisor;
	private StateController state;
	private Vector3 liftXZPos;
	/// <summary>
	/// Vector3.Scale by (1,0,1) zeroes Y, so the trigger distance ignores height.
	/// </summary>
	Vector3 xz = Vector3.right + Vector3.forward;
	
	public LabLift(LabLiftParams pm, LabSupervisor lSuper)
	{
		p = pm;
		state = new StateController (this, "WaitingGroundFloor");
		// The lift's horizontal position is recorded once here and reused for every check.
		liftXZPos = Vector3.Scale (p.lift.position, xz);
		supervisor = lSuper;
	}
	
	public StateController mailbox
	{
		get {return state;}
	}

	public void Update()
	{
		state.Update();
	}
	
	[StateAction]
	public void WaitingGroundFloor (StateController state)
	{
		Vector3 playerXZPos = Vector3.Scale (G.player.GetPosition (), xz);
		// Comparing squared lengths avoids a square root; triggerDistance 2 means sqrMagnitude
		// below 4.
		if ((playerXZPos - liftXZPos).sqrMagnitude < p.triggerDistance * p.triggerDistance)
		{
			state.state = "RaisingFirstStage";
		}
	}

	[StateAction]
	public void RaisingFirstStage (StateController state)
	{
		if (state.entering)
		{
			// The duration is set only on the entering frame, and progress then drives the lerp.
			state.timeFrame = p.raiseTime;
		}
		
		Transform playerPos = G.player.GetTransform ();
		p.lift.position = Vector3.Lerp (p.groundFloorMarker.position, p.firstFloorMarker.position, state.progress);
		// Only the player's Y is changed, so they ride the lift without being pulled toward its
		// centre.
		playerPos.position = new Vector3 (playerPos.position.x, p.lift.position.y, playerPos.position.z);
		
		if (!state.withinTime)
		{
			supervisor.OpenDoors ();
			state.state = "WaitingFirstFloor";
		}
	}
	
	[StateAction]
	public void WaitingFirstFloor (StateController state)
	{
	}
}
