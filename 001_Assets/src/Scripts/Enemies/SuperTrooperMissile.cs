/*
 * Homing missile driven by a relay-connected StateController. During WarmingUp it grows its
 * particles; a "Launch" message switches it to Homing, where it accelerates toward a target it
 * takes from the message. Near the target it replies and spawns an explosion.
 */
using UnityEngine;

public class SuperTrooperMissile : MonoBehaviour, MessageExchanger {
	
	public Transform target;
	public Vector3 targetOffset;
	
	public float motionForce;
	public float warmUpTime;
	public float hitDist;
	
	public float dist;
	
	public StateController state;
	public MessageRelay relay;
	
	private Vector3 velocity;
	
	private ParticleEmitter emitter;
	private float particleMinSize;
	private float particleMaxSize;
	
	public StateController mailbox {
		get { return state; }
	}
	
	private void Start() {
		// relay must be set before Start runs; the launcher assigns it right after Instantiate.
		state = new StateController(this, "WarmingUp", relay);
		state.StartJournaling("Missile");
		state.StartJournalingMessages();
		
		emitter = (ParticleEmitter) gameObject.GetComponent("ParticleEmitter");
	}
	
	private void Update() {
		state.Update();
	}
			
	[StateAction]
	public void WarmingUp(StateController state) {
		if (state.entering) {
			state.timeFrame = warmUpTime;
			particleMinSize = emitter.minSize;
			particleMaxSize = emitter.maxSize;
			emitter.emit = true;
		}
		// Clamping keeps the particle sizes scaling from 0 up to their original values over
		// warmUpTime, never beyond.
		float p = Mathf.Clamp01(state.progress);
		emitter.minSize = particleMinSize * p;
		emitter.maxSize = particleMaxSize * p;
		state.MessageResponse("Launch", "Homing");
	}
	
	[StateAction]
	public void Homing(StateController state) {
		if (state.entering) {
			// The target transform is the attachment of the Launch message that triggered this
			// state.
			target = (Transform) state.stackTop.attachment;
		}
		Vector3 toTarg = target.position + targetOffset - transform.position;
		dist = toTarg.magnitude;
		// Constant-magnitude pull toward the target with undamped velocity, so the missile can
		// overshoot and curve back.
		Vector3 accel = toTarg / dist * motionForce;
		velocity += accel * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;
		transform.rotation = Quaternion.LookRotation(toTarg);
		if (dist < hitDist) {
			// The reply is what the launcher waits for as the Launch reply before starting the
			// quiz.
			state.Reply();
			state.state = "Exploding";
		}
	}
	
	[StateAction]
	public void Exploding(StateController state) {
		GameObject expGO = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Items/MissileExplosion"), transform.position, transform.rotation);
		ParticleEmitter emitter = (ParticleEmitter) expGO.GetComponent("ParticleEmitter");
		// The explosion's particles inherit half the missile's velocity.
		emitter.worldVelocity = velocity * 0.5f;
		Destroy(this.gameObject);
	}
}
