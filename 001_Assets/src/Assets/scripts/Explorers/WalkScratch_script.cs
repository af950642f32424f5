/*
 * Drives the player explorer each frame. Update does nothing but stop the animation while
 * GB.noUpdate is set. Otherwise it turns the body by smoothed mouse plus Q/E yaw, adds clamped
 * camera tilt on FollowScratch_script, starts a throw on click or F, calls Walk, and plays a
 * deferred ouch sound. Many fields are static so other scripts can read or set jump, hazard, hit
 * and mood state. AwakeAnimationStates caches the controller, the Animation and the named states
 * that ManageScratchSounds reads, so scratchForUnity must be assigned before it runs.
 */
using UnityEngine;

public partial class WalkScratch_script : MonoBehaviour 
{
	public Texture2D S1;
	public Texture2D S2;
	private float curForwardSpeed;
	private float curSideSpeed;
	private float ScratchStartTime = 0.0f;
	private float LastScratchTime;
	
	public float SideSlowSpeed = 2.0f;
	public float SideFastSpeed = 5.0f;
	
	private bool Scratching = false;
	
	public static bool isRunningForward;
	public static bool isRunningBackward;

	private Vector3 moveDirection = Vector3.zero;

	public static bool forceAJump;
	public  bool isJumping = false;
	
	private float jumpStartTime;
	
	public static bool isJumpingForCamera;
	private float SpeedEpsilon = 0.01f;
	
	public static float lastY;
	
	private float NextScratch = 30.0f;
	private float jumpSpeed = 0.3f;
	private float gravity = 1.3f;
	
	public static float WalkSpeed = 3.0f;
	public static float RunSpeed = 10.0f;
	
	/// <summary>
	/// Shared jump phase; ManageScratchSounds reacts only to AIR and TOUCHDOWN.
	/// </summary>
	public static JumpStateEnum jumpState;
	
	public enum JumpStateEnum
	{
		NOT=0,    // not jumping
		ARMS=1,   // running to jump, arms extended out
		AIR=2,   // in air
		AIR_BEGINLAND = 3, // in air, but beginning to land
		TOUCHDOWN=4       // landed and is now putting arms down
	}
	
	protected bool raycastDownHit;
	protected Vector3 slipVector;
	protected bool onStairs;
	
	public static bool throwing;
	public static float startThrowTime;
	
	public static bool startThinking;
	public static bool thinking;
	
	public static bool sadThinking;
	public static bool stopThinking;
	
	public static bool stopThinkingYeah;
	
	public static float startSadTime;
	
	public static bool beSad;
	
	public static bool blasted;
	
	public static bool lyingDown;
	public static float lyingDownTime;
	
	public static bool revive;
	
	public static Vector3 hitVec;
	public static float startTime;
	public static string hitColliderName;
	
	public static bool hitElectricDoor;
	public static bool hitElectricDoorEffect;
	public static float  hitElectricDoorStartTime;
	public static Vector3 hitElectricDoorPoint;
	public static Vector3 hitElectricDoorHitPoint;
	public static Transform  hitElectricDoorHitTransform;
	public static Vector3 hitElectricDoorVec;
	
	public static bool inLava;
	public static bool inFireVent;
	public static bool inDragonBreath;
	public static float timeToPlayOuchSound;
	
	public static CharacterController controller;
	public static Animation animationComp;
	
	public static GameObject scratchWrapper;
	public static GameObject scratchForUnity;
	public static ParticleEmitter scratchParticleEmitter;
	
	public static int restrictMovementIdx;
	
	protected bool controllerisGrounded;
	
	protected void ClearState()
	{
		isRunningForward = false;
		isRunningBackward = false;
		raycastDownHit = false;
	}
	
	/// <summary>
	/// Last frame's raw horizontal input, kept so rotation can average two frames.
	/// </summary>
	protected float inputAxisMouseXPrev = 0.0f;
	
	public void Update()
	{
		// While paused, the animation is stopped on every frame, not just once.
		if (GB.noUpdate)
		{
			animationComp.Stop();
		}
		
		if (GB.noUpdate)
		   return;
		
		float inputAxisMouseX = Input.GetAxis("Mouse X");
		float inputAxisMouseY = Input.GetAxis("Mouse Y");
		
		//************************
		// KEYBOARD INPUT FOR CAMERA ROTATE
		float KeyboardInputSpeed = 5;
		// Lerp factor for eased Q/E turning: at 60 fps a is about 0.083, so the value moves about
		// 8% of the way toward -5 or 5 each frame and eases back toward 0 when no key is held.
		float a = Time.deltaTime*KeyboardInputSpeed;
        if(Input.GetKey("q"))
			KeyboardInputForRotation = Mathf.Lerp(KeyboardInputForRotation,-KeyboardInputSpeed,a);
		else if(Input.GetKey("e"))
			KeyboardInputForRotation = Mathf.Lerp(KeyboardInputForRotation,KeyboardInputSpeed,a);
		else
			KeyboardInputForRotation = Mathf.Lerp(KeyboardInputForRotation,0.0f,a);
		
		// Keyboard yaw is folded into the mouse axis so both turn the body the same way.
		inputAxisMouseX+= KeyboardInputForRotation;
		//*************************
		
		float inputAxisMouseXAvg = (inputAxisMouseX+inputAxisMouseXPrev) / 2.0f;
		// Stored after averaging, so the next frame averages against this frame's raw value with
		// keyboard yaw included.
		inputAxisMouseXPrev = inputAxisMouseX;
		
		// Example: previous 2.0 and current 0.0 average to 1.0, scaled to 1.25 degrees of yaw this
		// frame; averaging halves one-frame spikes.
		float inputRotation = inputAxisMouseXAvg * 1.25f;
		float inputTilt = inputAxisMouseY;
		
		Quaternion quat = Quaternion.AngleAxis(inputRotation, Vector3.up);
		// Only yaw is applied to the body; tilt is accumulated for the camera script instead.
		transform.localRotation *= quat; //Player body = parent
		FollowScratch_script.InputTiltCurrent += inputTilt;
		
		// Keeps accumulated tilt within InputTiltMin to InputTiltMax.
		if (FollowScratch_script.InputTiltCurrent < FollowScratch_script.InputTiltMin)
			FollowScratch_script.InputTiltCurrent = FollowScratch_script.InputTiltMin;
		if (FollowScratch_script.InputTiltCurrent > FollowScratch_script.InputTiltMax)
			FollowScratch_script.InputTiltCurrent = FollowScratch_script.InputTiltMax;
		
		//***********
		// MOUSE CLICK TO THROW FLASHLIGHT
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown("f"))
		{
			// A new throw starts only when the throw clip is not already playing, so repeated
			// clicks do not restart it.
			if (!animationComp.IsPlaying("throw"))
			{
				throwing = true;
				startThrowTime = Time.time;
				animationComp.CrossFade("throw");
				animationComp.wrapMode = WrapMode.Once;
			}
		}
		Walk();
		
		// A value of -1 means no ouch is pending; the electric-door hit sets it 0.25 s ahead, and
		// it is reset after playing so it fires once.
		if (timeToPlayOuchSound > -1.0f && Time.time > timeToPlayOuchSound)
		{
			audio.PlayOneShot(SndC.C.ouch);
			timeToPlayOuchSound = -1.0f;
		}
	}
	public void AwakeAnimationStates()
	{
		// These statics are shared with other scripts; scratchForUnity must already be set or the
		// lookup fails.
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		animationComp = (Animation)scratchForUnity.GetComponent(typeof(Animation));
		if (animationComp == null)
		{
			// Only logs; the state lookups below still run.
			GB.SSDebug("animationComp == null");
		}
		
		// States are fetched by clip name; ManageScratchSounds reads their time and length to find
		// the current frame.
		jumpUpAnimationState = animationComp["jump_up"];
		jumpDownAnimationState = animationComp["jump_down"];
		runAnimationState = animationComp["run"];
		walkAnimationState = animationComp["walk"];
		sidertAnimationState = animationComp["sidert"];
		sideleftAnimationState = animationComp["sideleft"];
		scratchAnimationState = animationComp["scratch"];
		idleAnimationState = animationComp["idle"];
	}
	

	
	public void OnControllerColliderHit(ControllerColliderHit hit) 
	{
		// Recorded for every contact, including pickups.
		hitColliderName = hit.collider.name;
		if (hit.collider.name == "PickupWrapper")
		{
			// The pickup script sits on the wrapper's parent; the wrapper is hidden, the bundle
			// flagged as picked up, and the method returns so no sound or push handling follows.
			PickupBundle_Parent_script pickupScript = (PickupBundle_Parent_script)hit.collider.gameObject.transform.parent.gameObject.GetComponent(typeof(PickupBundle_Parent_script));
			if (pickupScript != null)
			{
				if (pickupScript.pickupWrapper.active)
					pickupScript.pickupWrapper.active = false;
				pickupScript.pickedUp = true;
			}
			return;
		}
		// While blasted, every contact schedules an impact sound 0.35 s ahead, so several contacts
		// can queue several sounds.
		if (blasted)
		AudioUtils_script.PlayDelayed
		(
			audio,
			SndD.D.bulletImpact,
			Time.time + 0.35f
		);
		// For these named doors the shared audio object is moved to the player and given the
		// locked clip; Play is only called when it is idle, so continuous contact does not restart
		// it.
		if (hit.collider.name == "Mdoor0_c_" || 
		hit.collider.name == "Mdoor1_c_" ||
		hit.collider.name == "Mdoor2_c_" ||
		hit.collider.name == "Mdoor3_c_" ||
		hit.collider.name == "Mdoor4_c_" ||
		hit.collider.name == "Mdoor5_c_" ||
		hit.collider.name == "BDoor0_c_" ||
		hit.collider.name == "BDoor1_c_")
		{
			GB.ASObject2.transform.position = transform.position;
			GB.ASObject2.audio.clip = SndD.D.locked1;
			if (!GB.ASObject2.audio.isPlaying)
			{
				GB.ASObject2.audio.loop = false;
				GB.ASObject2.audio.Play();
			}
		}
		
		// Latches a single electric-door hit until other code clears both flags.
		if (!hitElectricDoor && !hitElectricDoorEffect)
		{
			if (hit.collider.name == "ElectricDoor_Placeholder0" || 
			hit.collider.name == "ElectricDoor_Placeholder1" ||
			hit.collider.name == "ElectricDoor_Placeholder2")
			{
				audio.PlayOneShot(SndC.C.energyBall, 0.5f);
				timeToPlayOuchSound = Time.time + 0.25f;
				hitElectricDoor = true;
				// Stores the normal, point and transform of the hit for whatever reacts to
				// hitElectricDoor, and returns so the door is not pushed.
				hitElectricDoorVec = hit.normal;
				hitElectricDoorHitPoint = hit.point;
				hitElectricDoorHitTransform = hit.transform;
			return;
			}
		}
		// If we dont have a rigidbody, exit
		Rigidbody body = hit.collider.attachedRigidbody;
		// Only non-kinematic rigidbodies are pushed.
		if (body == null || body.isKinematic)
			return;
		
		// Check if we should push the character forward
		Vector3 pushDir;
		
		// Mostly downward contacts, such as landing on a crate with moveDirection.y of -0.5, do
		// not push.
		if (hit.moveDirection.y < -0.3)
			return;
		
		// Horizontal push only; with pushPower 2, a moveDirection of (0.6, -0.1, 0.8) sets
		// velocity to (1.2, 0, 1.6).
		pushDir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);
		
		// CellDoor is never pushed even if it has a free rigidbody.
		if (hit.collider.name != "CellDoor")
			body.velocity = pushDir * pushPower;
	}
	
	protected Vector3 impulseDirection;    // actual impulse explorer experiences at any given moment
	
	protected float KeyboardInputForRotation = 0.0f;
	protected float pushPower = 2.0f;
	
	// Audio Clip for scratch explorer
	public AudioClip breathClip, jumpGruntClip, jumpLandConcClip, jumpLandMtlClip, runLeftClip, runRightClip, runLeftConcClip, runLeftGrvlClip, runLeftMtlClip, runRightConcClip, runRightGrvlClip, runRightMtlClip, scratchingClip;
	/// <summary>
	/// Played flags latch so each sound fires once per animation loop; the left and right step
	/// flags are shared by walk, run and sidestep.
	/// </summary>
	protected bool breathClipPlayed = false;
	protected bool jumpGruntClipPlayed = false;
	protected bool jumpLandConcClipPlayed = false;
	protected bool jumpLandMtlClipPlayed = false;
	protected bool runLeftConcClipPlayed = false;
	protected bool runLeftGrvlClipPlayed = false;
	protected bool runLeftMtlClipPlayed = false;
	protected bool runRightConcClipPlayed = false;
	protected bool runRightGrvlClipPlayed = false;
	protected bool runRightMtlClipPlayed = false;
	protected bool scratchingClipPlayed = false;
	protected bool isFallingForSound = false;
	
	protected AnimationState jumpUpAnimationState;
	protected AnimationState jumpDownAnimationState;
	protected AnimationState runAnimationState;
	protected AnimationState walkAnimationState;
	protected AnimationState sidertAnimationState;
	protected AnimationState sideleftAnimationState;
	protected AnimationState scratchAnimationState;
	protected AnimationState idleAnimationState;
	public static GameObject scratchBreathingAudio;
	/// <summary>
	/// Shared by every gait so footsteps are at least 0.25 s apart.
	/// </summary>
	protected float timeOfLastStep;
	
	// Returns the current frame (at 30 fps) within the current loop of the animation
	protected int GetCurrentFrame(AnimationState state)
	{
		// Wraps looping time into one cycle: length 1.0 s and time 2.4 s give 2.4, then 0.4, then
		// frame 12.
		float normalizedTime = state.time / state.length;
		if (normalizedTime > 1.0f)
			normalizedTime -= Mathf.Floor(normalizedTime);
		// Frames are counted at a fixed 30 per second of clip time.
		return (int)Mathf.Floor(normalizedTime * state.length * 30.0f);
	}
	
	// Checks what animation state the scratch explorer is in and plays an appropriate audio clip
	protected void ManageScratchSounds()
	{
		int curFrame;
		
		// Jumping animation
		if (jumpState == JumpStateEnum.AIR)
		{
			// Gets the current frame of the animation
			curFrame = GetCurrentFrame(jumpUpAnimationState);
			// If during the rising animation, play the jumping effort grunt
			if ( curFrame <= 2 && !audio.isPlaying && !jumpGruntClipPlayed )
			{
				audio.loop = false;
				audio.clip = jumpGruntClip;
				audio.Play();
				jumpGruntClipPlayed = true;
			}
			// Re-arms the landing sound while airborne.
			jumpLandConcClipPlayed = false;
		}
		// Landing animation
		if (jumpState == JumpStateEnum.TOUCHDOWN)
		{
			if (!jumpLandConcClipPlayed)
			{
				audio.loop = false;
				audio.clip = jumpLandConcClip;
				
				// World 1 swaps in the metal landing clip at volume 0.3.
				if (FileIO_script.GetCurrentWorld() == 1)
				{
					audio.clip = SndC.C.jumpLandMtl;
					audio.volume = 0.3f;
				}
					
				audio.Play();
				jumpLandConcClipPlayed = true;
			}
			jumpGruntClipPlayed = false;
		}
		// Scratching animation
		if (animationComp.IsPlaying("scratch"))
		{
			curFrame = GetCurrentFrame(scratchAnimationState);
			// Re-armed each loop before frame 15 and played once from frame 15 on.
			if ( curFrame < 15 )
				scratchingClipPlayed = false;
			if (curFrame >= 15 && !scratchingClipPlayed && !audio.isPlaying)
			{
				audio.loop = false;
				audio.clip = scratchingClip;
				audio.Play();
				scratchingClipPlayed = true;
			}
		}
		
		// Walking animation
		if (animationComp.IsPlaying("walk"))
		{
			float walkingTimeGap = Time.time - timeOfLastStep;
			curFrame = GetCurrentFrame(walkAnimationState);
			// Walk steps land at frame 7 (left) and 19 (right); each flag re-arms while the frame
			// is below its threshold, and a step also needs an idle source and 0.25 s since the
			// last step.
			if (curFrame < 7)
				runLeftConcClipPlayed = false;
			if (curFrame >= 7 && !runLeftConcClipPlayed && !runRightConcClipPlayed && !audio.isPlaying && walkingTimeGap > 0.25f)
			{
				audio.PlayOneShot(runLeftClip,1.0f);
				runLeftConcClipPlayed = true;
				timeOfLastStep = Time.time;
				
			}
			if (curFrame < 19)
				runRightConcClipPlayed = false;
			if (curFrame >= 19 && !runRightConcClipPlayed && !runRightConcClipPlayed && !audio.isPlaying && walkingTimeGap > 0.25f)
			{
				audio.PlayOneShot(runRightClip,1.0f);
				runRightConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
		}
		// Running animation
		if (animationComp.IsPlaying("run"))
		{
			float runningTimeGap = Time.time - timeOfLastStep;
		
			curFrame = GetCurrentFrame(runAnimationState);
			// Running uses frames 8 and 18 for the two steps.
			if (curFrame < 8)
			runLeftConcClipPlayed = false;
			if (curFrame >= 8 && !runLeftConcClipPlayed && !runRightConcClipPlayed && !audio.isPlaying && runningTimeGap > 0.25f)
			{
				audio.PlayOneShot(runLeftClip,1.0f);
				runLeftConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
			
			if (curFrame < 18)
			runRightConcClipPlayed = false;
			if (curFrame >= 18 && !runRightConcClipPlayed && !runRightConcClipPlayed && !audio.isPlaying && runningTimeGap > 0.25f)
			{
				audio.PlayOneShot(runRightClip,1.0f);
				runRightConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
		}
		
		// Sidestepping animations
		if (animationComp.IsPlaying("sidert") || animationComp.IsPlaying("sideleft"))
		{
		// Both sidesteps use frames 8 and 24; when both clips play, sidert's frame is used.
		float walkingTimeGap = Time.time - timeOfLastStep;
		
		if (animationComp.IsPlaying("sidert"))
		curFrame = GetCurrentFrame(sidertAnimationState);
		else
		curFrame = GetCurrentFrame(sideleftAnimationState);
		
			if ( curFrame < 8)
				runLeftConcClipPlayed = false;
			if (curFrame >= 8 && !runLeftConcClipPlayed && !runRightConcClipPlayed && !audio.isPlaying && walkingTimeGap > 0.25f)
			{
				audio.PlayOneShot(runLeftClip,1.0f);
				runLeftConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
			
			if ( curFrame < 24)
				runRightConcClipPlayed = false;
			if (curFrame >= 24 && !runRightConcClipPlayed && !runRightConcClipPlayed && !audio.isPlaying && walkingTimeGap > 0.25f)
			{
				audio.PlayOneShot(runRightClip,1.0f);
				runRightConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
		}
		
	}
}
