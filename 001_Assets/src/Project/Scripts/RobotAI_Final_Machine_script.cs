/*
 * Drives the final boss robot as a frame-by-frame state machine held in static fields, so other
 * scripts and the static helpers share one bot. Awake caches the red and blue model variants,
 * their belly digit sprites, the scene's start location and waypoints, then links the red set and
 * hides the whole bot. Awaken later picks a color at random, links that set into the shared
 * fields, shows and places the bot and starts the boss battle. Update then moves through waiting,
 * idle, turning and answer-feedback modes, posing multiplication facts on the belly and judging
 * the reply, while LateUpdate supplies the smoothed head angle that triggers turns.
 */
using UnityEngine;

public class RobotAI_Final_Machine_script : MonoBehaviour
{
	public static int battleRoomIdx;
	/// <summary>
	/// Timestamp from which the RIGHT, WRONG and SHOWING_CORRECT_ANSWER modes measure their delays;
	/// it is reset each time one of those modes is entered.
	/// </summary>
	public static float startTime;
	public static float startMenaceTime;
	public static float startAnswerTime;
	/// <summary>
	/// Smoothed signed yaw in degrees from the bot's local +x axis to scratchWrapper, written by
	/// LateUpdate and clamped to ±50; Update starts a turn once it passes ±45.
	/// </summary>
	public static float headRotationFromLateUpdate;
	public static BotModeEnum botMode;
	/// <summary>
	/// Its sign picks the turn direction; Update sets it to +180 or -180.
	/// </summary>
	public static float turnRateInDegsPerSecond;
	public static float startTurnTime;
	public static float endTurnTime;

	/// <summary>
	/// Operand of the current fact, passed to GotFinalAnswerRight or GotFinalAnswerWrong when the
	/// answer is judged.
	/// </summary>
	public static int currentFinalTimesee;

	public enum BotModeEnum
	{
		OM_IDLE,
		OM_WAITING_FOR_BATTLE,
		OM_TURNING,
		OM_RIGHT,
		OM_WRONG,
		OM_IDLE_SHOWING_CORRECT_ANSWER,
		OM_WAITING_FOR_DESCENT,
	};

	/// <summary>
	/// Root object holding both color variants; it is the object this component sits on.
	/// </summary>
	public static GameObject botWrapper;
	public static GameObject botObj;
	public static GameObject botObjRed;
	public static GameObject botObjBlue;
	public static GameObject scratchWrapper;
	public GameObject botLocations;
	public GameObject local_scratchWrapper;
	public static GameObject botStartLocation;
	public static GameObject[] botWaypoint;
	/// <summary>
	/// The unsuffixed belly sprites point at the Red or Blue set below, whichever LinkRed or
	/// LinkBlue chose last, so the rest of the code never branches on color.
	/// </summary>
	public static GameObject b_answer1;
	public static GameObject b_answer2;
	public static GameObject b_answer3;
	public static GameObject b_line;
	public static GameObject b_timesSymbol;
	public static GameObject b_timesee1;
	public static GameObject b_timesee2;
	public static GameObject b_timeser1;
	public static GameObject b_timeser2;

	public static GameObject b_answer1Red;
	public static GameObject b_answer2Red;
	public static GameObject b_answer3Red;
	public static GameObject b_lineRed;
	public static GameObject b_timesSymbolRed;
	public static GameObject b_timesee1Red;
	public static GameObject b_timesee2Red;
	public static GameObject b_timeser1Red;
	public static GameObject b_timeser2Red            ;

	public static GameObject b_answer1Blue;
	public static GameObject b_answer2Blue;
	public static GameObject b_answer3Blue;
	public static GameObject b_lineBlue;
	public static GameObject b_timesSymbolBlue;
	public static GameObject b_timesee1Blue;
	public static GameObject b_timesee2Blue;
	public static GameObject b_timeser1Blue;
	public static GameObject b_timeser2Blue            ;


	protected CharacterController controller;
	/// <summary>
	/// Animation of the linked variant; Update drives every pose through this one reference.
	/// </summary>
	protected static Animation animationComp;
	protected static Animation animationCompRed;
	protected static Animation animationCompBlue;
	protected Vector3 moveDirection = Vector3.zero;


	public void Awake()
	{
		// Stored statically so that Awaken and the static belly helpers, which are called without
		// an instance, can reach the bot.
		botWrapper = gameObject;

		if (botWrapper==null)
		{
			GB.SDebug("botWrapper null");
			return;
		}	 	

		// Each failed lookup logs and returns, leaving later fields unset and skipping the final
		// hide and mode setup.
		Transform botObjTransformRed = botWrapper.transform.FindChild ("BotForUnityRed");
		if (botObjTransformRed==null)
		{
			GB.SDebug("botObjTransformRed null");
			return;
		}	 	
		botObjRed = botObjTransformRed.gameObject;

		Transform botObjTransformBlue = botWrapper.transform.FindChild ("BotForUnityBlue");
		if (botObjTransformBlue==null)
		{
			GB.SDebug("botObjTransformBlue null");
			return;
		}	 	
		botObjBlue = botObjTransformBlue.gameObject;

		controller = (CharacterController)GetComponent(typeof(CharacterController));


		animationCompRed = (Animation)botObjRed.GetComponent(typeof(Animation));
		animationCompBlue = (Animation)botObjBlue.GetComponent(typeof(Animation));

		// Taken from the inspector field; this is the target the bot turns toward and that
		// LateUpdate measures the head angle against.
		scratchWrapper = local_scratchWrapper;
		if (scratchWrapper==null)
		{
			GB.SDebug("scratchWrapper null");
			return;
		}

		GameObject botLocations = GameObject.Find("BotLocations");
		if (botLocations==null)
		{
			GB.SSDebug("botLocations == null");
			return;
		}
		Transform botStartLocationTransform = botLocations.transform.FindChild("BotStartLocation");
		if (botStartLocationTransform==null)
		{
			GB.SSDebug("botStartLocationTransform null");
			return;
		}

		botStartLocation = botStartLocationTransform.gameObject;

		// Waypoints must be named BotWaypoint1 to BotWaypoint3 under BotLocations; they are stored
		// at indexes 0 to 2.
		botWaypoint = new GameObject[3];
		for(int i=0; i<3; i++)
		{
			Transform botWaypointTransform = botLocations.transform.FindChild("BotWaypoint"+(i+1));
			if (botWaypointTransform==null)
			{
				GB.SSDebug("botWaypointTransform"+(i+1)+" == null");
				return;
			}
			botWaypoint[i] = botWaypointTransform.gameObject;
		}

		{
			// Both variants must share this sprite hierarchy, since the same child paths are
			// looked up under each.
			Transform spritesTransformRed = botObjRed.transform.FindChild ("R03:BonesAndLinked/R03:MainMover/R03:Sprites1");
			if (spritesTransformRed == null)
			{
				GB.SSDebug("spritesTransformRed == null");
				return;
			}

			GameObject spritesRed = spritesTransformRed.gameObject;

			Transform spritesTransformBlue = botObjBlue.transform.FindChild ("R03:BonesAndLinked/R03:MainMover/R03:Sprites1");
			if (spritesTransformBlue == null)
			{
				GB.SSDebug("spritesTransformBlue == null");
				return;
			}
			
			GameObject spritesBlue = spritesTransformBlue.gameObject;

			b_timesee1Red = spritesRed.transform.FindChild("R03:Timezee1").gameObject;
			b_timesee2Red = spritesRed.transform.FindChild("R03:Timezee10").gameObject;
			b_timeser1Red = spritesRed.transform.FindChild("R03:Timezer1").gameObject;
			b_timeser2Red = spritesRed.transform.FindChild("R03:Timezer10").gameObject;
			b_lineRed = spritesRed.transform.FindChild("R03:Line").gameObject;
			b_timesSymbolRed = spritesRed.transform.FindChild("R03:x").gameObject;
			b_answer1Red = spritesRed.transform.FindChild("R03:Answer1").gameObject;
			b_answer2Red = spritesRed.transform.FindChild("R03:Answer10").gameObject;
			b_answer3Red = spritesRed.transform.FindChild("R03:Answer100").gameObject;
			if (b_timesee1Red == null)
				GB.SSDebug("b_timesee1Red null");
			if (b_timesee2Red == null)
				GB.SSDebug("b_timesee2Red null");
			if (b_timeser1Red == null)
				GB.SSDebug("b_timeser1Red null");
			if (b_timeser2Red == null)
				GB.SSDebug("b_timeser2Red null");
			if (b_lineRed == null)
				GB.SSDebug("b_lineRed null");
			if (b_timesSymbolRed == null)
				GB.SSDebug("b_timesSymbolRed null");
			if (b_answer1Red == null)
				GB.SSDebug("b_answer1Red null");
			if (b_answer2Red == null)
				GB.SSDebug("b_answer2Red null");
			if (b_answer3Red == null)
				GB.SSDebug("b_answer3Red null");

			b_timesee1Blue = spritesBlue.transform.FindChild("R03:Timezee1").gameObject;
			b_timesee2Blue = spritesBlue.transform.FindChild("R03:Timezee10").gameObject;
			b_timeser1Blue = spritesBlue.transform.FindChild("R03:Timezer1").gameObject;
			b_timeser2Blue = spritesBlue.transform.FindChild("R03:Timezer10").gameObject;
			b_lineBlue = spritesBlue.transform.FindChild("R03:Line").gameObject;
			b_timesSymbolBlue = spritesBlue.transform.FindChild("R03:x").gameObject;
			b_answer1Blue = spritesBlue.transform.FindChild("R03:Answer1").gameObject;
			b_answer2Blue = spritesBlue.transform.FindChild("R03:Answer10").gameObject;
			b_answer3Blue = spritesBlue.transform.FindChild("R03:Answer100").gameObject;
			if (b_timesee1Blue == null)
				GB.SSDebug("b_timesee1Blue null");
			if (b_timesee2Blue == null)
				GB.SSDebug("b_timesee2Blue null");
			if (b_timeser1Blue == null)
				GB.SSDebug("b_timeser1Blue null");
			if (b_timeser2Blue == null)
				GB.SSDebug("b_timeser2Blue null");
			if (b_lineBlue == null)
				GB.SSDebug("b_lineBlue null");
			if (b_timesSymbolBlue == null)
				GB.SSDebug("b_timesSymbolBlue null");
			if (b_answer1Blue == null)
				GB.SSDebug("b_answer1Blue null");
			if (b_answer2Blue == null)
				GB.SSDebug("b_answer2Blue null");
			if (b_answer3Blue == null)
				GB.SSDebug("b_answer3Blue null");
		}

		// Links red by default so the shared fields are set before any color is chosen, then hides
		// the bot until Awaken shows it.
		LinkRed();
		botWrapper.SetActiveRecursively(false);


		battleRoomIdx = 0;
		botMode = BotModeEnum.OM_WAITING_FOR_BATTLE;
	}

	protected static void LinkRed()
	{
		botObj = botObjRed;
		animationComp = animationCompRed;
		b_timesee1 = b_timesee1Red;
		b_timesee2 = b_timesee2Red;
		b_timeser1 = b_timeser1Red;
		b_timeser2 = b_timeser2Red;
		b_line = b_lineRed;
		b_timesSymbol = b_timesSymbolRed;
		b_answer1 = b_answer1Red;
		b_answer2 = b_answer2Red;
		b_answer3 = b_answer3Red;
	}

	protected static void LinkBlue()
	{
		botObj = botObjBlue;
		animationComp = animationCompBlue;
		b_timesee1 = b_timesee1Blue;
		b_timesee2 = b_timesee2Blue;
		b_timeser1 = b_timeser1Blue;
		b_timeser2 = b_timeser2Blue;
		b_line = b_lineBlue;
		b_timesSymbol = b_timesSymbolBlue;
		b_answer1 = b_answer1Blue;
		b_answer2 = b_answer2Blue;
		b_answer3 = b_answer3Blue;
	}

	public static void Awaken()
	{
		// Random.value lies in [0,1], so each color is picked with about even odds.
		bool isRed = Random.value<0.5f;
		if (isRed)
		{
			LinkRed();
		}
		else
		{
			LinkBlue();
		}

		// Recursive activation turns on both color variants, so the unused one is switched off
		// again afterwards; swapping these two steps would leave both visible.
		botWrapper.SetActiveRecursively(true);

		if (isRed)
		{
			botObjBlue.SetActiveRecursively(false);
		}
		else
		{
			botObjRed.SetActiveRecursively(false);
		}


		botWrapper.transform.position = botStartLocation.transform.position;
		botWrapper.transform.rotation = botStartLocation.transform.rotation;
		botWrapper.transform.Rotate(0, 0, 0);
		botWrapper.transform.localScale = new Vector3(3, 3, 3);

		// Must follow the Link call, because it works on the shared belly fields.
		EnableBattleBelly();
		ScoreControl_script.StartFinalBossBattle();
		botMode = BotModeEnum.OM_WAITING_FOR_BATTLE;
		// Zeroing the head angle stops a value left over from a previous showing from starting a
		// turn at once.
		headRotationFromLateUpdate = 0;
	}

	public void OnEnable()
	{
	}
	
	/// <summary>
	/// The mode blocks run in order within one frame, so a later block handles a mode set by an
	/// earlier one in the same frame; a finished turn sets IDLE, and the IDLE block may pose the
	/// next fact straight away.
	/// </summary>
	public void Update()
	{
		if (GB.noUpdate)
			return;

		if (botMode == BotModeEnum.OM_WAITING_FOR_BATTLE)
		{
			if (!animationComp.IsPlaying("stand"))
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
			}
		}

		if (botMode == BotModeEnum.OM_TURNING)
		{
			// Rotates about the vertical axis, then measures the signed angle between the bot's +x
			// axis and the direction to scratchWrapper, taking the sign from the cross product's y
			// component.
			botWrapper.transform.Rotate(0, turnRateInDegsPerSecond * Time.deltaTime, 0);
			Vector3 dirFwd = (botWrapper.transform.TransformDirection (Vector3.right)).normalized;
			Vector3 dirScratch = (scratchWrapper.transform.position - botWrapper.transform.position).normalized;
			Vector3 cross = Vector3.Cross (dirFwd, dirScratch);
			float dot = Vector3.Dot (dirFwd, dirScratch);
			float ang = Mathf.Acos (dot) * Mathf.Rad2Deg;
			if (cross.y < 0.0f) 
				ang = -ang;

			// Turning stops on the first frame the angle's sign is opposite to the turn rate,
			// meaning the bot has swung just past the target; with rate +180, a reading of -3
			// degrees ends the turn.
			if (turnRateInDegsPerSecond > 0)
			{
				if (ang < 0)
					botMode = BotModeEnum.OM_IDLE;
			}

			if (turnRateInDegsPerSecond < 0)
			{
				if (ang > 0)
					botMode = BotModeEnum.OM_IDLE;
			}
		}

		if (botMode == BotModeEnum.OM_IDLE)
		{
			if (!animationComp.IsPlaying("stand"))
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
			}

			// A new fact is posed only while the battle runs and no fact is open, so this fires
			// once per fact even though IDLE is checked every frame.
			if (ScoreControl_script.battleInProgress)
			{
				if (!ScoreControl_script.factInProgress)
				{
					int answer = SetBellyNumbers();
					ScoreControl_script.StartFact(answer);

					startAnswerTime = Time.time;
					WalkScratch_script.startThinking = true;
				}
			}
		}

		if (botMode == BotModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER)
		{
			if (!animationComp.IsPlaying("stand"))
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
			}
			
			// Waits at least half a second, then returns to IDLE only after WalkScratch_script has
			// finished its yeah animation and reports no blasted, lying-down or revive state.
			if (Time.time - startTime > 0.5f)
			{
				if (WalkScratch_script.animationComp.IsPlaying("yeah") == false)
				{
					if (WalkScratch_script.blasted==false)
					{
						if (WalkScratch_script.lyingDown==false)
						{
							if (WalkScratch_script.revive==false)
								botMode = BotModeEnum.OM_IDLE;
						}
					}
				}
			}
		}

		if (botMode == BotModeEnum.OM_RIGHT)
		{
			if (!animationComp.IsPlaying("aright"))
			{
				animationComp.CrossFade("aright");
				animationComp.wrapMode = WrapMode.Loop;
			}

			// After one second the fact is closed; if the battle has ended in a win, the bot jumps
			// straight to the descent mode and sets finalMode to 5 instead of showing the answer.
			if (Time.time - startTime > 1.0f)
			{
				ScoreControl_script.EndFact ();
				startTime = Time.time;
				botMode = BotModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER;

				if (ScoreControl_script.battleInProgress == false)
				{
					if (ScoreControl_script.won==true)
					{
						botMode = BotModeEnum.OM_WAITING_FOR_DESCENT;
						ScoreControl_script.EndFinalBossBattle();
						ClearBellyNumbers();
						GB_Machine_Final_script.finalMode = 5;
					}
				}
			}
		}

		// Unlike RIGHT, this mode plays no pose of its own and returns straight to IDLE after its
		// one-second pause.
		if (botMode == BotModeEnum.OM_WRONG)
		{
			if (Time.time - startTime > 1.0f)
			{
				ScoreControl_script.EndFact ();
				startTime = Time.time;
				botMode = BotModeEnum.OM_IDLE;
				if (ScoreControl_script.battleInProgress == false)
				{
					if (ScoreControl_script.won==true)
					{
						botMode = BotModeEnum.OM_WAITING_FOR_DESCENT;
						ScoreControl_script.EndFinalBossBattle();
						ClearBellyNumbers();
						GB_Machine_Final_script.finalMode = 5;
					}
				}
			}
		}

		if (botMode == BotModeEnum.OM_WAITING_FOR_DESCENT)
		{
			if (!animationComp.IsPlaying("stand"))
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
			}
		}

		// Turns start only from IDLE; because LateUpdate clamps the angle to ±50, the ±45
		// threshold leaves a 5-degree band in which a turn can trigger.
		if ((headRotationFromLateUpdate>45)
		    &&(botMode == BotModeEnum.OM_IDLE))
		{
			turnRateInDegsPerSecond = 180;
			startTurnTime = Time.time;
			botMode = BotModeEnum.OM_TURNING;
		}

		if ((headRotationFromLateUpdate<-45)
		    &&(botMode == BotModeEnum.OM_IDLE))
		{
			turnRateInDegsPerSecond = -180;
			startTurnTime = Time.time;
			botMode = BotModeEnum.OM_TURNING;
		}

		// Judging is skipped before the battle and after it is won; during RIGHT or WRONG it still
		// runs but finds the flags already cleared.
		if ((ScoreControl_script.factInProgress==true)
		    &&(botMode!=BotModeEnum.OM_WAITING_FOR_BATTLE)&&(botMode!=BotModeEnum.OM_WAITING_FOR_DESCENT))
		{
			if ((AnswerInput_script.answered==true)||(ScoreControl_script.timeRanOut==true))
			{
				// A timeout counts as wrong even if an answer was entered.
				if ((AnswerInput_script.missed==true)||(ScoreControl_script.timeRanOut==true))
				{
					ScoreControl_script.GotFinalAnswerWrong(currentFinalTimesee);
					botMode = BotModeEnum.OM_WRONG;
					startTime = Time.time;


					// On a timeout the input script is also set to mode 1 with a fresh timestamp,
					// and the expiry sound plays.
					if (ScoreControl_script.timeRanOut==true)
					{
						AnswerInput_script.mode = 1;
						AnswerInput_script.tmpTime = Time.time;
						audio.PlayOneShot (SndC.C.timeExpire);
					}
				}
				else
				{
					ScoreControl_script.GotFinalAnswerRight(currentFinalTimesee);
					botMode = BotModeEnum.OM_RIGHT;
					startTime = Time.time;
				}
				// Clearing both flags means each answer or timeout is judged exactly once.
				AnswerInput_script.answered = false;
				ScoreControl_script.timeRanOut=false;
			}

			if (AnswerInput_script.doneWithInput==true)
			{
				AnswerInput_script.answered = false;
			}
		}

		moveDirection = Vector3.zero;
		moveDirection.y -= Time.deltaTime * 10;
	}

	public void LateUpdate()
	{
		// Both directions are flattened onto the horizontal plane so that only yaw counts.
		Vector3 dirFwd = (botWrapper.transform.TransformDirection (Vector3.right)).normalized;
		Vector3 dirScratch = (scratchWrapper.transform.position - botWrapper.transform.position).normalized;
		
		dirFwd.y = 0;
		dirScratch.y = 0;

		Quaternion rot = Quaternion.FromToRotation (dirFwd, dirScratch);

		// eulerAngles.y lies between 0 and 360; folding values above 180 gives a signed angle, so
		// 350 becomes -10.
		float headRotationRaw = rot.eulerAngles.y;
		if (headRotationRaw > 180)
			headRotationRaw = headRotationRaw - 360;
		// Eases toward the raw angle by ten times the frame time; at 60 frames per second each
		// step covers about a sixth of the gap, so moving from 0 toward 90 the first step reaches
		// 15.
		headRotationFromLateUpdate = Mathf.Lerp(headRotationFromLateUpdate,headRotationRaw,Time.deltaTime*10);
		
		if (headRotationFromLateUpdate>50)
			headRotationFromLateUpdate=50;
		if (headRotationFromLateUpdate<-50)
			headRotationFromLateUpdate=-50;
		
		float neckRotation = headRotationFromLateUpdate;
		if (neckRotation<0)
			neckRotation=neckRotation+360;
		
		rot = Quaternion.Euler(0,neckRotation,0); 
	}

	/// <summary>
	/// Treats the +x axis of scratchWrapper as its facing; both vectors are unit length, so the dot
	/// product is the cosine of the angle, and a value above 0.5 means the bot lies within 60
	/// degrees of that facing.
	/// </summary>
	public static bool IsScratchLookingTowardBoss()
	{
		Vector3 dirFwd = (scratchWrapper.transform.TransformDirection (Vector3.right)).normalized;
		Vector3 dirMouse = (botWrapper.transform.position - scratchWrapper.transform.position).normalized;
		
		float dot = Vector3.Dot (dirFwd, dirMouse);

		if (dot > 0.5f)
			return true;
		
		return false;
	}


	/// <summary>
	/// Passes 10 to PlaceDigit for all seven digit sprites of the linked color.
	/// </summary>
	public static void ClearBellyNumbers()
	{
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
		// Only the answer slots are reset here; the operand slots are overwritten just below.
		AnswerInput_script.PlaceDigit(10, b_answer1);
		AnswerInput_script.PlaceDigit(10, b_answer2);
		AnswerInput_script.PlaceDigit(10, b_answer3);
		int timeser=ScoreControl_script.GetFinalBossBattleTimeser();
		int timesee=ScoreControl_script.GetFinalBossBattleTimesee();
		currentFinalTimesee = timesee;

		AnswerInput_script.PlaceDigits(timesee, b_timesee1, b_timesee2, b_timesee1);
		AnswerInput_script.PlaceDigits(timeser, b_timeser1, b_timeser2, b_timeser1);

		// The product is handed to the input script as the expected answer and also returned for
		// ScoreControl_script.StartFact; with operands 7 and 8, both receive 56.
		AnswerInput_script.Initialize(timeser*timesee, b_answer1, b_answer2, b_answer3, AnswerInput_script.AnswerContextEnum.AT_FINAL_OGRE);
		return timeser * timesee;
	}

	/// <summary>
	/// Acts only on the linked color's sprites, so it must run after LinkRed or LinkBlue.
	/// </summary>
	public static void EnableBattleBelly()
	{
		b_answer1.active = true;
		b_answer2.active = true;
		b_answer3.active = true;
		b_line.active = true;
		b_timesSymbol.active = true;
		b_timesee1.active = true;
		b_timesee2.active = true;
		b_timeser1.active = true;
		b_timeser2.active = true;

		ClearBellyNumbers();
	}

	/// <summary>
	/// Hides the same nine sprites but leaves their digits as they are.
	/// </summary>
	public static void DisableBattleBelly()
	{
		b_answer1.active = false;
		b_answer2.active = false;
		b_answer3.active = false;
		b_line.active = false;
		b_timesSymbol.active = false;
		b_timesee1.active = false;
		b_timesee2.active = false;
		b_timeser1.active = false;
		b_timeser2.active = false;
	}
}
