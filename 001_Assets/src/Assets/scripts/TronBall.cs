/*
 * Handles a thrown ball as a MonoBehaviour state machine. It waits until Throw or ReturnHome,
 * stays in Away for colliderDelay before a sphere collider is added, then in Flying checks for a
 * hit on its target. After that it returns along a Bezier curve to its dispenser. Hits and the
 * final arrival are reported to the TronSupervisor that spawned and configured it, and dispenserId
 * indexes that supervisor's dispensers.
 */
using UnityEngine;

public class TronBall : MonoBehaviour, MessageExchanger
{
	public TronSupervisor supervisor;
	public int dispenserId;
	public Transform target;
	public float targetHeight;
	public float hitRadius;
	public float sphereRadius;
	public float colliderDelay;
	public float flyTime;
	public float returnTime;
	public Vector3 dispReceivePoint;
	public Vector3 dispReceiveDir;
	
	float startTime;
	bool added = false;
	
	StateController state;
	SphereCollider sphere;
	
	Vector3 xz = Vector3.right + Vector3.forward;
	Vector3 returnDir;
	
	public StateController mailbox
	{
		get {return state;}
	}
	

	void Start()
	{
		state = new StateController(this, "Waiting");
	}
	
	void Update()
	{
		state.Update();
	}
	 
	public void Throw()
	{
		state.state = "Away";
	}
	
	public void ReturnHome(Vector3 currDir)
	{
		state.state = "Returning";
		returnDir = currDir;
	}
	
	[StateAction]
	public void Waiting(StateController state)
	{
	}
	
	[StateAction]
	public void Away(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = colliderDelay;
		}
		// The collider is added only after colliderDelay has passed; TronSupervisor makes this
		// delay very short for the punishment throw.
		if (!state.withinTime)
		{
			sphere = (SphereCollider)gameObject.AddComponent("SphereCollider");
			Debug.Log("Ball collider added");
			sphere.radius = sphereRadius;
			state.state = "Flying";
		}
	}
	
	Vector3[] returnPath;
	bool alreadyHit;
	
	
	[StateAction]
	public void Flying(StateController state)
	{
		if (state.entering)
		{
			alreadyHit = false;
			state.timeFrame = flyTime;
		}
		
		// alreadyHit limits the report to one per flight.
		if (!alreadyHit)
		{
			Vector3 fromTarget = target.position - transform.position;
			float dist;
			Vector3 xzDiff = Vector3.Scale(fromTarget, xz);
			// The hit test is horizontal: distance from the target's vertical axis minus the ball
			// radius. E.g. 2.5 apart with radius 0.5 gives 2, inside a hitRadius of 2.5. The ball
			// must also be at or above the target's origin height.
			dist = xzDiff.magnitude - sphereRadius;
		
			if (dist < hitRadius)
			{
				Vector3 pos = transform.position;
				if (pos.y >= target.position.y)
				{
					supervisor.BallHitTarget(dispenserId, rigidbody.velocity);
					alreadyHit = true;
				}
			}
		}
		
		if (!state.withinTime)
		{
			state.state = "Returning";
		}
	}
	
	[StateAction]
	public void Returning(StateController state)
	{
		if (state.entering)
		{
			returnPath = new Vector3[4];
			returnPath[0] = transform.position;
			// After a flight the path leaves along the current velocity; after ReturnHome it
			// leaves along the given direction.
			if (state.prevState == "Flying")
			{
				returnPath[1] = transform.position + rigidbody.velocity;
			}
			else
			{
				returnPath[1] = transform.position + returnDir;
			}
			returnPath[3] = supervisor.dispensers[dispenserId].position + dispReceivePoint;
			// The second control point lies dispReceiveDir away from the receive point, so the
			// ball comes into the receive point from that side.
			returnPath[2] = returnPath[3] + dispReceiveDir;
			
			Destroy(sphere);
			// From here the ball is kinematic and has no collider, so the curve alone sets its
			// position.
			rigidbody.isKinematic = true;
			
			state.timeFrame = returnTime;
		}
		
		if (state.withinTime)
		{
			CubicBez.DebugDraw(returnPath[0], returnPath[3], returnPath[1], returnPath[2]);
			transform.position = CubicBez.Interp(returnPath[0], returnPath[3], returnPath[1], returnPath[2], state.progress);
		}
		else
		{
			// Tells the supervisor the dispenser can raise a new ball before this object is
			// destroyed.
			supervisor.RaiseDispenser(dispenserId);
			Destroy(gameObject);
		}
	}
}
