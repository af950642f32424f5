using UnityEngine;

public partial class WalkScratch_script
{
	// Scratch is the wrapper that carries this script, his CharacterController and his sounds, with his model
	// "Scratch" (the animations) under it; he faces his +x. His breathing loops on an AudioSource of its own.
	public void Awake()
	{
		scratchWrapper = gameObject;
		scratchForUnity = transform.Find("Scratch").gameObject;
		AwakeAnimationStates();
		scratchParticleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		// A source of its own, so the looping breath doesn't take over the wrapper's source used
		// for steps and grunts; it starts silent and Walk fades it.
		scratchBreathingAudio = new GameObject("ScratchBreathingAudio", typeof(AudioSource));
		scratchBreathingAudio.transform.parent = transform;
		scratchBreathingAudio.audio.clip = breathClip;
		scratchBreathingAudio.audio.loop = true;
		scratchBreathingAudio.audio.volume = 0.0f;
		
		ClearState();
		jumpState = JumpStateEnum.NOT;
		forceAJump = false;
		throwing = false;
		// -1 marks these timers as not running; Update and React test for it.
		timeToPlayOuchSound = -1.0f;
		startSadTime = -1.0f;
		startTime = -1.0f;
		lyingDownTime = 2.0f;
		controllerisGrounded = true;
		// Starts at the spawn height; afterwards it only follows him while grounded and not
		// jumping.
		lastY = transform.position.y;
		LastScratchTime = Time.time;
		animationComp.CrossFade("idle");
	}
	
	// up/w runs forward, down/s walks back, left/right (a/d) sidestep, slower while also going forward or back;
	// space (or forceAJump) jumps: arms out, up, coming down, touching down. The jump and gravity are per frame.
	// He stays put while he thinks, is sad, or is knocked down and gets up (React).
	protected void Walk()
	{
		ClearState();
		// React runs first, so flags it sets this frame already cut the input below.
		Vector3 knock = React();
		bool busy = thinking || beSad || blasted || lyingDown || revive;
		float inputForward = busy ? 0.0f : Input.GetAxis("Vertical");
		float inputSide = busy ? 0.0f : Input.GetAxis("Horizontal");
		float targetForward = inputForward * (inputForward > 0.0f ? RunSpeed : WalkSpeed);
		float targetSide = inputSide * (inputForward != 0.0f ? SideSlowSpeed : SideFastSpeed);
		// 8 per second: at 60 fps each frame closes about 13% of the gap to the target speed. Past
		// a deltaTime of 0.125 Lerp clamps and jumps straight there.
		float ease = Time.deltaTime * 8.0f;
		curForwardSpeed = Mathf.Lerp(curForwardSpeed, targetForward, ease);
		curSideSpeed = Mathf.Lerp(curSideSpeed, targetSide, ease);
		// Lerp never quite reaches zero; without the snap the standing, scratch and breath logic
		// below would never see a speed of 0.
		if (Mathf.Abs(curForwardSpeed) < SpeedEpsilon) curForwardSpeed = 0.0f;
		if (Mathf.Abs(curSideSpeed) < SpeedEpsilon) curSideSpeed = 0.0f;
		isRunningForward = curForwardSpeed > 0.0f;
		isRunningBackward = curForwardSpeed < 0.0f;
		
		if (controllerisGrounded && (jumpState == JumpStateEnum.NOT || jumpState == JumpStateEnum.TOUCHDOWN))
			moveDirection.y = 0.0f;
		switch (jumpState)
		{
		case JumpStateEnum.NOT:
			if (controllerisGrounded && (forceAJump || (!busy && Input.GetKeyDown("space"))))
			{
				forceAJump = false;
				jumpState = JumpStateEnum.ARMS;
				jumpStartTime = Time.time;
				animationComp.CrossFade("jump_up");
			}
			break;
		case JumpStateEnum.ARMS:
			// He leaves the ground 0.1 s after the arms-out animation starts.
			if (Time.time - jumpStartTime > 0.1f)
			{
				jumpState = JumpStateEnum.AIR;
				// moveDirection.y is a distance per frame handed to Move unscaled. At 60 fps
				// gravity takes about 0.022 off it each frame, so 0.3 rises for about 14 frames;
				// the jump's height depends on frame rate.
				moveDirection.y = jumpSpeed;
			}
			break;
		case JumpStateEnum.AIR:
			if (moveDirection.y < 0.0f)
			{
				jumpState = JumpStateEnum.AIR_BEGINLAND;
				animationComp.CrossFade("jump_down");
			}
			break;
		case JumpStateEnum.AIR_BEGINLAND:
			if (controllerisGrounded)
			{
				jumpState = JumpStateEnum.TOUCHDOWN;
				jumpStartTime = Time.time;
			}
			break;
		case JumpStateEnum.TOUCHDOWN:
			if (Time.time - jumpStartTime > 0.2f)
				jumpState = JumpStateEnum.NOT;
			break;
		}
		moveDirection.y -= gravity * Time.deltaTime;
		
		// Local (forward, 0, -side) turned to world space: he faces +x, and positive side input
		// moves along local -z. knock is world space and added after the turn.
		Vector3 step = (transform.TransformDirection(new Vector3(curForwardSpeed, 0.0f, -curSideSpeed)) + knock) * Time.deltaTime;
		// x and z are rebuilt every frame from speed times deltaTime, while y carries over from
		// frame to frame.
		moveDirection.x = step.x;
		moveDirection.z = step.z;
		controller.Move(moveDirection);
		controllerisGrounded = controller.isGrounded;
		if (controllerisGrounded && jumpState == JumpStateEnum.NOT)
			lastY = transform.position.y;
		
		// run, walk, sidestep, or standing: idle, and now and then a scratch
		if (throwing && Time.time - startThrowTime > animationComp["throw"].length)
			throwing = false;
		// Any movement or action restarts the wait before the next idle scratch.
		if (curForwardSpeed != 0.0f || curSideSpeed != 0.0f || busy || throwing || jumpState != JumpStateEnum.NOT)
		{
			Scratching = false;
			LastScratchTime = Time.time;
		}
		if (!busy && !throwing && jumpState == JumpStateEnum.NOT)
		{
			// Forward above WalkSpeed (3) plays run; walking back, or forward up to 3 while
			// speeding up, plays walk.
			if (curForwardSpeed > WalkSpeed) animationComp.CrossFade("run");
			else if (curForwardSpeed != 0.0f) animationComp.CrossFade("walk");
			else if (curSideSpeed > 0.0f) animationComp.CrossFade("sidert");
			else if (curSideSpeed < 0.0f) animationComp.CrossFade("sideleft");
			else if (Scratching)
			{
				if (Time.time - ScratchStartTime > scratchAnimationState.length)
				{
					Scratching = false;
					LastScratchTime = Time.time;
					// The next idle scratch comes 15 to 45 s after this one ends.
					NextScratch = Random.Range(15.0f, 45.0f);
					animationComp.CrossFade("idle");
				}
			}
			else if (Time.time - LastScratchTime > NextScratch)
			{
				Scratching = true;
				ScratchStartTime = Time.time;
				animationComp.CrossFade("scratch");
			}
			else if (!animationComp.IsPlaying("yeah")) animationComp.CrossFade("idle");
		}
		ManageScratchSounds();
		
		// he breathes harder the faster he runs, and holds his breath in a jump
		if (!breathClipPlayed)
		{
			scratchBreathingAudio.audio.Play();
			breathClipPlayed = true;
		}
		// Aims at forward speed over RunSpeed: 1 at a full run, 0.3 walking back at 3. Lerp by
		// deltaTime takes a few seconds to get there.
		float breath = jumpState == JumpStateEnum.NOT ? Mathf.Abs(curForwardSpeed) / RunSpeed : 0.0f;
		scratchBreathingAudio.audio.volume = Mathf.Lerp(scratchBreathingAudio.audio.volume, breath, Time.deltaTime);
	}
	
	// What the battles ask of him. A fact is asked (startThinking): he thinks until it is answered, right
	// (stopThinkingYeah: "yeah"), wrong on a card (sadThinking: sad) or else (stopThinking: idle); beSad plays "sad"
	// through once. The ogre's goo (blasted, hitVec) knocks him back for a second, he lies down for lyingDownTime and
	// gets up (revive); the battles wait until all three are over. Returns the knock's speed.
	protected Vector3 React()
	{
		if (startThinking)
		{
			// One-shot request, cleared here so it starts the think animation once.
			startThinking = false;
			thinking = true;
			animationComp.CrossFade("think");
		}
		if (stopThinking || stopThinkingYeah || sadThinking)
		{
			thinking = false;
			if (stopThinkingYeah) animationComp.CrossFade("yeah");
			else if (sadThinking) beSad = true;
			else animationComp.CrossFade("idle");
			// All three are cleared together; if more than one was set, yeah wins over sad and sad
			// over idle.
			stopThinking = false;
			stopThinkingYeah = false;
			sadThinking = false;
		}
		if (beSad)
		{
			// Negative means the sad animation hasn't started. It goes back to -1 when done, so
			// the next beSad starts over.
			if (startSadTime < 0.0f)
			{
				startSadTime = Time.time;
				animationComp.CrossFade("sad");
			}
			else if (Time.time - startSadTime > animationComp["sad"].length)
			{
				beSad = false;
				startSadTime = -1.0f;
			}
		}
		
		Vector3 knock = Vector3.zero;
		if (blasted)
		{
			if (startTime < 0.0f)
			{
				startTime = Time.time;
				animationComp.CrossFade("blasted");
			}
			float bt = Time.time - startTime;
			if (bt < 1.0f)
				knock = hitVec * (5.0f * (1.0f - bt));
			else
			{
				blasted = false;
				lyingDown = true;
				// startTime is reused as the clock of each stage and only goes back to -1 once he
				// has got up.
				startTime = Time.time;
			}
		}
		else if (lyingDown)
		{
			if (Time.time - startTime > lyingDownTime)
			{
				lyingDown = false;
				revive = true;
				startTime = Time.time;
				animationComp.CrossFade("getup");
			}
		}
		else if (revive)
		{
			if (Time.time - startTime > animationComp["getup"].length)
			{
				revive = false;
				startTime = -1.0f;
			}
		}
		return knock;
	}
}
