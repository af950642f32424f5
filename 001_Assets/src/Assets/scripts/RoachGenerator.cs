/*
 * CockroachSupervisorParams holds the inspector setup. RoachGenerator runs a lift through a cycle
 * of string-named states, Waiting, LiftDescending, LiftDown, LiftAscending, LiftUp, then Waiting
 * again, and delivers one cockroach per cycle. The state names assigned here match its
 * [StateAction] method names. Requests from CockroachSupervisor pile up in numNeeded, and the
 * finished roach is handed back with AddCockroach.
 */
using UnityEngine;

[System.Serializable]
public class CockroachSupervisorParams
{
	public NavMeshKeeper navKeeper;
	public int	totalNumCockroaches;
	public int	numRoachesAtOnce;
	public Transform[]		spawnPoints;
	public Transform		roomCentre;
	public float			questionHeight = 3;
	public float 			answerTime = 5;
	public float 			factBobHeight = .75f;
	public float			roomRadius = 10;
	public Transform 		lift;
	public float 			liftDescent;
	public float			liftTravelTime;
	public float 			liftDelay;
	public float 			liftPause;
}

public class RoachGenerator : MessageExchanger
{
	CockroachSupervisor	cSuper;
	Transform			lift;
	float				descent;
	float				travelTime;
	float				downTime;
	float				upTime;
	int					numNeeded;
	StateController		state;
	Vector3				liftOrigin;
	
	Transform			newRoach;
	Cockroach			newRoachScript;

	public	RoachGenerator(CockroachSupervisor newSuper, Transform liftObj, float liftDescent, float liftTime, float liftDownTime, float pauseBetweenRoaches)
	{
		cSuper		= newSuper;
		lift		= liftObj;
		liftOrigin 	= lift.position;
		descent 	= liftDescent;
		travelTime = liftTime;
		downTime = liftDownTime;
		upTime = pauseBetweenRoaches;
		state		= new StateController(this, "Waiting");
	}

	public StateController mailbox { get { return state; }}

	public void RequestRoaches(int numRoaches)
	{
		// Requests add up, so a call made during a cycle is served by later cycles.
		numNeeded += numRoaches;
	}

	public void Update()
	{
		state.Update();
	}

	[StateAction]
	public void Waiting(StateController state)
	{
		// Each trip down uses up one request.
		if (numNeeded > 0)
		{
			state.state = "LiftDescending";
			numNeeded --;
		}
	}

	[StateAction]
	public void LiftDescending(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = travelTime;
		}
		// Progress goes from 0 to 1 over travelTime, lowering the lift by descent units.
		lift.position = Vector3.Lerp(liftOrigin, liftOrigin-Vector3.up*descent, state.progress);

		if (!state.withinTime)
		{
			state.state = "LiftDown";
		}
	}

	[StateAction]
	public void LiftDown(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = downTime;
			// The roach is created on entering LiftDown and placed hoverHeight above the lift, but
			// it is not woken or registered yet.
			GameObject newObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/Cockroach"));
			newRoach = newObj.transform;
			newRoachScript = (Cockroach)newObj.GetComponent("Cockroach");
			newRoach.position = lift.position + Vector3.up * newRoachScript.hoverHeight;
			newRoachScript.supervisor = cSuper;
		}

		if (!state.withinTime)
		{
			state.state = "LiftAscending";
		}
	}


	[StateAction]
	public void LiftAscending(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = travelTime;
		}
		// Using 1 - progress runs the descent in reverse, and the roach is carried along with the
		// lift.
		lift.position = Vector3.Lerp(liftOrigin, liftOrigin-Vector3.up*descent, 1-state.progress);
		newRoach.position = lift.position + Vector3.up * newRoachScript.hoverHeight;
		if (!state.withinTime)
		{
			state.state = "LiftUp";
		}
	}

	[StateAction]
	public void LiftUp(StateController state)
	{
		if (state.entering)
		{
			// The roach is woken and added to the supervisor only once the lift is back up. upTime
			// then pauses before the next request is served.
			newRoachScript.Wake();
			cSuper.AddCockroach(newRoach);
			state.timeFrame = upTime;
		}
		if (!state.withinTime)
		{
			state.state = "Waiting";
		}

	}

};
