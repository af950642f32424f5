using UnityEngine;

/// <summary>
/// Approximation of the OEL Timezinator. Walks around, makes you drop something.
/// See the design doc. Ahem.
/// </summary>
public class Timezinator : MonoBehaviour, MessageExchanger
{
	/// <summary> State machine. Holds messages and stuff for the Locomotor controller. </summary>
	public StateController state;
	public MessageRelay relay;
	public int journalID;

	/// <summary> Params to feed to the flight controller. </summary>
	public LocomotorParams loco;

	/// <summary> In charge of moving any which-way. </summary>
	private Locomotor movement;

	/// <summary> Waypoints loaded up in each frame. </summary>
	private Vector3[] path;

	/// <summary> Projection like this reveals all. </summary>
	private Vector3 xz = Vector3.right + Vector3.forward;

	public StateController mailbox
	{
		get
		{
			return this.state;
		}
	}

	/// <summary> Initializes a new instance of the <see cref="Timezinator"/> class. </summary>
	void Start()
	{
		this.state = new StateController(this, "Idling");
		this.state.StartJournalingMessages(string.Format("Tznator {0}", this.journalID));

		// The relay is handed over after the state machine is built, so messages route through it.
		this.state.relay = this.relay;

		this.movement = new Locomotor(this.transform, this.loco);
	}

	/// <summary> Runs the state machine and keeps the body on the ground. </summary>
	public void Update()
	{
		this.state.Update();
		// Ground runs every frame whatever the state.
		this.movement.Ground();
	}

	/// <summary> Internal method to flatten out a list of waypoints. </summary>
	/// <param name="pts"> Possibly 3-dimensional path (in and out). </param>
	private void XZFlatten(Vector3[] pts)
	{
		// The array is changed in place, so the caller's array is flattened as well.
		for (int i = 0; i < pts.Length; i++)
			pts[i] = Vector3.Scale(pts[i], this.xz);
	}

	/// <summary> Halts any movement and goes on standby. </summary>
	/// <param name="msg"> Incoming message. </param>
	[Receives("Stop")]
	public void StopMoving(Message msg)
	{
		this.movement.Stop();
		this.state.Standby();
	}

	/// <summary> "Paid to stand around," standard state. </summary>
	/// <param name="state"> Auto-filled param. </param>
	[StateAction]
	public void Idling(StateController state)
	{
		state.NaturalResponse();

		// Nothing special
		// Your basic box-standing guard
	}

	/// <summary> Walking (or "Higher Movement Locomotion Pattern A" - EPL 204)
	/// Non means of travel is really possible without a path. </summary>
	/// <param name="state"> Auto-filled param. </param>
	[StateAction]
	[RespondsTo("FollowPath")]
	public void Walking(StateController state)
	{
		if (state.entering)
		{
			// The attachment must be a Vector3[]. The path is flattened to y = 0 before movement
			// starts.
			this.path = (Vector3[])state.stackTop.attachment;
			this.XZFlatten(this.path);
			this.movement.InitMovement(this.path);
		}

		// A FollowPath arriving mid-walk re-enters the state, so the entering branch loads the
		// path again from the stack top.
		if (state.Receiving("FollowPath"))
		{
			state.PopMessage();
			state.PushMessage();
			state.Reenter();
		}

		if (!this.movement.ReachedTarget())
		{
			// Don't care about the return value of this method.
			this.movement.HandleMovement();
		}
		else
		{
			state.ReplyAndStandby();
		}
	}

	/// <summary> Turning. Not movement, yet movement has not occured. </summary>
	/// <param name="state"> Auto-filled param. </param>
	[StateAction]
	[RespondsTo("Turn")]
	public void Turning(StateController state)
	{
		if (state.entering)
		{
			// The attachment must be a boxed float, or the unboxing throws.
			float turn = (float)state.stackTop.attachment;
			this.movement.InitTurn(turn);
			// The turn lasts TurnTime, and progress drives it to completion.
			state.timeFrame = this.movement.TurnTime();
		}

		this.movement.Turn(state.progress);
		if (!state.withinTime)
		{
			// Done.
			state.ReplyAndStandby();
		}
	}

	/// <summary> Road render of the current path. Useful stuff. </summary>
	private void DebugDrawPath()
	{
		for (int i = 1; i < this.path.Length; i++)
		{
			Debug.DrawLine(this.path[i], this.path[i - 1], Color.yellow);
		}
	}
}
