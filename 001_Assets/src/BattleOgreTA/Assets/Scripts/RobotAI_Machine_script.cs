/*
 * Runs a wave-robot boss battle as a per-frame state machine held in static fields, so the static
 * entry points and every instance share one bot. Awake finds the red and blue body variants, their
 * wheels, the belly digit sprites, the start marker and waypoints, links the red set and hides the
 * bot. Awaken then picks a color at random, relinks the shared aliases, places the bot and resets
 * its timers. Update waits for a door, rolls the bot to a spot chosen near Scratch, turns it to
 * face Scratch, poses multiplication facts on its belly and reacts to right, wrong or timed-out
 * answers until it dies and drops a key. LateUpdate eases the facing toward Scratch, or spins the
 * wheel while rolling.
 */
using UnityEngine;


/// <summary>
/// Almost every field is static so that Awaken, FindBestRobotLocation and the belly helpers can be
/// called without an instance reference.
/// </summary>
public class RobotAI_Machine_script : MonoBehaviour 
{
	// STATIC //
	public enum BotModeEnum { OM_IDLE, OM_WAITING_FOR_INITIAL_TROT, OM_INITIAL_TROT, OM_INITIAL_TURN, OM_TURNING, OM_MENACE, OM_WRONG, OM_WRONG_PLAYING1, OM_WRONG_PLAYING2, OM_WRONG_PLAYING3, OM_RIGHT, OM_START_DYING, OM_DIE, OM_IDLE_SHOWING_CORRECT_ANSWER, OM_CHECK_LOCATION, 
					OM_TURN_TO_RUN, OM_RUNNING_TO_BETTER_SPOT };	
	
	// WHISKY UNIQUE //
	public static GameObject botWrapper;
	/// <summary>
	/// botObj, wheelObj, animationComp and the b_ sprites without a color suffix are aliases that
	/// LinkRed or LinkBlue point at one color's objects, so the rest of the code never branches on
	/// color.
	/// </summary>
	public static GameObject botObj;
	public static GameObject botObjRed;
	public static GameObject botObjBlue;
	public static GameObject scratchWrapper;
	public static GameObject wheelObj;
	public static GameObject wheelObjRed;
	public static GameObject wheelObjBlue;
	/// <summary>
	/// Wheel spin in degrees, kept in 0 to 360 by wrapping, built up only while rolling and applied
	/// in LateUpdate.
	/// </summary>
	public static float wheelRotation;
	
	/// <summary>
	/// Built up along the travel direction during a roll and reset to zero whenever a roll ends or
	/// the bot idles.
	/// </summary>
	public static Vector3 velocity;
	/// <summary>
	/// Added to velocity each frame on the first half of a roll and taken off on the second; if it
	/// is 0 the step stays under .01 and the roll ends on its first frame.
	/// </summary>
	public static float acceleration;
	/// <summary>
	/// Local point on the bot, turned into a world point when the goo is fired.
	/// </summary>
	public static Vector3 gooStartLoc;
	
	/// <summary>
	/// Awake does not read this field; it looks up a scene object named BotLocations into a local
	/// of the same name.
	/// </summary>
	public GameObject botLocations;
	/// <summary>
	/// Set per instance and copied into the static scratchWrapper by Awake.
	/// </summary>
	public GameObject local_scratchWrapper;
	
	// SHARED //
	public static GameObject botStartLocation;
	/// <summary>
	/// Filled from BotWaypoint1 to BotWaypoint3 at indices 0 to 2; only index 2 is read, as the far
	/// end of the placement segment.
	/// </summary>
	public static GameObject[] botWaypoint;
	
	/// <summary>
	/// Aliases to the current color's belly sprites; see LinkRed and LinkBlue.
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
	
	/// <summary>
	/// Red body's belly sprites, found once in Awake.
	/// </summary>
	public static GameObject b_answer1Red;
	public static GameObject b_answer2Red;
	public static GameObject b_answer3Red;
	public static GameObject b_lineRed;
	public static GameObject b_timesSymbolRed;
	public static GameObject b_timesee1Red;
	public static GameObject b_timesee2Red;
	public static GameObject b_timeser1Red;
	public static GameObject b_timeser2Red;
	
	/// <summary>
	/// Blue body's belly sprites, found once in Awake.
	/// </summary>
	public static GameObject b_answer1Blue;
	public static GameObject b_answer2Blue;
	public static GameObject b_answer3Blue;
	public static GameObject b_lineBlue;
	public static GameObject b_timesSymbolBlue;
	public static GameObject b_timesee1Blue;
	public static GameObject b_timesee2Blue;
	public static GameObject b_timeser1Blue;
	public static GameObject b_timeser2Blue;
	
	/// <summary>
	/// The CharacterController on the wrapper itself, shared by both colors since only the child
	/// body changes.
	/// </summary>
	protected static CharacterController controller;
	protected static Animation animationComp;
	protected static Animation animationCompRed;
	protected static Animation animationCompBlue;
	protected Vector3 moveDirection;
	
	/// <summary>
	/// Set to 0 by Awake and 3 by Awaken; SetBellyNumbers reads the mini-boss fact source when
	/// below 3 and the basket fact source otherwise.
	/// </summary>
	public static int battleRoomIdx;
	/// <summary>
	/// Start of the current timed sub-state, used by the wrong, right and showing-answer modes.
	/// </summary>
	public static float startTime;
	public static float startMenaceTime;
	/// <summary>
	/// Recorded when a fact is shown; not read in this class.
	/// </summary>
	public static float startAnswerTime;
	/// <summary>
	/// Time of the last location check; IDLE rechecks once this is over 2 seconds old.
	/// </summary>
	public static float startCheckLocationTime;
	/// <summary>
	/// Set by Awaken; the initial wait needs at least 2 seconds past it.
	/// </summary>
	public static float startRobotTime;
	
 	public static float headRotationFromLateUpdate;
	/// <summary>
	/// At the start of a roll this holds the whole displacement to bestPos; during the roll it is
	/// reused as the unit direction and then as the frame's step.
	/// </summary>
	public static Vector3 botMoveVector;
	public static float botMoveVectorLength;
	public static Vector3 botMoveVectorStart;
	
	/// <summary>
	/// Seconds left before IDLE poses the next fact; reset to preFactDelay by Awaken and every
	/// frame of OM_RIGHT.
	/// </summary>
	public static float preFactTimer;
	public static float preFactDelay;
	
	protected AudioSource childAudioSource;
	protected Transform childTransform;
	/// <summary>
	/// When the looping roll sound should start; pushed far into the future once started.
	/// </summary>
	protected float timeToPlayRunningSound;
	
	public static BotModeEnum botMode;
	/// <summary>
	/// Signed turn speed; the sign picks the turn direction and the stop test in OM_TURNING.
	/// </summary>
	public static float turnRateInDegsPerSecond;
	public static float startTurnTime;
	public static float endTurnTime;
	/// <summary>
	/// Target from the last FindBestRobotLocation call, used when the roll starts.
	/// </summary>
	public static Vector3 bestPos;
	
	
	// SPECIFIC //
	public void Awake()
	{
		// MOVE //
		botWrapper = gameObject;
		if (botWrapper == null)
		{
			GB.SDebug("botWrapper null");
			return;
		}
		// Scales the whole wrapper, so both colored bodies and the controller's object scale
		// together.
		Vector3 localScale = new Vector3(1.5f,1.5f,1.5f);
		botWrapper.transform.localScale = localScale;
		
		Transform botObjTransformRed = botWrapper.transform.FindChild("BotForUnityRed");
		if (botObjTransformRed == null)
		{
			GB.SDebug("botObjTransformRed null");
			return;
		}
		botObjRed = botObjTransformRed.gameObject;
		
		Transform botObjTransformBlue = botWrapper.transform.FindChild("BotForUnityBlue");
		if (botObjTransformBlue == null)
		{
			GB.SDebug("botObjTransformBlue null");
			return;
		}
		botObjBlue = botObjTransformBlue.gameObject;
		
		// Fixed bone path from the body root to the wheel; both colors share the same hierarchy
		// names.
		Transform wheelObjTransformRed = botObjRed.transform.FindChild("R03:BonesAndLinked/R03:MainMover/R03:SuspensionGroup/R03:Suspension1/R03:Suspension2/R03:Suspension3/R03:Wheel1");
		if (wheelObjTransformRed == null)
		{
			GB.SDebug("wheelObjTransformRed null");
			return;
		}
		wheelObjRed = wheelObjTransformRed.gameObject;
		
		Transform wheelObjTransformBlue = botObjBlue.transform.FindChild("R03:BonesAndLinked/R03:MainMover/R03:SuspensionGroup/R03:Suspension1/R03:Suspension2/R03:Suspension3/R03:Wheel1");
		if (wheelObjTransformBlue == null)
		{
			GB.SDebug("wheelObjTransformBlue null");
			return;
		}
		wheelObjBlue = wheelObjTransformBlue.gameObject;
		
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		animationCompRed = (Animation) botObjRed.GetComponent(typeof(Animation));
		animationCompBlue = (Animation) botObjBlue.GetComponent(typeof(Animation));
		
		scratchWrapper = local_scratchWrapper;
		if (scratchWrapper == null)
		{
			GB.SDebug("scratchWrapper null");
			return;
		}
		
		// Markers are found by scene name, so the scene must hold a BotLocations object with
		// BotStartLocation and BotWaypoint1 to BotWaypoint3 children.
		GameObject botLocations;
		botLocations = GameObject.Find("BotLocations");
		if (botLocations == null)
		{
			GB.SSDebug("botLocations == null");
			return;
		}
		
		Transform botStartLocationTransform = botLocations.transform.FindChild("BotStartLocation");
		if (botStartLocationTransform == null)
		{
			GB.SSDebug("botStartLocationTransform null");
			return;
		}
		botStartLocation = botStartLocationTransform.gameObject;
		
		botWaypoint = new GameObject[3];
		for (int i=0; i<3; i++)
		{
			Transform botWaypointTransform = botLocations.transform.FindChild("BotWaypoint" + (i+1).ToString());
			if (botWaypointTransform == null)
			{
				GB.SSDebug("botWaypointTransform" + (i+1).ToString() + " == null");
				return;
			}
			botWaypoint[i] = botWaypointTransform.gameObject;
		}

		Transform spritesTransformRed;
		spritesTransformRed = botObjRed.transform.FindChild("R03:BonesAndLinked/R03:MainMover/R03:Sprites1");
		if (spritesTransformRed == null)
		{
			GB.SSDebug("spritesTransformRed == null");
			return;
		}
		GameObject spritesObjRed = spritesTransformRed.gameObject;
		
		Transform spritesTransformBlue;
		spritesTransformBlue = botObjBlue.transform.FindChild("R03:BonesAndLinked/R03:MainMover/R03:Sprites1");
		if (spritesTransformBlue == null)
		{
			GB.SSDebug("spritesTransformBlue == null");
			return;
		}
		GameObject spritesObjBlue = spritesTransformBlue.gameObject;
		
		// RED //
		b_timesee1Red = spritesObjRed.transform.FindChild("R03:Timezee1").gameObject;
		b_timesee2Red = spritesObjRed.transform.FindChild("R03:Timezee10").gameObject;
		b_timeser1Red = spritesObjRed.transform.FindChild("R03:Timezer1").gameObject;
		b_timeser2Red = spritesObjRed.transform.FindChild("R03:Timezer10").gameObject;
		b_lineRed = spritesObjRed.transform.FindChild("R03:Line").gameObject;
		b_timesSymbolRed = spritesObjRed.transform.FindChild("R03:x").gameObject;
		b_answer1Red = spritesObjRed.transform.FindChild("R03:Answer1").gameObject;
		b_answer2Red = spritesObjRed.transform.FindChild("R03:Answer10").gameObject;
		b_answer3Red = spritesObjRed.transform.FindChild("R03:Answer100").gameObject;
		
		if (b_timesee1Red == null)
		{
			GB.SSDebug("b_timesee1Red null");
		}
		if (b_timesee2Red == null)
		{
			GB.SSDebug("b_timesee2Red null");
		}
		if (b_timeser1Red == null)
		{
			GB.SSDebug("b_timeser1Red null");
		}
		if (b_timeser2Red == null)
		{
			GB.SSDebug("b_timeser2Red null");
		}
		if (b_lineRed == null)
		{
			GB.SSDebug("b_lineRed null");
		}
		if (b_timesSymbolRed == null)
		{
			GB.SSDebug("b_timesSymbolRed null");
		}
		if (b_answer1Red == null)
		{
			GB.SSDebug("b_answer1Red null");
		}
		if (b_answer2Red == null)
		{
			GB.SSDebug("b_answer2Red null");
		}
		if (b_answer3Red == null)
		{
			GB.SSDebug("b_answer3Red null");
		}
		
		// BLUE //
		b_timesee1Blue = spritesObjBlue.transform.FindChild("R03:Timezee1").gameObject;
		b_timesee2Blue = spritesObjBlue.transform.FindChild("R03:Timezee10").gameObject;
		b_timeser1Blue = spritesObjBlue.transform.FindChild("R03:Timezer1").gameObject;
		b_timeser2Blue = spritesObjBlue.transform.FindChild("R03:Timezer10").gameObject;
		b_lineBlue = spritesObjBlue.transform.FindChild("R03:Line").gameObject;
		b_timesSymbolBlue = spritesObjBlue.transform.FindChild("R03:x").gameObject;
		b_answer1Blue = spritesObjBlue.transform.FindChild("R03:Answer1").gameObject;
		b_answer2Blue = spritesObjBlue.transform.FindChild("R03:Answer10").gameObject;
		b_answer3Blue = spritesObjBlue.transform.FindChild("R03:Answer100").gameObject;
		
		if (b_timesee1Blue == null)
		{
			GB.SSDebug("b_timesee1Blue null");
		}
		if (b_timesee2Blue == null)
		{
			GB.SSDebug("b_timesee2Blue null");
		}
		if (b_timeser1Blue == null)
		{
			GB.SSDebug("b_timeser1Blue null");
		}
		if (b_timeser2Blue == null)
		{
			GB.SSDebug("b_timeser2Blue null");
		}
		if (b_lineBlue == null)
		{
			GB.SSDebug("b_lineBlue null");
		}
		if (b_timesSymbolBlue == null)
		{
			GB.SSDebug("b_timesSymbolBlue null");
		}
		if (b_answer1Blue == null)
		{
			GB.SSDebug("b_answer1Blue null");
		}
		if (b_answer2Blue == null)
		{
			GB.SSDebug("b_answer2Blue null");
		}
		if (b_answer3Blue == null)
		{
			GB.SSDebug("b_answer3Blue null");
		}
		
		// Points the aliases at red so they are not null before Awaken relinks them.
		LinkRed();
	
		// The bot stays hidden until Awaken runs.
		botWrapper.SetActiveRecursively(false);
		battleRoomIdx = 0;
		
		wheelRotation = 0;
		botMode = BotModeEnum.OM_WAITING_FOR_INITIAL_TROT;
		
		
		// A separate unparented object carries the looping roll sound, so it can be placed above
		// the camera instead of at the bot.
		GameObject childGameObject = new GameObject();
		childTransform = childGameObject.transform;
		childAudioSource = (AudioSource) childGameObject.AddComponent(typeof(AudioSource));
		
		childAudioSource.clip = SndM.M.botRollMiddle;
		childAudioSource.loop = true;
		childAudioSource.volume = 0;
	}
	
	/// <summary>
	/// Repoints every shared alias at the red body; LinkBlue does the same for blue, and the two
	/// must stay in step field by field.
	/// </summary>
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
		
		wheelObj = wheelObjRed;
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
		
		wheelObj = wheelObjBlue;
	}

	/// <summary>
	/// Starts a battle with this bot; linking must come first so that EnableBattleBelly and later
	/// frames act on the chosen color.
	/// </summary>
	public static void Awaken()
	{
		battleRoomIdx = 3;
		
		// Random.value lies in 0 to 1, so each color has an even chance.
		bool isRed = (Random.value < .5);
		if (isRed == true)
		{
			LinkRed();
		}
		else
		{
			LinkBlue();
		}
		
		// Activating the wrapper recursively turns on both bodies, so the unchosen one is turned
		// off right after.
		botWrapper.SetActiveRecursively(true);
		if (isRed == true)
		{
			botObjBlue.SetActiveRecursively(false);
		}
		else
		{
			botObjRed.SetActiveRecursively(false);
		}
		
		// Hands the bot and Scratch to the battle controller.
		BattleControl_script.battleCreature = botWrapper;
		BattleControl_script.scratchWrapper = scratchWrapper;
		
		botWrapper.transform.position = botStartLocation.transform.position;
		botWrapper.transform.rotation = botStartLocation.transform.rotation;
		// The code treats local +X as the bot's facing (TransformDirection of Vector3.right
		// throughout); this turns it a quarter turn from the start marker's rotation.
		botWrapper.transform.Rotate(0,-90,0);
		
		EnableBattleBelly();
		
		botMode = BotModeEnum.OM_WAITING_FOR_INITIAL_TROT;
		// A downward move settles the controller onto the ground.
		controller.Move(Vector3.down);
		
		headRotationFromLateUpdate = 0;
		velocity = new Vector3(0,0,0);
		
		startRobotTime = Time.time;
		// Ten seconds in the past, so the first 2-second check in IDLE passes at once.
		startCheckLocationTime = Time.time - 10;
		startMenaceTime = Time.time;
		
		preFactDelay = 0.5f;
		preFactTimer = preFactDelay;
	}
	
	public void OnEnable()
	{
	}
	
	/// <summary>
	/// One branch of the mode chain runs per frame, then the shared answer check below may override
	/// the mode.
	/// </summary>
	public void Update ()
	{
		// A global switch that pauses this whole update.
		if (GB.noUpdate == true)
		{
			return;
		}
		
		if (botMode == BotModeEnum.OM_WAITING_FOR_INITIAL_TROT)
		{
			if (animationComp.IsPlaying("stand") == false)
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
			}
			
			// Leaves the stand pose only once door 1 is open and 2 seconds have passed since
			// Awaken.
			if (Door_Machine_script.doorOpened[1] == true && Time.time - startRobotTime > 2)
			{
				botMode = BotModeEnum.OM_CHECK_LOCATION;;
			}
		}
		else if (botMode == BotModeEnum.OM_CHECK_LOCATION)
		{
			bestPos = FindBestRobotLocation();
			
			Vector3 checkVect = bestPos - transform.position;
			// Within 2 units of the best spot the bot stays where it is and idles.
			if (checkVect.magnitude <= 2)
			{
				botMode = BotModeEnum.OM_IDLE;
			}
			else
			{
				// Signed angle from facing to target: Acos of the dot gives 0 to 180 in radians,
				// times 57.29578 gives degrees, and the sign of cross.y picks the side.
				Vector3 robotVect = botWrapper.transform.TransformDirection(Vector3.right).normalized;
				Vector3 targetVect = bestPos - botWrapper.transform.position;
				Vector3 targetVectNormalized = targetVect.normalized;
				   
				Vector3 cross = Vector3.Cross(robotVect,targetVectNormalized);
				float product = Vector3.Dot(robotVect,targetVectNormalized);
				float angle = Mathf.Acos(product) * 57.29578f;
				
				if (cross.y < 0)
				{
					angle = -angle;
				}
				
				// Turn time is angle over rate, always positive because both share a sign: 45
				// degrees at 90 gives 0.5 s, and -45 at -90 also gives 0.5 s.
				turnRateInDegsPerSecond = 90*( (angle < 0) ?  -1 : 1);
				
				startTurnTime = Time.time;
				endTurnTime = Time.time + (angle / turnRateInDegsPerSecond);
				animationComp.wrapMode = WrapMode.Loop;
				
				botMode = BotModeEnum.OM_TURN_TO_RUN;
			}
		}
		else if (botMode == BotModeEnum.OM_TURN_TO_RUN)
		{
			// Rotates by rate times frame time until the deadline, so the final heading can
			// overshoot by up to one frame's turn.
			botWrapper.transform.Rotate(0,turnRateInDegsPerSecond * Time.deltaTime,0);
			
			if (Time.time >= endTurnTime)
			{
				animationComp.CrossFade("run");
				animationComp.wrapMode = WrapMode.Loop;
				
				botMode = BotModeEnum.OM_RUNNING_TO_BETTER_SPOT;
				
				// Start point and full length are kept so each frame can measure how far the bot
				// has come.
				var ogrePosition = botWrapper.transform.position;
				botMoveVector = bestPos - ogrePosition;
				botMoveVectorLength = botMoveVector.magnitude;
				botMoveVectorStart = ogrePosition;
				
				timeToPlayRunningSound = Time.time + .5f;
				// Roll sounds play above the camera rather than at the bot.
				AudioUtils_script.PlayDelayedAtPoint(SndM.M.botRollStart, Time.time, 1f, Camera.main.transform.position + new Vector3(0,10,0));
			}
		}
		else if (botMode == BotModeEnum.OM_RUNNING_TO_BETTER_SPOT)
		{
			var ogrePosition = botWrapper.transform.position;
			var currentOgreTravelDistanceVect = ogrePosition - botMoveVectorStart;
			var currentOgreTravelDistance = currentOgreTravelDistanceVect.magnitude;
			
			var distToGo = botMoveVectorLength - currentOgreTravelDistance;
			
			// Speeds up on the first half and slows on the second: on a 10-unit path it starts
			// braking once 5 units are covered.
			var halfWay = false; if (currentOgreTravelDistance >= botMoveVectorLength/2)
				halfWay = true;
		
			botMoveVector.Normalize();
			if (halfWay == true)
			{
				velocity -= botMoveVector * acceleration;
			}
			else
			{
				velocity += botMoveVector * acceleration;
			}

			// The vertical part of the step is dropped so the roll stays level.
			botMoveVector = velocity * Time.deltaTime;
			botMoveVector.y = 0;
			
			var distThisFrame = botMoveVector.magnitude;
			// Ends the roll when the next step would pass the target or the step shrinks under
			// .01; the move below still runs this frame.
			if ( (distToGo < distThisFrame) || (distThisFrame < .01f) ) 
			{ 
				distThisFrame = distToGo;
				botMode = BotModeEnum.OM_INITIAL_TURN;
				velocity = new Vector3(0,0,0);
			}	
			
			var botMoveResult = controller.Move(botMoveVector);
			// Any hit other than ground below ends the roll.
			if ( (botMoveResult != CollisionFlags.None) && (botMoveResult != CollisionFlags.CollidedBelow) )
			{
				botMode = BotModeEnum.OM_INITIAL_TURN;
				velocity = new Vector3(0,0,0);
			}	
			
			var minDistProtectFromScratch = 3;
			// Stops within 3 units of Scratch, compared as squared distance against 9 to avoid a
			// square root.
			if ((botWrapper.transform.position - scratchWrapper.transform.position).sqrMagnitude < (minDistProtectFromScratch*minDistProtectFromScratch) )
			{	// Don't rush straight into Scratch //
				botMode = BotModeEnum.OM_INITIAL_TURN;
			}
			
			wheelRotation += Time.smoothDeltaTime*100;
			if (wheelRotation > 360)
				wheelRotation -= 360;

			childTransform.position = Camera.main.transform.position + new Vector3(0,10,0);
			
			// Starts the loop 0.5 s into the roll, then pushes the next start 1e7 seconds away so
			// Play is not called again during this roll.
			if (timeToPlayRunningSound <= Time.time)
			{	// start rolling sound again, if done //
				childAudioSource.Play();
				timeToPlayRunningSound = Time.time + 10e6f;
			}
			// Any branch above that ended the roll lands here in the same frame, stopping the loop
			// and playing the end clip once.
			if (botMode != BotModeEnum.OM_RUNNING_TO_BETTER_SPOT)
			{	// play end rolling sound if no longer rolling //
				childAudioSource.Stop();
				AudioUtils_script.PlayDelayedAtPoint(SndM.M.botRollEnd, Time.time, 1f, Camera.main.transform.position + new Vector3(0,10,0));
			}
		}
		else if (botMode == BotModeEnum.OM_INITIAL_TURN)
		{
			// Local Y euler is mapped from 0 to 360 onto -180 to 180, e.g. 270 becomes -90, and
			// the sign picks the turn direction; this mode lasts one frame.
			var ogreAngles = botWrapper.transform.localEulerAngles;
			var angle = ogreAngles.y;
			if (angle > 180) 
			{ 
				angle -= 360;
			}
			
			if (angle > 0)
			{
				turnRateInDegsPerSecond = 90;
				
				startTurnTime = Time.time;
				botMode = BotModeEnum.OM_TURNING;
			}
			else
			{
				turnRateInDegsPerSecond = -90;
				
				startTurnTime = Time.time;
				botMode = BotModeEnum.OM_TURNING;
			}
			startMenaceTime = Time.time;
		}
		else if (botMode == BotModeEnum.OM_TURNING)
		{
			// Turns each frame and stops once the signed angle to Scratch changes sign against the
			// turn direction, meaning the facing has swept past Scratch.
			float deltaAngle = turnRateInDegsPerSecond * Time.deltaTime;
			botWrapper.transform.Rotate(0,deltaAngle,0);
			
			Vector3 robotVect = botWrapper.transform.TransformDirection(Vector3.right).normalized;
			Vector3 scratchVect = scratchWrapper.transform.position - botWrapper.transform.position;
			Vector3 scratchVectNormalized = scratchVect.normalized;
			   
			Vector3 cross = Vector3.Cross(robotVect,scratchVectNormalized);
			float product = Vector3.Dot(robotVect,scratchVectNormalized);
			float angle = Mathf.Acos(product) * 57.29578f;
			if (cross.y < 0)
			{
				angle = -angle;
			}
			
			if (turnRateInDegsPerSecond > 0)
			{
				if (angle < 0)
				{
					botMode = BotModeEnum.OM_IDLE;
				}
			}
			
			if (turnRateInDegsPerSecond < 0)
			{
				if (angle > 0)
				{
					botMode = BotModeEnum.OM_IDLE;
				}
			}
		}
		else if (botMode == BotModeEnum.OM_IDLE)
		{
			// Idle stands, poses facts, threatens and keeps checking whether a better spot exists.
			if (animationComp.IsPlaying("stand") == false)
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
			}
			
			bool doThinking = true;
			// While a battle runs with no fact open, the bot waits out preFactTimer with a blank
			// belly, then poses a new fact.
			if (ScoreControl_script.battleInProgress == true && ScoreControl_script.factInProgress == false)
			{
				if (preFactTimer > 0)
				{
					preFactTimer -= Time.deltaTime;
					ClearBellyNumbers();
				}
				else
				{
					AudioClip thissong = SndC.C.qMusic1;
					// Random.Range with integers excludes the upper bound, so one of the four
					// cases is chosen.
					switch (Random.Range(0,4))
					{
					case 0:
						thissong = SndC.C.qMusic1;
						break;
					case 1:
						thissong = SndC.C.qMusic2;
						break;
					case 2:
						thissong = SndC.C.qMusic3;
						break;
					case 3:
						thissong = SndC.C.qMusic4;
						break;
					}
					AudioUtils_script.PlayDelayedAtPoint(thissong, Time.time, 1f, Camera.main.transform.position);
					var realAnswer = SetBellyNumbers();
					ScoreControl_script.StartFact(realAnswer);
					startAnswerTime = Time.time;
					WalkScratch_script.startThinking = true;
					doThinking = false;
					ScoreControl_script.RestartCountdownBar();
				}
			}
			
			// With a fact open, every 10 seconds the bot plays its menace clip and holds OM_MENACE
			// for 2 seconds.
			if ((Time.time - startMenaceTime > 10) && (ScoreControl_script.factInProgress == true))
			{
				startMenaceTime = Time.time;
				botMode = BotModeEnum.OM_MENACE;
				animationComp.CrossFade("amenace");
				animationComp.wrapMode = WrapMode.Once;
				doThinking = false;
			}
			
			// If nothing else happened this frame, the location is rechecked every 2 seconds so
			// the bot follows Scratch around the room.
			if (doThinking == true)
			if ((Time.time - startCheckLocationTime > 2))
			{
				botMode = BotModeEnum.OM_CHECK_LOCATION;
				startCheckLocationTime = Time.time;
			}
				
			// Keeps the controller pressed to the ground and drops any speed left from rolling.
			controller.Move(Vector3.down);
			velocity = new Vector3(0,0,0);
		}
		else if (botMode == BotModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER)
		{
			// Waits at least 0.5 s and until Scratch's cheer, blast, lying-down and revive states
			// are over before posing new numbers.
			if (animationComp.IsPlaying("stand") == false)
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
			}
			
			if (Time.time - startTime > .5f)
			if ((WalkScratch_script.animationComp.IsPlaying("yeah") == false) && 
				(WalkScratch_script.blasted == false) &&
				(WalkScratch_script.lyingDown == false) &&
				(WalkScratch_script.revive == false))
			{
				botMode = BotModeEnum.OM_IDLE;
				
				SetBellyNumbers();
				WalkScratch_script.startThinking = true;
				ScoreControl_script.RestartCountdownBar();
			}
		}
		else if (botMode == BotModeEnum.OM_MENACE)
		{
			if (Time.time - startMenaceTime > 2)
			{
				botMode = BotModeEnum.OM_IDLE;
			}
		}
		else if (botMode == BotModeEnum.OM_WRONG)
		{
			// The wrong sequence: 1 s delay, the wrong clip for about 1.67 s, the shoot clip with
			// fire sound 0.9 s in, goo launched after 1 s, then the blast check.
			if (Time.time - startTime > 1) // short delay to sync with sad animation
			if (animationComp.IsPlaying("wrong") == false)
			{
				animationComp.CrossFade("wrong");
				animationComp.wrapMode = WrapMode.Once;
				startTime = Time.time;
				botMode = BotModeEnum.OM_WRONG_PLAYING1;
				WalkScratch_script.beSad = true;
			}
		}
		else if (botMode == BotModeEnum.OM_WRONG_PLAYING1)
		{
			if (Time.time - startTime > 1.666666666666666666f)
			{	// 38 frames, but only 35 frames of animation //
				animationComp.CrossFade("shoot");
				animationComp.wrapMode = WrapMode.Once;
			
				AudioUtils_script.PlayDelayedAtPoint(SndM.M.botFire, Time.time+.9f, 1f, Camera.main.transform.position + new Vector3(0,10,0));
			
				startTime = Time.time;
				botMode = BotModeEnum.OM_WRONG_PLAYING2;
			}
		}
		else if (botMode == BotModeEnum.OM_WRONG_PLAYING2)
		{
			if (Time.time - startTime > 1f)
			{	// 35 frames, but only 33 frames of animation //
				Vector3 startGoo = transform.TransformPoint(gooStartLoc);
				// The second argument is Scratch's position raised by 2 units.
				Vector3 velocityVector = scratchWrapper.transform.position + new Vector3(0,2,0);
				Goo_script.Fire(startGoo,velocityVector);
				
				botMode = BotModeEnum.OM_WRONG_PLAYING3;
			}
		}
		else if (botMode == BotModeEnum.OM_WRONG_PLAYING3)
		{
			if (Time.time - startTime > .833333333333333333f)
			{
				startTime = Time.time;
				botMode = BotModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER;
				
				// A fatal blast ends the fact and both battle kinds and asks the window to restart
				// after 2 seconds.
				bool didBlast = ScoreControl_script.GotBlasted();
				if (didBlast == true)
				{
					WalkScratch_script.lyingDownTime = 2; // override whatever was being done - make DIE happen now!
					ScoreControl_script.EndFact();
					ScoreControl_script.EndMiniBossBattle();
					ScoreControl_script.EndBasketBossBattle();
					TAWindowBase.RaiseRestartDied(true, 2f);
				}
			}
		}
		else if (botMode == BotModeEnum.OM_RIGHT)
		{
			// Holds preFactTimer at its full delay so the next fact waits 0.5 s, then after 1 s
			// closes the fact and repositions, or dies if the battle is over and won.
			if (animationComp.IsPlaying("aright") == false)
			{
				animationComp.CrossFade("aright");
				animationComp.wrapMode = WrapMode.Loop;
			}
			
			preFactTimer = preFactDelay;
			
			if (Time.time - startTime > 1f)
			{
				ScoreControl_script.EndFact();
				startTime = Time.time;
				botMode = BotModeEnum.OM_CHECK_LOCATION;
				
				if (ScoreControl_script.battleInProgress == false) 
				if (ScoreControl_script.won == true)
				{
					botMode = BotModeEnum.OM_START_DYING;
				}
			}
		}
		else if (botMode == BotModeEnum.OM_START_DYING)
		{	
			// Starts the die clip and moves on the same frame so the next mode can wait for it to
			// finish.
			if (animationComp.IsPlaying("die") == false)
			{
				animationComp.CrossFade("die");
				animationComp.wrapMode = WrapMode.Once;
			}
			
			botMode = BotModeEnum.OM_DIE;
		}
		else if (botMode == BotModeEnum.OM_DIE)
		{	
			// After the die clip ends, drops a key between the bot and the start marker, hides the
			// bot, closes the battles, records the fact pair as completed and resets the battle
			// controller's mode.
			if (animationComp.IsPlaying("die") == false)
			{
				Key_Machine_script.ActivateKey(botWrapper.transform.position, botStartLocation.transform.position, 4);
				botMode = BotModeEnum.OM_WAITING_FOR_INITIAL_TROT;
				botWrapper.SetActiveRecursively(false);
				
				ScoreControl_script.EndMiniBossBattle();
				ScoreControl_script.EndBasketBossBattle();
				FileIO_script.SetFactPair_Completed(BattleControl_script.miniBossTimeser,BattleControl_script.miniBossTimesee);
				BattleControl_script.mode = 0;
			}
		}
		
		// Runs every frame after the mode branch: a missed answer or a timeout counts as wrong,
		// otherwise any answer counts as right, and the flags are cleared so each answer is
		// counted once.
		if (ScoreControl_script.factInProgress == true)
		if (botMode != BotModeEnum.OM_WAITING_FOR_INITIAL_TROT)
		{
			bool aBool_walkScratchMissed = (AnswerInput_script.answered == true) && (AnswerInput_script.missed == true);
			bool aBool_timeRanOut = (ScoreControl_script.timeRanOut == true);
			if ((aBool_walkScratchMissed == true) || (aBool_timeRanOut == true))
			{
				ScoreControl_script.GotAnswerWrong();
				botMode = BotModeEnum.OM_WRONG;
				startTime = Time.time;
				// A timeout backdates startTime by 1 s so OM_WRONG skips its 1-second delay.
				if (ScoreControl_script.timeRanOut == true)
					startTime = Time.time - 1; // scratch_walk feds a value past the point, but it shows as just when happens here, so fixing here
				
				AnswerInput_script.answered = false;
				ScoreControl_script.timeRanOut = false;
			}
			else if (AnswerInput_script.answered == true)
			{
				ScoreControl_script.GotAnswerRight();
				botMode = BotModeEnum.OM_RIGHT;
				startTime = Time.time;

				AnswerInput_script.answered = false;
				ScoreControl_script.timeRanOut = false;
			}
			if (AnswerInput_script.doneWithInput == true)
			{
				AnswerInput_script.answered = false;
			}
		}
	
		moveDirection = Vector3.zero;
		moveDirection.y -= Time.deltaTime * 10;
	}
	
	/// <summary>
	/// The facing is flattened to the ground plane and moved a fraction of Time.deltaTime times 10
	/// toward Scratch each frame, about 0.17 of the gap at 60 frames per second, unless rolling,
	/// when only the wheel is spun.
	/// </summary>
	public void LateUpdate()
	{
		Vector3 robotVect = botWrapper.transform.TransformDirection(Vector3.right).normalized;
		Vector3 scratchVect = scratchWrapper.transform.position - botWrapper.transform.position;
		Vector3 scratchVectNormalized = scratchVect.normalized;

		robotVect.y = 0;
		scratchVectNormalized.y = 0;
		
		Quaternion quat = Quaternion.FromToRotation(robotVect,scratchVectNormalized);
		float angle = quat.eulerAngles.y;
		if (angle > 180) 
			angle -= 360;
		
		Vector3 middleVector = Vector3.Slerp(robotVect,scratchVectNormalized,Time.deltaTime*10);;

		quat = Quaternion.FromToRotation(robotVect,middleVector);
		
		if (botMode != BotModeEnum.OM_RUNNING_TO_BETTER_SPOT)
		{
			botWrapper.transform.localRotation *= quat;
		}
		else
		{
			// The wheel spins about its local X with a fixed 90-degree Y offset.
			var thisRotation = Quaternion.Euler(wheelRotation, 90, 0);
		
			wheelObj.transform.localRotation = thisRotation;
		}
	}
	
	/// <summary>
	/// Touching an object named ScratchWrapper sends the bot to IDLE, ending a roll early.
	/// </summary>
	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.collider.name == "ScratchWrapper")
		{
			botMode = BotModeEnum.OM_IDLE;
		}
	}
	
	/// <summary>
	/// Uses Scratch's position and heading, the segment from the start marker to the third waypoint
	/// and a distance of 5 for the shared boss placement helper.
	/// </summary>
	public static Vector3 FindBestRobotLocation()
	{
		var myScratchPoint = scratchWrapper.transform.position;
		var myScratchHeading = scratchWrapper.transform.TransformDirection(Vector3.right).normalized;
		var minPoint = botStartLocation.transform.position;
		var maxPoint = botWaypoint[2].transform.position;
		var maxDist = 5f;
		return GB.FindBestBossLocation(myScratchPoint, myScratchHeading, minPoint, maxPoint, maxDist);
	}
	
	/// <summary>
	/// True when the bot lies within 60 degrees of Scratch's heading, since the dot of unit vectors
	/// above .5 means an angle under 60; height difference is not removed.
	/// </summary>
	public static bool IsScratchLookingTowardBoss()
	{
		Vector3 scratchHeading = scratchWrapper.transform.TransformDirection(Vector3.right).normalized;
		
		Vector3 toUs3d = botWrapper.transform.position - scratchWrapper.transform.position;
		Vector3 toUs = toUs3d.normalized;
		
		float dot = Vector3.Dot(scratchHeading, toUs);
		if (dot > .5f)
			return true;
		else
			return false;
	}
	
	// CALCULATES INDIVIDUAL NUMBERS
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
	
	/// <summary>
	/// Clears the answer slots, draws the next factor pair from the source chosen by battleRoomIdx,
	/// shows both factors and arms answer input.
	/// </summary>
	public static int SetBellyNumbers()
	{
		// LEFT-OVER FROM GUI. . . //
		AnswerInput_script.PlaceDigit(10, b_answer1);
		AnswerInput_script.PlaceDigit(10, b_answer2);
		AnswerInput_script.PlaceDigit(10, b_answer3);
		
		// SET THE FACT //
		int thisTimeser;
		int thisTimesee;
		if (battleRoomIdx < 3)
		{
			thisTimeser = ScoreControl_script.GetMiniBossBattleTimeser();
			thisTimesee = ScoreControl_script.GetMiniBossBattleTimesee();
		}
		else
		{
			thisTimeser = ScoreControl_script.GetBasketBattleTimeser();
			thisTimesee = ScoreControl_script.GetBasketBattleTimesee();
		}
		
		AnswerInput_script.PlaceDigits(thisTimesee, b_timesee1, b_timesee2, b_timesee1);
		AnswerInput_script.PlaceDigits(thisTimeser, b_timeser1, b_timeser2, b_timeser1);
		
		// The expected answer is the plain product, e.g. 7 and 8 give 56.
		int realAnswer = thisTimeser * thisTimesee;
		
		AnswerInput_script.Initialize(realAnswer, b_answer1, b_answer2, b_answer3, AnswerInput_script.AnswerContextEnum.AT_OGRE);
		
		return realAnswer;
	}
	
	
	/// <summary>
	/// Acts on the current aliases, so it must run after LinkRed or LinkBlue; it also blanks the
	/// digits.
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
	/// Hides the same nine belly sprites that EnableBattleBelly shows, without changing their
	/// digits.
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
