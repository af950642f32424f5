/*
 * Plays a scripted room transition. Two antennas are raised by message, a movie plays on a screen
 * with a wobbling vertical-hold effect, the screen shrinks away, the antennas are lowered, their
 * mounts slide out and the room sways. TransitionControllerParams holds the scene objects and
 * tuning values. The controller owns a private MessageRelay, gives it to both antennas and pumps
 * it before its own state each frame, so the antennas' replies reach it. Each state moves on by
 * assigning state.state.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class TransitionControllerParams
{
	public Transform leftAntennaMount;
	public Transform rightAntennaMount;
	
	public Transform movableWall;
	public Transform firstDoor;
	public Transform secondDoor;
	
	public Transform screen;
	public MovieTexture movie;
	public float screenShrinkTime;
	
	public float clampSlideDistance;
	public float clampSlideTime;
	public float clampSlideEase;
	
	public float roomSwayDistance;
	public float roomSwayTime;
	public float numSways;
	
	public float roomSlideDistance;
	public float roomSlideEndEase;
}

public class TransitionController : MessageExchanger
{
	TransitionControllerParams p;
	StateController state;
	MessageRelay relay;
	
	Antenna leftAnt;
	Antenna rightAnt;
	
	int raiseReplyCount;
	
	public TransitionController(TransitionControllerParams pm)
	{
		p = pm;
		relay = new MessageRelay();
		state = new StateController(this, "RaisingAntennae", relay);
		// Each mount needs a child named "Antenna" carrying an Antenna component, because the
		// constructor casts the result directly.
		leftAnt = (Antenna)p.leftAntennaMount.Find("Antenna").gameObject.GetComponent("Antenna");
		leftAnt.state.relay = relay;
		rightAnt = (Antenna)p.rightAntennaMount.Find("Antenna").gameObject.GetComponent("Antenna");
		rightAnt.state.relay = relay;
	}
	
	public StateController mailbox
	{
		get {return state;}
	}
	
	public void Update()
	{
		// The relay is updated first, so antenna replies are available when the state method runs
		// this frame.
		relay.Update();
		state.Update();
	}
	
	/// <summary>
	/// One-dimensional cubic Bezier from a to b, with control values c1 and c2, evaluated at
	/// parameter t.
	/// </summary>
	float CubicInterp(float a, float b, float c1, float c2, float t)
	{
		float omt = 1-t;		// one minus t
		return omt*omt*omt*a + 3*t*omt*omt*c1 + 3*t*t*omt*c2 + t*t*t*b;
	}
	
	/// <summary>
	/// Maps t in 0..1 onto 0..1. Ease 0 puts the controls near 0.33 and 0.66, which is close to
	/// linear, and ease 1 puts them at 0 and 0.99, giving a slow start and a slow end; at t = 0.5
	/// both give about 0.496.
	/// </summary>
	float Easing(float ease, float t)
	{
		return CubicInterp(0, 1, 0.33f - 0.33f*ease, 0.66f + 0.33f*ease, t);
	}
	
	[StateAction]
	public void RaisingAntennae(StateController state)
	{
		if (state.entering)
		{
			state.SendMessage(leftAnt, "Raise");
			state.SendMessage(rightAnt, "Raise");
			raiseReplyCount = 0;
		}
		
		// One reply is counted per antenna, so a count of two means both have finished;
		// LoweringAntennae reuses the same counter.
		if (state.ReceivingReply("Raise"))
		{
			raiseReplyCount++;
		}
		
		if (raiseReplyCount == 2)
		{
			state.state = "ShowingMovie";
		}
	}

	
	/// <summary>
	/// A damped spring drives the screen's vertical roll; it steps once per frame and is not scaled
	/// by frame time.
	/// </summary>
	float vHold;
	float vHoldVel;
	float vHoldAccel;
	
	[StateAction]
	public void ShowingMovie(StateController state)
	{
		if (state.entering)
		{
			p.screen.renderer.material.mainTexture = p.movie;
			p.movie.Play();
			vHold = 100;
		}
		
		p.screen.renderer.material.SetFloat("_VerticalHold", vHold);
		p.screen.renderer.material.SetFloat("_RandParam", Random.value);
		// Noise and misregistration follow the roll speed, so the picture clears as the spring
		// settles.
		p.screen.renderer.material.SetFloat("_NoiseLevel", Mathf.Abs(vHoldVel));
		p.screen.renderer.material.SetFloat("_DeReg", vHoldVel / 10);
		
		// E.g. from vHold 100 and velocity 0, accel becomes 1 and velocity 1, then vHold 99, accel
		// 0.99 and velocity 1.89; the 0.1 damping each frame lets the roll settle toward 0.
		vHold -= vHoldVel;
		vHoldAccel = vHold * 0.01f;
		vHoldVel += vHoldAccel - vHoldVel * 0.1f;
		
		// The state waits for the movie to stop by itself, then zeroes the spring so a later
		// showing starts from rest.
		if (!p.movie.isPlaying)
		{
			vHoldAccel = 0;
			vHoldVel = 0;
			vHold = 0;
			state.state = "ShrinkingScreen";
		}
	}
	
	[StateAction]
	public void ShrinkingScreen(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = p.screenShrinkTime;
		}
		
		// Shrink and alpha both run from 1 to 0 over screenShrinkTime.
		float shrink = 1 - state.progress;
		
		p.screen.renderer.material.SetFloat("_Shrink", shrink);
		p.screen.renderer.material.SetFloat("_Alpha", shrink);
		
		if (!state.withinTime)
		{
			state.state = "LoweringAntennae";
		}
	}
	
	[StateAction]
	public void LoweringAntennae(StateController state)
	{
		if (state.entering)
		{
			state.SendMessage(leftAnt, "Lower");
			state.SendMessage(rightAnt, "Lower");
			raiseReplyCount = 0;
		}
		
		if (state.ReceivingReply("Lower"))
		{
			raiseReplyCount++;
		}
		
		if (raiseReplyCount == 2)
		{
			state.state = "UnlockingClamps";
		}
	}

	Vector3 leftClampOrigin;
	Vector3 rightClampOrigin;
	
	[StateAction]
	public void UnlockingClamps(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = p.clampSlideTime;
			leftClampOrigin = p.leftAntennaMount.position;
			rightClampOrigin = p.rightAntennaMount.position;
		}
		
		float t = Easing(p.clampSlideEase, state.progress);
		// Positions are rebuilt from the stored origins each frame, so the mounts end exactly
		// clampSlideDistance along their forward axes once the eased t reaches 1.
		p.leftAntennaMount.position = leftClampOrigin + p.leftAntennaMount.forward * t * p.clampSlideDistance;
		p.rightAntennaMount.position = rightClampOrigin + p.rightAntennaMount.forward * t * p.clampSlideDistance;

		if (!state.withinTime)
		{
			state.state = "RoomLoose";
		}
	}
	
	Vector3 wallOrigin;
	Vector3 firstDoorOrigin;
	Vector3 secondDoorOrigin;
	
	[StateAction]
	public void RoomLoose(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = p.roomSwayTime;
			wallOrigin = p.movableWall.position;
			firstDoorOrigin = p.firstDoor.position;
			secondDoorOrigin = p.secondDoor.position;
		}
		
		// Makes numSways full sine cycles over roomSwayTime; with a whole number of sways the
		// offset is back at zero when progress reaches 1.
		float delta = Mathf.Sin(state.progress*2*Mathf.PI*p.numSways);

		// The wall and both doors use the wall's right axis and the same offset, so they move as
		// one piece.
		p.movableWall.position = wallOrigin + p.movableWall.right * delta * p.roomSwayDistance;
		p.firstDoor.position = firstDoorOrigin + p.movableWall.right * delta * p.roomSwayDistance;
		p.secondDoor.position = secondDoorOrigin + p.movableWall.right * delta * p.roomSwayDistance;
		
		if (!state.withinTime)
		{
			state.state = "RoomSliding";
		}
	}
	

	float startVelocity;
	
	[StateAction]
	public void RoomSliding(StateController state)
	{
		if (state.entering)
		{
			
		}
	}
}
