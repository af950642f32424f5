/*
 * Plays a scripted launch sequence as two state machines that advance together each frame:
 * mainState moves the player and ship, and camState moves the camera. Waiting watches the player's
 * horizontal distance to the hatch. Boarding then locks the player's controls, lowers the player
 * and switches the camera into its own chain of shots. The ship states light the engines, lift the
 * ship to the first flight-path point, turn it, raise its legs and fly it along a spline. Each
 * state records its starting pose in a field on its entering frame and interpolates from that pose
 * while its timeFrame runs.
 */
using UnityEngine;

public class PortSupervisor : MessageExchanger 
{
	public PortSupervisorParams p;
	private Vector3[] path;
	
	private Transform leftLiftEngine;
	private Transform rightLiftEngine;
	private EngineEffect leftLiftEngScript;
	private EngineEffect rightLiftEngScript;
	private EngineEffect leftThrustScript;
	private EngineEffect rightThrustScript;
	private Transform leftLeg;
	private Transform rightLeg;
	private Vector3 leftLegRaise;
	private Vector3 rightLegRaise;
	
	StateController mainState;
	StateController camState;
	
	/// <summary>
	/// Scaling by this mask zeroes the y component, so distances ignore height; for example an
	/// offset of (3, 5, 4) becomes (3, 0, 4) with magnitude 5.
	/// </summary>
	private Vector3 xz = Vector3.right + Vector3.forward;
	
	/// <summary>
	/// Only the main controller is exposed; camState stays private.
	/// </summary>
	public StateController mailbox 
	{
		get {return mainState;}
	}

	
	// Temps for being clean
	private Vector3 scratchOrigin;
	/// <summary>
	/// Set in Afterburn and read again by TakingOff as the start of the lift.
	/// </summary>
	private Vector3 shipOrigin;
	private Quaternion shipOrigRot;
	private Quaternion shipTargetRot;
	private Vector3 leftLegOrigin;
	private Vector3 rightLegOrigin;
	/// <summary>
	/// Assigned only when NormalCam is entered, so every later camera state depends on NormalCam
	/// having run first.
	/// </summary>
	private Transform camTransform;
	private Vector3 camOrigin;
	private Quaternion tViewEndRot;

	public PortSupervisor(PortSupervisorParams pm, Vector3[] flightPath) 
	{
		p = pm;
		path = flightPath;
		
		// The numbers 0 and 1 match the StateActionAttribute arguments on the handlers below,
		// which splits them between the two controllers.
		mainState = new StateController(this, "Waiting", 0);
		camState = new StateController(this, "NormalCam", 1);
		
		camState.StartJournaling("Camera");
		
		leftLiftEngine = p.shipLeftLiftEngine.transform;
		rightLiftEngine = p.shipRightLiftEngine.transform;
		leftLiftEngScript = (EngineEffect)p.shipLeftLiftEngine.GetComponent("EngineEffect");
		rightLiftEngScript = (EngineEffect)p.shipRightLiftEngine.GetComponent("EngineEffect");
		leftThrustScript = (EngineEffect)p.shipLeftThruster.GetComponent("EngineEffect");
		rightThrustScript = (EngineEffect)p.shipRightThruster.GetComponent("EngineEffect");
		
		// The legs are looked up by child name, with Landing2 used as the left leg and Landing1 as
		// the right.
		leftLeg = p.ship.Find("Landing2");
		rightLeg = p.ship.Find("Landing1");
		leftLegRaise = p.legRaiseVec;
		// Mirrors the raise across x so both legs fold symmetrically; for example (0.2, 0.5, 0)
		// becomes (-0.2, 0.5, 0) for the right leg.
		rightLegRaise = Vector3.Scale(leftLegRaise, new Vector3(-1.0f, 1.0f, 1.0f));
	}
	
	public void Update()
	{
		// The main controller runs before the camera, so a camera state set by Boarding is picked
		// up by camState within the same frame's update pass.
		mainState.Update();
		camState.Update();
	}
	
	/// <summary>
	/// One-dimensional cubic Bezier: t = 0 returns a, t = 1 returns b, and c1 and c2 shape the
	/// curve between them.
	/// </summary>
	float CubicInterp(float a, float b, float c1, float c2, float t) 
	{
		float it = 1.0f - t;
		return it*it*it*a + 3*t*it*it*c1 + 3*t*t*it*c2 + t*t*t*b;
	}
	
	float Easing(float c1, float c2, float t)
	{
		// With c1 = c2 = 0 the control points are 0.33 and 0.66, which is almost linear: t = 0.5
		// gives about 0.496. Negative values slow the start or speed up the finish.
		return CubicInterp(0.0f, 1.0f, 0.33f + (c1*0.33f), 0.66f + (c2*0.33f), t);
	}
		
	[StateActionAttribute(0)]
	public void Waiting(StateController state) 
	{
		if ((Vector3.Scale(G.player.GetPosition() - p.hatchMarker.position, xz)).magnitude < p.hatchDetectRadius) 
		{
			state.state = "Boarding";
		}
	}
	
	[StateActionAttribute(0)]
	public void Boarding(StateController state) 
	{
		// Player input is frozen and the camera is sent to CamWithdrawing once, when the boarding
		// state begins.
		if (state.entering) {
			G.player.mouseRotationEnabled = false;
			G.player.mouseTranslationEnabled = false;
			G.player.throwingEnabled = false;
			G.player.jumpingEnabled = false;
			camState.state = "CamWithdrawing";
			state.timeFrame = p.hatchDescentTime;
			
		}
		Transform scratch = G.player.GetTransform();
		// The start position is captured only once, so the lerp runs from a fixed origin instead
		// of compounding from each frame's moved position.
		if (state.entering) scratchOrigin = scratch.position;
		scratch.position = Vector3.Lerp(scratchOrigin, scratchOrigin - (Vector3.up * p.hatchDescent), state.progress);
		
		// When the timeFrame has elapsed, the machine moves on to the next stage of the sequence.
		if (!state.withinTime) 
		{
			state.state = "Preparing";
		}
	}
	
	[StateActionAttribute(0)]
	public void Preparing(StateController state) 
	{
		if (state.entering) 
		{
			state.timeFrame = p.engineDelay;
		}
		
		if (!state.withinTime) 
		{
			state.state = "Igniting";
		}
	}

	[StateActionAttribute(0)]
	public void Igniting(StateController state)
	{
		if (state.entering) 
		{
			leftLiftEngScript.Ignite();
			rightLiftEngScript.Ignite();
			state.timeFrame = p.afterburnDelay;
		}

		if (!state.withinTime) 
		{
			state.state = "Afterburn";
		}
	}

	[StateActionAttribute(0)]
	public void Afterburn(StateController state)
	{
		if (state.entering) {
			shipOrigin = p.ship.position;
			state.timeFrame = p.afterburnRampTime;
		}

		// Lift engine power follows the ramp progress.
		leftLiftEngScript.SetPowerLevel(state.progress);
		rightLiftEngScript.SetPowerLevel(state.progress);
		// The offset is added to the captured origin, so the shake does not accumulate. Because
		// Random.value is in [0, 1] and is applied to all three axes, the ship only jitters along
		// the positive diagonal.
		p.ship.transform.position = shipOrigin + (Vector3.one * (Random.value * p.shipJudder));

		if (!state.withinTime) 
		{
			state.state = "TakingOff";
		}
	}
	
	[StateActionAttribute(0)]
	public void TakingOff(StateController state)
	{
		if (state.entering) 
		{
			state.timeFrame = p.takeOffTime;
		}

		// path[0] is also the first point of the spline that Away flies along. The same judder as
		// Afterburn is added on top of the eased lift.
		p.ship.position = Vector3.Lerp(shipOrigin, path[0], Easing(p.takeOffEaseStart, p.takeOffEaseEnd, state.progress)) + 
						  (Vector3.one * (Random.value * p.shipJudder));

		if (!state.withinTime) 
		{
			state.state = "Hovering";
		}
	}
	
	[StateActionAttribute(0)]
	public void Hovering(StateController state)
	{
		if (state.entering) 
		{
			shipOrigRot = p.ship.rotation;
			// The target rotation faces world -x.
			shipTargetRot = Quaternion.LookRotation(-Vector3.right);
			state.timeFrame = p.hoverTime;
		}

		p.ship.rotation = Quaternion.Slerp(
								shipOrigRot, 
								shipTargetRot, 
								Easing(p.turnEaseStart, p.turnEaseEnd, state.progress));

		if (!state.withinTime) 
		{
			state.state = "LegRaising";
		}
	}
	
	[StateActionAttribute(0)]
	public void LegRaising(StateController state) 
	{
		if (state.entering) 
		{
			leftThrustScript.Ignite();
			rightThrustScript.Ignite();
			
			state.timeFrame = p.legRaiseTime;
			// Local positions are captured so the legs move relative to the ship as it moves.
			leftLegOrigin = leftLeg.localPosition;
			rightLegOrigin = rightLeg.localPosition;
		}

		leftLeg.localPosition = Vector3.Lerp(leftLegOrigin, leftLegOrigin + leftLegRaise, state.progress);
		rightLeg.localPosition = Vector3.Lerp(rightLegOrigin, rightLegOrigin + rightLegRaise, state.progress);
		
		if (!state.withinTime) 
		{
			state.state = "Away";
		}
	}

	[StateActionAttribute(0)]
	public void Away(StateController state) 
	{
		if (state.entering) 
		{
			// The lift engines shut off here, while the thrusters lit in LegRaising keep burning.
			leftLiftEngScript.TurnOff();
			rightLiftEngScript.TurnOff();

			state.timeFrame = p.finalFlightTime;
		}
		
		// Only the left thruster's level is checked. Both thrusters take the state's elapsed time
		// directly as their power level until the left one reaches 1.
		if(leftThrustScript.powerLevel < 1.0f) 
		{
			leftThrustScript.SetPowerLevel(state.time);
			rightThrustScript.SetPowerLevel(state.time);
		}
		
		// The ship faces opposite to the spline velocity. This state has no exit, so it keeps
		// flying the path.
		p.ship.transform.position = BSpline.Interp(path, state.progress);
		p.ship.rotation = Quaternion.LookRotation(-BSpline.Velocity(path, state.progress));
	}
	
	[StateActionAttribute(0)]
	public void Done(StateController state) 
	{
	}
	
	[StateActionAttribute(1)]
	public void NormalCam(StateController state) 
	{
		if (state.entering) 
		{
			camTransform = G.cam.GetTransform();
		}
	}
	
	[StateActionAttribute(1)]
	public void CamWithdrawing(StateController state) 
	{
		if (state.entering) 
		{
			// The camera's position when withdrawal starts becomes the lerp origin.
			camOrigin = camTransform.position;
			state.timeFrame = p.camWithdrawTime;
		}
	
		float u = Easing(p.camWithdrawEaseStart, p.camWithdrawEaseEnd, state.progress); 
		camTransform.position = Vector3.Lerp(camOrigin, p.camWithdrawMarker.position, u);
		// The camera keeps aiming at the hatch while it moves.
		camTransform.rotation = Quaternion.LookRotation(p.hatchMarker.position - camTransform.position);
		
		if (!state.withinTime) 
		{
			state.state = "LeftEngineView";
		}
	}
	
	[StateActionAttribute(1)]
	public void LeftEngineView(StateController state) 
	{
		if (state.entering) 
		{
			state.timeFrame = p.leftEngineViewTime;
		}
		
		// LeftEngineView, EnginePan and RightEngineView share one dolly line from the marker to a
		// point enginePanPullBack along its local forward. They use the fractions 0–0.3, 0.3–0.7
		// and 0.7–1.0, so the camera travels continuously across all three shots.
		camTransform.position = 
			Vector3.Lerp(p.enginePanPosMarker.position, 
				p.enginePanPosMarker.TransformPoint(Vector3.forward * p.enginePanPullBack),
				state.progress*0.3f);
				
		camTransform.rotation = Quaternion.LookRotation(leftLiftEngine.position - camTransform.position);
		
		if (!state.withinTime) 
		{
			state.state = "EnginePan";
		}
	}
	
	[StateActionAttribute(1)]
	public void EnginePan(StateController state) 
	{
		if (state.entering) 
		{
			state.timeFrame = p.enginePanTime;
		}
		
		camTransform.position = 
			Vector3.Lerp(p.enginePanPosMarker.position, 
				p.enginePanPosMarker.TransformPoint(Vector3.forward * p.enginePanPullBack),
				state.progress*0.4f + 0.3f);
		
		Quaternion left = Quaternion.LookRotation(leftLiftEngine.position - camTransform.position);
		Quaternion right = Quaternion.LookRotation(rightLiftEngine.position - camTransform.position);
		// The view turns from the left lift engine to the right one, recomputing both look
		// directions each frame from the moving camera.
		camTransform.rotation = Quaternion.Slerp(left, right, Easing(p.enginePanEaseStart, p.enginePanEaseEnd, state.progress));
		
		if (!state.withinTime) 
		{
			state.state = "RightEngineView";
		}
	}
	
	[StateActionAttribute(1)]
	public void RightEngineView(StateController state) 
	{	
		if (state.entering) 
		{
			state.timeFrame = p.rightEngineViewTime;
		}
		
		camTransform.position = 
			Vector3.Lerp(p.enginePanPosMarker.position, 
				p.enginePanPosMarker.TransformPoint(Vector3.forward * p.enginePanPullBack),
				state.progress*0.3f + 0.7f);
		camTransform.rotation = Quaternion.LookRotation(rightLiftEngine.position - camTransform.position);
								
		if (!state.withinTime) 
		{
			state.state = "SunsetView";
		}
		
	}
	
	[StateActionAttribute(1)]
	public void SunsetView(StateController state) 
	{
		if (state.entering) 
		{
			state.timeFrame = p.sunsetViewTime;
		}

		// A fixed shot that copies the marker's pose every frame.
		camTransform.position = p.sunsetCamMarker.position;
		camTransform.rotation = p.sunsetCamMarker.rotation;
		
		if (!state.withinTime) 
		{
			state.state = "TimesView";
		}
	}
	
	[StateActionAttribute(1)]
	public void TimesView(StateController state) 
	{
		if (state.entering) 
		{
			// Computed once from the camera's position, which SunsetView placed at the sunset
			// marker, so the turn ends aimed at the times symbol.
			tViewEndRot = Quaternion.LookRotation(p.timesSymbolMarker.position - camTransform.position);
			state.timeFrame = p.timesViewTime;
		}
		
		camTransform.position = p.sunsetCamMarker.position;
		camTransform.rotation = Quaternion.Slerp(
									p.sunsetCamMarker.rotation, 
									tViewEndRot, 
									Easing(p.timesViewEaseStart, p.timesViewEaseEnd, state.progress)
								);

		if (!state.withinTime) 
		{
			state.state = "TimesZoom";
		}
	}
	
	[StateActionAttribute(1)]
	public void TimesZoom(StateController state) 
	{
		if (state.entering) 
		{
			state.timeFrame = p.timesZoomTime;
		}
		
		// The rotation is held at the final TimesView heading while the camera slides toward the
		// symbol.
		camTransform.rotation = tViewEndRot;
		camTransform.position = Vector3.Lerp(p.sunsetCamMarker.position, 
				p.timesSymbolMarker.position,
				Easing(p.timesZoomEaseStart, p.timesZoomEaseEnd, state.progress)
			);
	}

}
