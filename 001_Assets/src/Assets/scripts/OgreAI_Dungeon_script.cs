/*
 * Runs an ogre battle opponent as a per-frame state machine over the static field ogreMode. Awake
 * caches the ogre's child objects, room locations and belly digit sprites into static fields, then
 * hides the ogre. The static Awaken, which needs those fields and so must run after Awake, places
 * the ogre in a battle room and shows its belly. Update walks a fixed chain of mode checks,
 * trading flags with ScoreControl_script, AnswerInput_script and WalkScratch_script to ask
 * multiplication facts and react to answers. LateUpdate aims the head at scratchWrapper and stores
 * the yaw that the next Update uses to start body turns.
 */
using UnityEngine;

/// <summary>
/// Nearly all state is static, so the active ogre is reachable from other scripts and static
/// helpers without an instance; each Awake rebinds these fields to its own object.
/// </summary>
public class OgreAI_Dungeon_script : MonoBehaviour {
	
	/// <summary>
	/// Update tests these modes in the order of its if blocks, not in enum order. A block that
	/// changes the mode can therefore let a later block handle the new mode in the same frame.
	/// </summary>
	public enum OgreModeEnum
	{
		OM_IDLE,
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
		OM_SHRINK
	}

	//// Object Pointers
	public GameObject sceneRoot;
	/// <summary>
	/// Set to this script's own GameObject in Awake; all movement and rotation goes through it.
	/// </summary>
	public static GameObject ogreWrapper;
	public static GameObject ogreObj;
	public static GameObject ogreHeadObj;
	public static GameObject ogreHeadParentObj;
	public static GameObject scratchWrapper;
	public GameObject scratchWrapper_l;
	/// <summary>
	/// Three head variants; Awaken deactivates the first two and keeps the third as
	/// currentOgreHead, whose local yaw OM_INITIAL_TURN reads.
	/// </summary>
	public static GameObject ogreHead1 = null;
	public static GameObject ogreHead2 = null;
	public static GameObject ogreHead3 = null;
	public static GameObject ogreHeadAtlas = null;
	public static GameObject currentOgreHead = null;
	/// <summary>
	/// A point in this object's local space, turned into a world position with TransformPoint when
	/// goo is fired.
	/// </summary>
	public static Vector3 gooStartLoc;
	public GameObject ogreLocations;
	public static GameObject ogreStartLocation1;
	public static GameObject ogreStartLocation2;
	public static GameObject ogreStartLocation3;
	public static GameObject ogreStartLocation4;
	/// <summary>
	/// Indexed [battleRoomIdx, slot] with 4 rooms and 3 slots; slot 0 is the trot target and slot 2
	/// is the center handed to GB.FindBestBossLocation.
	/// </summary>
	public static GameObject[,] ogreWaypoint = null;
	public static GameObject b_answer1 = null;
	public static GameObject b_answer2 = null;
	public static GameObject b_answer3 = null;
	public static GameObject b_line = null;
	public static GameObject b_timesSymbol = null;

	/// <summary>
	/// Belly digit sprites: ones and tens for each factor, and ones, tens and hundreds
	/// (b_answer1..3) for the answer.
	/// </summary>
	public static GameObject b_timesee1 = null;
	public static GameObject b_timesee2 = null;
	public static GameObject b_timeser1 = null;
	public static GameObject b_timeser2 = null;

	////

	protected CharacterController controller = null;
	
	//// Animations
	protected Animation animationComp = null; // Body animation.
	protected Animation animationHeadComp = null; // Head animation.
	////

	protected Vector3 moveDirection = Vector3.zero;
	

	
	///////////////////////////////////////////////////////////////////////////
	/////// Instance variable.
	///////////////////////////////////////////////////////////////////////////

	public static int battleRoomIdx = 0;

	/// <summary>
	/// Shared timer for the wrong, right and showing-answer sequences; each of those blocks
	/// measures from it and resets it when it changes mode.
	/// </summary>
	public static float startTime = 0;
	/// <summary>
	/// Time of the last menace; OM_INITIAL_TURN sets it 10 seconds ahead to push back the first
	/// menace.
	/// </summary>
	public static float startMenaceTime = 0;
	public static float startAnswerTime = 0;

	/// <summary>
	/// Signed yaw in degrees from the ogre's right axis to the target, written by LateUpdate and
	/// read by the next frame's Update.
	/// </summary>
	public static float headRotationFromLateUpdate = 0;

	/// <summary>
	/// Countdown before the next fact is asked; Awaken and OM_RIGHT both reset it to preFactDelay.
	/// </summary>
	public static float preFactTimer = 0;
	public static float preFactDelay = 0;

	/// <summary>
	/// Last time the ogre had to turn to keep facing the target while shooting; the turn animation
	/// stops only 0.5 seconds later.
	/// </summary>
	public static float startTurnToShootGooTime = 0;

	/// <summary>
	/// Start time of the last blink, used for the stand/blink cycle in the idle modes.
	/// </summary>
	public static float startBlinkTime = 0;

	public static OgreModeEnum ogreMode = OgreModeEnum.OM_IDLE;
	/// <summary>
	/// Only the sign picks the direction; code in this file sets it to ±90 or ±180 and multiplies
	/// it by Time.deltaTime when rotating.
	/// </summary>
	public static float turnRateInDegsPerSecond = 180; //(100-200)
	public static float startTurnTime;
	/// <summary>
	/// End time of a time-based turn in OM_TURN_TO_RUN, derived from the angle and the rate.
	/// </summary>
	public static float endTurnTime;
	/// <summary>
	/// Target position chosen in OM_CHECK_LOCATION and followed by OM_RUNNING_TO_BETTER_SPOT.
	/// </summary>
	public static Vector3 bestPos = new Vector3 ();

	////
	//// Head mode.
	////
	//// 0   Nothing.
	//// 1   Turning.
	////
	public static int headMode = 0;

	///////////////////////////////////////////////////////////////////////////
	/////// Startup
	///////////////////////////////////////////////////////////////////////////
	public void Awake() {
			// Looks up every needed child by name or path under this object, the scene root and
			// ogreLocations, storing them in static fields for the static helpers and other
			// scripts.
			ogreWrapper = this.gameObject;
			
			if( ogreWrapper == null )
			{
				GB.SDebug("ogreWrapper null");
			}
			
			// FindChild takes slash-separated paths, so nested objects are reached in one call.
			ogreObj = ogreWrapper.transform.FindChild("OgreForUnity").gameObject;
			if( ogreObj == null )
			{
				GB.SDebug("ogreForObj null");
			}
			
			ogreHeadParentObj = ogreWrapper.transform.FindChild("OgreHeadForUnityParent").gameObject;
			if( ogreHeadParentObj == null )
			{
				GB.SDebug("ogreHeadParentObj null");
			}

			ogreHeadObj = ogreHeadParentObj.transform.FindChild("GameObject/OgreHeadForUnity").gameObject;
			if( ogreHeadObj == null )
			{
				GB.SDebug("ogreHeadForObj null");
			}

			// The body and head each have their own Animation component, and Update always drives
			// both with the same clip names.
			controller = (CharacterController)GetComponent(typeof(CharacterController));
			animationComp = (Animation)ogreObj.GetComponent(typeof(Animation));
			animationHeadComp = (Animation)ogreHeadObj.GetComponent(typeof(Animation));
			
			// The scene root is found by name across the whole scene, and scratchWrapper is looked
			// up under it; it is the object the ogre faces, moves around and shoots at.
			GameObject s = GameObject.Find("SceneRoot");
			if( s == null )
			{
				GB.SSDebug("sceneRoot == null");
			}
			
			scratchWrapper = s.transform.FindChild("ScratchWrapper").gameObject;
			if( scratchWrapper == null )
			{
				GB.SDebug("scratchWrapper null");
			}

			ogreHead1 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre2/RO1_head2").gameObject;
			if( ogreHead1 == null )
			{
				GB.SDebug("ogreHead1 null");
			}

			ogreHead2 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre3/RO1_head3").gameObject;
			if( ogreHead2 == null )
			{
				GB.SDebug("ogreHead2 null");
			}


			ogreHead3 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre1/RO1_head1/RO1_neutral1").gameObject;
			if( ogreHead3 == null )
			{
				GB.SDebug("ogreHead3 null");
			}

			// The third head is the default; Awaken sets it again for each known room.
			currentOgreHead = ogreHead3;

			ogreStartLocation1 = ogreLocations.transform.FindChild("OgreStartLocation1").gameObject;
			ogreStartLocation2 = ogreLocations.transform.FindChild("OgreStartLocation2").gameObject;
			ogreStartLocation3 = ogreLocations.transform.FindChild("OgreStartLocation3").gameObject;
			ogreStartLocation4 = ogreLocations.transform.FindChild("OgreStartLocation4").gameObject;

			if( ogreLocations == null )
			{
				GB.SSDebug("ogreLocations null");
			}
			if( ogreStartLocation1 == null )
			{
				GB.SSDebug("ogreStartLocation1 null");
			}
			if( ogreStartLocation2 == null )
			{
				GB.SSDebug("ogreStartLocation2 null");
			}
			if( ogreStartLocation3 == null )
			{
				GB.SSDebug("ogreStartLocation3 null");
			}
			if( ogreStartLocation4 == null )
			{
				GB.SSDebug("ogreStartLocation4 null");
			}

			// Names are one-based while indices are zero-based: i=2, j=0 looks up
			// "OgreWaypoint3_1" and stores it at [2,0].
			ogreWaypoint = new GameObject[4,3];
			for( int i=0; i<4; i++ ) {
				for( int j=0; j<3; j++) {
					ogreWaypoint[i,j] = ogreLocations.transform.FindChild( "OgreWaypoint" + (i+1).ToString() + "_" + 
				                                                      	 (j+1).ToString() ).gameObject;
			
					if( ogreWaypoint[i,j] == null )
						{
							GB.SSDebug("OgreWaypoint" + (i+1).ToString() + "_" + (j+1).ToString() + " null");
						}
				}
			}


			// The belly sprites live under the body hierarchy, so they move with the ogre.
			GameObject spritesObj = ogreObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_Sprites").gameObject;
			
			if( spritesObj == null )
			{
				GB.SDebug("sprites null");
			}

			b_timesee1 = spritesObj.transform.FindChild("RO1_TimeZee1s").gameObject; 
			b_timesee2 = spritesObj.transform.FindChild("RO1_TimeZee10s").gameObject; 
			b_timeser1 = spritesObj.transform.FindChild("RO1_TimeZer1s").gameObject; 
			b_timeser2 = spritesObj.transform.FindChild("RO1_Timezer10s").gameObject; 

			b_line = spritesObj.transform.FindChild("RO1_Line").gameObject;
			b_timesSymbol = spritesObj.transform.FindChild("RO1_x").gameObject;
			b_answer1 = spritesObj.transform.FindChild("RO1_Answer1s").gameObject;
			b_answer2 = spritesObj.transform.FindChild("RO1_Answer10s").gameObject;
			b_answer3 = spritesObj.transform.FindChild("RO1_Answer100s").gameObject;

			if( b_timesee1 == null )
			{
				GB.SSDebug("b_timesee1 null");
			}

			if( b_timesee2 == null )
			{
				GB.SSDebug("b_timesee2 null");
			}

			if( b_timeser1 == null )
			{
				GB.SSDebug("b_timeser1 null");
			}

			if( b_timeser2 == null )
			{
				GB.SSDebug("b_timeser2 null");
			}

			if( b_line == null )
			{
				GB.SSDebug("b_line null");
			}

			if( b_timesSymbol == null )
			{
				GB.SSDebug("b_timesSymbol null");
			}

			if( b_answer1 == null )
			{
				GB.SSDebug("b_answer1 null");
			}

			if( b_answer2 == null )
			{
				GB.SSDebug("b_answer2 null");
			}

			if( b_answer3 == null )
			{
				GB.SSDebug("b_answer3 null");
			}


		// Deactivating the hierarchy stops Update and LateUpdate on this object until Awaken
		// activates it again.
		ogreWrapper.SetActiveRecursively(false);
		battleRoomIdx = 0;
		ogreMode = OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT;
	}



	
	///////////////////////////////////////////////////////////////////////////
	/////// Awaken - Only used with first spawning.
	///////////////////////////////////////////////////////////////////////////
	public static void Awaken(int _battleRoomIdx) {
		// Call only after Awake has filled the static references. Room indices 0 to 3 choose a
		// start location; any other value falls back to the first location and leaves scale and
		// heads alone.
		battleRoomIdx = _battleRoomIdx;
		
		ogreWrapper.SetActiveRecursively(true);
		// Hands the ogre and its target to BattleControl_script for the battle.
		BattleControl_script.battleCreature = ogreWrapper;
		BattleControl_script.scratchWrapper = scratchWrapper;

		switch (battleRoomIdx) {
			case 0: 
				ogreWrapper.transform.position = ogreStartLocation1.transform.position;
				ogreWrapper.transform.rotation = ogreStartLocation1.transform.rotation;
				// The extra -90° yaw matches the rest of the file, which treats the wrapper's
				// local right axis as the way the ogre faces.
				ogreWrapper.transform.Rotate(0,-90,0);
				ogreWrapper.transform.localScale = new Vector3( 1.001f, 1.001f, 1.001f );
				ogreHead1.SetActiveRecursively(false);
				ogreHead2.SetActiveRecursively(false);
				currentOgreHead = ogreHead3;
				break;
			
			case 1: 
				ogreWrapper.transform.position = ogreStartLocation2.transform.position;
				ogreWrapper.transform.rotation = ogreStartLocation2.transform.rotation;
				ogreWrapper.transform.Rotate(0,-90,0);
				ogreWrapper.transform.localScale = new Vector3( 1.001f, 1.001f, 1.001f );
				ogreHead1.SetActiveRecursively(false);
				ogreHead2.SetActiveRecursively(false);
				currentOgreHead = ogreHead3;
				break;
			
			case 2: 
				ogreWrapper.transform.position = ogreStartLocation3.transform.position;
				ogreWrapper.transform.rotation = ogreStartLocation3.transform.rotation;
				ogreWrapper.transform.Rotate(0,-90,0);
				ogreWrapper.transform.localScale = new Vector3( 1.001f, 1.001f, 1.001f );
				ogreHead1.SetActiveRecursively(false);
				ogreHead2.SetActiveRecursively(false);
				currentOgreHead = ogreHead3;
				break;
			
			case 3: 
				ogreWrapper.transform.position = ogreStartLocation4.transform.position;
				ogreWrapper.transform.rotation = ogreStartLocation4.transform.rotation;
				ogreWrapper.transform.Rotate(0,-90,0);
				ogreWrapper.transform.localScale = new Vector3( 1f, 1f, 1f );
				ogreHead1.SetActiveRecursively(false);
				ogreHead2.SetActiveRecursively(false);
				currentOgreHead = ogreHead3;
				break;

			default: 
				ogreWrapper.transform.position = ogreStartLocation1.transform.position;
				ogreWrapper.transform.rotation = ogreStartLocation1.transform.rotation;
				ogreWrapper.transform.Rotate(0,-90,0);
				break;
		}

		// Shows all nine belly sprites and clears their digits before any fact is set.
		EnableBattleBelly ();

		ogreMode = OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT;


		headRotationFromLateUpdate = 0;

		headMode = 0;
		// With a 0.5 second delay, the first fact appears half a second after the ogre is idle and
		// a battle is in progress.
		preFactDelay = 0.5f;
		preFactTimer = preFactDelay;

		startTurnToShootGooTime = 0;

		startBlinkTime = 0;
	}



	///////////////////////////////////////////////////////////////////////////
	/////// OnEnable...
	///////////////////////////////////////////////////////////////////////////
	public void OnEnable() {
	}
	

	
	///////////////////////////////////////////////////////////////////////////
	/////// Update
	///////////////////////////////////////////////////////////////////////////
	public void Update() {

		// GB.noUpdate stops this whole state machine; LateUpdate has no such check.
		if (GB.noUpdate) {
			return;
		}

		// Waiting mode loops the stand clip on body and head.
		if (ogreMode == OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT) {
			if (!animationComp.IsPlaying ("stand")) {
				animationComp.CrossFade ("stand");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade ("stand");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			
			// While the door is closed, the controller is pushed down one full unit per frame;
			// this push is not scaled by deltaTime.
			if (Door_Dungeon_script.doorStatus == Door_Dungeon_script.doorStatusEnum.CLOSED) {
				controller.Move (Vector3.down);
			}
			  
			// The second assignment is the one that holds, and since the OM_CHECK_LOCATION block
			// comes later in Update, it runs in this same frame.
			if (Door_Dungeon_script.doorStatus == Door_Dungeon_script.doorStatusEnum.OPENED) {
				ogreMode = OgreModeEnum.OM_INITIAL_TROT;
				ogreMode = OgreModeEnum.OM_CHECK_LOCATION;
			}
		}


		// Trots toward waypoint [battleRoomIdx, 0] at 20 units per second.
		if (ogreMode == OgreModeEnum.OM_INITIAL_TROT) {

			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			if (!audio.isPlaying) {
				audio.Play ();
			}


			if (!animationComp.IsPlaying ("run")) {
				animationComp.CrossFade ("run");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade ("run");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			Vector3 curPos = ogreWrapper.transform.position; 
			Vector3 v = ogreWaypoint [battleRoomIdx, 0].transform.position - curPos;
			float vMagnitude = v.magnitude;
			v.Normalize();
			
			float trotMagnitude = 20.0f;
			float trotDistance = trotMagnitude * Time.deltaTime;
			
			// At 60 fps the step is about 0.333; with 0.2 units left, the step is cut to 0.2 so
			// the ogre lands on the waypoint, then it starts turning.
			if( vMagnitude < trotDistance ) {
				trotDistance = vMagnitude;
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
			
			v *= trotDistance;
			
			CollisionFlags flags = controller.Move(v + Vector3.down );
			// Any nonzero CollisionFlags value ends the trot, Below included, since Vector3.down
			// is added to every move.
			if( (int)flags > 0 ) {
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
			
		}
		
		// Picks a turn direction from the head's local yaw, mapped into (-180, 180].
		if (ogreMode == OgreModeEnum.OM_INITIAL_TURN) {
			
			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			if (!audio.isPlaying) {
				audio.Play();
			}
			
			// Find out which way to turn.
			Vector3 headRot = currentOgreHead.transform.localEulerAngles;
			float headRotDegs = headRot.y;
			// For example, 350° becomes -10°, which is not positive, so the rate is -90°/s.
			if( headRotDegs > 180 ) {
				headRotDegs -= 360;
			}	
			
			// negative means we are to the right.  and we need to turn left.
			if( headRotDegs > 0 ) {
				turnRateInDegsPerSecond = 90;						
				startTurnTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			} else {
				turnRateInDegsPerSecond = -90;						
				startTurnTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			}					
			
			// The idle block checks time - startMenaceTime > 10, so putting the mark 10 seconds
			// ahead keeps the first menace at least 20 seconds away.
			startMenaceTime = GB.Time.time + 10;
		}
		
		// Rotates by the signed rate each frame until the ogre's right axis points past
		// scratchWrapper.
		if (ogreMode == OgreModeEnum.OM_TURNING) {
			
			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			if (!audio.isPlaying) {
				audio.Play ();
			}
			
			if (!animationComp.IsPlaying ("turn")) {
				animationComp.CrossFade ("turn");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade ("turn");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			
			ogreWrapper.transform.Rotate (0, turnRateInDegsPerSecond * Time.deltaTime, 0);
			
			Vector3 xAxis = ogreWrapper.transform.TransformDirection (Vector3.right).normalized;
			Vector3 d = (scratchWrapper.transform.position - ogreWrapper.transform.position).normalized;
						
			// The signed angle comes from acos of the dot product, negated when the cross product
			// points down; FromToRotation in LateUpdate gives the same sign convention.
			Vector3 cross = Vector3.Cross (xAxis, d);
			float dyn = Vector3.Dot (xAxis, d);
			float yAngle = Mathf.Acos (dyn) * Mathf.Rad2Deg;
			if (cross.y < 0) {
				yAngle = -yAngle;
			}
			
			// Turning in the direction of a positive angle brings it toward zero, so a sign flip
			// means the facing just swept past the target: with a +90 rate, an angle going from 3°
			// to -2° ends the turn.
			if (turnRateInDegsPerSecond > 0) {
				if (yAngle < 0) {
					ogreMode = OgreModeEnum.OM_IDLE;
				}
			}
			
			if (turnRateInDegsPerSecond < 0) {
				if (yAngle > 0) {
					ogreMode = OgreModeEnum.OM_IDLE;
				}
			}
			
		}
		
		
		// Idle breathes in a loop and cycles stand and blink: stand comes back once more than one
		// second has passed since the blink began, and the next blink starts more than three
		// seconds after the last.
		if( ogreMode == OgreModeEnum.OM_IDLE ) 
		{
			audio.clip = SndD.D.ogreBreathe;
			audio.loop = true;
			if( !audio.isPlaying ) 
			{
				audio.Play();
			}
			
			if( !animationComp.IsPlaying("stand" ) && GB.Time.time - startBlinkTime > 1 ) 
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade("stand");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			if( animationComp.IsPlaying("stand") && GB.Time.time - startBlinkTime > 3 ) 
			{
				animationComp.CrossFade("blink");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade("blink");
				animationHeadComp.wrapMode = WrapMode.Loop;
				
				startBlinkTime = GB.Time.time;
			}
			
			// Between facts, the pre-fact countdown runs out over real frame time while the belly
			// digits are cleared each frame.
			if (ScoreControl_script.battleInProgress && !ScoreControl_script.factInProgress) 
			{
				if (preFactTimer > 0) 
				{
					preFactTimer -= Time.deltaTime;
					ClearBellyNumbers();
				} 
				else 
				{
					
					//// Play music while asking a fact
					AudioClip s = SndC.C.qMusic1;
					
					// Random.Range with int bounds excludes the maximum, so 0 to 3 come out and
					// all four music clips can be picked.
					int rndMusic = Random.Range(0,4);
					switch(rndMusic) {
					case 0: s = SndC.C.qMusic1; break;
					case 1: s = SndC.C.qMusic2; break;
					case 2: s = SndC.C.qMusic3; break;
					case 3: s = SndC.C.qMusic4; break;
					}
					
					AudioUtils_script.PlayDelayedAtPoint(s,Time.time,1,Camera.main.transform.position);
					
					// The product that SetBellyNumbers returns becomes the answer
					// ScoreControl_script checks, and the answer input is reset to it.
					int answerNum = SetBellyNumbers ();
					ScoreControl_script.StartFact (answerNum);
					
					startAnswerTime = GB.Time.time;
					WalkScratch_script.startThinking = true;
					ScoreControl_script.RestartCountdownBar();
				}
			}
			
			// Menace fires only while a fact is open, at most once every 10 seconds: about one in
			// three picks amenace, the rest bmenace, and both play once.
			if (GB.Time.time - startMenaceTime > 10 && ScoreControl_script.factInProgress ) 
			{
				startMenaceTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_MENACE;
				
				if (Random.value < 0.333f) {
					animationComp.CrossFade ("amenace");
					animationHeadComp.CrossFade ("amenace");
				} else {
					animationComp.CrossFade ("bmenace");
					animationHeadComp.CrossFade ("bmenace");
				}
				animationComp.wrapMode = WrapMode.Once;
				animationHeadComp.wrapMode = WrapMode.Once;
			}
		}//// if( ogreMode == OM_IDLE ) 
			

		// After a wrong answer, the ogre waits at least 0.5 seconds, and until WalkScratch_script
		// is no longer cheering, blasted, lying down or reviving.
		if( ogreMode == OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER) {
			
			audio.clip = SndD.D.ogreBreathe;
			audio.loop = true;
			if (!audio.isPlaying) {
				audio.Play ();
			}
			if( !animationComp.IsPlaying("stand" ) && GB.Time.time - startBlinkTime > 1 ) 
			{
				animationComp.CrossFade("stand");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade("stand");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			
			if( animationComp.IsPlaying("stand") && GB.Time.time - startBlinkTime > 3 ) 
			{
				animationComp.CrossFade("blink");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade("blink");
				animationHeadComp.wrapMode = WrapMode.Loop;
				
				startBlinkTime = GB.Time.time;
			}
			
			if( GB.Time.time - startTime > 0.5f && 
			   !WalkScratch_script.animationComp.IsPlaying ("yeah") && 
			   !WalkScratch_script.blasted && 
			   !WalkScratch_script.lyingDown && !WalkScratch_script.revive )
			{
				// Shows the same fact again through SetBellyNumbers without calling
				// ScoreControl_script.StartFact, then goes back to idle.
				ogreMode = OgreModeEnum.OM_IDLE;
				
				SetBellyNumbers();
				WalkScratch_script.startThinking = true;
				ScoreControl_script.RestartCountdownBar();
			}
		}
		
		// The grunt can only begin from 0.4 to 0.7 seconds into a bmenace; after 2 seconds the
		// ogre returns to idle.
		if (ogreMode == OgreModeEnum.OM_MENACE) {
			audio.clip = SndD.D.ogreGrunt2;
			if(GB.Time.time - startMenaceTime > 0.4f && GB.Time.time - startMenaceTime < 0.7f) {
				if( !audio.isPlaying && animationComp.IsPlaying("bmenace") ) {
					audio.loop = false;
					audio.Play();
				}
			}
			if (GB.Time.time - startMenaceTime > 2) {
				ogreMode = OgreModeEnum.OM_IDLE;
			}
		}
		
		// Stops the breathing and waits until more than one second has passed since startTime
		// before playing the wrong clip; a timeout sets startTime one second back, so the clip
		// starts at once.
		if (ogreMode == OgreModeEnum.OM_WRONG) {
			audio.clip = SndD.D.ogreBreathe;
			if( audio.isPlaying ) {
				audio.Stop ();
			}
			
			if (GB.Time.time - startTime > 1) {
				if (!animationComp.IsPlaying ("wrong")) {
					animationComp.CrossFade ("wrong");
					animationComp.wrapMode = WrapMode.Once;
					
					animationHeadComp.CrossFade ("wrong");
					animationHeadComp.wrapMode = WrapMode.Once;
					
					startTime = GB.Time.time;
					ogreMode = OgreModeEnum.OM_WRONG_PLAYING1;
					WalkScratch_script.beSad = true;
				}
				
			}
		}
		
		// The wrong clip gets about 1.667 seconds before the shoot clip starts.
		if (ogreMode == OgreModeEnum.OM_WRONG_PLAYING1) {
			if (GB.Time.time - startTime > 1.6666666f) {
				animationComp.CrossFade ("shoot");
				animationComp.wrapMode = WrapMode.Once;
				
				animationHeadComp.CrossFade ("shoot");
				animationHeadComp.wrapMode = WrapMode.Once;
				
				startTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_WRONG_PLAYING2;
			}
		}
		
		// The goo fires about 0.333 seconds into the shoot clip; startTime is not reset here, so
		// the next phase is timed from the start of the shoot.
		if (ogreMode == OgreModeEnum.OM_WRONG_PLAYING2) {
			if (GB.Time.time - startTime > 0.3333333f) {
				
				// Goo start location.

                Vector3 l = base.transform.TransformPoint(gooStartLoc);
				Vector3 gooSL = l;
				Vector3 gooFL = scratchWrapper.transform.position;
				Vector3 plus = new Vector3(0,2,0);
				Goo_script.Fire(gooSL,gooFL+plus);
					
				ogreMode = OgreModeEnum.OM_WRONG_PLAYING3;

				base.audio.PlayOneShot(SndD.D.ogreSplatGun);

			}
		}
		
		if (ogreMode == OgreModeEnum.OM_WRONG_PLAYING3) {
			// 0.833 seconds after the shoot started, which is 0.5 seconds after the goo was fired,
			// the ogre moves on to showing the correct answer.
			if (GB.Time.time - startTime > 0.8333333f) {
				startTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER;
				
				// Possibly blasted?
				bool blast = ScoreControl_script.GotBlasted();
				if (blast) {
					WalkScratch_script.lyingDownTime = 2;
					
					ScoreControl_script.EndFact();
					ScoreControl_script.EndMiniBossBattle();
					ScoreControl_script.EndBasketBossBattle();
					
					TAWindowBase.RaiseRestartDied(true, 2.0f);
				}
			}
		}
		

		// Through all three shooting phases the ogre keeps turning toward the target, using the
		// same signed-angle method as OM_TURNING.
		if( ogreMode == OgreModeEnum.OM_WRONG_PLAYING1 || ogreMode == OgreModeEnum.OM_WRONG_PLAYING2 || ogreMode == OgreModeEnum.OM_WRONG_PLAYING3) {
			Vector3 xAxis = ogreWrapper.transform.TransformDirection( Vector3.right ).normalized;
			Vector3 d = (scratchWrapper.transform.position - ogreWrapper.transform.position).normalized;
			
			Vector3 cross = Vector3.Cross( xAxis, d );
			float dyn = Vector3.Dot( xAxis, d );
			float yAngle = Mathf.Acos( dyn )*Mathf.Rad2Deg;
			if( cross.y < 0 ) {
				yAngle = -yAngle;
			}
			
			// Outside a ±5° band it turns at 90°/s: an angle of -12° gives -90, about 1.5° per
			// frame at 60 fps. The turn clip stops only after 0.5 seconds inside the band.
			if( Mathf.Abs(yAngle) > 5 )	{
				
				startTurnToShootGooTime = GB.Time.time;
				turnRateInDegsPerSecond = 90*((yAngle<0)? -1 : 1);
				animationComp.Blend("turn",1);
				animationHeadComp.Blend("turn",1);
				ogreWrapper.transform.Rotate(0,turnRateInDegsPerSecond*Time.deltaTime,0);
			} else {
				if(GB.Time.time - startTurnToShootGooTime > 0.5f) {
					animationComp.Stop("turn");
					animationHeadComp.Stop("turn");
				}
			}
		}
		
		// Loops the aright clip and holds preFactTimer at its full value, so the next fact still
		// waits 0.5 seconds once idle resumes.
		if (ogreMode == OgreModeEnum.OM_RIGHT) {
			if (!animationComp.IsPlaying ("aright")) {
				
				animationComp.CrossFade ("aright");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade ("aright");
				animationHeadComp.wrapMode = WrapMode.Loop;
			}
			preFactTimer = preFactDelay;
			
			// After one second the fact closes, and the ogre moves to a better spot unless the
			// battle has ended in a win, in which case it starts dying.
			if (GB.Time.time - startTime > 1 ) {
				
				ScoreControl_script.EndFact ();
				
				startTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_CHECK_LOCATION;
				
				if (!ScoreControl_script.battleInProgress && ScoreControl_script.won) {
					ogreMode = OgreModeEnum.OM_START_DYING;
				}
			}
		}
		
		// Starts the die clip and sound, then hands over to OM_DIE in the same frame.
		if (ogreMode == OgreModeEnum.OM_START_DYING) {
			if (!animationComp.IsPlaying ("die")) {
				animationComp.CrossFade ("die");
				animationComp.wrapMode = WrapMode.Once;
				
				animationHeadComp.CrossFade ("die");
				animationHeadComp.wrapMode = WrapMode.Once;
			}
			ogreMode = OgreModeEnum.OM_DIE;
			
			audio.clip = SndD.D.ogreDie;
			audio.loop = false;
			if (!audio.isPlaying) {
				audio.Play ();
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_DIE) {
			
			// Once the die clip has stopped, the shrink clip plays once.
			if (!animationComp.IsPlaying ("die")) {
				animationComp.CrossFade ("shrink");
				animationComp.wrapMode = WrapMode.Once;
				
				animationHeadComp.CrossFade ("shrink");
				animationHeadComp.wrapMode = WrapMode.Once;
				
				ogreMode = OgreModeEnum.OM_SHRINK;
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_SHRINK) {
			
			// When the shrink clip is done, a key appears for room battleRoomIdx + 1. Room 3 also
			// passes the fourth start location. The ogre is hidden and reset to waiting so a later
			// Awaken starts clean.
			if (!animationComp.IsPlaying ("shrink")) {
				switch( battleRoomIdx ) {
					case 0: Key_Dungeon_script.ActivateKey(ogreWrapper.transform.position,1); break;
					case 1: Key_Dungeon_script.ActivateKey(ogreWrapper.transform.position,2); break;
					case 2: Key_Dungeon_script.ActivateKey(ogreWrapper.transform.position,3); break;
					case 3: Key_Dungeon_script.ActivateKey(ogreWrapper.transform.position,ogreStartLocation4.transform.position,4); break;
					default: Key_Dungeon_script.ActivateKey(ogreWrapper.transform.position,1); break;
				}
				ogreMode = OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT;
				
				ogreWrapper.SetActiveRecursively(false);
				ScoreControl_script.EndMiniBossBattle();
				ScoreControl_script.EndBasketBossBattle();

				// Marks the mini-boss fact pair as completed through FileIO_script.
				FileIO_script.SetFactPair_Completed( BattleControl_script.miniBossTimeser,
				                                    BattleControl_script.miniBossTimesee );

				BattleControl_script.mode = 0;
			}
		}
		
		if (ogreMode == OgreModeEnum.OM_CHECK_LOCATION) {
			// bestPos is worked out again each time this mode is entered.
			bestPos = FindBestOgreLocation ();
			
			Vector3 ogreDP = bestPos - base.transform.position;
			// The 2-unit check uses the full 3D difference, so a height gap alone can send the
			// ogre moving.
			if (ogreDP.magnitude <= 2) {
				ogreMode = OgreModeEnum.OM_IDLE;
			} else {
				Vector3 xAxis = ogreWrapper.transform.TransformDirection (Vector3.right).normalized;
				Vector3 d = (bestPos - ogreWrapper.transform.position).normalized;
				
				Vector3 cross = Vector3.Cross (xAxis, d);
				float dyn = Vector3.Dot (xAxis, d);
				float yAngle = Mathf.Acos (dyn) * Mathf.Rad2Deg;
				if (cross.y < 0) {
					yAngle = -yAngle;
				}
				
				// Turn duration is angle over rate: 45° at +90 takes 0.5 seconds, and -45° at -90
				// also takes 0.5 seconds, since the signs cancel.
				turnRateInDegsPerSecond = 90 * ((yAngle < 0) ? -1 : 1);
				
				startTurnTime = GB.Time.time;
				endTurnTime = GB.Time.time + (yAngle / turnRateInDegsPerSecond);
				
				animationComp.CrossFade ("turn");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade ("turn");
				animationHeadComp.wrapMode = WrapMode.Loop;
				
				ogreMode = OgreModeEnum.OM_TURN_TO_RUN;
			}
		}
		
		// The turn is timed, not angle-checked; after endTurnTime the run begins.
		if (ogreMode == OgreModeEnum.OM_TURN_TO_RUN) {
			ogreWrapper.transform.Rotate (0, turnRateInDegsPerSecond * Time.deltaTime, 0);
			
			if (GB.Time.time >= endTurnTime) {
				audio.clip = SndD.D.ogreStep;
				audio.loop = true;
				if (!audio.isPlaying) {
					audio.Play ();
				}
				
				animationComp.CrossFade ("run");
				animationComp.wrapMode = WrapMode.Loop;
				
				animationHeadComp.CrossFade ("run");
				animationHeadComp.wrapMode = WrapMode.Loop;
				
				ogreMode = OgreModeEnum.OM_RUNNING_TO_BETTER_SPOT;
			}
		}
		
		// Runs at 20 units per second on the flattened direction to bestPos.
		if (ogreMode == OgreModeEnum.OM_RUNNING_TO_BETTER_SPOT) {
			audio.clip = SndD.D.ogreStep;
			audio.loop = true;
			if (!audio.isPlaying) {
				audio.Play ();
			}
			
			Vector3 curPos = ogreWrapper.transform.position;
			Vector3 v = bestPos - curPos;
			v.y = 0;
			float vMagnitude = v.magnitude;
			v.Normalize ();
			
			float trotMagnitude = 20.0f;
			float trotDistance = trotMagnitude * Time.deltaTime;
			
			if (vMagnitude < trotDistance) {
				trotDistance = vMagnitude;
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
			
			v *= trotDistance;
			// y is set after scaling, so the downward push of 1 unit per frame does not depend on
			// frame rate.
			v.y = -1;
			
			CollisionFlags flags = controller.Move (v);
			// Unlike the initial trot, only side collisions stop the run here.
			if (((int)flags & (int)CollisionFlags.Sides) > 0) {
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}


			// The run also stops within 3 units of the target, tested on squared distance (< 9).
			// Every stop goes through OM_INITIAL_TURN so the ogre faces the target again.
			float tooclosedst = 3.0f;
			if( (ogreWrapper.transform.position - scratchWrapper.transform.position).sqrMagnitude < tooclosedst*tooclosedst ) {
				ogreMode = OgreModeEnum.OM_INITIAL_TURN;
			}
			
		}
		
		// The yaw LateUpdate recorded last frame can interrupt idle or a menace: more than 35°
		// either way starts a 180°/s turn with that sign.
		if (headRotationFromLateUpdate > 35) {
			if (ogreMode == OgreModeEnum.OM_IDLE || ogreMode == OgreModeEnum.OM_MENACE) {
				turnRateInDegsPerSecond = 180;
				startTurnTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			}
		}
		
		if (headRotationFromLateUpdate < -35) {
			if (ogreMode == OgreModeEnum.OM_IDLE || ogreMode == OgreModeEnum.OM_MENACE) {
				turnRateInDegsPerSecond = -180;
				startTurnTime = GB.Time.time;
				ogreMode = OgreModeEnum.OM_TURNING;
			}
		}
		
		// Answers are settled in any mode but waiting. A miss or a timeout counts as wrong, and
		// anything else as right. Both flags are then cleared so each answer is handled only once.
		if (ScoreControl_script.factInProgress && ogreMode != OgreModeEnum.OM_WAITING_FOR_INITIAL_TROT ) {
			if (AnswerInput_script.answered || ScoreControl_script.timeRanOut ) {
				if (AnswerInput_script.missed || ScoreControl_script.timeRanOut ) {
					ScoreControl_script.GotAnswerWrong ();
					ogreMode = OgreModeEnum.OM_WRONG;
					startTime = GB.Time.time;
					
					if (ScoreControl_script.timeRanOut) {
						startTime = GB.Time.time - 1;
					}
				} else {
					
					AudioUtils_script.PlayDelayedAtPoint(SndD.D.ogreGrunt3,Time.time,1,Camera.main.transform.position);
					
					ScoreControl_script.GotAnswerRight ();
					ogreMode = OgreModeEnum.OM_RIGHT;
					startTime = GB.Time.time;
				}
				
				AnswerInput_script.answered = false;
				ScoreControl_script.timeRanOut = false;
			}
			
			// When input is complete, answered is cleared again.
			if (AnswerInput_script.doneWithInput) {
				AnswerInput_script.answered = false;
			}
		}
	}



	/// <summary>
	/// Measures the flattened yaw to the target, then either tracks the target with the head or
	/// eases it back to neutral.
	/// </summary>
	public void LateUpdate() {
		///////////////////////////////////////////////////////////////////////////
		/////// This is done in LateUpdate because other updates deal with the head turning 
		/////// as they move it. So, deal with the resulting rotation afterwards.
		/////// This should pretty much be last thing done.
		///////////////////////////////////////////////////////////////////////////
		Vector3 xAxis = ogreWrapper.transform.TransformDirection (Vector3.right).normalized;
		Vector3 d = (scratchWrapper.transform.position - ogreWrapper.transform.position).normalized;
		
		// Flattening keeps the FromToRotation yaw-only, so its euler y holds the whole signed
		// angle, mapped into (-180, 180].
		xAxis.y = 0;
		d.y = 0;
		
		Quaternion quatXZ = Quaternion.FromToRotation (xAxis, d);
		
		float xzDegreesChange = quatXZ.eulerAngles.y;
		if (xzDegreesChange > 180) {
			xzDegreesChange -= 360;
		}
		
		headRotationFromLateUpdate = xzDegreesChange;
		
		// The head tracks only within ±50° and only while the body plays stand, blink or turn;
		// otherwise it relaxes.
		headMode = 1;
		if (xzDegreesChange > 50 || xzDegreesChange < -50) {
			headMode = 0;
		} else if (!animationComp.IsPlaying ("stand") && !animationComp.IsPlaying ("blink") && !animationComp.IsPlaying ("turn")) {
			headMode = 0;
		}
		
		if (headMode == 0) {
			// Slerping with Time.deltaTime * 1 closes about 1/60 of the remaining gap per frame at
			// 60 fps.
			ogreHeadParentObj.transform.localRotation = Quaternion.Slerp (
				ogreHeadParentObj.transform.localRotation,
				Quaternion.identity, Time.deltaTime * 1);
		}
		
		if (headMode == 1) {
			
			Quaternion origRotation = ogreHeadParentObj.transform.localRotation;
			
			// The LookAt aims 3 units above the target, and the -90° yaw lines the head's right
			// axis up with that direction.
			ogreHeadParentObj.transform.LookAt (scratchWrapper.transform.position + new Vector3 (0, 3, 0));
			ogreHeadParentObj.transform.localRotation *= Quaternion.Euler (0, -90, 0);
			
			Quaternion addedRotation = ogreHeadParentObj.transform.localRotation;
			
			// Only part of the new aim is applied, about 0.083 of the gap per frame at 60 fps, so
			// the head moves smoothly.
			ogreHeadParentObj.transform.localRotation = Quaternion.Slerp (
				origRotation, addedRotation, Time.deltaTime * 5);
		}
		
		// During the aright clip the head snaps straight to neutral.
		if (animationComp.IsPlaying ("aright")) {
			headMode = 0;
			ogreHeadParentObj.transform.localRotation = Quaternion.identity;
		} 
	}

	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if( hit.collider.name == "ScratchWrapper" ) {
		}
	}





	///////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	//// Helper functions.
	///////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	
	public static Vector3 FindBestOgreLocation () {
		// Takes the target's position and right-axis facing, and the current room's start location
		// and center waypoint (slot 2), and passes them with 5 to GB.FindBestBossLocation.
		Vector3 bossPos = scratchWrapper.transform.position;
		Vector3 bossDir = scratchWrapper.transform.TransformDirection (Vector3.right).normalized;
		
		Vector3 defaultPos;
		switch (battleRoomIdx) {
		case 0: defaultPos = ogreStartLocation1.transform.position; break;
		case 1: defaultPos = ogreStartLocation2.transform.position; break;
		case 2: defaultPos = ogreStartLocation3.transform.position; break;
		case 3: defaultPos = ogreStartLocation4.transform.position; break;
		default: defaultPos = ogreStartLocation1.transform.position; break;
		}
		
		Vector3 centerPos = ogreWaypoint [battleRoomIdx, 2].transform.position;
		return GB.FindBestBossLocation (bossPos, bossDir, defaultPos, centerPos, 5);
	}
	
	/// <summary>
	/// True when the ogre lies within 60° of the target's right axis, since dot &gt; 0.5 strictly;
	/// exactly 60° gives false.
	/// </summary>
	public static bool IsScratchLookingTowardBoss () {
		Vector3 scratchDir = scratchWrapper.transform.TransformDirection (Vector3.right).normalized;
		Vector3 scratchOgreDP = (ogreWrapper.transform.position - scratchWrapper.transform.position).normalized;
		float d = Vector3.Dot (scratchDir, scratchOgreDP);
		
		if (d > 0.5f)  {
			return true;
		} 
		
		return false;
	}


	/// <summary>
	/// Passes 10 to PlaceDigit for all seven belly sprites; Update calls this during the pre-fact
	/// countdown and EnableBattleBelly calls it after showing them.
	/// </summary>
	public static void ClearBellyNumbers () {
		AnswerInput_script.PlaceDigit (10, b_timesee1);
		AnswerInput_script.PlaceDigit (10, b_timesee2);
		AnswerInput_script.PlaceDigit (10, b_timeser1);
		AnswerInput_script.PlaceDigit (10, b_timeser2);
		AnswerInput_script.PlaceDigit (10, b_answer1);
		AnswerInput_script.PlaceDigit (10, b_answer2);
		AnswerInput_script.PlaceDigit (10, b_answer3);
	}

	/// <summary>
	/// Reads the two factors from the mini-boss source for rooms 0 to 2 and from the basket source
	/// otherwise. It places their digits, resets the answer input to the product and returns it: 7
	/// and 8 give 56.
	/// </summary>
	public static int SetBellyNumbers () {
		AnswerInput_script.PlaceDigit (10, b_answer1);
		AnswerInput_script.PlaceDigit (10, b_answer2);
		AnswerInput_script.PlaceDigit (10, b_answer3);

		int timeser, timesee;
		if( battleRoomIdx < 3 ) {
			timeser = ScoreControl_script.GetMiniBossBattleTimeser ();
			timesee = ScoreControl_script.GetMiniBossBattleTimesee ();
		} else {
			timeser = ScoreControl_script.GetBasketBattleTimeser ();
			timesee = ScoreControl_script.GetBasketBattleTimesee ();
		}

		AnswerInput_script.PlaceDigits (timesee, b_timesee1, b_timesee2, b_timesee1);
		AnswerInput_script.PlaceDigits (timeser, b_timeser1, b_timeser2, b_timeser1);

		///// Only re-initialize here.  All the other ogre calls Awaken.
		AnswerInput_script.Initialize (timeser * timesee, b_answer1, b_answer2, b_answer3, 
									   AnswerInput_script.AnswerContextEnum.AT_OGRE);
		return timeser * timesee;
	}
	
	/// <summary>
	/// Activates the same nine sprites DisableBattleBelly turns off, then resets their digits.
	/// </summary>
	public static void EnableBattleBelly () {
		b_answer1.active = true;
		b_answer2.active = true;
		b_answer3.active = true;
		b_line.active = true;
		b_timesSymbol.active = true;

		b_timesee1.active = true;
		b_timesee2.active = true;
		b_timeser1.active = true;
		b_timeser2.active = true;

		ClearBellyNumbers ();
	}
	
	public static void DisableBattleBelly () {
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
