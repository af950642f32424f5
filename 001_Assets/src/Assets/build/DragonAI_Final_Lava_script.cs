/*
 * Runs the final dragon battle as a per-frame state machine on the static dragonMode. Awake caches
 * the dragon's child objects into static fields and hides the dragon; Awaken shows it again and
 * starts the score battle. While idle, the dragon poses multiplication facts on its belly sprites.
 * It then judges answers from AnswerInput_script and ScoreControl_script, shows a right or wrong
 * reaction, and sets GB_Final_Lava_script.finalMode to 5 once the battle is won. LateUpdate
 * measures the signed horizontal angle to scratchWrapper and aims the head. Update reads that
 * angle on the next frame and turns the body once the angle exceeds 35 degrees.
 */
using UnityEngine;

public class DragonAI_Final_Lava_script : MonoBehaviour {

/// <summary>
/// These fields are static so other scripts can call the static methods without holding a
/// reference; each Awake overwrites them.
/// </summary>
public static GameObject	dragonWrapper;
public static GameObject	dragonHeadObj;
public static GameObject	dragonHeadParentObj;
public static GameObject	dragonHeadExcessGeoObj;
public static GameObject	dragonBodyObj;

public static GameObject	scratchWrapper;
/// <summary>
/// Set in the inspector and copied into the static scratchWrapper in Awake.
/// </summary>
public GameObject	local_scratchWrapper;

public static GameObject	fireBreath;
public static ParticleEmitter fireBreathEmitter;

public static GameObject	b_answer1;
public static GameObject	b_answer2;
public static GameObject	b_answer3;
public static GameObject	b_line;
public static GameObject	b_timesSymbol;
public static GameObject	b_timesee1;
public static GameObject	b_timesee2;
public static GameObject	b_timeser1;
public static GameObject	b_timeser2;

public static CharacterController	controller;

protected Animation	animationHeadComp;
protected Animation animationBodyComp;

/// <summary>
/// From OM_IDLE, a fact is posed, and the answer leads to OM_RIGHT or OM_WRONG. After one second,
/// OM_RIGHT moves to OM_IDLE_SHOWING_CORRECT_ANSWER and OM_WRONG goes straight back to OM_IDLE.
/// OM_TURNING is entered from OM_IDLE and leaves to OM_IDLE. A won battle ends in
/// OM_WAITING_FOR_DESCENT.
/// </summary>
public enum DragonModeEnum
{
	OM_IDLE,
	OM_WAITING_FOR_BATTLE,
	OM_TURNING,
	OM_RIGHT,
	OM_WRONG,
	OM_IDLE_SHOWING_CORRECT_ANSWER,
	OM_WAITING_FOR_DESCENT,
};

protected Vector3				moveDirection;

public static int battleRoomIdx;
public static float startTime;
public static float startMenaceTime;
public static float startAnswerTime;
/// <summary>
/// Signed yaw in degrees, in the range (-180, 180], written by LateUpdate and read by Update to
/// start turning.
/// </summary>
public static float headRotationFromLateUpdate;
public static DragonModeEnum dragonMode;
/// <summary>
/// The sign sets the turn direction; at 180 degrees per second and 60 frames per second, each frame
/// turns 3 degrees.
/// </summary>
public static float turnRateInDegsPerSecond;
public static float startTurnTime;
public static float endTurnTime;
public static Vector3 bestPos;
public static int headMode;		// 0=look at home, 1=look at scratch
/// <summary>
/// Saved by SetBellyNumbers so the scoring calls in Update can pass the value of the current fact.
/// </summary>
public static int currentFinalTimesee;	// huge hack

	void Awake ()

	{
		dragonWrapper			= this.gameObject;
		if (dragonWrapper == null) GB.SDebug("dragonWrapper null");

		dragonHeadObj			= dragonWrapper.transform.FindChild("DragonSplitForUnity/DragonForUnity_HeadParent/DragonForUnity_Head").gameObject;
		if (dragonHeadObj == null) GB.SDebug("dragonHeadObj null");

		dragonHeadParentObj		= dragonWrapper.transform.FindChild("DragonSplitForUnity/DragonForUnity_HeadParent").gameObject;
		if (dragonHeadParentObj == null) GB.SDebug("dragonHeadParentObj null");

		dragonHeadExcessGeoObj	= dragonHeadObj.transform.FindChild("RO1_Dragon/RO1_mover/RO1_root").gameObject;
		if (dragonHeadExcessGeoObj == null) GB.SDebug("dragonHeadExcessGeoObj null");

		dragonBodyObj			= dragonWrapper.transform.FindChild("DragonSplitForUnity/DragonForUnity_BodyParent/DragonForUnity_Body").gameObject;
		if (dragonBodyObj == null) GB.SDebug("dragonBodyObj null");
		
		controller				= (CharacterController)GetComponent(typeof(CharacterController));
		
		animationHeadComp		= (Animation)dragonHeadObj.GetComponent(typeof(Animation));
		animationBodyComp		= (Animation)dragonBodyObj.GetComponent(typeof(Animation));

		scratchWrapper			= local_scratchWrapper;
		if (scratchWrapper == null) GB.SDebug("scratchWrapper null");

		fireBreath				= dragonWrapper.transform.FindChild("FireBreath").gameObject;
		if (fireBreath == null) GB.SDebug("fireBreath null");

		fireBreathEmitter		= (ParticleEmitter)fireBreath.GetComponent(typeof(ParticleEmitter));
		// With emission at zero the fire breath shows no particles until something raises these
		// values.
		fireBreathEmitter.minEmission	= 0.0f;
		fireBreathEmitter.maxEmission	= 0.0f;

		GameObject	b_sprites				= dragonBodyObj.transform.FindChild("RO1_Dragon/RO1_skin/RO1_Cards").gameObject;
		if (b_sprites == null) GB.SDebug("sprites null");

		// The child names do not follow slot order; for example, the answer digits come from
		// RO1_cards8, RO1_cards7 and RO1_cards6 in that order.
		b_timesee1				= b_sprites.transform.FindChild("RO1_cards1").gameObject;
		b_timesee2				= b_sprites.transform.FindChild("RO1_cards2").gameObject;
		b_timeser1				= b_sprites.transform.FindChild("RO1_cards").gameObject;
		b_timeser2				= b_sprites.transform.FindChild("RO1_cards5").gameObject;
		b_line					= b_sprites.transform.FindChild("RO1_cards3").gameObject;
		b_timesSymbol			= b_sprites.transform.FindChild("RO1_cards4").gameObject;
		b_answer1				= b_sprites.transform.FindChild("RO1_cards8").gameObject;
		b_answer2				= b_sprites.transform.FindChild("RO1_cards7").gameObject;
		b_answer3				= b_sprites.transform.FindChild("RO1_cards6").gameObject;

		if (b_timesee1 == null) GB.SSDebug("b_timesee1 null");
		if (b_timesee2 == null) GB.SSDebug("b_timesee2 null");
		if (b_timeser1 == null) GB.SSDebug("b_timeser1 null");
		if (b_timeser2 == null) GB.SSDebug("b_timeser2 null");
		if (b_line == null) GB.SSDebug("b_line null");
		if (b_timesSymbol == null) GB.SSDebug("b_timesSymbol null");
		if (b_answer1 == null) GB.SSDebug("b_answer1 null");
		if (b_answer2 == null) GB.SSDebug("b_answer2 null");
		if (b_answer3 == null) GB.SSDebug("b_answer3 null");

		// The whole dragon stays hidden until Awaken is called.
		dragonWrapper.SetActiveRecursively(false);
		battleRoomIdx			= 0;
		dragonMode				= DragonModeEnum.OM_WAITING_FOR_BATTLE;
	}
	
	public static void Awaken()
	{
		dragonWrapper.SetActiveRecursively(true);
		// After the whole dragon is shown, the excess head geometry is hidden again.
		dragonHeadExcessGeoObj.SetActiveRecursively(false);
		dragonWrapper.transform.Rotate(0.0f, 0.0f, 0.0f);

		// Makes the belly sprites visible and resets their digits before the score battle starts.
		EnableBattleBelly();
		
		ScoreControl_script.StartFinalBossBattle();
		
		dragonMode				= DragonModeEnum.OM_WAITING_FOR_BATTLE;
		
		// Resets the stored head angle so a value left from an earlier frame cannot start a turn
		// on the first Update.
		headRotationFromLateUpdate	= 0.0f;
	}
		
	void OnEnable()
	{
	}

void Update() {

if (GB.noUpdate) return;

	// CrossFade is called only when the clip is not already playing, so a looping clip is not
	// restarted every frame; the same guard appears in each state.
	if ( (dragonMode == DragonModeEnum.OM_WAITING_FOR_BATTLE) && (animationHeadComp.IsPlaying("stand") == false) )
	{
		animationHeadComp.CrossFade("stand");
		animationHeadComp.wrapMode	= WrapMode.Loop;

		animationBodyComp.CrossFade("stand");
		animationBodyComp.wrapMode	= WrapMode.Loop;
	}

	if (dragonMode == DragonModeEnum.OM_TURNING)
	{
		if (animationHeadComp.IsPlaying("walk") == false)
		{
			animationHeadComp.CrossFade("walk");
			animationHeadComp.wrapMode	= WrapMode.Loop;

			animationBodyComp.CrossFade("walk");
			animationBodyComp.wrapMode	= WrapMode.Loop;
		}
		
		// rotate
		dragonWrapper.transform.Rotate(0f, turnRateInDegsPerSecond * Time.deltaTime, 0f);

		// The dragon faces along its local right axis; LateUpdate uses the same axis.
		Vector3	dragonEyeVec	= dragonWrapper.transform.TransformDirection(Vector3.right);
		Vector3	nDragonEyeVec	= dragonEyeVec.normalized;

		Vector3	scratchEyeVec	= scratchWrapper.transform.position - dragonWrapper.transform.position;
		Vector3	nScratchEyeVec	= scratchEyeVec.normalized;
		Vector3	out3			= Vector3.Cross(nDragonEyeVec, nScratchEyeVec);

		float	dotProd			= Vector3.Dot(nDragonEyeVec, nScratchEyeVec);
		// Acos gives 0 to 180 degrees, and the y component of the cross product supplies the sign.
		float	angle			= Mathf.Acos( dotProd ) * Mathf.Rad2Deg;
		
		if (out3.y < 0)
			angle		= -angle;
		
		// Turning stops when the signed angle takes the opposite sign to the turn rate, meaning
		// the facing has just passed scratchWrapper. For example, at +180 degrees per second an
		// angle going from +2 to -1 ends the turn.
		if ((turnRateInDegsPerSecond > 0.0f) && (angle < 0.0f))
							dragonMode = DragonModeEnum.OM_IDLE;

		if ((turnRateInDegsPerSecond < 0.0f) && (angle > 0.0f))
							dragonMode = DragonModeEnum.OM_IDLE;
	}

	if (dragonMode == DragonModeEnum.OM_IDLE)
	{
		if (animationHeadComp.IsPlaying("stand") == false)
		{
			animationHeadComp.CrossFade("stand");
			animationHeadComp.wrapMode	= WrapMode.Loop;

			animationBodyComp.CrossFade("stand");
			animationBodyComp.wrapMode	= WrapMode.Loop;
		}
		
		// A new fact is posed only while the battle runs and no fact is open. The product returned
		// by SetBellyNumbers is passed to StartFact as the expected answer.
		if (ScoreControl_script.battleInProgress == true)
		if (ScoreControl_script.factInProgress == false)
		{
			int	_ans = SetBellyNumbers();

			ScoreControl_script.StartFact(_ans);
					
			startAnswerTime = Time.time;

			WalkScratch_script.startThinking	= true;
		}
	}
	
	if (dragonMode == DragonModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER)
	{
		if (animationHeadComp.IsPlaying("stand") == false)
		{
			animationHeadComp.CrossFade("stand");
			animationHeadComp.wrapMode	= WrapMode.Loop;

			animationBodyComp.CrossFade("stand");
			animationBodyComp.wrapMode	= WrapMode.Loop;
		}
		
		// Waits at least half a second, and until scratch has finished its "yeah" animation and is
		// not blasted, lying down or reviving, before returning to OM_IDLE, which poses the next
		// fact.
		if (Time.time - startTime > 0.5f)
		if (!WalkScratch_script.animationComp .IsPlaying("yeah")
		  &&!WalkScratch_script.blasted
		  &&!WalkScratch_script.lyingDown
		  &&!WalkScratch_script.revive)
			dragonMode = DragonModeEnum.OM_IDLE;
	}
		
	if (dragonMode == DragonModeEnum.OM_RIGHT)
	{
		// The two sounds play only when "right" starts, not on every frame it loops.
		if (animationHeadComp.IsPlaying("right") == false)
		{
			animationHeadComp.CrossFade("right");
			animationHeadComp.wrapMode	= WrapMode.Loop;

			animationBodyComp.CrossFade("right");
			animationBodyComp.wrapMode	= WrapMode.Loop;

			AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonGrunt, Time.time, 1f );

			AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonDisgust, Time.time, 1f );
		}
		
		// After one second the fact is closed. If the battle has ended with a win, the usual
		// follow-up state is replaced by OM_WAITING_FOR_DESCENT, the belly is cleared, and
		// finalMode 5 hands control to GB_Final_Lava_script.
		if (Time.time - startTime > 1.0f)
		{
			ScoreControl_script.EndFact();
	
			startTime		= Time.time;
		
			dragonMode		= DragonModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER;

			if (ScoreControl_script.battleInProgress == false)
			if (ScoreControl_script.won == true)
			{
				dragonMode		= DragonModeEnum.OM_WAITING_FOR_DESCENT;
				ScoreControl_script.EndFinalBossBattle();
				ClearBellyNumbers();
				//Initiate final cinematic
				GB_Final_Lava_script.finalMode = 5;
			}
		}
	}
	
	if (dragonMode == DragonModeEnum.OM_WRONG)
	{
		// Unlike a right answer, a wrong answer returns straight to OM_IDLE after one second, so
		// the next fact appears without waiting for scratch.
		if (Time.time - startTime > 1.0f)
		{
			ScoreControl_script.EndFact();
			
			startTime		= Time.time;
		
			dragonMode		= DragonModeEnum.OM_IDLE;

			if (ScoreControl_script.battleInProgress == false)
			if (ScoreControl_script.won == true)
			{
				dragonMode		= DragonModeEnum.OM_WAITING_FOR_DESCENT;
				ScoreControl_script.EndFinalBossBattle();
				ClearBellyNumbers();
				//Change to final cinematic
				GB_Final_Lava_script.finalMode = 5;
			}
		}
	}
	
	if (dragonMode == DragonModeEnum.OM_WAITING_FOR_DESCENT)
	if (animationHeadComp.IsPlaying("stand") == false)
	{
		animationHeadComp.CrossFade("stand");
		animationHeadComp.wrapMode	= WrapMode.Loop;

		animationBodyComp.CrossFade("stand");
		animationBodyComp.wrapMode	= WrapMode.Loop;
	}

	// Turning can begin only from OM_IDLE. For example, a head angle of 40 starts a +180 degrees
	// per second turn, and -40 starts a -180 degrees per second turn.
	if (headRotationFromLateUpdate > 35.0f)
	if (dragonMode == DragonModeEnum.OM_IDLE)
	{
		turnRateInDegsPerSecond	= 180.0f;
		startTurnTime			= Time.time;
		dragonMode				= DragonModeEnum.OM_TURNING;
	}

	if (headRotationFromLateUpdate < -35.0f)
	if (dragonMode == DragonModeEnum.OM_IDLE)
	{
		turnRateInDegsPerSecond	= -180.0f;
		startTurnTime			= Time.time;
		dragonMode				= DragonModeEnum.OM_TURNING;
	}

	// Answers are judged only while a fact is open and the dragon is not in either waiting state.
	if (ScoreControl_script.factInProgress == true)
	if (dragonMode != DragonModeEnum.OM_WAITING_FOR_BATTLE)
	if (dragonMode != DragonModeEnum.OM_WAITING_FOR_DESCENT)
	{
		//FINAL BOSS
		if ( (AnswerInput_script.answered == true) || (ScoreControl_script.timeRanOut == true) )
		{
			// A timeout counts as wrong even without an answer; it also sets
			// AnswerInput_script.mode to 1 and plays the expiry sound.
			if ( (AnswerInput_script.missed == true) || (ScoreControl_script.timeRanOut == true) )
			{
				ScoreControl_script.GotFinalAnswerWrong(currentFinalTimesee);
				dragonMode				= DragonModeEnum.OM_WRONG;
				startTime				= Time.time;

				if (ScoreControl_script.timeRanOut == true)
				{
					AnswerInput_script.mode			= 1;
					AnswerInput_script.tmpTime		= Time.time;
					audio.PlayOneShot(SndC.C.timeExpire);
				}
			}
			else
			{    
				ScoreControl_script.GotFinalAnswerRight(currentFinalTimesee);
				dragonMode		= DragonModeEnum.OM_RIGHT;
				startTime		= Time.time;
			}
			
			// Both flags are cleared so each answer or timeout is judged exactly once.
			AnswerInput_script.answered	= false;
			
			ScoreControl_script.timeRanOut = false;
		}
		
		if (AnswerInput_script.doneWithInput == true)
		{
			AnswerInput_script.answered		= false;
		}
	}
	
	moveDirection	= Vector3.zero;
	moveDirection.y	-= Time.deltaTime*10f;
}

/// <summary>
/// Runs after Update each frame and does not check GB.noUpdate, so the head keeps aiming even when
/// Update returns early.
/// </summary>
void LateUpdate()
{
	Vector3	dragonEyeVec	= dragonWrapper.transform.TransformDirection(Vector3.right);
	Vector3	nDragonEyeVec	= dragonEyeVec.normalized;
	
	Vector3	scratchEyeVec	= scratchWrapper.transform.position - dragonWrapper.transform.position;
	Vector3	nScratchEyeVec	= scratchEyeVec.normalized;
	
	// The y components are zeroed so only the horizontal direction affects the yaw.
	nDragonEyeVec.y			= 0.0f;
	nScratchEyeVec.y		= 0.0f;

	Quaternion	rot			= Quaternion.FromToRotation(nDragonEyeVec, nScratchEyeVec);
	float		rotDegY		= rot.eulerAngles.y;

	// Maps eulerAngles.y from [0, 360) to a signed range; for example, 300 becomes -60.
	if (rotDegY > 180.0f)
		rotDegY -= 360.0f;
	
	headRotationFromLateUpdate	= rotDegY;

	// The head tracks scratchWrapper only when it is within 50 degrees and "stand" is playing;
	// otherwise headMode is 0.
	headMode				= 1;
	if (rotDegY >  50.0f) headMode	= 0;
	if (rotDegY < -50.0f) headMode	= 0;
	if ( (rotDegY <= 50.0f) && (rotDegY >= -50.0f) )
	if ( animationHeadComp.IsPlaying("stand") == false)
		headMode				= 0;
	
	if (headMode == 0)
	{
		// With headMode 0, the head eases back toward its rest rotation, covering about deltaTime
		// of the remaining rotation each frame.
		dragonHeadParentObj.transform.localRotation	= Quaternion.Slerp(dragonHeadParentObj.transform.localRotation, Quaternion.identity, Time.deltaTime*1.0f);
	}

	if (headMode == 1)
	{
		Quaternion startRot	= dragonHeadParentObj.transform.localRotation;

		// Aims the head at a point 3 units above scratchWrapper, then adds a -90 degree yaw so the
		// head's local right axis points at the target.
		dragonHeadParentObj.transform.LookAt(scratchWrapper.transform.position + new Vector3(0, 3, 0));

		dragonHeadParentObj.transform.localRotation	*= Quaternion.Euler(0f, -90f, 0f);

		Quaternion endRot	= dragonHeadParentObj.transform.localRotation;

		// Blends from the previous rotation toward the aimed one by deltaTime times 5, which is
		// about 0.083 at 60 frames per second, so the head follows smoothly.
		dragonHeadParentObj.transform.localRotation	= Quaternion.Slerp(startRot, endRot, Time.deltaTime*5.0f);
	}

	// During "right" and "shoot", the head snaps to its rest rotation, overriding the aiming
	// above.
	if ( animationHeadComp.IsPlaying("right") )
	{
		headMode = 0;
		dragonHeadParentObj.transform.localRotation	= Quaternion.identity;
	}
		
	if ( animationHeadComp.IsPlaying("shoot") )
	{
		headMode = 0;
		dragonHeadParentObj.transform.localRotation	= Quaternion.identity;
	}
}

public static void ClearBellyNumbers()
{
	// Writes digit value 10 into all seven number sprites; b_line and b_timesSymbol are left
	// unchanged.
	AnswerInput_script.PlaceDigit(10, b_timesee1);
	AnswerInput_script.PlaceDigit(10, b_timesee2);
	AnswerInput_script.PlaceDigit(10, b_timeser1);
	AnswerInput_script.PlaceDigit(10, b_timeser2);
	AnswerInput_script.PlaceDigit(10, b_answer1);
	AnswerInput_script.PlaceDigit(10, b_answer2);
	AnswerInput_script.PlaceDigit(10, b_answer3);
}

public static int SetBellyNumbers()
{
	AnswerInput_script.PlaceDigit(10, b_answer1);
	AnswerInput_script.PlaceDigit(10, b_answer2);
	AnswerInput_script.PlaceDigit(10, b_answer3);
				
	int timeser	= ScoreControl_script.GetFinalBossBattleTimeser();
	int	timesee	= ScoreControl_script.GetFinalBossBattleTimesee();

	currentFinalTimesee	= timesee;	// huge hack
		
	// Each value is spread over two sprites, with the first sprite passed again as the third slot.
	// The answer slots are initialized with the product; for example, 7 and 8 give 56, which is
	// also returned.
	AnswerInput_script.PlaceDigits(timesee, b_timesee1, b_timesee2, b_timesee1);
	AnswerInput_script.PlaceDigits(timeser, b_timeser1, b_timeser2, b_timeser1);
	
	AnswerInput_script.Initialize(timeser*timesee, b_answer1, b_answer2, b_answer3, AnswerInput_script.AnswerContextEnum.AT_FINAL_OGRE);
	
	return (timeser*timesee);
}

public static void EnableBattleBelly()
{	
	b_answer1.active		= true;
	b_answer2.active		= true;
	b_answer3.active		= true;
	
	b_line.active			= true;
	b_timesSymbol.active	= true;
	
	b_timesee1.active		= true;
	b_timesee2.active		= true;
	b_timeser1.active		= true;
	b_timeser2.active		= true;

	ClearBellyNumbers();
}

public static void DisableBattleBelly()
{
	b_answer1.active		= false;
	b_answer2.active		= false;
	b_answer3.active		= false;
	
	b_line.active			= false;
	b_timesSymbol.active	= false;
	
	b_timesee1.active		= false;
	b_timesee2.active		= false;
	b_timeser1.active		= false;
	b_timeser2.active		= false;
}

}
