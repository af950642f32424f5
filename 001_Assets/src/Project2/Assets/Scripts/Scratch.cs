/*
 * Wraps the player character's wrapper GameObject: position, rotation, scale and activation go
 * through the wrapper transform, while material swaps reach the renderer of one named child.
 * StartThinking, StartSad, StartBlasted and similar methods only raise flags, and Freeze and Thaw
 * switch all four movement and throw enables together. HandleAudio ties sound to animation: it
 * turns each playing clip's time into a frame number with GetCurrentFrame and fires footstep,
 * scratch, jump and landing sounds at set frames, using played flags so each sound fires once per
 * loop.
 */
using UnityEngine;

public class Play_Scratch
{
}

public partial class Scratch
{
	public bool mouseRotationEnabled;
	public bool mouseTranslationEnabled;
	public bool throwingEnabled;
	public bool jumpingEnabled;
	public bool goTransparent;
	public bool forceAJump;
	public bool materialChangeEnabled;
	public float lastY;
	public bool throwing;

	protected enum JumpStateEnum { NOT, ARMS, AIR, AIR_BEGINLAND, TOUCHDOWN };

	public Scratch()
	{
		_Scratch();
	}

	public GameObject GetWrapper()
	{
		return scratchWrapperGameObject;
	}

	public Transform GetTransform()
	{
		return scratchWrapperGameObject.transform;
	}

	public Bounds GetBounds()
	{
		return controller.bounds;
	}

	/// <summary>
	/// SetGlobalFloat sets _ScratchAlphaFac for every shader that reads it, not only this
	/// character's materials; the alpha field is not touched.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		Shader.SetGlobalFloat("_ScratchAlphaFac", alpha);
	}

	public void Enable()
	{
		scratchWrapperGameObject.SetActiveRecursively(true);	
	}

	public void Disable()
	{
		scratchWrapperGameObject.SetActiveRecursively(false);
	}

	public Renderer GetRenderer()
	{
		// Path from the wrapper down to the mesh whose renderer gets swapped materials; the method
		// returns null when that child is missing.
		string rname = "Scratch/R01:globalMover/R01:mover/R01:root"; 
		Transform trans = GetTransform().Find(rname);
		if (trans != null) {
			return trans.renderer;
		}
		return null;
	}

	public void PushMaterial(Material mat)
	{
		if (materialChangeEnabled == false) return;
		Renderer renderer = GetRenderer();
		// Only the first push is recorded: while originalMaterial is held, further pushes are
		// ignored, so pushes do not stack and one PopMaterial restores the starting material.
		if ((renderer != null) && (originalMaterial == null)) {
			originalMaterial = renderer.material; 
			renderer.material = mat;
		}
	}

	public void PopMaterial()
	{
		if (materialChangeEnabled == false) return; 
		Renderer renderer = GetRenderer();
		if (renderer != null) {
			// Clearing originalMaterial rearms PushMaterial for the next swap.
			renderer.material = originalMaterial;
			originalMaterial = null;
		}
	}

	public Vector3 GetPosition()
	{
		// This is the wrapper's local position, which equals its world position only when the
		// wrapper has no parent.
		return scratchWrapperGameObject.transform.localPosition; 
	}

	public Quaternion GetRotation()
	{
		return scratchWrapperGameObject.transform.localRotation;
	}

	public void SetPosition(Vector3 pos)
	{
		scratchWrapperGameObject.transform.localPosition = pos;
	}

	public void SetRotation(Quaternion quat)
	{
		scratchWrapperGameObject.transform.localRotation = quat;
	}

	public void SetScale(float scale)
	{
		scratchWrapperGameObject.transform.localScale = new Vector3(scale, scale, scale);
	}

	public float GetStartThrowTime()
	{
		return startThrowTime;
	}

	public void StartThinking()
	{
		// These request methods only set flags; none of them changes animation, movement or sound
		// at once.
		startThinking = true;
	}

	public void StopThinking()
	{
		stopThinking = true;
	}

	public void StopThinkingYeah()
	{
		stopThinkingYeah = true;
	}

	public void StartSadThinking()
	{
		sadThinking = true;
	}

	public void StartSad()
	{
		beSad = true;
	}
	
	public void StartBlasted()
	{
		blasted = true;
	}
	
	public bool GetIsBlasted()
	{
		return blasted;
	}

	public bool GetIsLyingDown()
	{
		return lyingDown;
	}

	public void SetLyingDownTime(float f)
	{
		lyingDownTime = f;
	}
	
	public bool GetRevive()
	{
		return revive;
	}
		
	public void SetHitVector(Vector3 vec)
	{
		hitVec = vec;
	}
	
	public string GetHitColliderName()
	{
		return hitColliderName;
	}

	public bool GetIsInLava()
	{
		return inLava;
	}

	public bool GetIsInFireVent()
	{
		return inFireVent;
	}

	public void SetIsInFireVent(bool b)
	{
		inFireVent = b;
	}

	public bool GetIsInDragonBreath()
	{
		return inDragonBreath;
	}

	public void PlayOuchSound(float time)
	{
		// time is an absolute Time.time value; HandleAudio plays the ouch clip once after it
		// passes and then sets it back to -1.
		timeToPlayOuchSound = time;
	}

	public ParticleEmitter GetParticleEmitter()
	{
		return scratchParticleEmitter;
	}
	
	public void StopBreathingSound()
	{
	    TASound.SetVolume(breathingSoundID, 0.0f);		
	}
	
	public bool GetIsJumping()
	{
		return (jumpState != JumpStateEnum.NOT);
	}

	public void Freeze()
	{
		// Only the four input enables change; goTransparent, forceAJump and materialChangeEnabled
		// keep their values.
		mouseRotationEnabled = false;
		mouseTranslationEnabled = false;
		throwingEnabled = false;
		jumpingEnabled = false;
	}
 
	public void Thaw()
	{
		mouseRotationEnabled = true;
		mouseTranslationEnabled = true;
		throwingEnabled = true;
		jumpingEnabled = true;
	}

	public int DoFrame()
	{
		return _DoFrame();
	}

	protected GameObject scratchWrapperGameObject;
	protected GameObject scratchGameObject;
	protected Exc_Ctl_ScratchControl scratchControl;
	protected CharacterController controller;
	protected Animation animationComp;
	protected float alpha;
	protected float nextScratch;
	protected Vector3 moveDirection;
	protected float curForwardSpeed;
	protected float curSideSpeed;
	protected float scratchStartTime;
	protected float lastScratchTime;
	protected bool scratching;
	protected float jumpStartTime;
	protected bool isPlacingJump;
	protected float jumpStartY;
	protected bool collidedAbove;
	protected JumpStateEnum jumpState;
	protected float startThrowTime;
	protected bool startThinking;
	protected bool thinking;
	protected bool sadThinking;
	protected bool stopThinking;
	protected bool stopThinkingYeah;
	protected bool beSad;
	protected float startSadTime;
	protected bool blasted;
	protected bool lyingDown;
	protected float lyingDownTime;
	protected bool revive;
	protected Vector3 hitVec;
	protected float startBlastedTime;
	protected string hitColliderName;
	protected bool hitElectricDoor;
	protected bool hitElectricDoorEffect;
	protected float hitElectricDoorStartTime;
	protected Vector3 hitElectricDoorPoint;
	protected Vector3 hitElectricDoorHitPoint;
	protected Transform hitElectricDoorHitTransform;
	protected Vector3 hitElectricDoorVec;
	protected bool inLava;
	protected bool inFireVent;
	protected bool inDragonBreath;
	protected float timeToPlayOuchSound;
	protected float KeyboardInputForRotation;
	protected bool controllerisGrounded;
	protected float inputAxisMouseXPrev1;
	protected float timeOfLastStep;
	protected int breathingSoundID;
	protected ParticleEmitter scratchParticleEmitter;
	protected Material originalMaterial;
	protected bool breathClipPlayed;
	protected bool jumpGruntClipPlayed;
	protected bool jumpLandConcClipPlayed;
	protected bool jumpLandMtlClipPlayed;
	protected bool runLeftConcClipPlayed;
	protected bool runLeftGrvlClipPlayed;
	protected bool runLeftMtlClipPlayed;
	protected bool runRightConcClipPlayed;
	protected bool runRightGrvlClipPlayed;
	protected bool runRightMtlClipPlayed;
	protected bool scratchingClipPlayed;
	protected bool isFallingForSound;
	protected float sideSlowSpeed = 2.0f;
	protected float sideFastSpeed = 5.0f;
	protected float walkSpeed = 3.0f;
	protected float runSpeed = 15.0f;
	protected float speedEpsilon = 0.01f;
	
	protected void HandleAudio()
	{
		int curFrame;

		// The grunt plays once early in jump_up (frame 2 or less); touchdown rearms it, and being
		// airborne rearms the landing sound, so each jump gets one of each.
		if (jumpState == JumpStateEnum.AIR) {
			curFrame = GetCurrentFrame(animationComp["jump_up"]);
			if ((curFrame <= 2) && (jumpGruntClipPlayed == false)) {
				TASound.PlayOnce(scratchControl.jumpGruntClip);
				jumpGruntClipPlayed = true;
			}
			jumpLandConcClipPlayed = false;			
		}

		if (jumpState == JumpStateEnum.TOUCHDOWN) {
			if (jumpLandConcClipPlayed == false) {
				TASound.PlayOnce(scratchControl.jumpLandConcClip);
				jumpLandConcClipPlayed = true;
			}
			jumpGruntClipPlayed = false;
		}

		// The scratch sound fires at frame 15; when the looping clip wraps below 15, the flag
		// clears so the next loop plays it again.
		if (animationComp.IsPlaying("scratch")) {
			curFrame = GetCurrentFrame(animationComp["scratch"]);
			if (curFrame < 15) scratchingClipPlayed = false;
			if ((curFrame >= 15) && (scratchingClipPlayed == false)) {
			    TASound.PlayOnce(scratchControl.scratchingClip);				
				scratchingClipPlayed = true;
			}
		}

		float ctime;
		// Footsteps fall at frames 7 and 19 of walk, 8 and 18 of run, and 8 and 24 of the
		// sidesteps, each flag clearing once the frame is back below its mark. The shared
		// timeOfLastStep keeps any two steps at least 0.25 seconds apart, even across clips.
		if (animationComp.IsPlaying("walk")) {
			ctime = Time.time - timeOfLastStep;
			curFrame = GetCurrentFrame(animationComp["walk"]);
			if (curFrame < 7) runLeftConcClipPlayed = false;
			if ((curFrame >= 7) && (runLeftConcClipPlayed == false) && (runRightConcClipPlayed == false) && (ctime > 0.25f)) {
				TASound.PlayOnce(scratchControl.runLeftClip);
				runLeftConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
			if (curFrame < 19) runRightConcClipPlayed = false;
			if ((curFrame >= 19) && (runRightConcClipPlayed == false) && (runRightConcClipPlayed == false) && (ctime > 0.25f)) {
				TASound.PlayOnce(scratchControl.runRightClip);
				runRightConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
		}

		if (animationComp.IsPlaying("run")) {
			ctime = Time.time - timeOfLastStep;
			curFrame = GetCurrentFrame(animationComp["run"]);
			if (curFrame < 8) runLeftConcClipPlayed = false;
			if ((curFrame >= 8) && (runLeftConcClipPlayed == false) && (runRightConcClipPlayed == false) && (ctime > 0.25f)) {
				TASound.PlayOnce(scratchControl.runLeftClip);
				runLeftConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
			if (curFrame < 18) runRightConcClipPlayed = false;
			if ((curFrame >= 18) && (runRightConcClipPlayed == false) && (runRightConcClipPlayed == false) && (ctime > 0.25f)) {
				TASound.PlayOnce(scratchControl.runRightClip);
				runRightConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
		}

		if (animationComp.IsPlaying("sidert") || animationComp.IsPlaying("sideleft")) {
			ctime = Time.time - timeOfLastStep;
			if (animationComp.IsPlaying("sidert")) curFrame = GetCurrentFrame(animationComp["sidert"]);
			else curFrame = GetCurrentFrame(animationComp["sideleft"]);
			if (curFrame < 8) runLeftConcClipPlayed = false;
			if ((curFrame >= 8) && (runLeftConcClipPlayed == false) && (runRightConcClipPlayed == false) && (ctime > 0.25f)) {
				TASound.PlayOnce(scratchControl.runLeftClip);
				runLeftConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
			if (curFrame < 24) runRightConcClipPlayed = false;
			if ((curFrame >= 24) && (runRightConcClipPlayed == false) && (runRightConcClipPlayed == false) && (ctime > 0.25f)) {
				TASound.PlayOnce(scratchControl.runRightClip);
				runRightConcClipPlayed = true;
				timeOfLastStep = Time.time;
			}
		}

		if ((timeToPlayOuchSound > -1.0f) && (Time.time > timeToPlayOuchSound)) {
			TASound.PlayOnce(scratchControl.ouchClip);
			timeToPlayOuchSound = -1.0f;
		}
		
		// Breathing volume only rises here: each frame adds the squared move length over 20, so a
		// move of length 2 adds 4 / 20 = 0.2. The volume is capped at 1 and zeroed in any jump
		// state.
		TASound.ContinueLooping(breathingSoundID);
		float breathingVolume = TASound.GetVolume(breathingSoundID);
		breathingVolume += (moveDirection.sqrMagnitude / 20.0f);
		if (breathingVolume > 1.0f) breathingVolume = 1.0f;
		if (jumpState != JumpStateEnum.NOT) breathingVolume = 0.0f;
		TASound.SetVolume(breathingSoundID, breathingVolume);
	}

	protected int GetCurrentFrame(AnimationState state)
	{
		float curTime = state.time;
		float fLength = state.length;
		// State time keeps growing across loops, so whole loops are removed: a 1-second clip at
		// time 2.5 gives fraction 0.5 and frame 0.5 * 1 * 30 = 15. A fraction of exactly 1 is not
		// wrapped and gives length * 30.
		float fraction = curTime / fLength;
		if (fraction > 1.0f) fraction -= Mathf.Floor(fraction);
		return (int)Mathf.Floor(fraction * fLength * 30.0f);  // assuming 30 frames/sec
	}
}
