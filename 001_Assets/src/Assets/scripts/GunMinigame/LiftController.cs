/*
 * Moves a platform up and down to follow scratch, driven by an Update that its owner calls every
 * frame. The lift rises while scratch stands within platformRadius horizontally, stays up on
 * arrival, and lowers once scratch steps off. The raising and raised flags are read by other code,
 * and EnterSecondStage raises the height limit from liftFirstStageHeight to liftSecondStageHeight.
 * Each elevation change also carries scratch by the same amount while it is on the platform.
 */
using UnityEngine;

[System.Serializable]
public class LiftControllerParams {
	public Transform lift;
	public float liftFirstStageHeight = 8;
	public float liftSecondStageHeight = 16;
	public float liftMaxSpeed = 2;
	public float platformRadius = 2;
	public bool secondStage;
}
	

public class LiftController {
	
	
	// construtor
	
	
	public Transform lift;
	public Transform scratch;
	
	float liftFirstStageHeight = 10;
	float liftSecondStageHeight;
	float liftMaxSpeed = 2;
	float platformRadius = 2;
	
	public bool raising;
	public bool raised;
	public bool secondStage;
	
	Vector3 xz = Vector3.right + Vector3.forward;
	
	
	public LiftController(LiftControllerParams p) {
		lift = p.lift;
		origin = lift.position;
		state = LiftState.down;
		liftFirstStageHeight = p.liftFirstStageHeight;
		liftSecondStageHeight = p.liftSecondStageHeight;
		liftMaxSpeed = p.liftMaxSpeed;
		platformRadius = p.platformRadius;
		secondStage = p.secondStage;
	}
	
	
	
	float elevationVar;
	/// <summary>
	/// Setting elevation moves the lift from its starting position and lifts scratch by the
	/// difference from the old value, so scratch rides along instead of dropping through.
	/// </summary>
	float elevation
	{
		get { return elevationVar; }
		set {
			lift.position = origin + Vector3.up*value;
			if (scratch != null && (scratchXZDistance<platformRadius)) {
				scratch.position += Vector3.up*(value-elevationVar);
			}
			elevationVar = value;
		}
	}
	
	
	Vector3 origin;
	
	
	enum StatePhase {
		entering, action
	}
	StatePhase phase;
	
	
	enum LiftState {
		raising, up, lowering, down
	}
	LiftState stateVar;
	LiftState state
	{
		get { return stateVar; }
		set {
			stateVar = value;
			phase = StatePhase.entering;
		}
	}
	
	float scratchXZDistance {
		get { return Vector3.Scale(scratch.position-lift.position,xz).magnitude; }
	}

	
	/// <summary>
	/// Setting phase to action skips the raising state's entry block, so raising and raised keep
	/// their earlier values during this climb.
	/// </summary>
	public void EnterSecondStage() {
		secondStage = true;
		state = LiftState.raising;
		phase = StatePhase.action;
	}

	
	public void Update() {

		if (scratch == null) {
			GameObject player = GameObject.FindWithTag("ScratchCharacterController");
			if (player != null) {
				scratch = player.transform;
			}
		}
		// At a speed of 2, the default heights are reached in 4 and 8 seconds from the ground.
		float maxElevation = !secondStage ? liftFirstStageHeight : liftSecondStageHeight;
		
		if (state==LiftState.raising) {
			if (phase==StatePhase.entering) {
				raising = true;
				raised = false;
				phase = StatePhase.action;
			}
			if (elevation>=maxElevation) {
				elevation = maxElevation;
				state = LiftState.up;
			} else if (scratch!=null && scratchXZDistance>platformRadius) {
				state = LiftState.lowering;
			} else {
				elevation += liftMaxSpeed*Time.deltaTime;
			}
		} else if (state==LiftState.up) {
			if (phase==StatePhase.entering) {
				raising = false;
				raised = true;
				phase = StatePhase.action;
			}
			if (scratch!=null && scratchXZDistance>platformRadius) {
				state = LiftState.lowering;
			}
		} else if (state==LiftState.lowering) {
			if (phase==StatePhase.entering) {
				phase = StatePhase.action;
				raising = false;
				raised = false;
			}
			if (elevation<=0) {
				elevation = 0;
				state = LiftState.down;
			} else if (scratch!=null && scratchXZDistance>platformRadius) {
				elevation -= liftMaxSpeed*Time.deltaTime;
			} else {
				Vector3 scratchPos = scratch.position;
				if (scratchPos.y>lift.position.y) {
					state = LiftState.raising;
				}
			}
		} else if (state == LiftState.down) {
			if (scratch!=null && scratchXZDistance<platformRadius) {
				state = LiftState.raising;
			}
		}
	}
}
