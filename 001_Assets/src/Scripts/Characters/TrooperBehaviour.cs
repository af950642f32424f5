/*
 * Drives an animated trooper through named states held by a StateController, whose [StateAction]
 * methods run once per frame while their state is current. The public commands queue one or two
 * state names through QueueAndLeave and mark the current state as leaving. Update calls Shift only
 * after the playing clip has finished, so a state asked to leave still completes its current
 * animation. Orienting turns the body in fixed-size animated steps. Walking and Running then carry
 * it in a straight line over whole clip cycles. These states share targetPos, targetDir, step and
 * numSteps, and they set oriented and arrived when done.
 */
using UnityEngine;

public class TrooperBehaviour : MonoBehaviour, MessageExchanger {
	
	public TronSupervisor supervisor;
	
	public AnimationClip[] walks;
	public AnimationClip[] runs;
	public AnimationClip[] idles;
	public AnimationClip[] turns;
	public AnimationClip[] catches;
	public AnimationClip holdBallAnim;
	public AnimationClip throwAnim;
	/// <summary>
	/// Weights matched to idles by index and consumed in order by RandomIdleAnim, so this array
	/// must be at least as long as idles.
	/// </summary>
	public float[] idleChance;
	
	
	/// <summary>
	/// Degrees turned by one play of a turn clip; Orienting divides the full turn by this to get
	/// its step count.
	/// </summary>
	public float turnCycleAngle;
	/// <summary>
	/// Distance covered by one play of the looping walk clip walks[1]; runCycleDistance plays the
	/// same role for runs[1].
	/// </summary>
	public float walkCycleDistance;
	public float runCycleDistance;
	
	public Vector3 ballHandOffset;
	
	private Transform handBone;
	
	/// <summary>
	/// World position of ballHandOffset in the hand bone's local space; it depends on Start having
	/// found handBone.
	/// </summary>
	public Vector3 ballCatchPos {
		get { return handBone.TransformPoint(ballHandOffset); }
	}
	
	private StateController state;
	public bool arrived;
	public bool oriented;
	
	private Vector3 targetPos;
	
	private float turnAngle;
	private float absTurnAngle;
	private Vector3 targetDir;
	
	public int step;
	public int numSteps;
	
	private string currTurnAnim;
	
	private Quaternion startRotation;
	private Quaternion counterRotation;
	private Quaternion orientRotation;
	
	public Vector3 targetVec;
	private Vector3 startPos;
	
	public StateController mailbox {
		get { return state; }
	}
	
	private void Start() {
		state = new StateController(this, "Idling");
		
		// If the rig has no child at this exact path, Find returns null and ballCatchPos cannot be
		// evaluated.
		handBone = transform.Find("R01:RoboBot_Joints/R01:Hips/R01:Spine/R01:Spine1/R01:Spine2/R01:RightShoulder/R01:RightArm/R01:RightForeArm/R01:RightHand/R01:RightFingerBase");
	}
	
	private void Update()
	{
		// Waiting for the clip to stop keeps a state change from cutting an animation short.
		if (!animation.isPlaying && state.leaving)
			state.Shift();
		state.Update();
	}
	
	public void WalkTo(Vector3 dest) {
		arrived = false;
		targetPos = dest;
		// Orienting is queued first, and it sets targetDir, which Walking uses to face the
		// destination.
		state.QueueAndLeave("Orienting");
		state.QueueAndLeave("Walking");
	}
	
	public void RunTo(Vector3 dest) {
		arrived = false;
		targetPos = dest;
		state.QueueAndLeave("Orienting");
		state.QueueAndLeave("Running");
	}
	
	/// <summary>
	/// Queues only the turn; callers can poll oriented, which Orienting sets once its last step
	/// ends.
	/// </summary>
	public void PointToward(Vector3 dest) {
		oriented = false;
		targetPos = dest;
		state.QueueAndLeave("Orienting");
	}
	
	public void Catch() {
		state.QueueAndLeave("Catching");
		state.QueueAndLeave("HoldingBall");
	}
	
	public void Throw() {
		state.QueueAndLeave("Throwing");
	}
	
	/// <summary>
	/// Sets the state directly, skipping the queue and the wait for the current clip.
	/// </summary>
	public void Fly() {
		state.state = "Flying";
	}
	
	/// <summary>
	/// Example with idleChance {0.5, 0.3, 0.2} and p = 0.65: 0.65 is not below 0.5, so p becomes
	/// 0.15, which is below 0.3, and idles[1] is chosen. If the weights sum to less than 1, the
	/// remainder goes to the last idle.
	/// </summary>
	string RandomIdleAnim() {
		float p = UnityEngine.Random.value;
		for (int i = 0; i < idles.Length; i++) {
			if (p < idleChance[i]) return idles[i].name;
			p -= idleChance[i];
		}
		return idles[idles.Length - 1].name;
	}
	
	[StateAction]
	public void Idling(StateController state) {
		
		if (!animation.isPlaying) {
			animation.Play(RandomIdleAnim());
		}
	}
	
	/// <summary>
	/// Signed Y-axis angle in degrees, positive when the cross product points up, which means a
	/// turn to the right. It returns 0 when the cross product is zero, as with parallel or opposite
	/// directions or a zero vector.
	/// </summary>
	private float CalcDegreeTurnAngle(Vector3 currDir, Vector3 targetDir) {
		Vector3 cross = Vector3.Cross(currDir.normalized, targetDir.normalized);
		if (cross == Vector3.zero) return 0f;
		return Vector3.Angle(currDir, targetDir) * Mathf.Sign(cross.y);
	}
	
	[StateAction]
	public void Orienting(StateController state) {
		if (state.entering) {
			targetDir = targetPos - transform.position;
			
			// A negative angle picks turns[0] and a positive one turns[1]. With turnAngle 100 and
			// turnCycleAngle 45, numSteps is ceil(2.22), which is 3, and the time frame is three
			// clip lengths.
			turnAngle = CalcDegreeTurnAngle(transform.forward, targetDir);
			absTurnAngle = Mathf.Abs(turnAngle);
			if (turnAngle == 0) {
				step = 0;
				numSteps = 0;
			}
			else {
				
				
				if (turnAngle < 0) {
					currTurnAnim = turns[0].name;
				}
				else {
					currTurnAnim = turns[1].name;
				}
				
				startRotation = transform.rotation;
				counterRotation = Quaternion.Euler(0f, -Mathf.Sign(turnAngle) * turnCycleAngle, 0f);
				numSteps = Mathf.CeilToInt(absTurnAngle / turnCycleAngle);
				if (numSteps != 0) {
					orientRotation = startRotation * Quaternion.Euler(0f, turnAngle, 0f);
					step = 0;
					// The time frame spans all steps, so state.progress below moves the base
					// rotation from startRotation toward orientRotation across the whole turn.
					state.timeFrame = numSteps * animation[currTurnAnim].length;
				}
			}
			Debug.Log("Turn angle: " + turnAngle + ", num steps: " + numSteps);
		}
		if (state.withinTime && numSteps != 0) {
			// The first factor is the overall turn. The second rotates back by up to one
			// turnCycleAngle as the current clip's normalizedTime runs.
			transform.rotation =
				Quaternion.Slerp(startRotation, orientRotation, state.progress) *
				Quaternion.Slerp(Quaternion.identity, counterRotation, animation[currTurnAnim].normalizedTime);
		}
		// Plays the turn clip once per step. After numSteps plays it marks the trooper oriented
		// and leaves; when numSteps is 0 this happens on the first frame with no clip playing.
		if (!animation.isPlaying) {
			if (step < numSteps) {
				animation.Play(currTurnAnim);
				++step;
			}
			else {
				oriented = true;
				state.leaving = true;
			}
		}
	}
	
	[StateAction]
	public void Walking(StateController state) {
		if (state.entering) {
			targetVec = targetPos - transform.position;
			startPos = transform.position;
			// targetDir comes from the preceding Orienting state and is only refreshed there.
			if (targetDir != Vector3.zero) {
				transform.rotation = Quaternion.LookRotation(targetDir);
			}
			if (targetVec == Vector3.zero) {
				numSteps = 0;
			} else {
				// Example with distance 5 and walkCycleDistance 2: numSteps is 3 and the time
				// frame is 3 lengths of walks[1]. numSteps then becomes 5, giving the start clip
				// walks[0], three plays of walks[1] and one play of the end clip walks[2].
				numSteps = Mathf.CeilToInt(targetVec.magnitude / walkCycleDistance);
			}
			if (numSteps != 0) {
				state.timeFrame = numSteps * animation[walks[1].name].length;
				numSteps += 2;
				animation.Play(walks[0].name);
			}
			step = 1;
		}
		if (state.withinTime) {
			transform.position = Vector3.Lerp(startPos, targetPos, state.progress);
		}
		// With a zero distance, numSteps is 0, so both play branches fail and the trooper arrives
		// at once. Otherwise the final branch snaps it exactly onto targetPos.
		if (!animation.isPlaying) {
			if (step < numSteps - 1) {
				animation.Play(walks[1].name);
				++step;
			}
			else if (numSteps > 0 && step < numSteps) {
				animation.Play(walks[2].name);
				++step;
			}
			else {
				transform.position = targetPos;
				arrived = true;
				state.leaving = true;
			}
		}
	}
	
	[StateAction]
	public void Running(StateController state) {
		// Same scheme as Walking, using the runs clips and runCycleDistance.
		if (state.entering) {
			targetVec = targetPos - transform.position;
			startPos = transform.position;
			if (targetDir != Vector3.zero) {
				transform.rotation = Quaternion.LookRotation(targetDir);
			}
			if (targetVec == Vector3.zero) {
				numSteps = 0;
			} else {
				numSteps = Mathf.CeilToInt(targetVec.magnitude / runCycleDistance);
			}
			if (numSteps != 0) {
				state.timeFrame = numSteps * animation[runs[1].name].length;
				numSteps += 2;
				animation.Play(runs[0].name);
			}
			step = 1;
		}
		if (state.withinTime) {
			transform.position = Vector3.Lerp(startPos, targetPos, state.progress);
		}
		if (!animation.isPlaying) {
			if (step < numSteps - 1) {
				animation.Play(runs[1].name);
				++step;
			}
			else if (numSteps > 0 && step < numSteps) {
				animation.Play(runs[2].name);
				++step;
			}
			else {
				transform.position = targetPos;
				arrived = true;
				state.leaving = true;
			}
		}
	}
	
	[StateAction]
	public void Catching(StateController state) {
		if (state.entering) {
			// catches[0] plays on entry, together with the supervisor's PrepareToCatch call. When
			// it finishes, catches[2] plays, and Update shifts to the queued HoldingBall state
			// only after that clip ends.
			animation.Play(catches[0].name);
			supervisor.PrepareToCatch();
		}
		if (!animation.isPlaying) {
			animation.Play(catches[2].name);
			state.leaving = true;
		}
	}
	
	[StateAction]
	public void HoldingBall(StateController state) {
		// Loops the hold clip until a later command marks this state as leaving.
		if (!animation.isPlaying) {
			animation.Play(holdBallAnim.name);
		}
	}
	
	[StateAction]
	public void Throwing(StateController state) {
		// Starts the throw as soon as no clip is playing and asks to leave at once; Update still
		// lets the throw clip finish before shifting.
		if (!animation.isPlaying) {
			animation.Play(throwAnim.name);
			state.leaving = true;
		}
	}
	
	[StateAction]
	public void Flying(StateController state) {
	}
}
