/*
 * Tells its RecyclerSupervisor when any collider enters or leaves this trigger, as GateTriggered
 * and GateLeft messages; the supervisor's constructor relies on the StateController made in Awake.
 */
using UnityEngine;

public class GateTrigger : MonoBehaviour, MessageExchanger {
	public int gateID;
	public RecyclerSupervisor supervisor;
	public MessageRelay relay;
	public StateController state;
	
	public GateTrigger(){}
	
	public StateController mailbox { get { return state; } }
	
	void Awake() {
		state = new StateController(this);
		state.StartJournalingMessages("Gate " + gateID);
	}
	
	void Start () {
		
	}
	
	void OnTriggerEnter(){
		state.SendMessage(supervisor, "GateTriggered");
	}
	
	void OnTriggerExit(){
		state.SendMessage(supervisor, "GateLeft");
	}
	
}
