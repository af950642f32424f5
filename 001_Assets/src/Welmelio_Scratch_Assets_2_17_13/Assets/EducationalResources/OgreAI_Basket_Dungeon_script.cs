/*
 * Drives an ogre boss through a multiplication-fact battle in a dungeon room: it walks into place,
 * shows a fact on its belly sprites, reacts to the player's answer, and finally shrinks away and
 * drops a key. Awake caches child objects into mostly static fields and hides the ogre, and the
 * static Awaken must come after it to place the ogre in a room and reset its timers. Update then
 * runs a state machine on the static ogreMode, with blocks checked in order so one frame can pass
 * through several states. LateUpdate measures the horizontal angle to Scratch for the next Update
 * and turns the head.
 */
using UnityEngine;

public class OgreAI_Basket_Dungeon_script : MonoBehaviour
{
	public GameObject	sceneRoot;
	public static GameObject	ogreWrapper;
	public static GameObject	ogreObj;
	public static GameObject	ogreHeadObj;
	public static GameObject	ogreHeadParentObj;
	public static GameObject	scratchWrapper;
	public GameObject	scratchWrapper_l;
	public static GameObject	ogreHead1;
	public static GameObject	ogreHead2;
	public static GameObject	ogreHead3;
	public static GameObject	ogreHeadAtlas;
	public static GameObject	currentOgreHead;
	public static Vector3	gooStartLoc;
	public GameObject ogreLocations;
	public static GameObject	ogreStartLocation1;
	public static GameObject	ogreStartLocation2;
	public static GameObject	ogreStartLocation3;
	public static GameObject	ogreStartLocation4;
	/// <summary>
	/// Indexed [room, waypoint] for 4 rooms and 3 waypoints each; [room, 0] is the initial trot
	/// target and [room, 2] is the apex passed to the location search.
	/// </summary>
	public static GameObject[,]	ogreWaypoint;
	public static GameObject	b_answer1;
	public static GameObject	b_answer2;
	public static GameObject	b_answer3;
	public static GameObject	b_line;
	public static GameObject	b_timesSymbol;
	public static GameObject	b_timesee1;
	public static GameObject	b_timesee2;
	public static GameObject	b_timeser1;
	public static GameObject	b_timeser2;
	protected CharacterController controller;
	protected Animation	animationComp;
	protected Animation	animationHeadComp;
	protected Vector3	moveDirection;
	/// <summary>
	/// Selects the start location, waypoints, key number and fact source; Awaken sets it, and the
	/// switches treat anything outside 0..3 like room 0.
	/// </summary>
	public static int	battleRoomIdx;
	public static float	startTime;
	public static float startMenaceTime;
	public static float startAnswerTime;
	/// <summary>
	/// Signed horizontal angle in degrees from the ogre's trunk (local +X) to Scratch, written by
	/// LateUpdate and read by the next Update to trigger a turn past ±35 degrees.
	/// </summary>
	public static float headRotationFromLateUpdate;
	/// <summary>
	/// Counts down from preFactDelay while idle before a fact is posed; it is reset in Awaken and
	/// on every frame of OM_RIGHT, so each new fact waits 0.5 s.
	/// </summary>
	public static float preFactTimer;
	public static float preFactDelay;
	public static float startTurnToShootGooTime;
	public static float startBlinkTime;
	/// <summary>
	/// Current state of the Update state machine, static so other code and later frames share it.
	/// </summary>
	public static OgreModeEnum	ogreMode;
	public static float	turnRateInDegsPerSecond;
	public static float	startTurnTime;
	public static float	endTurnTime;
	/// <summary>
	/// Target chosen by FindBestOgreLocation in OM_CHECK_LOCATION and used by
	/// OM_RUNNING_TO_BETTER_SPOT.
	/// </summary>
	public static Vector3	bestPos;
	/// <summary>
	/// 1 when LateUpdate lets the head track Scratch, 0 when it eases the head back to rest.
	/// </summary>
	public static int headMode;

	/// <summary>
	/// Caches the ogre's body, head and belly sprites, its start locations and its waypoints into
	/// static fields so the static methods can reach them, then hides the ogre until Awaken.
	/// </summary>
	public void Awake ()
	{
		ogreWrapper = gameObject;
		
		if (ogreWrapper == null)
		{
			GB.SDebug("ogreWrapper null");
		}

		ogreObj = ogreWrapper.transform.FindChild("OgreForUnity").gameObject;
		
		if (ogreObj == null)
		{
			GB.SDebug("ogreForObj null");
		}
		
		ogreHeadParentObj = ogreWrapper.transform.FindChild("OgreHeadForUnityParent").gameObject;
		
		if (ogreHeadParentObj == null)
		{
			GB.SDebug("ogreHeadParentObj null");
		}
		
		ogreHeadObj = ogreHeadParentObj.transform.FindChild("GameObject/OgreHeadForUnity").gameObject;
		
		if (ogreHeadObj == null)
		{
			GB.SDebug("ogreHeadForObj null");
		}

		controller = (CharacterController) GetComponent(typeof(CharacterController));
		animationComp = (Animation) ogreObj.GetComponent(typeof(Animation));
		animationHeadComp = (Animation) ogreHeadObj.GetComponent(typeof(Animation));

		GameObject sceneRoot = GameObject.Find("SceneRoot");
		
		if (sceneRoot == null)
		{
			GB.SSDebug("sceneRoot == null");
		}
		
		scratchWrapper = sceneRoot.transform.FindChild("ScratchWrapper").gameObject;
			
		if (scratchWrapper == null)
		{
			GB.SDebug("scratchWrapper null");
		}
				
		ogreHead1 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre2/RO1_head2").gameObject;
				
		if (ogreHead1 == null)
		{
			GB.SDebug("ogreHead1 null");
		}
						
		ogreHead2 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre3/RO1_head3").gameObject;
						
		if (ogreHead2 == null)
		{
			GB.SDebug("ogreHead2 null");
		}
									
		ogreHead3 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre1/RO1_head1/RO1_neutral1").gameObject;
									
		if (ogreHead3 == null)
		{
			GB.SDebug("ogreHead3 null");
		}
										
		// The neutral head is the one that stays shown; Awaken hides the other two.
		currentOgreHead = ogreHead3;

		ogreStartLocation1 = ogreLocations.transform.FindChild("OgreStartLocation1").gameObject;
		ogreStartLocation2 = ogreLocations.transform.FindChild("OgreStartLocation2").gameObject;
		ogreStartLocation3 = ogreLocations.transform.FindChild("OgreStartLocation3").gameObject;
		ogreStartLocation4 = ogreLocations.transform.FindChild("OgreStartLocation4").gameObject;
		
		if (ogreLocations == null)
		{
			GB.SSDebug("ogreLocations null");
		}
		
		if (ogreStartLocation1 == null)
		{
			GB.SSDebug("ogreStartLocation1 null");
		}
		
		if (ogreStartLocation2 == null)
		{
			GB.SSDebug("ogreStartLocation2 null");
		}
		
		if (ogreStartLocation3 == null)
		{
			GB.SSDebug("ogreStartLocation3 null");
		}
		
		if (ogreStartLocation4 == null)
		{
			GB.SSDebug("ogreStartLocation4 null");
		}
		
		// Children are named with one-based numbers, so ogreWaypoint[1, 2] is found as
		// "OgreWaypoint2_3".
		ogreWaypoint = new GameObject[4, 3];

		int i;
		int j;
			
		for (i = 0; i < 4; i++)
		{
			for (j = 0; j < 3; j++)
			{
				ogreWaypoint[i, j] = ogreLocations.transform.FindChild("OgreWaypoint" + (i + 1) + "_" + (j + 1)).gameObject;
				
				if (ogreWaypoint[i, j] == null)
				{
					GB.SSDebug("OgreWaypoint" + (i + 1) + "_" + (j + 1) + " null");
				}
			}
		}
		
		
		GameObject sprites = ogreObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_Sprites").gameObject;
		if (sprites == null)
		{
			GB.SDebug("sprites null");
		}
					
		b_timesee1 = sprites.transform.FindChild("RO1_TimeZee1s").gameObject;
		b_timesee2 = sprites.transform.FindChild("RO1_TimeZee10s").gameObject;
		b_timeser1 = sprites.transform.FindChild("RO1_TimeZer1s").gameObject;
		b_timeser2 = sprites.transform.FindChild("RO1_Timezer10s").gameObject;
		b_line = sprites.transform.FindChild("RO1_Line").gameObject;
		b_timesSymbol = sprites.transform.FindChild("RO1_x").gameObject;
		b_answer1 = sprites.transform.FindChild("RO1_Answer1s").gameObject;
		b_answer2 = sprites.transform.FindChild("RO1_Answer10s").gameObject;
		b_answer3 = sprites.transform.FindChild("RO1_Answer100s").gameObject;
	
		if (b_timesee1 == null)
		{
			GB.SSDebug("b_timesee1 null");
		}
		if (b_timesee2 == null)
		{
			GB.SSDebug("b_timesee2 null");
		}
		if (b_timeser1 == null)
		{
			GB.SSDebug("b_timeser1 null");
		}
		if (b_timeser2 == null)
		{
			GB.SSDebug("b_timeser2 null");
		}
		if (b_line == null)
		{
			GB.SSDebug("b_line null");
		}
		if (b_timesSymbol == null)
		{
			GB.SSDebug("b_timesSymbol null");
		}
		if (b_answer1 == null)
		{
			GB.SSDebug("b_answer1 null");
		}
		if (b_answer2 == null)
		{
			GB.SSDebug("b_answer2 null");
		}
		if (b_answer3 == null)
		{
			GB.SSDebug("b_answer3 null");
		}
		
		// The ogre stays inactive in the scene until Awaken switches it on for a battle.
		ogreWrapper.SetActiveRecursively(false);
		battleRoomIdx = 0;
		ogreMode = OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT;
	}
	
	/// <summary>
	/// Entry point for a battle: activates the ogre, registers it and Scratch with
	/// BattleControl_script, and moves it to the start location for the given room. Its statics
	/// must already be filled by Awake.
	/// </summary>
	public static void Awaken (int _battleRoomIdx)
	{
		battleRoomIdx = _battleRoomIdx;
		ogreWrapper.SetActiveRecursively(true);
		BattleControl_script.battleCreature = ogreWrapper;
		BattleControl_script.scratchWrapper = scratchWrapper;
		
		switch (battleRoomIdx)
		{
		case 0:
		
			ogreWrapper.transform.position = ogreStartLocation1.transform.position;
			ogreWrapper.transform.rotation = ogreStartLocation1.transform.rotation;
			
			// The start location's rotation is turned 90 degrees about Y after being copied, since
			// this script treats the model's local +X (right) as the direction the trunk faces.
			ogreWrapper.transform.Rotate(0f, -90f, 0f);
			ogreWrapper.transform.localScale = new Vector3(1.001f, 1.001f, 1.001f); 
			ogreHead1.SetActiveRecursively(false);
			ogreHead2.SetActiveRecursively(false);
			currentOgreHead = ogreHead3;
			break;
		case 1:
		
			ogreWrapper.transform.position = ogreStartLocation2.transform.position;
			ogreWrapper.transform.rotation = ogreStartLocation2.transform.rotation;
			ogreWrapper.transform.Rotate(0f, -90f, 0f);
			ogreWrapper.transform.localScale = new Vector3(1.001f, 1.001f, 1.001f);
			ogreHead1.SetActiveRecursively(false);
			ogreHead2.SetActiveRecursively(false);
			currentOgreHead = ogreHead3;
			break;
		case 2:
		
			ogreWrapper.transform.position = ogreStartLocation3.transform.position;
			ogreWrapper.transform.rotation = ogreStartLocation3.transform.rotation;
			ogreWrapper.transform.Rotate(0f, -90f, 0f);
			ogreWrapper.transform.localScale = new Vector3(1.001f, 1.001f, 1.001f);
			ogreHead1.SetActiveRecursively(false);
			ogreHead2.SetActiveRecursively(false);
			currentOgreHead = ogreHead3;
			break;
		// Room 3 keeps the current scale, unlike rooms 0-2; the default case also leaves the head
		// objects as they are.
		case 3:

			ogreWrapper.transform.position = ogreStartLocation4.transform.position;
			ogreWrapper.transform.rotation = ogreStartLocation4.transform.rotation;
			ogreWrapper.transform.Rotate(0f, -90f, 0f);
			ogreHead1.SetActiveRecursively(false);
			ogreHead2.SetActiveRecursively(false);
			currentOgreHead = ogreHead3;
			break;
		default:
			ogreWrapper.transform.position = ogreStartLocation1.transform.position;
			ogreWrapper.transform.rotation = ogreStartLocation1.transform.rotation;
			ogreWrapper.transform.Rotate(0f, -90f, 0f);
			break;
		}
		
		// Shows the nine belly sprites with blank digits and puts the ogre back in its waiting
		// state with fresh timers.
		EnableBattleBelly();
		ogreMode = OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT;
		headRotationFromLateUpdate = 0f;
		headMode = 0;
		
		preFactDelay = 0.5f;
		preFactTimer = preFactDelay;
		startTurnToShootGooTime = 0f;
		startBlinkTime = 0f;
	}

	public void OnEnable ()
	{
	
	}
	
	/// <summary>
	/// Normal flow: waiting, check location, turn and run to a better spot, initial turn, turning
	/// to face Scratch, then idle; from idle a fact leads to right or to wrong (three playing
	/// stages, then showing the answer), and after the last right answer to dying and shrinking.
	/// </summary>
	public enum OgreModeEnum
	{
		OM_IDLE			= 0,	
		OM_WAITING_FOR_INITIAL_TROT,
		OM_INITIAL_TROT,
		OM_INITIAL_TURN,
		OM_TURNING,
		OM_MENACE,
		OM_WRONG,
		OM_WRONG_PLAYING1,
		OM_WRONG_PLAYING2,
		OM_WRONG_PLAYING3,
		OM_RIGHT,
		OM_START_DYING,
		OM_DIE,
		OM_IDLE_SHOWING_CORRECT_ANSWER,
		OM_CHECK_LOCATION,
		OM_TURN_TO_RUN,
		OM_RUNNING_TO_BETTER_SPOT,
		OM_SHRINK,
	}

	public void Update ()
	{
		if (GB.noUpdate)
		{
			return;
		}

		// Before the door opens the ogre stands and is pushed down onto the ground by the
		// controller.
		if (ogreMode == OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT)
		{
			if (!animationComp.IsPlaying("stand"))
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("stand");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}

			if (Door_Dungeon_script.doorStatus == Door_Dungeon_script.doorStatusEnum.CLOSED)
			{
				controller.Move(Vector3.down);
			}

			// The mode ends up as OM_CHECK_LOCATION, so the check-location block further down runs
			// in this same frame.
			if (Door_Dungeon_script.doorStatus == Door_Dungeon_script.doorStatusEnum.OPENED)
			{
				ogreMode = OgreModeEnum.OM_INITIAL_TROT;
				
				ogreMode = OgreModeEnum.OM_CHECK_LOCATION;
			}
		}

		if (ogreMode == OgreModeEnum.OM_INITIAL_TROT)
		{
			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		
			if (!animationComp.IsPlaying("run"))
			{
				animationComp.CrossFade("run");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("run");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}

			// Moves toward waypoint [room, 0] at 20 units per second; when less than one step
			// remains, the step is clipped to the remaining distance and the trot ends.
			Vector3	start		= ogreWrapper.transform.position;
			Vector3	direction	= ogreWaypoint[battleRoomIdx, 0].transform.position - start;
			float	distance	= direction.magnitude;
			
			direction.Normalize();
			
			float	speed		= 20f;
			float	delta		= speed * Time.deltaTime;

			if (distance < delta)
			{
				delta	= distance;
				
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
			
			direction *= delta;
			
			CollisionFlags	flags	= controller.Move(direction + Vector3.down);

			// Any nonzero CollisionFlags from the move also ends the trot.
			if (flags > 0)
			{
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
		}

		if (ogreMode == OgreModeEnum.OM_INITIAL_TURN)
		{
			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			
			if (!audio.isPlaying)
			{
				audio.Play();
			}
			// Picks the turn direction from the current head's local yaw, mapped into -180..180;
			// for example a yaw of 350 becomes -10 and gives a -90 degrees per second turn.
			Vector3	headRotation	= currentOgreHead.transform.localEulerAngles;
			float	angleY	= headRotation.y;
			
			if (angleY > 180f)
			{
				angleY -= 360f;
			}
			
			if (angleY > 0f)
			{
				turnRateInDegsPerSecond = 90f;	// counter (to the left)
				startTurnTime = Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			}
			
			else
			{
				turnRateInDegsPerSecond = -90f;	// clockwise (to the right)
				startTurnTime = Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			}

			// Setting this 10 s ahead means the idle menace check (more than 10 s elapsed) fires
			// at the earliest 20 s after this turn starts.
			startMenaceTime = Time.time + 10f;
		}

		if (ogreMode == OgreModeEnum.OM_TURNING)
		{
			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		
			if (!animationComp.IsPlaying("turn"))
			{
				animationComp.CrossFade("turn");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("turn");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}

			// Each frame rotates by the turn rate, then measures the signed angle from the trunk
			// direction to Scratch, with the sign taken from the Y of the cross product.
			ogreWrapper.transform.Rotate(0f, turnRateInDegsPerSecond * Time.deltaTime, 0f);
			
			Vector3	currentTrunkDir	= ogreWrapper.transform.TransformDirection(Vector3.right);
			Vector3	a				= currentTrunkDir.normalized;
			Vector3	targetDir		= scratchWrapper.transform.position - ogreWrapper.transform.position;
			Vector3	b				= targetDir.normalized;
			Vector3	rotAxis			= Vector3.Cross(a, b);
			float	dotProduct		= Vector3.Dot(a, b);

			float	angleInRads	= Mathf.Acos(dotProduct);
							
			float totalAngle	= angleInRads * Mathf.Rad2Deg;
							
			if (rotAxis.y < 0)
			{
				totalAngle = -totalAngle;
			}
			
			// The turn stops once the sign of the angle is opposite to the turn direction, meaning
			// the trunk has just swept past Scratch; for example at +90 degrees per second, an
			// angle going from +3 to -1 ends the turn.
			if (turnRateInDegsPerSecond > 0f && totalAngle < 0f)
			{			
				ogreMode = OgreModeEnum.OM_IDLE;
			}

			if (turnRateInDegsPerSecond < 0f && totalAngle > 0f)
			{
				ogreMode = OgreModeEnum.OM_IDLE;
			}
		}

		if (ogreMode == OgreModeEnum.OM_IDLE)
		{
			audio.clip = SndD.D.ogreBreathe;
			audio.loop = true;
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		
			// Blink cycle: stand is restored more than 1 s after the last blink started, and a
			// blink is started once stand has played and more than 3 s have passed since the
			// previous blink.
			if (!animationComp.IsPlaying("stand") && Time.time - startBlinkTime > 1f)
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("stand");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			if (animationComp.IsPlaying("stand") && Time.time - startBlinkTime > 3f)
			{
				animationComp.CrossFade("blink");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("blink");
				animationHeadComp.wrapMode = WrapMode.Loop;
				startBlinkTime = Time.time;
			}

			// A new fact is only posed while a battle runs and no fact is active, after
			// preFactTimer has run out; until then the belly digits stay blank.
			if (ScoreControl_script.battleInProgress && !ScoreControl_script.factInProgress)
			{
				if (preFactTimer > 0f)
				{
					preFactTimer -= Time.deltaTime;
					ClearBellyNumbers();
				}
				else
				{
					AudioClip	qMusic	= SndC.C.qMusic1;
					// Random.Range with integers excludes the upper bound, so idx is 0 to 3 and
					// each of the four question clips is equally likely.
					int			idx		= Random.Range(0, 4);

					switch (idx)
					{
					case 0:
						qMusic = SndC.C.qMusic1;
						break;
					case 1:
						qMusic = SndC.C.qMusic2;
						break;
					case 2:
						qMusic = SndC.C.qMusic3;
						break;
					case 3:
						qMusic = SndC.C.qMusic4;
						break;
					}

					AudioUtils_script.PlayDelayedAtPoint(qMusic, Time.time, 1f, Camera.main.transform.position);

					// The belly shows the two factors and the product is passed to
					// ScoreControl_script as the expected answer.
					int	answer = SetBellyNumbers();

					ScoreControl_script.StartFact(answer);
					
					startAnswerTime = Time.time;
					WalkScratch_script.startThinking = true;
					ScoreControl_script.RestartCountdownBar();
				}
			}

			// While a fact is waiting for an answer, the ogre menaces at most once every 10 s,
			// choosing "amenace" about one time in three.
			if (Time.time - startMenaceTime > 10f && ScoreControl_script.factInProgress)
			{
				startMenaceTime	= Time.time;
				ogreMode		= OgreModeEnum.OM_MENACE;

				if (Random.value < 0.333f)
				{
					animationComp.CrossFade("amenace");
					animationHeadComp.CrossFade("amenace");
				}
				else
				{
					animationComp.CrossFade("bmenace");
					animationHeadComp.CrossFade("bmenace");
				}				
				
				animationComp.wrapMode = WrapMode.Once;
				animationHeadComp.wrapMode = WrapMode.Once;
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER)
		{
			audio.clip = SndD.D.ogreBreathe;
			audio.loop = true;
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		
			if (!animationComp.IsPlaying("stand") && Time.time - startBlinkTime > 1f)
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("stand");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			if (animationComp.IsPlaying("stand") && Time.time - startBlinkTime > 3f)
			{
				animationComp.CrossFade("blink");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("blink");
				animationHeadComp.wrapMode = WrapMode.Loop;
				startBlinkTime = Time.time;
			}
		
			// After a wrong answer the ogre waits at least 0.5 s and until Scratch is no longer
			// cheering, blasted, lying down or reviving, then shows the factors again and restarts
			// the countdown without calling StartFact.
			if (Time.time - startTime > 0.5f &&
				!WalkScratch_script.animationComp.IsPlaying("yeah") &&
				!WalkScratch_script.blasted &&
				!WalkScratch_script.lyingDown &&
				!WalkScratch_script.revive)
			{
				ogreMode = OgreModeEnum.OM_IDLE;
				SetBellyNumbers();
				WalkScratch_script.startThinking = true;
				ScoreControl_script.RestartCountdownBar();
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_MENACE)
		{
			audio.clip = SndD.D.ogreGrunt2;
			
			// The grunt plays only for "bmenace" and only if it can start between 0.4 and 0.7 s
			// into the menace; after 2 s the ogre is idle again.
			if (Time.time - startMenaceTime > 0.4f &&
					Time.time - startMenaceTime < 0.7f &&
					!audio.isPlaying &&
					animationComp.IsPlaying("bmenace"))
				{
					audio.loop = false;
					audio.Play();
				}
		
			if (Time.time - startMenaceTime > 2f)
			{
				ogreMode = OgreModeEnum.OM_IDLE;
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_WRONG)
		{
			audio.clip = SndD.D.ogreBreathe;
			
			if (audio.isPlaying)
			{
				audio.Stop();
			}
			
			// startTime is the answer time, so the wrong animation starts 1 s later; a timeout
			// sets startTime 1 s earlier, so it starts on the first check.
			if (Time.time - startTime > 1f && !animationComp.IsPlaying("wrong"))
			{
				animationComp.CrossFade("wrong");
				animationComp.wrapMode = WrapMode.Once;
				animationHeadComp.CrossFade("wrong");
				animationHeadComp.wrapMode = WrapMode.Once;
				startTime = Time.time;
				ogreMode = OgreModeEnum.OM_WRONG_PLAYING1;
				WalkScratch_script.beSad = true;
			}
		}
	
		// Wrong-answer timeline from the wrong animation: the shoot animation starts at 5/3 s, and
		// the goo fires 1/3 s after the shoot animation begins.
		if (ogreMode == OgreModeEnum.OM_WRONG_PLAYING1 && Time.time - startTime > 5f / 3f)
		{
			animationComp.CrossFade("shoot");
			animationComp.wrapMode = WrapMode.Once;
			animationHeadComp.CrossFade("shoot");
			animationHeadComp.wrapMode = WrapMode.Once;
			startTime = Time.time;
			ogreMode = OgreModeEnum.OM_WRONG_PLAYING2;
		}
		
		if (ogreMode == OgreModeEnum.OM_WRONG_PLAYING2 && Time.time - startTime > 1f / 3f)
		{
			// The goo starts at gooStartLoc taken from local to world space and is aimed 2 units
			// above Scratch's position.
			Vector3	ogreTrunk	= transform.TransformPoint(gooStartLoc);
			Vector3	scratch		= scratchWrapper.transform.position;
			Vector3	bias		= new Vector3(0f, 2f, 0f);

			Goo_script.Fire(ogreTrunk, scratch + bias);
			ogreMode = OgreModeEnum.OM_WRONG_PLAYING3;

			audio.PlayOneShot(SndD.D.ogreSplatGun);
		}

		// startTime is not reset when the goo fires, so this 5/6 s threshold counts from the start
		// of the shoot animation, which is 0.5 s after the shot.
		if (ogreMode == OgreModeEnum.OM_WRONG_PLAYING3 && Time.time - startTime > 5f / 6f)
		{
			startTime = Time.time;
			ogreMode = OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER;
			
			// If this blast is fatal, the fact and both battle kinds end and a restart is raised
			// with a 2 s delay while Scratch lies down for 2 s.
			if (ScoreControl_script.GotBlasted())
			{
				WalkScratch_script.lyingDownTime = 2f;
				ScoreControl_script.EndFact();
				ScoreControl_script.EndMiniBossBattle();
				ScoreControl_script.EndBasketBossBattle();
				TAWindowBase.RaiseRestartDied(true, 2f);
			}
		}		
				
		// During the wrong-answer stages the ogre keeps its trunk on Scratch: more than 5 degrees
		// off, it turns at 90 degrees per second toward Scratch with the turn animation blended
		// in; the turn animation is stopped only after 0.5 s without a correction.
		if (ogreMode == OgreModeEnum.OM_WRONG_PLAYING1 ||
			ogreMode == OgreModeEnum.OM_WRONG_PLAYING2 ||
			ogreMode == OgreModeEnum.OM_WRONG_PLAYING3)
		{
			Vector3	currentTrunkDir	= ogreWrapper.transform.TransformDirection(Vector3.right);
			Vector3	a				= currentTrunkDir.normalized;
			Vector3	targetDir		= scratchWrapper.transform.position - ogreWrapper.transform.position;
			Vector3	b				= targetDir.normalized;
			Vector3	rotAxis			= Vector3.Cross(a, b);
			float	dotProduct		= Vector3.Dot(a, b);
			float	angleInRads		= Mathf.Acos(dotProduct);
			float	totalAngle	= angleInRads * Mathf.Rad2Deg;
							
			if (rotAxis.y < 0)
			{
				totalAngle = -totalAngle;
			}
		
			if (Mathf.Abs(totalAngle) > 5f)
			{
				startTurnToShootGooTime = Time.time;
				turnRateInDegsPerSecond = 90 * (totalAngle < 0f ? -1 : 1);
				animationComp.Blend("turn", 1f);
				animationHeadComp.Blend("turn", 1f);
				ogreWrapper.transform.Rotate(0f, turnRateInDegsPerSecond * Time.deltaTime, 0f);
			}
			
			else if (Time.time - startTurnToShootGooTime > 0.5f)
			{
				animationComp.Stop("turn");
				animationHeadComp.Stop("turn");
			}
		}

		if (ogreMode == OgreModeEnum.OM_RIGHT)
		{
			if (!animationComp.IsPlaying("aright"))
			{
				animationComp.CrossFade("aright");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("aright");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			// Held at the full delay on every frame of this state, so the countdown to the next
			// fact only starts once the ogre is idle again.
			preFactTimer = preFactDelay;
		
			// After 1 s of cheering the fact ends and the ogre repositions, or it starts dying if
			// that answer ended the battle with a win.
			if (Time.time - startTime > 1f)
			{
				ScoreControl_script.EndFact();
				
				startTime = Time.time;
				
				ogreMode = OgreModeEnum.OM_CHECK_LOCATION;
				
				// On to the next one
				if (!ScoreControl_script.battleInProgress && ScoreControl_script.won)
				{
					ogreMode = OgreModeEnum.OM_START_DYING;
				}
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_START_DYING)
		{
			if (!animationComp.IsPlaying("die"))
			{
				animationComp.CrossFade("die");
				animationComp.wrapMode = WrapMode.Once;
				animationHeadComp.CrossFade("die");
				animationHeadComp.wrapMode = WrapMode.Once;
			}
	
			// OM_START_DYING lasts a single frame; OM_DIE then waits until "die" stops before
			// starting "shrink".
			ogreMode = OgreModeEnum.OM_DIE;
			
			audio.clip = SndD.D.ogreDie;
			audio.loop = false;
			
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		}

		if (ogreMode == OgreModeEnum.OM_DIE && !animationComp.IsPlaying("die"))
		{
			animationComp.CrossFade("shrink");
			animationComp.wrapMode = WrapMode.Once;
			animationHeadComp.CrossFade("shrink");
			animationHeadComp.wrapMode = WrapMode.Once;
		
			ogreMode = OgreModeEnum.OM_SHRINK;
		}

		if (ogreMode == OgreModeEnum.OM_SHRINK && !animationComp.IsPlaying("shrink"))
		{
			// Once shrinking finishes a key is activated, numbered room index plus one (1 for
			// unknown rooms); room 3 also passes its start location.
			switch (battleRoomIdx)
			{
			case 0:
				Key_Dungeon_script.ActivateKey(OgreAI_Dungeon_script.ogreWrapper.transform.position, 1);	
				break;
			case 1:
				Key_Dungeon_script.ActivateKey(OgreAI_Dungeon_script.ogreWrapper.transform.position, 2);	
				break;
			case 2:
				Key_Dungeon_script.ActivateKey(OgreAI_Dungeon_script.ogreWrapper.transform.position, 3);	
				break;
			case 3:
				Key_Dungeon_script.ActivateKey(ogreWrapper.transform.position, ogreStartLocation4.transform.position, 4);	
				break;
			default:
				Key_Dungeon_script.ActivateKey(OgreAI_Dungeon_script.ogreWrapper.transform.position, 1);	
				break;
			}
			
			// The ogre is reset to waiting and hidden, both battle kinds are ended, the fact pair
			// is marked completed, and battle control is switched to OUT.
			ogreMode = OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT;
			ogreWrapper.SetActiveRecursively(false);
			ScoreControl_script.EndMiniBossBattle();
			ScoreControl_script.EndBasketBossBattle();
			FileIO_script.SetFactPair_Completed(BattleControl_script.miniBossTimeser, BattleControl_script.miniBossTimesee);
			BattleControl_script.mode = (int)BattleControl_script.ModeEnum.OUT;
		}
		
		if (ogreMode == OgreModeEnum.OM_CHECK_LOCATION)
		{
			bestPos = FindBestOgreLocation();
			
			Vector3	distV	= bestPos - transform.position;
			
			// Within 2 units of the best spot the ogre stays put; otherwise it turns toward the
			// spot before running.
			if (distV.magnitude <= 2f)
			{
				ogreMode = OgreModeEnum.OM_IDLE;
			}
			
			else
			{
				Vector3	currentTrunkDir	= ogreWrapper.transform.TransformDirection(Vector3.right);
				Vector3	a				= currentTrunkDir.normalized;
				Vector3	targetDir		= bestPos - ogreWrapper.transform.position;
				Vector3	b				= targetDir.normalized;
				Vector3	rotAxis			= Vector3.Cross(a, b);
				float	dotProduct		= Vector3.Dot(a, b);
				float	angleInRads		= Mathf.Acos(dotProduct);
				float	totalAngle		= angleInRads * Mathf.Rad2Deg;
				
				if (rotAxis.y < 0)
				{
					totalAngle = -totalAngle;
				}
	
				// The rate takes the sign of the angle, so the duration is always positive; a 45
				// degree angle gives 45 / 90 = 0.5 s of turning.
				turnRateInDegsPerSecond = 90 * (totalAngle < 0f ? -1 : 1);
				startTurnTime = Time.time;
				endTurnTime = Time.time + totalAngle / turnRateInDegsPerSecond;
				
				animationComp.CrossFade("turn");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("turn");
				animationHeadComp.wrapMode = WrapMode.Loop;

				ogreMode = OgreModeEnum.OM_TURN_TO_RUN;
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_TURN_TO_RUN)
		{
			// Turns at a fixed rate until endTurnTime, so the total turn matches the measured
			// angle up to the last frame's overshoot.
			ogreWrapper.transform.Rotate(0f, turnRateInDegsPerSecond * Time.deltaTime, 0f);
			
			if (Time.time >= endTurnTime)
			{
				audio.clip = SndD.D.ogreStep;
				audio.loop = true;
				
				if (!audio.isPlaying)
				{
					audio.Play();
				}
				
				animationComp.CrossFade("run");
				animationComp.wrapMode = WrapMode.Loop;
				animationHeadComp.CrossFade("run");
				animationHeadComp.wrapMode = WrapMode.Loop;
			
				ogreMode = OgreModeEnum.OM_RUNNING_TO_BETTER_SPOT;
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_RUNNING_TO_BETTER_SPOT)
		{
			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			
			if (!audio.isPlaying)
			{
				audio.Play();
			}
			
			// Movement is kept horizontal at 20 units per second, with a step clipped on arrival;
			// y is then set to -1 so the controller keeps the ogre on the ground.
			Vector3	start		= ogreWrapper.transform.position;
			Vector3	direction	= bestPos - start;
			direction.y			= 0f;
			float	distance	= direction.magnitude;
				
			direction.Normalize();
				
			float	speed		= 20f;
			float	delta		= speed * Time.deltaTime;
		
			if (distance < delta)
			{
				delta	= distance;
					
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
				
			direction *= delta;
			direction.y = -1f; // to make sure it's on the terrain
			
			CollisionFlags	flags	= controller.Move(direction);
		
			// Only side collisions stop the run here, because the downward push makes ground
			// contact on most moves.
			if ((flags & CollisionFlags.CollidedSides) > 0)
			{
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
			
			// Comparing squared distances avoids a square root; stopping happens within 3 units of
			// Scratch, that is below 9 squared.
			float	stopDistance	= 3f;
		
			if ((ogreWrapper.transform.position - scratchWrapper.transform.position).sqrMagnitude < stopDistance * stopDistance)
			{
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
		}
		
		// If Scratch has moved more than 35 degrees to either side while the ogre is idle or
		// menacing, it turns at 180 degrees per second until it faces Scratch again.
		if (headRotationFromLateUpdate > 35f)
		{
			if (ogreMode == OgreModeEnum.OM_IDLE || ogreMode == OgreModeEnum.OM_MENACE)
			{
				turnRateInDegsPerSecond = 180f;	// counter (to the left)
				startTurnTime = Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			}
		}
		
		if (headRotationFromLateUpdate < -35f)
		{
			if (ogreMode == OgreModeEnum.OM_IDLE || ogreMode == OgreModeEnum.OM_MENACE)
			{
				turnRateInDegsPerSecond = -180f;	// clockwise (to the right)
				startTurnTime = Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			}
		}
		
		// Reacts to one answer result per fact: a miss or a timeout gives OM_WRONG, otherwise
		// OM_RIGHT with a grunt. Both flags are cleared afterwards so the same result is not
		// handled twice.
		if (ScoreControl_script.factInProgress && ogreMode != OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT)
		{
			if (AnswerInput_script.answered || ScoreControl_script.timeRanOut)
			{
				if (AnswerInput_script.missed || ScoreControl_script.timeRanOut)
				{
					ScoreControl_script.GotAnswerWrong();
					ogreMode = OgreModeEnum.OM_WRONG;
					startTime = Time.time;
					
					if (ScoreControl_script.timeRanOut)
					{
						// Backdating by 1 s makes the OM_WRONG block start the wrong animation on
						// its next check instead of waiting a second.
						startTime = Time.time - 1f;
					}
				}
			
				else
				{
					AudioUtils_script.PlayDelayedAtPoint(SndD.D.ogreGrunt3, Time.time, 1f, Camera.main.transform.position);
				
					ScoreControl_script.GotAnswerRight();
					ogreMode = OgreModeEnum.OM_RIGHT;
					startTime = Time.time;
				}
				
				AnswerInput_script.answered = false;
				ScoreControl_script.timeRanOut = false;
			}
		
			// When input is finished, any answered flag still set is cleared.
			if (AnswerInput_script.doneWithInput)
			{
				AnswerInput_script.answered = false;
			}
		}
	}
	
	/// <summary>
	/// Runs after the animations each frame and overrides the head-parent rotation, so the head can
	/// track Scratch on top of the played animation.
	/// </summary>
	public void LateUpdate()
	{
		// This is just to make it more real and responsive
		Vector3	currentTrunkDir	= ogreWrapper.transform.TransformDirection(Vector3.right);
		Vector3	a				= currentTrunkDir.normalized;
		Vector3	targetDir		= scratchWrapper.transform.position - ogreWrapper.transform.position;
		Vector3	b				= targetDir.normalized;
				
		// Flattening both directions makes FromToRotation give a pure yaw; its Y euler angle is
		// mapped into -180..180, so 300 becomes -60.
		a.y = 0f;
		b.y = 0f;

		Quaternion v = Quaternion.FromToRotation(a, b);
		float	totalAngle = v.eulerAngles.y;
		
		if (totalAngle > 180f)
		{
			totalAngle -= 360f;
		}
		
		headRotationFromLateUpdate = totalAngle;
		headMode = 1;

		// The head only tracks Scratch when Scratch is within 50 degrees either side and the body
		// is standing, blinking or turning; otherwise it eases back.
		if (!(totalAngle <= 50f) || totalAngle < -50f)
		{
			headMode = 0;
		} 
		else if (!animationComp.IsPlaying("stand") && !animationComp.IsPlaying("blink") && !animationComp.IsPlaying("turn"))
		{
			headMode = 0;
		}

		if (headMode == 0)
		{
			// With a lerp factor of deltaTime, about 1/60 at 60 fps, the head returns slowly and
			// frame-rate dependently toward its rest rotation.
			ogreHeadParentObj.transform.localRotation = Quaternion.Slerp(ogreHeadParentObj.transform.localRotation, Quaternion.identity, Time.deltaTime * 1f);
		}

		if (headMode == 1)
		{
			Quaternion	previousRotation		= ogreHeadParentObj.transform.localRotation;
			// LookAt aims the parent's +Z at a point 3 units above Scratch, and the extra -90
			// degree yaw turns that toward the model's +X trunk axis; only a 5 times deltaTime
			// fraction of the change is applied each frame.
			ogreHeadParentObj.transform.LookAt(scratchWrapper.transform.position + new Vector3(0f, 3f, 0f));
			ogreHeadParentObj.transform.localRotation *= Quaternion.Euler(0f, -90f, 0f);
			Quaternion	postRotation		= ogreHeadParentObj.transform.localRotation;
			ogreHeadParentObj.transform.localRotation = Quaternion.Slerp(previousRotation, postRotation, Time.deltaTime * 5f);
		}

		// While cheering, the head is snapped back to rest so the "aright" animation plays
		// unchanged.
		if (animationComp.IsPlaying("aright"))
		{
			headMode = 0;
			ogreHeadParentObj.transform.localRotation = Quaternion.identity;
		}
	}

	public void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if (hit.collider.name == "ScratchWrapper")
		{
		}
	}
	
	/// <summary>
	/// Gathers Scratch's position and facing (local +X), the room's start location and its third
	/// waypoint, and passes them with 5 to GB.FindBestBossLocation, whose result becomes bestPos.
	/// </summary>
	public static Vector3 FindBestOgreLocation ()
	{
		Vector3	scratchPosition	= scratchWrapper.transform.position;
		Vector3	scratchForwardDir	= scratchWrapper.transform.TransformDirection(Vector3.right).normalized;
		Vector3	trainPosition		= Vector3.zero;

		switch (battleRoomIdx)
		{
		case 0:
			trainPosition = ogreStartLocation1.transform.position;
			break;
		case 1:
			trainPosition = ogreStartLocation2.transform.position;
			break;
		case 2:
			trainPosition = ogreStartLocation3.transform.position;
			break;
		case 3:
			trainPosition = ogreStartLocation4.transform.position;
			break;
		default:
			trainPosition = ogreStartLocation1.transform.position;
			break;
		}
		
		Vector3	apexPosition	= ogreWaypoint[battleRoomIdx, 2].transform.position;
		
		return GB.FindBestBossLocation(scratchPosition, scratchForwardDir, trainPosition, apexPosition, 5f);
	}
	
	/// <summary>
	/// True when the ogre lies within 60 degrees of Scratch's local +X axis, since the cosine of 60
	/// degrees is 0.5; the test is in 3D, so height differences count too.
	/// </summary>
	public static bool IsScratchLookingTowardBoss ()
	{
		Vector3	a		= scratchWrapper.transform.TransformDirection(Vector3.right).normalized;
		Vector3	targetDir		= ogreWrapper.transform.position - scratchWrapper.transform.position;
		Vector3	b				= targetDir.normalized;
		float	dotProduct		= Vector3.Dot(a, b);
		
		if (dotProduct > 0.5f)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Passes 10 to PlaceDigit for all seven belly sprites, the same value SetBellyNumbers uses to
	/// reset the answer slots.
	/// </summary>
	public static void ClearBellyNumbers ()
	{
		AnswerInput_script.PlaceDigit(10, b_timesee1);
		AnswerInput_script.PlaceDigit(10, b_timesee2);
		AnswerInput_script.PlaceDigit(10, b_timeser1);
		AnswerInput_script.PlaceDigit(10, b_timeser2);
		AnswerInput_script.PlaceDigit(10, b_answer1);
		AnswerInput_script.PlaceDigit(10, b_answer2);
		AnswerInput_script.PlaceDigit(10, b_answer3);
	}
	
	/// <summary>
	/// Clears the answer slots, reads the two factors from the mini-boss battle for rooms 0-2 or
	/// from the basket battle otherwise, shows them, and starts answer input on the ogre context;
	/// factors 7 and 8 return 56.
	/// </summary>
	public static int SetBellyNumbers ()
	{
		AnswerInput_script.PlaceDigit(10, b_answer1);
		AnswerInput_script.PlaceDigit(10, b_answer2);
		AnswerInput_script.PlaceDigit(10, b_answer3);
		int	timesee	= 0;
		int	timeser	= 0;

		if (battleRoomIdx < 3)
		{
			timeser = ScoreControl_script.GetMiniBossBattleTimeser();
			timesee = ScoreControl_script.GetMiniBossBattleTimesee();
		}
		
		else
		{
			timeser = ScoreControl_script.GetBasketBattleTimeser();
			timesee = ScoreControl_script.GetBasketBattleTimesee();
		}

		AnswerInput_script.PlaceDigits(timesee, b_timesee1, b_timesee2, b_timesee1);
		AnswerInput_script.PlaceDigits(timeser, b_timeser1, b_timeser2, b_timeser1);
		AnswerInput_script.Initialize(timeser * timesee, b_answer1, b_answer2, b_answer3, AnswerInput_script.AnswerContextEnum.AT_OGRE);
		return timeser * timesee;
	}

	/// <summary>
	/// Shows all nine belly sprites and clears their digits, so a fact can be shown on them.
	/// </summary>
	public static void EnableBattleBelly ()
	{
		b_answer1.active	= true;
		b_answer2.active	= true;
		b_answer3.active	= true;
		b_line.active		= true;
		b_timesSymbol.active	= true;
		b_timesee1.active	= true;
		b_timesee2.active	= true;
		b_timeser1.active	= true;
		b_timeser2.active	= true;
		
		ClearBellyNumbers();
	}

	/// <summary>
	/// Hides the same nine sprites that EnableBattleBelly shows, leaving their digits as they are.
	/// </summary>
	public static void DisableBattleBelly ()
	{
		b_answer1.active	= false;
		b_answer2.active	= false;
		b_answer3.active	= false;
		b_line.active		= false;
		b_timesSymbol.active	= false;
		b_timesee1.active	= false;
		b_timesee2.active	= false;
		b_timeser1.active	= false;
		b_timeser2.active	= false;
	}
}
