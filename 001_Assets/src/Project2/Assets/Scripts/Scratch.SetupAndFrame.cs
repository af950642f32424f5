using UnityEngine;

public partial class Scratch
{
	// Scratch is the scene's "ScratchWrapper" (his character controller and his sounds) with his model
	// "Scratch" (his animations) under it. He starts hidden: a level shows him with Enable().
	protected void _Scratch()
	{
		scratchWrapperGameObject = GameObject.Find("ScratchWrapper");
		scratchGameObject = scratchWrapperGameObject.transform.Find("Scratch").gameObject;
		scratchControl = (Exc_Ctl_ScratchControl)scratchWrapperGameObject.GetComponent(typeof(Exc_Ctl_ScratchControl));
		controller = (CharacterController)scratchWrapperGameObject.GetComponent(typeof(CharacterController));
		animationComp = (Animation)scratchGameObject.GetComponent(typeof(Animation));
		scratchParticleEmitter = (ParticleEmitter)scratchWrapperGameObject.GetComponentInChildren(typeof(ParticleEmitter));

		Thaw();
		materialChangeEnabled = true;
		goTransparent = false;
		forceAJump = false;
		throwing = false;
		alpha = 1.0f;
		// Starts fully opaque, matching alpha.
		SetAlpha(alpha);

		moveDirection = Vector3.zero;
		curForwardSpeed = 0.0f;
		curSideSpeed = 0.0f;
		jumpState = JumpStateEnum.NOT;
		controllerisGrounded = true;
		lastY = GetPosition().y;

		// The first idle scratch comes after 30 seconds of standing. Later ones come every 15 to
		// 45 seconds.
		nextScratch = 30.0f;
		lastScratchTime = Time.time;
		scratching = false;
		startSadTime = -1.0f;
		startBlastedTime = -1.0f;
		lyingDownTime = 2.0f;
		timeToPlayOuchSound = -1.0f;
		timeOfLastStep = Time.time;
		breathingSoundID = -1;	// his sounds have no breathing loop

		animationComp.CrossFade("idle");
		// Disabled last, after all his state is set up.
		Disable();
	}

	// One frame of Scratch: what callers asked for (thinking, sad, blasted), turning by the mouse and q/e,
	// moving by the arrows/WASD, jumping on space, throwing on a click or f, his animation and sounds.
	// Returns how the camera follows him: 0 standing, 1 going forward, 2 going back, 3 jumping.
	protected int _DoFrame()
	{
		Transform trans = scratchWrapperGameObject.transform;
		const float gravity = 20.0f;
		const float jumpSpeed = 8.0f;

		// Thinking over a fact, then happy, sad or plain when it is answered
		if (startThinking) {
			startThinking = false;
			thinking = true;
			animationComp.CrossFade("think");
		}
		if (stopThinking || stopThinkingYeah || sadThinking) {
			thinking = false;
			if (stopThinkingYeah) animationComp.CrossFade("yeah");
			else if (sadThinking) beSad = true;
			else animationComp.CrossFade("idle");
			stopThinking = false;
			stopThinkingYeah = false;
			sadThinking = false;
		}
		if (beSad) {
			// A start time of -1 means the animation has not started yet. startBlastedTime uses
			// the same rule.
			if (startSadTime < 0.0f) {
				startSadTime = Time.time;
				animationComp.CrossFade("sad");
			}
			else if (Time.time - startSadTime > animationComp["sad"].length) {
				beSad = false;
				startSadTime = -1.0f;
			}
		}

		// Blasted: knocked along hitVec for a second, lying down for lyingDownTime, then getting up
		Vector3 knock = Vector3.zero;
		if (blasted) {
			if (startBlastedTime < 0.0f) {
				startBlastedTime = Time.time;
				animationComp.CrossFade("blasted");
			}
			float bt = Time.time - startBlastedTime;
			if (bt < 1.0f) {
				// The knock speed falls off linearly: 5 times hitVec at the start, 2.5 times at
				// 0.5 s, and 0 at 1 s.
				knock = hitVec * (5.0f * (1.0f - bt));
			}
			else {
				blasted = false;
				lyingDown = true;
				// The same timer is reused for the lying down and then the getting up.
				startBlastedTime = Time.time;
			}
		}
		else if (lyingDown) {
			if (Time.time - startBlastedTime > lyingDownTime) {
				lyingDown = false;
				revive = true;
				startBlastedTime = Time.time;
				animationComp.CrossFade("getup");
			}
		}
		else if (revive) {
			if (Time.time - startBlastedTime > animationComp["getup"].length) {
				revive = false;
				startBlastedTime = -1.0f;
			}
		}
		// While busy, he cannot turn, move, throw or jump.
		bool busy = (thinking || beSad || blasted || lyingDown || revive);

		// Turning: the mouse, plus q/e easing in and out
		float keyboardInputSpeed = 5.0f;
		// At 60 fps, a is about 0.083, so q or e eases in and out over a fraction of a second.
		float a = Time.deltaTime * keyboardInputSpeed;
		if (Input.GetKey("q")) KeyboardInputForRotation = Mathf.Lerp(KeyboardInputForRotation, -keyboardInputSpeed, a);
		else if (Input.GetKey("e")) KeyboardInputForRotation = Mathf.Lerp(KeyboardInputForRotation, keyboardInputSpeed, a);
		else KeyboardInputForRotation = Mathf.Lerp(KeyboardInputForRotation, 0.0f, a);
		float inputAxisMouseX = Input.GetAxis("Mouse X") + KeyboardInputForRotation;
		// Averages this frame's input and last frame's input, then scales it to degrees.
		float inputRotation = (inputAxisMouseX + inputAxisMouseXPrev1) / 2.0f * 1.25f;
		inputAxisMouseXPrev1 = inputAxisMouseX;
		if (mouseRotationEnabled && !busy) {
			trans.localRotation *= Quaternion.AngleAxis(inputRotation, Vector3.up);
		}

		// Moving: runs forward, walks back, sidesteps (slower while also going forward or back)
		float inputForward = 0.0f;
		float inputSide = 0.0f;
		if (mouseTranslationEnabled && !busy) {
			inputForward = Input.GetAxis("Vertical");
			inputSide = Input.GetAxis("Horizontal");
		}
		// He runs at runSpeed going forward and walks at walkSpeed going back. For example, half
		// the stick forward gives half of runSpeed.
		float targetForward = inputForward * ((inputForward > 0.0f) ? runSpeed : walkSpeed);
		float targetSide = inputSide * ((inputForward != 0.0f) ? sideSlowSpeed : sideFastSpeed);
		float ease = Time.deltaTime * 8.0f;
		curForwardSpeed = Mathf.Lerp(curForwardSpeed, targetForward, ease);
		curSideSpeed = Mathf.Lerp(curSideSpeed, targetSide, ease);
		// Lerp never quite reaches 0. The snap lets the exact standing test below become true.
		if (Mathf.Abs(curForwardSpeed) < speedEpsilon) curForwardSpeed = 0.0f;
		if (Mathf.Abs(curSideSpeed) < speedEpsilon) curSideSpeed = 0.0f;

		// Throwing
		if (throwing && (Time.time - startThrowTime > animationComp["throw"].length)) {
			throwing = false;
		}
		if (throwingEnabled && !throwing && !busy && (Input.GetMouseButtonDown(0) || Input.GetKeyDown("f"))) {
			throwing = true;
			startThrowTime = Time.time;
			animationComp.CrossFade("throw");
		}

		// Jumping: arms out, up, coming down, touching down
		if (controllerisGrounded && (jumpState == JumpStateEnum.NOT || jumpState == JumpStateEnum.ARMS || jumpState == JumpStateEnum.TOUCHDOWN)) {
			// On the ground and not mid-jump, vertical speed restarts at 0, so gravity does not
			// build up. AIR is excluded so the jump speed survives its first frames.
			moveDirection.y = 0.0f;
		}
		switch (jumpState) {
		case JumpStateEnum.NOT:
			if (controllerisGrounded && (forceAJump || (jumpingEnabled && !busy && Input.GetKeyDown("space")))) {
				forceAJump = false;
				jumpState = JumpStateEnum.ARMS;
				jumpStartTime = Time.time;
				animationComp.CrossFade("jump_up");
			}
			break;
		case JumpStateEnum.ARMS:
			// 0.1 s of arms out before he leaves the ground.
			if (Time.time - jumpStartTime > 0.1f) {
				jumpState = JumpStateEnum.AIR;
				jumpStartY = trans.position.y;
				// With jumpSpeed 8 and gravity 20, he peaks after 0.4 s, 1.6 units up.
				moveDirection.y = jumpSpeed;
			}
			break;
		case JumpStateEnum.AIR:
			if (moveDirection.y < 0.0f) {
				jumpState = JumpStateEnum.AIR_BEGINLAND;
				animationComp.CrossFade("jump_down");
			}
			break;
		case JumpStateEnum.AIR_BEGINLAND:
			if (controllerisGrounded) {
				jumpState = JumpStateEnum.TOUCHDOWN;
				jumpStartTime = Time.time;
			}
			break;
		case JumpStateEnum.TOUCHDOWN:
			if (Time.time - jumpStartTime > 0.2f) {
				jumpState = JumpStateEnum.NOT;
			}
			break;
		}
		// Gravity still acts on the ground, so Move presses him down and isGrounded keeps
		// reporting contact.
		moveDirection.y -= gravity * Time.deltaTime;

		// Speeds are local to his facing. The knock is added in world space.
		Vector3 horizontal = trans.TransformDirection(new Vector3(curSideSpeed, 0.0f, curForwardSpeed)) + knock;
		moveDirection.x = horizontal.x;
		moveDirection.z = horizontal.z;
		CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
		controllerisGrounded = controller.isGrounded;
		collidedAbove = ((flags & CollisionFlags.CollidedAbove) != 0);
		// Hitting a ceiling stops the rise, so he starts coming down at once.
		if (collidedAbove && moveDirection.y > 0.0f) {
			moveDirection.y = 0.0f;
		}
		if (controllerisGrounded && jumpState == JumpStateEnum.NOT) {
			lastY = trans.position.y;
		}

		// What he plays: run, walk, sidestep, or standing: idle, and now and then a scratch
		bool standing = (curForwardSpeed == 0.0f && curSideSpeed == 0.0f);
		if (!standing || busy || throwing || jumpState != JumpStateEnum.NOT) {
			scratching = false;
			lastScratchTime = Time.time;
		}
		if (!busy && !throwing && jumpState == JumpStateEnum.NOT) {
			// Going forward faster than walkSpeed plays "run". Any other forward or backward speed
			// plays "walk".
			if (curForwardSpeed > walkSpeed) animationComp.CrossFade("run");
			else if (curForwardSpeed != 0.0f) animationComp.CrossFade("walk");
			else if (curSideSpeed > 0.0f) animationComp.CrossFade("sidert");
			else if (curSideSpeed < 0.0f) animationComp.CrossFade("sideleft");
			else if (scratching) {
				if (Time.time - scratchStartTime > animationComp["scratch"].length) {
					scratching = false;
					lastScratchTime = Time.time;
					nextScratch = Random.Range(15.0f, 45.0f);
					animationComp.CrossFade("idle");
				}
			}
			else if (Time.time - lastScratchTime > nextScratch) {
				scratching = true;
				scratchStartTime = Time.time;
				animationComp.CrossFade("scratch");
			}
			else if (!animationComp.IsPlaying("yeah")) animationComp.CrossFade("idle");
		}

		// Seen through when the camera is pushed in close to him
		float targetAlpha = goTransparent ? 0.35f : 1.0f;
		// Alpha moves 2 a second. For example, going from 1 to 0.35 takes 0.325 s.
		if (alpha != targetAlpha) {
			float step = Time.deltaTime * 2.0f;
			if (Mathf.Abs(targetAlpha - alpha) <= step) alpha = targetAlpha;
			else alpha += (targetAlpha > alpha) ? step : -step;
			SetAlpha(alpha);
		}

		HandleAudio();

		// Jumping takes priority over moving for the camera.
		if (jumpState != JumpStateEnum.NOT) return 3;
		if (curForwardSpeed > 0.0f) return 1;
		if (curForwardSpeed < 0.0f) return 2;
		return 0;
	}
}
