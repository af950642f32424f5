/*
 * Runs a ball-throwing contest between the player character and spawned troopers on two platforms.
 * Four StateControllers are updated together: id 0 for lights, trooper and finish, ids 1 and 2 for
 * the trooper's and the character's ball dispensers, and id 3 for the character.
 * [StateAction(ids)] binds each method to its controllers, and states hand off by writing each
 * other's state strings. TronBall instances report hits and returns through BallHitTarget and
 * RaiseDispenser. A fall below the platform starts a question while the character rematerialises,
 * and beating troopersToBeat troopers lowers the dispenser and slides out the planks.
 */
using System;
using UnityEngine;

public class TronSupervisor : TargetHolder, MessageExchanger {
	public int troopersToBeat = 4;
	public bool scratchArrived = false;
	private int troopersBeaten;
	
	private TronSupervisorParams p;
	public Vector3 nearPlankOrigin, farPlankOrigin;
	private Vector3 xz = Vector3.right + Vector3.forward;
	
	/// <summary>
	/// These arrays of three are indexed by dispenser id, and slot 0 is never filled.
	/// </summary>
	private GameObject[] balls;
	private Transform scratch;
	private StateController mainState, tDispState, sDispState, scratchState;
	private StateController[] dispStates;
	private TronBall[] ballScripts;
	public Transform[] dispensers;
	private Vector3 scratchPlatformOrigin, trooperPlatformOrigin;	

	private Transform powerMeter;
	private TronPowerMeter meterScript;
	
	private bool awaitingCatch;
	private Vector3 scratchFlyDir, trooperFlyDir;
	private GameObject trooper;
	private TrooperBehaviour beh;
	
	// ----------------------------
	// State machine state variables
	private int getBallPhase, waitPhase;
	private float finishX;
	private Vector3 evadePos;
	private Vector3 trooperKnockVelocity;
	private float trooperFallSpeed;
	private FactSplitCard fact;
	private int factID;
	private bool timedOut;
	private float ballPowerFraction;
	private Vector3 scratchKnockVelocity;
	private Renderer scratchRenderer;
	
	// Results returned by FactSplitCard.DoFrame
	private const int CORRECT_ONCE = 1;
	private const int WRONG = 2;
	private const int GET_BALL = 3;
	private const int CORRECT_TWICE = 4;
	private const int WRONG_DESTROY = 5;
	private const int CORRECT_DESTROY = 6;
	
	public TronSupervisor(TronSupervisorParams pm) {
		p = pm;
		mainState = new StateController(this, "WaitingForScratch", 0);
		tDispState = new StateController(this, "DispDown", 1);
		sDispState = new StateController(this, "DispDown", 2);
		scratchState = new StateController(this, "BetweenBalls", 3);
		
		dispStates = new StateController[3];
		dispStates[1] = tDispState;
		dispStates[2] = sDispState;
		dispensers = new Transform[3];
		dispensers[1] = p.trooperDispenser;
		dispensers[2] = p.scratchDispenser;
		
		balls = new GameObject[3];
		ballScripts = new TronBall[3];
		
		nearPlankOrigin = p.nearPlank.position;
		farPlankOrigin = p.farPlank.position;
		
		scratchPlatformOrigin = p.scratchPlatform.position;
		trooperPlatformOrigin = p.trooperPlatform.position;
		
		// The meter prefab needs a TronPowerMeter component; ScratchHasBall drives its alpha and
		// level.
		GameObject powerMeterObj = (GameObject) MonoBehaviour.Instantiate(Resources.Load("Prefabs/Items/TronPowerMeter"));
		powerMeter = powerMeterObj.transform;
		meterScript = (TronPowerMeter) powerMeterObj.GetComponent("TronPowerMeter");
		
	}
	
	// ---------
	// Overrides
	
	public Vector3 trooperBallLaunchPos {
		get {
			// End of the lift path, mapped from the trooper dispenser's local space; a ready ball
			// rests here.
			return p.trooperDispenser.TransformPoint(p.ballPath[3]);
		}
	}
	
	// Public
	
	public StateController mailbox {
		get {
			return mainState;
		}
	}
	
	public int Count() {
		// Returns 1 if the scratch dispenser has a ball available
		return (sDispState.state == "BallReady" && mainState.state != "Throwing"
			&& !scratchState.StateInSet("ScratchPreMaterialising", "ScratchMaterialising", "ScratchMaterialiseQuestion")) ? 1 : 0;
	}
	
	public Transform Item(int index) {
		// The index is ignored; the only item offered is the character's dispenser.
		return p.scratchDispenser;
	}
	
	public void RegisterHit(Transform target) {
		// Target is "Exit", i.e. scratch hit the button
		sDispState.state = "DispLowering";
		scratchState.state = "ScratchWantsBall";
	}
	
	// ----------------------
	// Internal methods
	
	private float CubicInterp(float a, float b, float c1, float c2, float t) {
		float mt = 1 - t;
		return mt * mt * mt * a + 3 * t * mt * mt * c1 + 3 * t * t * mt * c2 + t * t * t * b;
	}
	
	private float Easing(float ease, float t) {
		return CubicInterp(0f, 1f, 0.33f - 0.33f * ease, 0.66f + 0.33f * ease, t);
	}
	
	// Called externally
	public void PrepareToCatch() {
		awaitingCatch = true;
	}
	
	// Event hooks
	
	public void BallHitTarget(int dispenserId, Vector3 velocity) {
		Debug.Log(string.Format("Ball {0} hit target", dispenserId));
		// Trigger Scratch knock-flying
		if (dispenserId == 1 || (ballScripts[2].target == scratch)) {
			scratchFlyDir = Vector3.Scale(velocity, xz);
			scratchState.state = "ScratchKnockedFlying";
		}
		else if (velocity.magnitude / p.scratchThrowVelocity > p.trooperKnockPowerThreshold) {
			// Trigger trooper knock-flying
			trooperFlyDir = Vector3.Scale(velocity, xz);
			beh.Fly();
			mainState.state = "TrooperKnockedFlying";
		}
	}
	
	private void FloatPlatforms() {
		p.scratchPlatform.position = scratchPlatformOrigin + Vector3.up * (
			Mathf.Sin(Time.time * 2f * Mathf.PI * p.platformFloatFreq) * p.platformFloatDist
		);
		p.trooperPlatform.position = trooperPlatformOrigin + Vector3.up * (
			Mathf.Sin(Time.time * 2f * Mathf.PI * p.platformFloatFreq * (1f - p.platformFloatDetune)) * p.platformFloatDist
		);
	}
	
	public void Update() {
		
		// Nothing runs until an object tagged ScratchCharacterController exists.
		if (scratch == null) {
			GameObject scratchGO = GameObject.FindWithTag("ScratchCharacterController");
			if (scratchGO != null) {
				scratch = scratchGO.transform;
			}
		}
		if (scratch == null) {
			return;
		}
		
		mainState.Update();
		tDispState.Update();
		sDispState.Update();
		scratchState.Update();
		
		// Checked after the state updates, on every frame the character is more than
		// scratchFallHeight below the platform.
		if (p.scratchPlatform.position.y - scratch.position.y > p.scratchFallHeight) {
			scratchState.state = "ScratchPreMaterialising";
		}
		Vector3 platformPlanarDiff = Vector3.Scale(scratch.position - p.scratchPlatform.position, xz);
		float platformPlanarDistSqr = platformPlanarDiff.sqrMagnitude;
		// Tilts the platform toward the character by one degree per unit of horizontal distance
		// from its centre, about the axis across that offset; e.g. 2 units out gives 2 degrees.
		// Outside the radius the last tilt stays.
		if (platformPlanarDistSqr < p.platformRadius * p.platformRadius) {
			Vector3 axis = Vector3.Cross(Vector3.up, platformPlanarDiff);
			p.scratchPlatform.rotation = Quaternion.AngleAxis(Mathf.Sqrt(platformPlanarDistSqr), axis);
		}
		
		// Power meter
		powerMeter.position = scratch.TransformPoint(Vector3.right * -1.5f);
		powerMeter.rotation = scratch.rotation;
	}
	
	public void RaiseDispenser(int id) {
		dispStates[id].state = "DispRaising";
	}
	
	public Vector3 trooperBallPathDir {
		get {
			Vector3[] b = p.ballPath;
			// Unit direction at the end of the lift curve, in world space; DispensingForTrooper
			// aims the launch effect along it.
			return p.trooperDispenser.TransformDirection(CubicBez.Velocity(b[0], b[3], b[1], b[2], 1f)).normalized;
		}
	}
	
	private void SetRoomLightLevel(float level) {
		for (int i=0; i<p.roomGraphics.Length; i++) {
			Renderer renderer = p.roomGraphics[i].renderer;
			for (int j=0; j<renderer.materials.Length; j++) {
				// Every material gets a grey running from black at 0 to white at 1, replacing its
				// colour.
				renderer.materials[j].color = Color.Lerp(Color.black, Color.white, level);
			}
		}
	}
	
	// ------------
	// State logic
	
	// ID values:
	// 0: Main state (= mainState)
	// 1: Trooper dispenser (= tDispState)
	// 2: Scratch dispenser (= sDispState)
	// 3: Scratch (= scratchState)
	
	// Main state
	
	[StateAction(0)] // this.WaitingForLights
	public void WaitingForLights(StateController state) {
		if (state.entering) {
			state.timeFrame = p.lightsOnDelay;
		}
		// Turn lights on after a pause
		if (!state.withinTime) {
			state.state = "LightsOn";
		}
	}
	
	[StateAction(0)]  // this.LightsOn
	public void LightsOn(StateController state) {
		if (state.entering) {
			state.timeFrame = p.lightRampTime;
		}
		
		// Ramp up the lights from black
		SetRoomLightLevel(state.progress);
		
		if (!state.withinTime) {
			SetRoomLightLevel(1f);
			// Starts the trooper spawn and both dispensers together. The dispensers take
			// dispenserRotateTime before LiftingBall, which reads the trooper spawned in
			// SpawnTrooper.
			state.state = "SpawnTrooper";
			tDispState.state = "DispRaising";
			sDispState.state = "DispRaising";
		}
	}
	
	[StateAction(0)] // this.WaitingForScratch
	public void WaitingForScratch(StateController state) {
		if (state.entering) {
			SetRoomLightLevel(0f);
		}
		// The sequence starts only on the H key.
		if (Input.GetKeyDown("h")) {
			state.state = "WaitingForLights";
		}
	}
	
	[StateAction(0)] // this.SpawnTrooper
	public void SpawnTrooper(StateController state) {
		if (state.entering) {
			trooper = (GameObject) MonoBehaviour.Instantiate(
				Resources.Load("Prefabs/Items/Trooper"), p.trooperSpawnPoint.position, Quaternion.identity
			);
			beh = (TrooperBehaviour) trooper.GetComponent("TrooperBehaviour");
			beh.supervisor = this;
			// The trooper is spawned and the state moves on within the same entering pass.
			state.state = "GettingBall";
		}
	}
	
	[StateAction(0)] // this.GettingBall
	public void GettingBall(StateController state) {
		if (state.entering) {
			beh.RunTo(p.trooperPlatform.position);
			getBallPhase = 0;
		}
		// getBallPhase makes each step happen once: first arrive, then turn to face the platform's
		// right axis.
		if (beh.arrived && getBallPhase == 0) {
			beh.PointToward(p.trooperPlatform.right);
			getBallPhase = 1;
		}
		// Wait for the ball once we're facing the right direction
		if (beh.oriented && getBallPhase == 1) {
			state.state = "WaitingForBall";
		}
	}
	
	[StateAction(0)] // this.WaitingForBall
	public void WaitingForBall(StateController state) {
		if (state.entering) {
			waitPhase = 0;
		}
		// Works in two phases: tell the trooper to catch once the ball is ready, then wait for
		// PrepareToCatch before launching and starting the dispenser's flight.
		if (waitPhase == 0 && tDispState.state == "BallReady") {
			beh.Catch();
			Debug.Log("Awaiting catch confirmation");
			waitPhase = 1;
		}
		if (waitPhase == 1 && awaitingCatch) {
			Debug.Log("Got catch confirmation");
			state.state = "LaunchingBall";
			tDispState.state = "DispensingForTrooper";
			awaitingCatch = false;
		}
	}
	
	[StateAction(0)] // this.LaunchingBall
	public void LaunchingBall(StateController state) {
		if (state.entering) {
			state.timeFrame = p.ballTravelTime;
		}
		if (!state.withinTime) {
			state.state = "HoldingBall";
		}
	}
	
	[StateAction(0)] // this.HoldingBall
	public void HoldingBall(StateController state) {
		if (state.entering) {
			state.timeFrame = p.ballHoldTime;
		}
		if (balls[1] != null) {
			balls[1].transform.position = beh.ballCatchPos;
		}
		// The trooper throws only when the character is idle, holding a ball or has just thrown,
		// not while it is answering, knocked or falling.
		if (!state.withinTime
				&& scratchState.StateInSet("BetweenBalls", "ScratchHasBall", "ScratchBallAway")
				) {
			state.state = "Throwing";
		}
	}
	
	[StateAction(0)] // this.Throwing
	public void Throwing(StateController state) {
		if (state.entering) {
			beh.Throw();
		}
		// The ball stays in hand until throwAnimTime passes, then TronBall's timers take over.
		if (state.time > p.throwAnimTime) {
			state.state = "TrooperBallAway";
			ballScripts[1].Throw();
		}
		else {
			balls[1].transform.position = beh.ballCatchPos;
		}
	}
	
	private Vector3 ThrowVelocity(Vector3 releasePoint, float accuracy) {
		Vector3 platformPos = scratch.position + Vector3.up * p.scratchTargetHeight;
		// Miss distance is random^accuracy times maxMissDistance, to a random side along the
		// trooper's right. Accuracy 1 gives a uniform spread, and higher values pull toward a hit;
		// e.g. random 0.5 with accuracy 2 gives a quarter of the maximum.
		float missDist = Mathf.Pow(UnityEngine.Random.value, accuracy) * p.maxMissDistance;
		float dir = Mathf.Sign(UnityEngine.Random.value - 0.5f);
		Vector3 targetPos = platformPos + trooper.transform.right * (missDist * dir);
		// Aims in a straight line at the fixed speed trooperThrowVelocity.
		return (targetPos - releasePoint).normalized * p.trooperThrowVelocity;
	}
	
	[StateAction(0)] // this.TrooperBallAway
	public void TrooperBallAway(StateController state) {
		if (state.entering) {
			// RB.position is world space
			balls[1].rigidbody.isKinematic = false;
			Vector3 tV = ThrowVelocity(balls[1].transform.position, 1);
			balls[1].rigidbody.velocity = tV;
		}
		// Runs once: the throw is set in the entering pass and the state moves on at once.
		state.state = "Evading";
	}
	
	private Vector3 RandomXZCirclePos() {
		// Returns a point in the unit disc, with x uniform across it and then z uniform along the
		// chord at that x.
		float x = 1f - 2f * UnityEngine.Random.value;
		float zLimit = Mathf.Sqrt(1f - x * x);
		float z = 2f * zLimit * UnityEngine.Random.value - zLimit;
		Vector3 randPosXZ = new Vector3(x, 0, z);
		return randPosXZ;
	}
	
	[StateAction(0)] // this.Evading
	public void Evading(StateController state) {
		if (state.entering) {
			// Walks to random points within platformUsableRadius of the platform centre until the
			// dispenser has another ball ready.
			beh.WalkTo(p.trooperPlatform.TransformPoint(RandomXZCirclePos() * p.platformUsableRadius));
		}
		// Pick a new random destination when we arrive at this one
		if (beh.arrived) {
			evadePos = p.trooperPlatform.TransformPoint(RandomXZCirclePos() * p.platformUsableRadius);
			beh.WalkTo(evadePos);
		}
		// Trigger this.GettingBall when we get a ball
		if (tDispState.state == "BallReady") {
			state.state = "GettingBall";
		}
	}
	
	[StateAction(0)] // this.TrooperKnockedFlying
	public void TrooperKnockedFlying(StateController state) {
		if (state.entering) {
			trooperKnockVelocity = trooperFlyDir.normalized * p.trooperKnockSpeed;
			// Sends the trooper's ball home, starting downward.
			ballScripts[1].ReturnHome(-Vector3.up);
		}
		Vector3 deltaPos = trooperKnockVelocity * Time.deltaTime;
		Vector3 nextPlanarPos = Vector3.Scale(trooper.transform.position + deltaPos, xz);
		float nextPlanarDist = (nextPlanarPos - Vector3.Scale(p.trooperPlatform.position, xz)).magnitude;
		
		// Moves at a speed that drops by trooperKnockDecel per second. The trooper falls if the
		// next step would leave the platform radius, or goes back to Evading once its speed is
		// under 1 while still on the platform.
		if (nextPlanarDist <= p.platformRadius && trooperKnockVelocity.sqrMagnitude >= 1) {
			trooper.transform.position += deltaPos;
			trooperKnockVelocity -= trooperKnockVelocity.normalized * (p.trooperKnockDecel * Time.deltaTime);
		}
		else if (nextPlanarDist > p.platformRadius) {
			troopersBeaten++;
			state.state = "TrooperFalling";
		}
		else {
			state.state = "Evading";
		}
	}
	
	[StateAction(0)] // this.TrooperFalling
	public void TrooperFalling(StateController state) {
		if (state.entering) {
			trooperFallSpeed = 0f;
			state.timeFrame = p.trooperFallTime;
		}
		if (state.withinTime) {
			trooper.transform.position -= Vector3.up * trooperFallSpeed * Time.deltaTime;
			trooperFallSpeed += p.trooperFallAccel * Time.deltaTime;
		}
		else if (troopersBeaten == troopersToBeat) {
			state.state = "BeginningFinish";
		}
		else {
			MonoBehaviour.Destroy(trooper);
			state.state = "SpawnTrooper";
		}
	}
	
	[StateAction(0)] // this.BeginningFinish
	public void BeginningFinish(StateController state) {
		if (state.entering) {
			sDispState.state = "DispLowering";
		}
		// Waits for the character's dispenser to finish lowering before moving the planks.
		if (sDispState.state == "DispDown") {
			state.state = "Finish";
		}
	}
	
	[StateAction(0)] // this.Finish
	public void Finish(StateController state) {
		if (state.entering) {
			state.timeFrame = p.plankTime;
		}
		
		// Move planks out
		p.nearPlank.position = Vector3.Lerp(
			nearPlankOrigin,
			nearPlankOrigin + Vector3.right * p.nearPlankLength,
			state.progress
		);
		p.farPlank.position = Vector3.Lerp(
			farPlankOrigin,
			farPlankOrigin + Vector3.right * p.farPlankLength,
			state.progress
		);
		
		if (!state.withinTime) {
			state.Halt();
		}
	}
	
	// Dispenser state

	[StateAction(1, 2)] // this.DispDown
	public void DispDown(StateController state) {
		if (state.entering) {
			// Down is 180 degrees. DispRaising turns from 180 to 360, back to upright, and
			// DispLowering turns from 0 to -180.
			dispensers[state.id].localRotation = Quaternion.AngleAxis(180, dispensers[state.id].right);
		}
	}
	
	[StateAction(1, 2)] // this.DispRaising
	public void DispRaising(StateController state) {
		if (state.entering) {
			state.timeFrame = p.dispenserRotateTime;
		}
		float alpha = Easing(p.dispenserRotateEase, state.progress);
		if (state.withinTime) {
			dispensers[state.id].localRotation = Quaternion.AngleAxis(180 + alpha * 180, Vector3.right);
		}
		else {
			state.state = "LiftingBall";
		}
	}
	
	[StateAction(1, 2)] // this.LiftingBall
	public void LiftingBall(StateController state) {
		if (state.entering) {
			dispensers[state.id].localRotation = Quaternion.identity;	
			balls[state.id] = (GameObject) MonoBehaviour.Instantiate(
				Resources.Load("Prefabs/Items/TronBall"), dispensers[state.id].position, Quaternion.identity
			);
			ballScripts[state.id] = (TronBall) balls[state.id].GetComponent("TronBall");
			ballScripts[state.id].supervisor = this;
			ballScripts[state.id].dispenserId = state.id;
			// The trooper's ball (id 1) targets the character and the character's ball targets the
			// current trooper, so a trooper must exist by the end of DispRaising.
			ballScripts[state.id].target = (state.id != 1) ? trooper.transform : scratch;
			state.timeFrame = p.dispenserLiftTime;
			ballScripts[state.id].hitRadius = 2f;
		}
		Vector3[] b = p.ballPath;
		// ballPath holds four local points used as start, first control, second control and end at
		// indices 0 to 3, which explains the argument order passed to Interp.
		if (state.withinTime) {
			balls[state.id].transform.position = dispensers[state.id].TransformPoint(
				CubicBez.Interp(b[0], b[3], b[1], b[2], state.progress)
			);
		}
		else {
			state.state = "BallReady";
		}
	}
	
	[StateAction(1, 2)] // this.BallReady
	public void BallReady(StateController state) {
		if (state.entering) {
			// Snaps the ball to the path end, so it rests exactly at trooperBallLaunchPos.
			balls[state.id].transform.position = dispensers[state.id].TransformPoint(p.ballPath[3]);
		}
	}
	
	[StateAction(1)] // this.DispensingForTrooper
	public void DispensingForTrooper(StateController state) {
		if (state.entering) {
			balls[state.id].transform.position = trooperBallLaunchPos;
			// Sets up a parabola: nx runs from -1 to finishX, and the height (1 - nx*nx) *
			// ballMaxHeight starts at 0, peaks at nx 0 and ends at ballMaxHeight -
			// ballCatchHeight. E.g. max 4 and catch 1 give finishX 0.5 and an end 3 above launch.
			finishX = Mathf.Sqrt(p.ballCatchHeight / p.ballMaxHeight);
			MonoBehaviour.Instantiate(
				Resources.Load("Prefabs/Items/DispenserRush"), trooperBallLaunchPos,
				Quaternion.FromToRotation(Vector3.forward, trooperBallPathDir)
			);
			state.timeFrame = p.ballTravelTime;
		}
		if (!state.withinTime) {
			// If the trooper is not holding the ball when the flight ends, the ball is sent home
			// from where it is.
			if (state.id == 1 && mainState.state != "HoldingBall") {
				Debug.Log("Ball missed");
				float missedSpeed = 1f + finishX - 1f;
				// Keep same x, z delta;
				Vector3 deltaPos = Vector3.up * 0.5f * (-2f * missedSpeed * p.ballMaxHeight);
				ballScripts[1].ReturnHome(deltaPos);
			}
			state.state = "DispLowering";
		}
		else {
			float nx = state.progress * (1 + finishX) - 1;
			// Adds ballLaunchTravel, in trooper-dispenser axes, linearly over the flight on top of
			// the height curve.
			balls[state.id].transform.position = 
				  trooperBallLaunchPos
				+ Vector3.up * ((1 - nx * nx) * p.ballMaxHeight)
				+ p.trooperDispenser.TransformDirection(p.ballLaunchTravel) * state.progress;
		}
	}
	
	[StateAction(1, 2)] // this.DispLowering
	public void DispLowering(StateController state) {
		if (state.entering) {
			state.timeFrame = p.dispenserRotateTime;
		}
		float alpha = Easing(p.dispenserRotateEase, state.progress);
		if (state.withinTime) {
			dispensers[state.id].localRotation = Quaternion.AngleAxis(-alpha * 180, Vector3.right);
		}
		else {
			state.state = "DispDown";
		}
	}
	
	// Scratch state
	
	[StateAction(3)] // this.BetweenBalls
	public void BetweenBalls(StateController state) {
	}
	
	private bool Firing() {
		return Input.GetMouseButtonDown(0) || Input.GetKeyDown("f");
	}
	
	[StateAction(3)] // this.ScratchWantsBall
	public void ScratchWantsBall(StateController state) {
		if (state.entering) {
			int multiple, multOf;
			// Builds a new fact card for each request, placed above the dispenser and turned 90
			// degrees about up, with the answer 3.6 units below it.
			factID = RFC.GetNextFact(out multiple, out multOf);
			fact = new FactSplitCard(multiple, multOf);
			
			Transform factTransform = fact.GetFactTransform();
			factTransform.position = p.scratchDispenser.position + Vector3.up*p.factFloatHeight;
			factTransform.rotation = p.scratchDispenser.rotation * Quaternion.Euler(Vector3.up * 90f);
			
			Transform answerTransform = fact.GetAnswerTransform();
			answerTransform.position = factTransform.position - Vector3.up * 3.6f;
			answerTransform.rotation = factTransform.rotation;
			
			state.timeFrame = p.factResponseTime;
			timedOut = false;
		}
		// After factResponseTime the correct answer is shown once; timedOut prevents repeating it.
		if (!state.withinTime && !timedOut) {
			fact.DisplayCorrectAnswerGreen(0.5f, true);
			timedOut = true;
		}
		
		int factResult = fact.DoFrame();
		switch (factResult) {
			case CORRECT_ONCE:
				fact.DisplayCorrectAnswerGreen(0.5f);
				break;
			case WRONG:
				fact.DisplayWrongAnswerRed(1f);
				break;
			case GET_BALL:
				state.state = "ScratchGettingBall";
				break;
			
			case CORRECT_TWICE:
				fact.DisplayCorrectAnswerGreen(1f, true);
				break;
			
			// No-animation states
			case WRONG_DESTROY:
				RFC.SetFactResult(factID, false);
				fact.Destroy();
				// A wrong answer fires the ready ball at the character.
				state.state = "BallPunishesScratch";
				break;
			case CORRECT_DESTROY:
				RFC.SetFactResult(factID, true);
				fact.Destroy();
				int bonusPoints = 0;
				int bonusPointIndex = 10;
				// A correct answer also sends a bonus from above the dispenser to just above the
				// character.
				Vector3 bonusPosition = p.scratchDispenser.position + Vector3.up * 3f;
				Vector3 bonusTarget = G.player.GetPosition();
				Vector3 bonusOffset = new Vector3(0,2f,0);
				TABonus.AddBonus(bonusPoints, bonusPointIndex, bonusPosition, bonusTarget + bonusOffset);
				state.state = "ScratchGettingBall";
				break;
		}
		
	}
	
	[StateAction(3)] // this.BallPunishesScratch
	public void BallPunishesScratch(StateController state) {
		if (state.entering) {
			// Scratch pressed the button without answering
			Vector3 xzDiff = Vector3.Scale(scratch.position - p.scratchDispenser.position, xz);
			// Launch ball at scratch
			balls[2].rigidbody.isKinematic = false;
			balls[2].rigidbody.velocity = xzDiff.normalized * p.scratchThrowVelocity;
			ballScripts[2].target = scratch;
			// A very short colliderDelay lets the ball collide almost at once.
			ballScripts[2].colliderDelay = 0.01f;
			ballScripts[2].Throw();
		}
	}
	
	
	[StateAction(3)] // this.ScratchGettingBall
	public void ScratchGettingBall(StateController state) {
		if (state.entering) {
			state.timeFrame = p.ballTravelTime;
		}
		if (!state.withinTime) {
			state.state = "ScratchHasBall";
		}
	}
	
	[StateAction(3)] // this.ScratchHasBall
	public void ScratchHasBall(StateController state) {
		if (state.entering) {
			state.timeFrame = p.scratchPowerDecayTime;
			meterScript.alpha = 1f;
		}
		// The ball rides one unit above the character.
		balls[2].transform.position = scratch.position + Vector3.up * 1f;
		// Power falls linearly from 1 to 0 over scratchPowerDecayTime and feeds both the meter and
		// the throw speed.
		ballPowerFraction = Mathf.Max(0f, 1f - state.progress);
		meterScript.level = ballPowerFraction;
		if (Firing()) {
			state.state = "ScratchBallAway";
			meterScript.alpha = 0.5f;
			meterScript.level = 0f;
		}
		// If time runs out without a throw, the meter dims and the ball returns home along the
		// character's forward.
		if (!state.withinTime) {
			meterScript.alpha = 0.5f;
			ballScripts[2].ReturnHome(scratch.forward);
			state.state = "BetweenBalls";
		}
	}
	
	[StateAction(3)] // this.ScratchBallAway
	public void ScratchBallAway(StateController state) {
		if (state.entering) {
			// RB.position is world space
			balls[2].rigidbody.isKinematic = false;
			// The throw direction is forward tilted up by scratchThrowGradient, e.g. 1 gives 45
			// degrees, and the speed is full throw speed times the power left.
			balls[2].rigidbody.velocity =
				  (scratch.forward
				+ scratch.up * p.scratchThrowGradient).normalized
				* p.scratchThrowVelocity * ballPowerFraction;
			ballScripts[2].Throw();
		}
		
		// Single pass: throw on entering, then go back to BetweenBalls.
		state.state = "BetweenBalls";
	}
	
	[StateAction(3)] // this.ScratchKnockedFlying
	public void ScratchKnockedFlying(StateController state) {
		if (state.entering) {
			// Only a ball still being held is sent home; a ball already thrown keeps its own
			// flight.
			if (state.prevState == "ScratchHasBall") {
				ballScripts[2].ReturnHome(-Vector3.up);
			}
			scratchKnockVelocity = scratchFlyDir.normalized * p.scratchKnockSpeed;
		}
		
		Vector3 deltaPos = scratchKnockVelocity * Time.deltaTime;
		Vector3 nextPlanarPos = Vector3.Scale(scratch.position + deltaPos, xz);
		float nextPlanarDist = (nextPlanarPos - Vector3.Scale(p.scratchPlatform.position, xz)).magnitude;
		// Uses the same decelerating slide as the trooper's, but either leaving the platform or
		// slowing below 1 ends in ScratchFalling.
		if (nextPlanarDist <= p.platformRadius && scratchKnockVelocity.sqrMagnitude >= 1) {
			scratch.position += deltaPos;
			scratchKnockVelocity -= scratchKnockVelocity.normalized * (p.scratchKnockDecel * Time.deltaTime);
		}
		else {
			state.state = "ScratchFalling";
		}
	}
	
	[StateAction(3)] // this.ScratchFalling
	public void ScratchFalling(StateController state) {
		if (state.entering) {
			state.timeFrame = 0.25f;
		}
		// The rematerialise sequence itself starts from the fall-height check in Update.
		if (!state.withinTime) {
			state.state = "BetweenBalls";
		}
	}
	
	[StateAction(3)] // this.ScratchPreMaterialising
	public void ScratchPreMaterialising(StateController state) {
		if (state.entering) {
			// Controls stay off from here until ScratchMaterialising finishes.
			scratch.position = p.scratchPlatform.position;
			G.player.SetAlpha(0f);
			G.player.PushMaterial(p.scratchTeleportMaterial);
			G.player.mouseRotationEnabled = false;
			G.player.mouseTranslationEnabled = false;
			G.player.jumpingEnabled = false;
			G.player.throwingEnabled = false;
			
			scratchRenderer = G.player.GetRenderer();
			scratchRenderer.material.SetFloat("_amplitude", 1f);
			scratchRenderer.material.SetFloat("_alpha", 1f);
			state.timeFrame = p.prematerialiseTime;
		}
		G.player.SetAlpha(0f);
		// The teleport material's amplitude runs from 1 to 0, with fresh random and phase values
		// each frame.
		scratchRenderer.material.SetFloat("_amplitude", (1f - state.progress) * 1f);
		scratchRenderer.material.SetFloat("_randParam", UnityEngine.Random.value);
		scratchRenderer.material.SetFloat("_phase", Mathf.Repeat(Time.time, 1f));
		if (!state.withinTime) {
			state.state = "ScratchMaterialiseQuestion";
		}
	}
	
	[StateAction(3)] // this.ScratchMaterialiseQuestion
	public void ScratchMaterialiseQuestion(StateController state) {
		if (state.entering) {
			
			int multiple, multOf;
			factID = RFC.GetNextFact(out multiple, out multOf);
			fact = new FactSplitCard(multiple, multOf);
			
			Transform factTransform = fact.GetFactTransform();
			factTransform.position = p.scratchPlatform.position + Vector3.up*p.factFloatHeight;
			factTransform.rotation = p.scratchPlatform.rotation * Quaternion.Euler(Vector3.up * 90f);
			
			Transform answerTransform = fact.GetAnswerTransform();
			answerTransform.position = factTransform.position - Vector3.up * 3.6f;
			answerTransform.rotation = factTransform.rotation;
			
			state.timeFrame = p.factResponseTime;
			timedOut = false;
		}
		if (!state.withinTime && !timedOut) {
			fact.DisplayCorrectAnswerGreen(0.1f, true);
			timedOut = true;
		}
		else {
			// Keeps the character hidden on every frame except the one that shows the timed-out
			// answer.
			G.player.SetAlpha(0f);
		}
		
		int factResult = fact.DoFrame();
		switch (factResult) {
			case CORRECT_ONCE:
				fact.DisplayCorrectAnswerGreen(0.5f);
				break;
			case WRONG:
				fact.DisplayWrongAnswerRed(1f);
				break;
			
			// No-animation states
			case GET_BALL:
				// Every finishing result, right or wrong, leads to ScratchMaterialising.
				G.player.SetAlpha(1f);
				state.state = "ScratchMaterialising";
				break;
			case CORRECT_TWICE:
				fact.DisplayCorrectAnswerGreen(1f, true);
				break;
			case WRONG_DESTROY:
				RFC.SetFactResult(factID, false);
				fact.Destroy();
				G.player.SetAlpha(1f);
				state.state = "ScratchMaterialising";
				break;
			case CORRECT_DESTROY:
				RFC.SetFactResult(factID, true);
				fact.Destroy();
				G.player.SetAlpha(1f);
				state.state = "ScratchMaterialising";
				break;
		}
		
	}
	
	[StateAction(3)] // this.ScratchMaterialising
	public void ScratchMaterialising(StateController state) {
		if (state.entering) {
			G.player.SetAlpha(0f);
			state.timeFrame = p.materialiseTime;
		}
		G.player.SetAlpha(state.progress);
		// Crossfades the two: the character fades in as the teleport material fades out.
		scratchRenderer.material.SetFloat("_alpha", (1f - state.progress) * 1f);
		if (!state.withinTime) {
			// Restores the material and controls changed in ScratchPreMaterialising.
			G.player.PopMaterial();
			G.player.SetAlpha(1f);
			G.player.mouseRotationEnabled = true;
			G.player.mouseTranslationEnabled = true;
			G.player.jumpingEnabled = true;
			G.player.throwingEnabled = true;
			state.state = "BetweenBalls";
		}
	}
	
}
