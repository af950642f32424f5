using UnityEngine;

// One cockroach of the DigDug room (prefab "Prefabs/Items/Cockroach"). RoachGenerator brings it up on the lift,
// hoverHeight above the lift's floor, and wakes it; then it wanders the room's nav mesh until a shot hits it. It
// stands still while the supervisor asks the fact over it, and wanders again if the answer was missed.
public class Cockroach : MonoBehaviour, MessageExchanger
{
	public CockroachSupervisor	supervisor;
	public float				hoverHeight;
	public float				walkRate = 3;
	public float				turnRate = 180;

	StateController				state;
	Vector3						destination;

	Vector3 xz = Vector3.right + Vector3.forward;

	public StateController mailbox
	{
		get {return state;}
	}

	void Awake()
	{
		state = new StateController(this, "Sleeping");
	}

	void Update()
	{
		state.Update();
	}

	public void Wake()
	{
		state.state = "Wandering";
	}

	public void HitByShot()
	{
		state.state = "Hit";
	}

	public void RecoverFromHit()
	{
		state.state = "Wandering";
	}

	// Riding the lift
	[StateAction]
	public void Sleeping(StateController state)
	{
	}

	[StateAction]
	public void Wandering(StateController state)
	{
		if (state.entering)
		{
			// A point of the room, at our height, that can be walked to in a straight line
			Vector2 r = Random.insideUnitCircle * supervisor.roomRadius;
			destination = supervisor.roomCentre.position + new Vector3(r.x, 0, r.y);
			destination.y = transform.position.y;
			if (!supervisor.nav.VisibleFrom(transform.position, destination))
			{
				state.Reenter();
				return;
			}
		}

		Vector3 heading = Vector3.Scale(destination - transform.position, xz);
		float dist = heading.magnitude;
		if (dist < 0.1f)
		{
			state.Reenter();
			return;
		}

		Vector3 fwd = Vector3.Scale(transform.forward, xz).normalized;
		float turn = Mathf.Min(Vector3.Angle(fwd, heading), turnRate * Time.deltaTime);
		turn *= Mathf.Sign(Vector3.Cross(fwd, heading).y);
		transform.rotation = Quaternion.AngleAxis(turn, Vector3.up) * transform.rotation;

		fwd = Vector3.Scale(transform.forward, xz).normalized;
		transform.position += fwd * Mathf.Min(walkRate * Time.deltaTime, dist);
	}

	// Stunned under the fact card
	[StateAction]
	public void Hit(StateController state)
	{
	}
}
