/*
 * Holds a message relay, nav mesh and path plotter for a Timezinator, exposing its state machine
 * as the mailbox and running it each Update.
 */
using UnityEngine;

public class TimezinatorControllerTmp : MonoBehaviour, MessageExchanger
{
	// Should be assigned in Raids
	public MessageRelay relay;

	private StateController state;
	public StateController mailbox
	{
		get
		{
			return this.state;
		}
	}

	public Timezinator tz;
	public NavMesh nav;
	private AStar plotter;

	public TimezinatorControllerTmp(MessageRelay newRelay, NavMesh newNav)
	{
		this.relay = newRelay;
		this.nav = newNav;
	}

	public void Update()
	{
		this.state.Update();
	}
}
