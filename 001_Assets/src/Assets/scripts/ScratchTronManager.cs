/*
 * Drives the player character through holding a ball, being knocked across a circular platform,
 * and a scripted fall-and-teleport sequence. Each stage is a state of one StateController, which
 * calls the [StateAction] method with the matching name. Update watches how far the character has
 * dropped below the platform and posts a single "Fall" message, and only ScratchPreAppearing
 * re-arms that check. LateUpdate pins a held ball to the character after the frame's movement. The
 * first fall plays a camera move, two tunnel views and a teleport fade, while later falls go
 * straight to QuickTeleport. Many fields are written in one state's entering block and read by
 * later states, so the order of states matters.
 */
using UnityEngine;

public class ScratchTronManager : MessageExchanger
{
	StateController state;
	NewTronSupervisor supervisor;
	ScratchTronManagerParams p;
	/// <summary>
	/// Latches after a "Fall" is posted so the message goes out once per fall; only
	/// ScratchPreAppearing clears it.
	/// </summary>
	bool fallDetected = false;
	/// <summary>
	/// Multiplying component-wise by (1,0,1) drops the vertical part of a vector.
	/// </summary>
	Vector3 xz = Vector3.right + Vector3.forward;
	
	private Transform ball;
	private bool hasBall;
	private Transform trooper;
	private Transform scratch;
	
	public ScratchTronManager(MessageRelay newRelay, ScratchTronManagerParams pm, NewTronSupervisor newSuper)
	{
		p = pm;
		state = new StateController(this, "Ready", newRelay);
		state.StartJournaling("ScratchTron");
		// The same transform is fetched again in several states' entering blocks before they move
		// it.
		scratch = G.player.GetTransform();
		supervisor = newSuper;
	}
	
	public StateController mailbox
	{
		get {return state;}
	}
	
	public void Update()
	{
		if (!fallDetected)
		{
			// Fires when the character is more than fallHeight below the platform origin; e.g.
			// platform y 10, fallHeight 5 and character y 4 give 6 > 5.
			if (p.platform.position.y - scratch.position.y > p.fallHeight)
			{
				state.SendSelfMessage("Fall");
				fallDetected = true;
			}
		}
		state.Update();
	}
	
	[Receives("ReleaseBall")]
	public void ReleaseBall(Message msg)
	{
		hasBall = false;
	}
	
	[Receives("NewTrooper")]
	public void TrooperChanged(Message msg)
	{
		trooper = (Transform)msg.attachment;
	}
	
	[Receives("TargetHit")]
	public void HandleTrooperHit(Message msg)
	{
		 Vector3 direc = (Vector3)msg.attachment;
		state.SendMessage(supervisor, "TrooperHit", direc);
	}
	
	/// <summary>
	/// Runs after the frame's movement, so the held ball sits at ballPos in the character's local
	/// axes and turns with it.
	/// </summary>
	public void LateUpdate()
	{
		if (hasBall)
		{
			ball.position = scratch.position + scratch.TransformDirection(p.ballPos);
		}
	}

	[StateAction]
	public void Ready(StateController state)
	{
		state.MapResponses("ScratchHit", "ScratchHitQuestion", "ControlBall", "HoldingBall");
		
		if (state.Receiving("Fall"))
		{
			// The long sequence plays only for the first fall; shownFallSequence is set in
			// ScratchPreAppearing.
			if (!shownFallSequence)
			{
				state.PushAndRespond("Falling");
			}
			else
			{
				state.PushAndRespond("QuickTeleport");
			}
		}
	}
	
	bool Firing()
	{
		return Input.GetMouseButtonDown(0) || Input.GetKeyDown("f");	// Fire with the mouse or F
	}
	
	[StateAction]
	public void HoldingBall(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = p.ballHoldTime;
			// The ball comes from the attachment of the message on top of the state stack; that
			// message's sender also receives HandleThrow and ReclaimBall.
			ball = (Transform)state.stackTop.attachment;
			hasBall = true;
		}
		
		// hasBall blocks a second throw during the same hold, since the state stays active until
		// its timer runs out.
		if (hasBall && Firing())
		{
			hasBall = false;
			// The aim point is scratchThrowVec in the character's local axes, offset from its
			// position.
			Vector3 target = scratch.position + scratch.TransformDirection(p.scratchThrowVec); 
			ThrowParams parms = new ThrowParams(ball.position, trooper, target, p.throwSpeed, p.trooperHitRadius);
			if (trooper == null)
			{
				Debug.Log("Null trooper");
			}
			state.SendMessage(state.stackTop.sender, "HandleThrow", parms);
		}
		
		// When ballHoldTime ends, a self "ReleaseBall" clears the hold flag, the sender is asked
		// to take the ball back, and control returns through ReplyAndStandby.
		if (!state.withinTime)
		{
			state.SendSelfMessage("ReleaseBall");
			state.SendMessage(state.stackTop.sender, "ReclaimBall");
			state.ReplyAndStandby();
		}
	}
	
	[StateAction]
	public void ScratchHitQuestion(StateController state)
	{
		state.state = "KnockedFlying";
	}

	[StateAction]
	public void KnockedFlying(StateController state)
	{
		if (state.entering)
		{
			// Only the horizontal part of the hit direction from the stack-top attachment is used,
			// and the 2D copy is normalised for CircleEdgeDist.
			hitDir = Vector3.Scale((Vector3)state.stackTop.attachment, xz);
			Vector2 horzHitDir = new Vector2(hitDir.x, hitDir.z);
			horzHitDir /= horzHitDir.magnitude;

			scratch = G.player.GetTransform();
			camTrans = G.cam.GetTransform();
			scratchOrigin = scratch.position;
			camPos = camTrans.position;
			
			Vector3 diff = scratchOrigin - p.platform.position;
			Vector2 horzDiff = new Vector2(diff.x, diff.z);
			// Dividing the offset by platformRadius turns the platform into a unit circle centred
			// at the origin, which is what CircleEdgeDist expects.
			Vector2 scale = horzDiff / p.platformRadius;
			// The unit-circle distance is scaled back to world units with platformMargin added, so
			// the slide ends beyond the rim; e.g. standing at the centre gives 1 * (margin +
			// radius).
			float dist = CircleEdgeDist(scale, horzHitDir) * (p.platformMargin + p.platformRadius);
			hitDir = hitDir.normalized * dist;
			// Duration is distance over knockSpeed, so the slide runs at a constant speed whatever
			// its length.
			state.timeFrame = dist / p.knockSpeed;
		}
		
		// Only x and z follow the lerp over progress, y is kept, and the camera is held at the
		// position it had on entry.
		Vector3 deltaPos = Vector3.Lerp(scratchOrigin, scratchOrigin + hitDir, state.progress);
		scratch.position = new Vector3(deltaPos.x, scratch.position.y, deltaPos.z);
		camTrans.position = camPos;
		
		if (!state.withinTime)
		{
			if (!shownFallSequence)
			{
				state.state = "Falling";
			}
			else
			{
				state.state = "QuickTeleport";
			}
		}

	}
	
	[StateAction]
	public void Falling(StateController state)
	{
		if (state.entering)
		{
			camTrans = G.cam.GetTransform();
			camOrigin = camTrans.position;
			camDest = p.fallCamLocator.position;

			// Control points sit one unit ahead of the starting camera and eight units back along
			// the locator's forward, so the camera arrives moving along that forward.
			pathCtrl1 = camOrigin + camTrans.forward * 1;
			pathCtrl2 = camDest - p.fallCamLocator.forward * 8;
			
			camInitRot = camTrans.rotation;
			camDestRot = p.fallCamLocator.rotation;

			state.timeFrame = 3;
		}
		
		float t = Mathf.Clamp01(state.time);
		camTrans.position = CubicBez.Interp(camOrigin, camDest, pathCtrl1, pathCtrl2,t);
		
		// Quaternion.Slerp clamps its parameter, so the rotation stays in step with the clamped
		// path parameter.
		camTrans.rotation = Quaternion.Slerp(camInitRot, camDestRot, state.time);
		
		
		if (!state.withinTime)
		{
			state.state = "FallingFirstView";
		}

	}
	

	
	[StateAction]
	public void FallingFirstView(StateController state)
	{
		if (state.entering)
		{
			// Create tunnel
			fallTunnelCone = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Items/FallTunnelCone"), Vector3.forward * 1000,
														Quaternion.AngleAxis(22.5f, Vector3.up));
			scratch = G.player.GetTransform();
			camTrans = G.cam.GetTransform();
			state.timeFrame = p.coneFallTime;
		}
		
		scratch.position = fallTunnelCone.transform.position + p.scratchConeTunnelPos;
		// Tumbles the character about its own right axis through a point scratchMidHeight up its
		// body, at tumbleSpeed degrees per second.
		scratch.RotateAround(scratch.position + scratch.up.normalized * p.scratchMidHeight, scratch.right, p.tumbleSpeed * Time.deltaTime);
		
		camTrans.position = scratch.position + p.camConeTunnelOffset;
		// In this view the camera uses world +x as its up vector; the later views use world up.
		camTrans.LookAt(scratch.position, Vector3.right);
		
		if (!state.withinTime)
		{
			state.state = "FallingSecondView";
		}
	}
	
	[StateAction]
	public void FallingSecondView(StateController state)
	{
		if (state.entering)
		{
			// Create tunnel
			Object.Destroy(fallTunnelCone);
			fallTunnel = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Items/FallTunnel"), Vector3.forward * 1000,
														Quaternion.identity);
			scratch = G.player.GetTransform();
			camTrans = G.cam.GetTransform();
			state.timeFrame = p.tunnelFallTime;
		}
		
		scratch.position = fallTunnel.transform.position + p.scratchTunnelOffset;
		scratch.RotateAround(scratch.position + scratch.up.normalized * p.scratchMidHeight, scratch.right, p.tumbleSpeed * Time.deltaTime);
		
		camTrans.position = scratch.position + p.camTunnelOffset;
		camTrans.LookAt(scratch.position, Vector3.up);
		
		if (!state.withinTime)
		{
			state.state = "TeleportBuildUp";
		}
	}
	
	[StateAction]
	public void TeleportBuildUp(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = p.teleportBuildUpTime;
			
			// Push teleport material onto scratch
			G.player.PushMaterial(p.teleportMaterial);
			scratchRend = G.player.GetRenderer();
			scratchRend.material.SetFloat("_alpha", 0);
		}
		
		scratch.position = fallTunnel.transform.position;
		scratch.RotateAround(scratch.position + scratch.up.normalized * p.scratchMidHeight, scratch.right, p.tumbleSpeed * Time.deltaTime);
		
		camTrans.position = scratch.position + p.camTunnelOffset;
		camTrans.LookAt(scratch.position, Vector3.up);
		
		// As progress runs 0 to 1 the teleport material fades in and the character fades out; e.g.
		// at 0.25 they are 0.25 and 0.75.
		scratchRend.material.SetFloat("_alpha", state.progress);
		G.player.SetAlpha(1 - state.progress);
		
		if (!state.withinTime)
		{
			state.state = "TeleportFade";
		}
	}
	
	
	[StateAction]
	public void TeleportFade(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = p.teleportFadeTime;
		}
		
		scratch.position = fallTunnel.transform.position;
		scratch.RotateAround(scratch.position + scratch.up.normalized * p.scratchMidHeight, scratch.right, p.tumbleSpeed * Time.deltaTime);
		camTrans.position = scratch.position + p.camTunnelOffset;
		camTrans.LookAt(scratch.position, Vector3.up);
		
		// The character stays hidden while the teleport material fades back out to 1 - progress.
		G.player.SetAlpha(0);
		scratchRend.material.SetFloat("_alpha", 1 - state.progress);
		
		if (!state.withinTime)
		{
			state.state = "ScratchPreAppearing";
		}
	}
	
	[StateAction]
	public void QuickTeleport(StateController state)
	{
		if (state.entering)
		{
			G.player.PushMaterial(p.teleportMaterial);
			scratchRend = G.player.GetRenderer();
			scratch.position = p.platform.position;
			state.timeFrame = 2;
		}
		
		G.player.SetAlpha(0);
		scratchRend.material.SetFloat("_alpha", 0);
		
		if (!state.withinTime)
		{
			state.state = "ScratchPreAppearing";
		}
	}

	/// <summary>
	/// Set once in ScratchPreAppearing and never cleared in this class, so every later fall or
	/// knock ends in QuickTeleport.
	/// </summary>
	bool shownFallSequence = false;
	
	[StateAction]
	public void ScratchPreAppearing(StateController state)
	{
		if (state.entering)
		{
			// Only the long sequence needs the tunnel removed and the character and camera placed,
			// because QuickTeleport has already moved the character.
			if (!shownFallSequence)
			{
				shownFallSequence = true;
				Object.Destroy(fallTunnel);
				scratch.position = p.platform.position;
				// Turns the character to face along the platform's negative right axis, and puts
				// the camera 10 units back along world z and 3 up.
				scratch.rotation = Quaternion.LookRotation(-p.platform.right);
				camTrans.position = scratch.position - Vector3.forward * 10 + Vector3.up * 3;
			}
			// Re-arms the fall check in Update for the next fall.
			fallDetected = false;
			state.timeFrame = 2;
		}
		
		G.player.SetAlpha(0);
		// Only the teleport material fades in here; ScratchAppearing then crossfades it with the
		// character itself.
		scratchRend.material.SetFloat("_alpha", state.progress);
		
		if (!state.withinTime)
		{
			state.state = "ScratchAppearing";
		}
	}
	
	
	[StateAction]
	public void ScratchAppearing(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = 2;
		}
		
		G.player.SetAlpha(state.progress);
		scratchRend.material.SetFloat("_alpha", 1-state.progress);
		
		if (!state.withinTime)
		{
			// Removes the teleport material pushed in TeleportBuildUp or QuickTeleport before
			// handing control back.
			G.player.PopMaterial();
			state.ReplyAndStandby();
		}
	}	

	// Working things

	Vector3 camPos;
	Vector3 camOrigin;
	Vector3 camDest;
	
	Vector3 pathCtrl1;
	Vector3 pathCtrl2;
 
	Quaternion camInitRot;
	Quaternion camDestRot;

	Transform camTrans;
	
	Vector3 scratchOrigin;
	
	GameObject fallTunnelCone;
	GameObject fallTunnel;
	Renderer scratchRend;
	
	Vector3 hitDir;
	
	/// <summary>
	/// Distance from pt along unit dir to the edge of the unit circle, found as the positive root
	/// of |pt + s*dir| = 1. Here b is the distance to the point on the line nearest the centre, and
	/// the square root is the half-chord from there. E.g. pt (0.5,0) and dir (1,0) give b = -0.5,
	/// diff = 0, root 1 and a result of 0.5.
	/// </summary>
	float CircleEdgeDist(Vector2 pt, Vector2 dir)
	{
		float b = Vector2.Dot(-pt, dir);
		Vector2 diff = pt + dir * b;
		float determinant = Mathf.Sqrt(1 - diff.sqrMagnitude);
		return b + determinant;
	}

}
