/*
 * Runs a lava-room dragon opponent in a multiplication-fact battle. Awake caches the dragon's
 * child objects, animation components, belly digit sprites and the current room's locators, then
 * hides the dragon; the static Awaken later shows it at its start locator. Update runs a state
 * machine on dragonMode, reading and clearing static flags of the score, answer-input and player
 * scripts to start facts, judge answers and play the right, wrong, relocation and death sequences.
 * LateUpdate measures the flat angle to the scratch wrapper, turns the head toward it, and hands
 * that angle to the next Update through headRotationFromLateUpdate. State lives in static fields
 * shared by every instance, so the static helpers act on whatever the last Awake stored.
 */
using UnityEngine;

//==================================

public class DragonAI_Lava_script : MonoBehaviour
{

//==================================

	public static GameObject			dragonWrapper;
	/// <summary>
	/// Head and body are separate hierarchies, each with its own Animation component, so every clip
	/// change in Update is issued to both.
	/// </summary>
	public static GameObject			dragonHeadObj;
	public static GameObject			dragonHeadParentObj;
	public static GameObject			dragonHeadExcessGeoObj;
	public static GameObject			dragonBodyObj;
	public static GameObject			dragonBodyGeoObj;					// needed for shadow
	public static GameObject			scratchWrapper;
	public      GameObject              scratchWrapperNonStatic;
	/// <summary>
	/// Must be assigned in the inspector; Awake resolves the room's dragon locators beneath it.
	/// </summary>
	public      GameObject              sceneRoot;
	public      GameObject              dragonLocations;
	
	/// <summary>
	/// Locator Dragon0; Awaken places the dragon here, and it bounds the relocation search together
	/// with the third waypoint.
	/// </summary>
	public static GameObject			dragonStartLocation;
	/// <summary>
	/// Holds locators Dragon1 to Dragon3; INITIAL_TROT walks toward the first and
	/// FindBestDragonLocation uses the third.
	/// </summary>
	public static GameObject[]			dragonWaypoint;
	
	public static GameObject 			fireBreath;
	public static ParticleEmitter		fireBreathEmitter;
	
	/// <summary>
	/// Belly sprites: three answer slots, two slots for each factor, the bar and the multiply sign;
	/// all nine are shown or hidden together.
	/// </summary>
	public static GameObject			b_answer1;
	public static GameObject			b_answer2;
	public static GameObject			b_answer3;
	public static GameObject			b_line;
	public static GameObject			b_timesSymbol;
	public static GameObject			b_timesee1;
	public static GameObject			b_timesee2;
	public static GameObject			b_timeser1;
	public static GameObject			b_timeser2;
	
	protected static CharacterController	controller;
	protected static Animation				animationHeadComp;
	protected static Animation				animationBodyComp;
	
	protected Vector3					   	moveDirection;
	
	/// <summary>
	/// Set to 0 by Awake and 3 by Awaken; SetBellyNumbers takes mini-boss factors when below 3 and
	/// basket factors otherwise.
	/// </summary>
	public static int                    	battleRoomIdx;
	/// <summary>
	/// Shared timer re-stamped on entry to the wrong, right and showing-answer modes; each of those
	/// modes measures its own delays from it.
	/// </summary>
	public static float                     startTime;
	/// <summary>
	/// Menace fires once more than 10 s have passed since this value, so setting it 10 s in the
	/// future postpones the next menace to about 20 s away.
	/// </summary>
	public static float					   	startMenaceTime;
	public static float					   	startAnswerTime;
	/// <summary>
	/// Signed flat angle in degrees from the dragon's facing to the scratch wrapper, in (-180,
	/// 180]; written in LateUpdate and read in the following Update.
	/// </summary>
	public static float						headRotationFromLateUpdate;
	/// <summary>
	/// Idle frames switch to CHECK_LOCATION only once more than 2 s have passed since this stamp.
	/// </summary>
	public static float						startCheckLocationTime;
	public static float						startDragonTime;			// time that dragon came out of hidden state

	/// <summary>
	/// Counts down from preFactDelay while a battle runs without a fact; when it reaches zero IDLE
	/// starts the next fact.
	/// </summary>
	public static float                     preFactTimer;               // time to wait before starting fact
	public static float                     preFactDelay;
	
	public static float						startRunTime;
	
	/// <summary>
	/// Lets the wrong sequence keep the sidestep blend running until 0.5 s after its last
	/// corrective rotation.
	/// </summary>
	public static float						startTurnToBreathFireTime;  // time that the dragon started turning to breath fire
	/// <summary>
	/// The two flags alternate so each footstep sound plays once per 0.5 s run cycle; A is armed
	/// first, B after A has played.
	/// </summary>
	public static bool						canPlaySoundAFlag = false;
	public static bool						canPlaySoundBFlag = false;
	
	public static AnimationState            sidestepAnimationStateHead;
	public static AnimationState            sidestepAnimationStateBody;
	
	protected static Material				DragonShadowMaterial;
	protected static Vector3[]				dragonShadowVectorList;
	protected static Mesh 					dragonBodyShadowMesh;
	
	/// <summary>
	/// Each value names a branch in Update; after a miss the order is WRONG, WRONG_PLAYING1,
	/// WRONG_PLAYING2, IDLE_SHOWING_CORRECT_ANSWER, and relocation goes CHECK_LOCATION,
	/// TURN_TO_RUN, RUNNING_TO_BETTER_SPOT, INITIAL_TURN, TURNING.
	/// </summary>
	public  enum DragonModeEnum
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
	}
	
	public static DragonModeEnum			dragonMode;
	
	/// <summary>
	/// The sign is the turn direction: positive values rotate about +Y toward targets whose signed
	/// angle is positive. Magnitude is 90 for aimed turns and 180 for turns triggered by the head
	/// angle.
	/// </summary>
	public static float						turnRateInDegsPerSecond;
	public static float						startTurnTime;
	/// <summary>
	/// TURN_TO_RUN ends its rotation when Time.time reaches this value.
	/// </summary>
	public static float						endTurnTime;
	
	/// <summary>
	/// Target chosen by CHECK_LOCATION and walked to by RUNNING_TO_BETTER_SPOT.
	/// </summary>
	public static Vector3					bestPos;
	
	/// <summary>
	/// 1 makes LateUpdate track the scratch wrapper with the head; 0 eases or snaps the head back
	/// to identity.
	/// </summary>
	public static int                       headMode;
	
//==================================

  public void Awake ()
  {
  	// Awaken and the other static helpers read only what this method caches, so Awake must have
  	// run before any of them is called.
  	dragonWrapper = this.gameObject;
	if (dragonWrapper == null)
		{
		GB.SDebug("dragonWrapper null");
		}

	// Fixed hierarchy paths under the wrapper. The head parent is the node LateUpdate rotates,
	// while the head object beneath it carries the head Animation.
	dragonHeadObj = dragonWrapper.transform.FindChild("DragonSplitForUnity/DragonForUnity_HeadParent/DragonForUnity_Head").gameObject;
	if (dragonHeadObj == null)
		{
		GB.SDebug("dragonHeadObj null");
		}
		
	dragonHeadParentObj = dragonWrapper.transform.FindChild("DragonSplitForUnity/DragonForUnity_HeadParent").gameObject;
	if (dragonHeadParentObj == null)
		{
		GB.SDebug("dragonHeadParentObj null");
		}
		
	// Awaken hides this subtree again after reactivating the whole dragon.
	dragonHeadExcessGeoObj = dragonHeadObj.transform.FindChild("RO1_Dragon/RO1_mover/RO1_root").gameObject;
	if (dragonHeadExcessGeoObj == null)
		{
		GB.SDebug("dragonHeadExcessGeoObj null");
		}
		
	dragonBodyObj = dragonWrapper.transform.FindChild("DragonSplitForUnity/DragonForUnity_BodyParent/DragonForUnity_Body").gameObject;
	if (dragonBodyObj == null)
		{
		GB.SDebug("dragonBodyObj null");
		}
		
	dragonBodyGeoObj = dragonBodyObj.transform.FindChild("RO1_Dragon/RO1_mover/RO1_root").gameObject;
	if (dragonBodyGeoObj == null)
		{
		GB.SDebug("dragonBodyGeoObj null");
		}

	dragonBodyShadowMesh = null;
	// The body mesh is kept for the shadow; a missing MeshFilter leaves it null.
	MeshFilter mf = (MeshFilter) dragonBodyGeoObj.GetComponent(typeof(MeshFilter));
	if (mf != null)
		{
		dragonBodyShadowMesh = mf.mesh;
		}
	else
		{
		GB.SSDebug("dragonBodyShadowMesh null");
		}
		
  	// The CharacterController on the wrapper performs every move, so collisions rather than raw
  	// transform writes stop the dragon.
  	controller = (CharacterController) GetComponent(typeof(CharacterController));

	animationHeadComp = (Animation) dragonHeadObj.GetComponent(typeof(Animation));
	animationBodyComp = (Animation) dragonBodyObj.GetComponent(typeof(Animation));

	sidestepAnimationStateHead = animationHeadComp["sidestep"];
	sidestepAnimationStateBody = animationBodyComp["sidestep"];

	// Looked up by global name; the same name is what OnControllerColliderHit compares against.
	scratchWrapper = GameObject.Find("ScratchWrapper");
	if (scratchWrapper == null)
		{
		GB.SDebug("scratchWrapper null");
		}
		
	//-------
	
	fireBreath = dragonWrapper.transform.FindChild("FireBreath").gameObject;
	if (fireBreath == null)
		{
		GB.SDebug("fireBreath null");
		}

	// Emission is zeroed so no fire shows until WRONG_PLAYING2 raises it to 200.
	fireBreathEmitter = (ParticleEmitter) fireBreath.GetComponent(typeof(ParticleEmitter));

	fireBreathEmitter.minEmission = 0;
	fireBreathEmitter.maxEmission = 0;

	//------------------
	
	GameObject sceneRootobj = sceneRoot;
	if(sceneRootobj == null)
		{
		GB.SSDebug("sceneRootObj null");
		}
	
	string roomRoot = "";
	char roomChar = 'A';
	// Baskets 1 to 5 map to rooms A to E, and any other value keeps 'A'; for basket 3 the start
	// locator path becomes LavaRoomC_Baked/Gameplay/CharactersLocators/Dragon0.
	switch(LevelControl_script.currentBasket)
		{
		case(1):
			roomChar = 'A';
			break;
		
		case(2):
			roomChar = 'B';
			break;
			
		case(3):
			roomChar = 'C';
			break;
			
		case(4):
			roomChar = 'D';
			break;
			
		case(5):
			roomChar = 'E';
			break;
		}
	roomRoot = "LavaRoom" + roomChar + "_Baked/Gameplay/CharactersLocators/";
	
	dragonStartLocation = sceneRootobj.transform.FindChild(roomRoot + "Dragon0").gameObject;
	if (dragonStartLocation == null)
		{
		GB.SSDebug("dragonStartLocation null");
		}
		
	// Waypoint i is locator Dragon(i+1), so the array holds Dragon1, Dragon2 and Dragon3.
	dragonWaypoint = new GameObject[3];
	
	for (int i=0; i<3; i++)
		{
		dragonWaypoint[i] = sceneRootobj.transform.FindChild(roomRoot + "Dragon" + (i+1).ToString()).gameObject;
		if (dragonWaypoint[i] == null)
			{
			GB.SSDebug("Dragon" + (i+1).ToString() + " null");
			}
		}

	//-----

	GameObject spritesobj = dragonBodyObj.transform.FindChild("RO1_Dragon/RO1_skin/RO1_Cards").gameObject;
	if (spritesobj == null)
		{
		GB.SDebug("sprites null");
		}

	// Card children are assigned to roles by this fixed table, not by the order of their suffixes;
	// the answer slots take cards8, cards7 and cards6.
	b_timesee1       				 = spritesobj.transform.FindChild("RO1_cards1").gameObject;
	b_timesee2	    	    		 = spritesobj.transform.FindChild("RO1_cards2").gameObject;
	b_timeser1	         			 = spritesobj.transform.FindChild("RO1_cards").gameObject;
	b_timeser2			  			 = spritesobj.transform.FindChild("RO1_cards5").gameObject;
	b_line							 = spritesobj.transform.FindChild("RO1_cards3").gameObject;
	b_timesSymbol					 = spritesobj.transform.FindChild("RO1_cards4").gameObject;
	b_answer1						 = spritesobj.transform.FindChild("RO1_cards8").gameObject;
	b_answer2						 = spritesobj.transform.FindChild("RO1_cards7").gameObject;
	b_answer3						 = spritesobj.transform.FindChild("RO1_cards6").gameObject;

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
		
		//-------------------
	dragonWrapper.SetActiveRecursively(false);
	// The dragon stays inactive in WAITING mode until Awaken is called.
	battleRoomIdx = 0;
	
  dragonMode = DragonModeEnum.OM_WAITING_FOR_INITIAL_TROT;
  
  // Creates the shadow material from an inline ShaderLab source that outputs the vertex colour;
  // the shadow vertex list starts null.
  DragonShadowMaterial = new Material("Shader \"Hidden/DragonAIShadow\" {SubShader {    Pass {        BindChannels        {            Bind \"Vertex\", vertex            Bind \"TexCoord\", texcoord            Bind \"Color\", color        }        SetTexture [_Dummy] { combine primary }    }}}");
  dragonShadowVectorList = null;
  }

//==================================

	public static void Awaken()
	{
	// Brings the hidden dragon into a battle; a value of 3 routes SetBellyNumbers to the
	// basket-battle factors.
	battleRoomIdx = 3;
	dragonWrapper.SetActiveRecursively(true);
	// Must follow the recursive activation on the line above, which would otherwise leave this
	// head subtree visible.
	dragonHeadExcessGeoObj.SetActiveRecursively(false);
	
	// Hands the dragon and scratch wrapper to BattleControl_script for the battle.
	BattleControl_script.battleCreature = dragonWrapper;
	BattleControl_script.scratchWrapper = scratchWrapper;
	
	dragonWrapper.transform.position = dragonStartLocation.transform.position;
    dragonWrapper.transform.rotation = dragonStartLocation.transform.rotation;
    // Turns 90 degrees about Y after copying the locator's rotation; every facing test in this
    // class uses the wrapper's local +X as forward.
    dragonWrapper.transform.Rotate(0, 90, 0);
    
    // Shows the nine belly sprites and passes them through ClearBellyNumbers before any fact
    // starts.
    EnableBattleBelly();
    dragonMode = DragonModeEnum.OM_WAITING_FOR_INITIAL_TROT;
    
	// A one-unit downward move makes the controller collide with the floor before the first frame.
	controller.Move(Vector3.down);

	headRotationFromLateUpdate = 0.0f;
    startDragonTime = Time.time;
    startTurnToBreathFireTime = 0.0f;
	// Back-dated by 10 s so the 2 s idle check passes on the first idle frame, sending the dragon
	// to CHECK_LOCATION immediately.
	startCheckLocationTime = Time.time - 10.0f;
    startMenaceTime = Time.time;
    
	fireBreathEmitter.minEmission = 0;
	fireBreathEmitter.maxEmission = 0;
	
	WalkScratch_script.inDragonBreath = false;

	// The first fact waits 0.5 s after the dragon enters IDLE.
	preFactDelay = 0.5f;
	preFactTimer = preFactDelay;
	}

//==================================

	public void OnEnable()
	{
	}

//==================================
 
 public void Update ()
  {
  // Modes are tested by separate ifs in source order, not else-if, so a mode set early in a frame
  // can run later in the same frame; for example, WAITING switching to CHECK_LOCATION is handled
  // by the CHECK_LOCATION block further down within this Update.
  if (GB.noUpdate)
	return;
	
  if (dragonMode == DragonModeEnum.OM_WAITING_FOR_INITIAL_TROT)
  	{
  	// The clip is restarted only when it is not already playing, so CrossFade is not reissued
  	// every frame.
  	if ( ! animationHeadComp.IsPlaying("stand"))
  		{
		animationHeadComp.CrossFade("stand");
	  	animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("stand");
	  	animationBodyComp.wrapMode = WrapMode.Loop;
	  	}
	
    if (Door_Lava_script.IsBasketBossDoorOpened() && 
	    (Time.time - startDragonTime) > 2.0f)	// closed minus time title disappears
		{
		dragonMode = DragonModeEnum.OM_CHECK_LOCATION;
		}
  	}
  
  // Steps toward the first waypoint at 20 units/s. At 60 fps a step is about 0.33 units; once the
  // remaining distance is smaller, the step is clamped to land exactly and the mode becomes IDLE.
  // Any non-zero collision flag also ends the trot.
  if (dragonMode == DragonModeEnum.OM_INITIAL_TROT)
  	{
	if ( ! animationHeadComp.IsPlaying("walk"))
		{
  		animationHeadComp.CrossFade("walk");
  		animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("walk");
  		animationBodyComp.wrapMode = WrapMode.Loop;
  		}

	Vector3 currentPos =  dragonWrapper.transform.position;	// ogre & camera same height so no height adjustment
	Vector3 direction = dragonWaypoint[0].transform.position - currentPos;
	float dist = direction.magnitude;
	direction.Normalize();
	float speed = 20;
	float newVelocity = speed * Time.deltaTime;
	if (dist < newVelocity)
		{
		newVelocity = dist;
		dragonMode = DragonModeEnum.OM_IDLE;
		}
	direction *= newVelocity;

    CollisionFlags collisionFlags = controller.Move(direction);

	if (((int) collisionFlags) > 0)
		{
		dragonMode = DragonModeEnum.OM_IDLE;
		}
	}

  // Yaw is mapped into (-180, 180]: for example, 270 becomes -90 and picks a -90 deg/s turn. The
  // direction depends only on the dragon's own yaw, and TURNING then decides when to stop by
  // watching the scratch wrapper.
  if (dragonMode == DragonModeEnum.OM_INITIAL_TURN)
  	{
  	float startDir = dragonWrapper.transform.localEulerAngles.y;

	if (startDir > 180.0f)
		startDir -= 360.0f;
	
	if (startDir > 0.0f)
		{
		turnRateInDegsPerSecond = 90.0f;
		startTurnTime = Time.time;
		dragonMode = DragonModeEnum.OM_TURNING;
		}
	else
		{
		turnRateInDegsPerSecond = -90.0f;
		startTurnTime = Time.time;
		dragonMode = DragonModeEnum.OM_TURNING;
		}

	// Because the menace test needs more than 10 s since this stamp, the next menace comes at
	// least 20 s from now.
	startMenaceTime = Time.time + 10.0f;		// avoid menace right after initial turn
    }

  	if (dragonMode == DragonModeEnum.OM_TURNING)
  	{
  	if ( ! animationHeadComp.IsPlaying("sidestep"))
  		{
  		animationHeadComp.CrossFade("sidestep");
  		animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("sidestep");
  		animationBodyComp.wrapMode = WrapMode.Loop;
  		}

	dragonWrapper.transform.Rotate(0, turnRateInDegsPerSecond * Time.deltaTime, 0);

	// The signed angle comes from three values: the dot product gives Acos in 0..180, and the sign
	// of the cross product's y marks the side. Positive means a positive Rotate about Y brings the
	// target toward local +X.
	Vector3 fwd = dragonWrapper.transform.TransformDirection(Vector3.right).normalized;
	Vector3 toScratch = (scratchWrapper.transform.position - dragonWrapper.transform.position).normalized;
	
	Vector3 cross = Vector3.Cross(fwd, toScratch);		// returns a vector (perpendicular)
	float dotProduct = Vector3.Dot(fwd, toScratch);
	float turnAngle = Mathf.Acos(dotProduct) * Mathf.Rad2Deg;
	if (cross.y < 0)
		turnAngle = -turnAngle;
	
	// The turn stops once the angle's sign flips against the turn direction, which means the
	// target has crossed the forward axis. Overshoot is at most one frame of rotation, for example
	// 3 degrees at 180 deg/s and 60 fps.
	if (turnRateInDegsPerSecond > 0.0f && turnAngle < 0.0f)
		{
    	dragonMode = DragonModeEnum.OM_IDLE;
		}

	if (turnRateInDegsPerSecond < 0.0f && turnAngle > 0.0f)
		{
    	dragonMode = DragonModeEnum.OM_IDLE;
		}
  	}
  
  if (dragonMode == DragonModeEnum.OM_IDLE)
  	{
	if ( ! animationHeadComp.IsPlaying("stand"))
		{
  		animationHeadComp.CrossFade("stand");
	  	animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("stand");
	  	animationBodyComp.wrapMode = WrapMode.Loop;
	  	}
	  	
	bool doThings = true;
	  	
	//---------
	
  	if (ScoreControl_script.battleInProgress && ! ScoreControl_script.factInProgress)
  		{
  		// While a battle runs without a fact, the belly is blanked each frame until preFactTimer
  		// reaches zero; the next frame then starts a fact. RIGHT keeps resetting the timer, so
  		// this countdown only begins after that reaction.
  		if (preFactTimer > 0.0f)
  			{
  			preFactTimer -= Time.deltaTime;
  			
  			ClearBellyNumbers();
  			}
  		else
  			{
			AudioClip clip = SndC.C.qMusic1;
			
			// Random.Range with int bounds excludes the upper bound, so the result is 0 to 3 and
			// one of the four clips is picked.
			switch (UnityEngine.Random.Range(0, 4))
				{
				case(0):
					clip = SndC.C.qMusic1;
					break;	
					
				case(1):
					clip = SndC.C.qMusic2;
					break;	
					
				case(2):
					clip = SndC.C.qMusic3;
					break;	
					
				case(3):
					clip = SndC.C.qMusic4;
					break;	
				}
		
      		AudioUtils_script.PlayDelayedAtPoint(clip, Time.time, 1.0f, Camera.main.transform.position);
      		
      	    // SetBellyNumbers returns the product of the two factors, which StartFact receives.
      	    // Clearing doThings keeps this frame from also jumping to CHECK_LOCATION.
      	    int ev = SetBellyNumbers();
      	    
      		ScoreControl_script.StartFact(ev);
      		startAnswerTime = Time.time;
      		
      		WalkScratch_script.startThinking = true;
      		doThings = false;
      		
      		ScoreControl_script.RestartCountdownBar();
  			}
  		}
  	
	// While a fact is open, the dragon menaces once per 10 s: it plays the one-shot shoot clip and
	// a sound, then MENACE returns it to IDLE after 1 s.
	if ((Time.time - startMenaceTime) > 10.0f && ScoreControl_script.factInProgress)
		{
		startMenaceTime = Time.time;
		dragonMode = DragonModeEnum.OM_MENACE;
		
		animationHeadComp.CrossFade("shoot");
  		animationHeadComp.wrapMode = WrapMode.Once;
		animationBodyComp.CrossFade("shoot");
  		animationBodyComp.wrapMode = WrapMode.Once;
  		
  		doThings = false;
  		
  		AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonDisgust, Time.time, 1.0f);
		}
		
	//---------

  	if (doThings)
  		{
		// Relocation is checked at most once per 2 s of idling. If the best spot is within 2
		// units, CHECK_LOCATION drops back to IDLE in the same frame.
		if ((Time.time - startCheckLocationTime) > 2.0f)
			{
			dragonMode = DragonModeEnum.OM_CHECK_LOCATION;
			startCheckLocationTime = Time.time;
			}
  		}
		
	controller.Move(Vector3.down);	// so a character controller will look for colliders
  	}

  if (dragonMode == DragonModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER)
  	{
	if ( ! animationHeadComp.IsPlaying("stand"))
		{
  		animationHeadComp.CrossFade("stand");
	  	animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("stand");
	  	animationBodyComp.wrapMode = WrapMode.Loop;
  		}
  		
    // Waits at least 0.5 s, and until the listed WalkScratch_script states are all clear, then
    // refills the belly from the ScoreControl_script factors and restarts the countdown without
    // calling StartFact.
    if ((Time.time - startTime) > 0.5f && 
    	! WalkScratch_script.animationComp.IsPlaying("yeah") && 
    	! WalkScratch_script.blasted && 
    	! WalkScratch_script.lyingDown &&
    	! WalkScratch_script.revive)
		{
    	dragonMode = DragonModeEnum.OM_IDLE;
    	SetBellyNumbers();
    	WalkScratch_script.startThinking = true;

      		ScoreControl_script.RestartCountdownBar();
		}
  	}

  if (dragonMode == DragonModeEnum.OM_MENACE && (Time.time - startMenaceTime) > 1.0f)
    {
	dragonMode = DragonModeEnum.OM_IDLE;
    }

  // Entered from answer judging; the wrong clip starts once more than 1 s has passed since
  // startTime.
  if (dragonMode == DragonModeEnum.OM_WRONG && 
      (Time.time - startTime) > 1.0f &&
      ! animationHeadComp.IsPlaying("wrong"))
    {
  	animationHeadComp.CrossFade("wrong");
  	animationHeadComp.wrapMode = WrapMode.Loop;
	animationBodyComp.CrossFade("wrong");
  	animationBodyComp.wrapMode = WrapMode.Loop;

	startTime = Time.time;
	dragonMode = DragonModeEnum.OM_WRONG_PLAYING1;
	
	WalkScratch_script.beSad = true;
	
  	AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonDisgust, Time.time, 1.0f);
  	// Fire begins 1 s into WRONG_PLAYING2, which itself starts 1.5 s after this point, so flames
  	// appear about 2.5 s from now while the shoot sound is scheduled at 1.85 s.
  	AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonShoot, Time.time + 1.85f, 1.0f);
    }

  // After 1.5 s the roarfire clip takes over and the fire timeline of WRONG_PLAYING2 begins.
  if (dragonMode == DragonModeEnum.OM_WRONG_PLAYING1 && (Time.time - startTime) > 1.5f)
    {
  	animationHeadComp.CrossFade("roarfire");
  	animationHeadComp.wrapMode = WrapMode.Loop;
	animationBodyComp.CrossFade("roarfire");
  	animationBodyComp.wrapMode = WrapMode.Loop;

	startTime = Time.time;
	dragonMode = DragonModeEnum.OM_WRONG_PLAYING2;
	endTurnTime = Time.time;
    }

  if (dragonMode == DragonModeEnum.OM_WRONG_PLAYING2)
    {
	// From 1 s to 2 s the emitter runs at 200 and the player is flagged as in the breath. After 2
	// s both blocks pass each frame, so the off block must stay after the on block or the fire
	// would remain lit.
	if ((Time.time - startTime) > 1.0f)				// turn on @ 1
		{
    	fireBreathEmitter.minEmission = 200;
    	fireBreathEmitter.maxEmission = 200;
    	WalkScratch_script.inDragonBreath = true;
		}

	if ((Time.time - startTime) > 2.0f)				// turn off@2
		{
    	fireBreathEmitter.minEmission = 0;
    	fireBreathEmitter.maxEmission = 0;
    	WalkScratch_script.inDragonBreath = false;
		}
		
    // At 7/3 ≈ 2.33 s the sequence ends and the dragon shows the correct answer.
    if ((Time.time - startTime) > (7.0f/3.0f))
      	{
      	startTime = Time.time;
	  	dragonMode = DragonModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER;
	  	
	  	// When the hit is fatal, the fact and both battle kinds are ended and a died restart is
	  	// raised with a 2 s delay.
	  	bool dead = ScoreControl_script.GotBlasted();
	  	if (dead)
	  	  {
		  WalkScratch_script.lyingDownTime = 2.0f;
		  ScoreControl_script.EndFact();
	  	  ScoreControl_script.EndMiniBossBattle();
	      ScoreControl_script.EndBasketBossBattle();
	      TAWindowBase.RaiseRestartDied(true, 2.0f);
	      }
  	    }
  	}
  
  // During the wrong sequence the dragon keeps facing the scratch wrapper: beyond 5 degrees it
  // rotates at 90 deg/s with sidestep blended in. Within 5 degrees the sidestep stops once 0.5 s
  // have passed since the last correction.
  if (dragonMode == DragonModeEnum.OM_WRONG_PLAYING1 || dragonMode == DragonModeEnum.OM_WRONG_PLAYING2)
  	{
	Vector3 fwd = dragonWrapper.transform.TransformDirection(Vector3.right).normalized;
	Vector3 toScratch = (scratchWrapper.transform.position - dragonWrapper.transform.position).normalized;
	
	Vector3 cross = Vector3.Cross(fwd, toScratch);		// returns a vector (perpendicular)
	float dotProduct = Vector3.Dot(fwd, toScratch);
	float turnAngle = Mathf.Acos(dotProduct) * Mathf.Rad2Deg;
	if (cross.y < 0)
		turnAngle = -turnAngle;
	
	if (Mathf.Abs(turnAngle) > 5.0f)
  		{
  		startTurnToBreathFireTime = Time.time;
		turnRateInDegsPerSecond = 90 * ((turnAngle < 0.0f) ? -1 : 1);
  		animationHeadComp.Blend("sidestep");
  		animationBodyComp.Blend("sidestep");
		dragonWrapper.transform.Rotate(0, turnRateInDegsPerSecond * Time.deltaTime, 0);
		}
	else
		{
		if ((Time.time - startTurnToBreathFireTime) > 0.5f)		// hack wait for animation to sync with'first' transform
			{
  			animationHeadComp.Stop("sidestep");
  			animationBodyComp.Stop("sidestep");
			}
		}
  	}
  
  // The right clip and its sounds start only on the first RIGHT frame, because later frames find
  // the clip already playing.
  if (dragonMode == DragonModeEnum.OM_RIGHT)
    {
	if ( ! animationHeadComp.IsPlaying("right"))
		{
  		animationHeadComp.CrossFade("right");
  		animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("right");
  		animationBodyComp.wrapMode = WrapMode.Loop;
  		
  		AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonGrunt, Time.time, 1.0f);
  		AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonDisgust, Time.time, 1.0f);
  		}
  		
    preFactTimer = preFactDelay;					// don't run a fact during right animation
  		
    // After 1 s the fact ends and the dragon relocates. If the battle is no longer in progress and
    // was won, it dies instead.
    if ((Time.time - startTime) > 1.0f)
      	{
		ScoreControl_script.EndFact();
      	startTime = Time.time;
		dragonMode = DragonModeEnum.OM_CHECK_LOCATION;

		if (! ScoreControl_script.battleInProgress && ScoreControl_script.won)		// won mini-boss, not basket-boss
			{
			dragonMode = DragonModeEnum.OM_START_DYING;
			}
    	}
    }
    
  // Lasts a single frame: starts the one-shot die clip and its sound, then hands over to DIE.
  if (dragonMode == DragonModeEnum.OM_START_DYING)
    {
	if ( ! animationHeadComp.IsPlaying("die"))
		{
  		animationHeadComp.CrossFade("die");
  		animationHeadComp.wrapMode = WrapMode.Once;
		animationBodyComp.CrossFade("die");
  		animationBodyComp.wrapMode = WrapMode.Once;
  		}
  	AudioUtils_script.PlayDelayedAtCamera(SndL.L.dragonDie, Time.time, 1.0f);
	dragonMode = DragonModeEnum.OM_DIE;
  	}

  // Waits until the one-shot die clip stops, then spawns the key, hides the dragon back into
  // WAITING, ends both battle kinds, records the fact pair and sets the battle mode to OUT.
  if (dragonMode == DragonModeEnum.OM_DIE && ! animationHeadComp.IsPlaying("die"))
    {
	Key_Lava_script.ActivateKey(dragonWrapper.transform.position, 
	                            dragonStartLocation.transform.position, 4);

	dragonMode = DragonModeEnum.OM_WAITING_FOR_INITIAL_TROT;
	dragonWrapper.SetActiveRecursively(false);
	
	ScoreControl_script.EndMiniBossBattle();
	ScoreControl_script.EndBasketBossBattle();

	FileIO_script.SetFactPair_Completed(BattleControl_script.miniBossTimeser, BattleControl_script.miniBossTimesee);
	BattleControl_script.mode = (int)BattleControl_script.ModeEnum.OUT;
	}

  if (dragonMode == DragonModeEnum.OM_CHECK_LOCATION)
    {
	// Computes the target once and aims a timed turn at it. No turn is made when the dragon is
	// already within 2 units.
	bestPos = FindBestDragonLocation();
	
	Vector3 tooCloseVec = bestPos - transform.position;
	if (tooCloseVec.magnitude <= 2.0f)
		dragonMode = DragonModeEnum.OM_IDLE;
	else
		{
    	Vector3 fwd = dragonWrapper.transform.TransformDirection(Vector3.right).normalized;
    	Vector3 toNewPos = (bestPos - dragonWrapper.transform.position).normalized;
	
		Vector3 cross = Vector3.Cross(fwd, toNewPos);		// returns a vector (perpendicular)
		float dotProduct = Vector3.Dot(fwd, toNewPos);
		float turnAngle = Mathf.Acos(dotProduct) * Mathf.Rad2Deg;
		if (cross.y < 0)
			turnAngle = -turnAngle;
			
		turnRateInDegsPerSecond = 90 * ((turnAngle < 0.0f) ? -1 : 1);
		startTurnTime = Time.time;
		// turnAngle and the rate share a sign, so the quotient is a positive duration; for
		// example, -45 degrees at -90 deg/s gives 0.5 s of turning.
		endTurnTime = Time.time + turnAngle / turnRateInDegsPerSecond;
		
  		animationHeadComp.CrossFade("sidestep");
  		animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("sidestep");
  		animationBodyComp.wrapMode = WrapMode.Loop;
			
	    dragonMode = DragonModeEnum.OM_TURN_TO_RUN;
	    }
    }

  if (dragonMode == DragonModeEnum.OM_TURN_TO_RUN)
    {
	// Rotation is applied every frame until the end time, so the final heading can overshoot by
	// one frame's step.
	dragonWrapper.transform.Rotate(0, turnRateInDegsPerSecond * Time.deltaTime, 0);

	if (Time.time >= endTurnTime)
		{
	  	animationHeadComp.CrossFade("walk");
	  	animationHeadComp.wrapMode = WrapMode.Loop;
		animationBodyComp.CrossFade("walk");
	  	animationBodyComp.wrapMode = WrapMode.Loop;
	  	
	    dragonMode = DragonModeEnum.OM_RUNNING_TO_BETTER_SPOT;
	    startRunTime = Time.time;
	    
		canPlaySoundAFlag = true;
		canPlaySoundBFlag = false;
		}
    }
    
  if (dragonMode == DragonModeEnum.OM_RUNNING_TO_BETTER_SPOT)
    {
    // startRunTime advances 0.5 s per cycle, so steps fall 0.15 s and 0.40 s into each
    // half-second; a run starting at t=10 steps at 10.15, 10.40, 10.65 and 10.90.
    float timeDiff = Time.time - startRunTime;					// @0.5/sec
	if (canPlaySoundAFlag && timeDiff > 0.15f)
		{
  		AudioUtils_script.PlayDelayedAtCamera(SndD.D.ogreStep, Time.time, 1.0f);
  		
		canPlaySoundAFlag = false;
		canPlaySoundBFlag = true;
		}
	if (canPlaySoundBFlag && timeDiff > 0.40f)
		{
  		AudioUtils_script.PlayDelayedAtCamera(SndD.D.ogreStep, Time.time, 1.0f);
  		
		canPlaySoundAFlag = true;
		canPlaySoundBFlag = false;
		
		startRunTime += 0.5f;
		}
    	
	Vector3 currentPos =  dragonWrapper.transform.position;
	Vector3 direction = bestPos - currentPos;
	// Height is dropped so the distance and heading are flat; the move is then given y = -1 so the
	// controller still presses onto the floor.
	direction.y = 0.0f;
	float dist = direction.magnitude;
	direction.Normalize();
	float speed = 20;
	float newVelocity = speed * Time.deltaTime;
	// On arrival the step is clamped to the remaining distance and the dragon turns back toward
	// the player.
	if (dist < newVelocity)
		{
		newVelocity = dist;

		dragonMode = DragonModeEnum.OM_INITIAL_TURN;
		}
	
	direction *= newVelocity;
	direction.y = -1;

    CollisionFlags collisionFlags = controller.Move(direction);

	// Only side hits end the run, because the downward push makes floor contact on almost every
	// move.
	if ((collisionFlags & CollisionFlags.Sides) > 0)
		{
		dragonMode = DragonModeEnum.OM_INITIAL_TURN;
		}
		
	// is too close to Scratch

	float tooCloseDist = 3.0f;
	// Stops the run when within 3 units of the scratch wrapper, comparing squared values (9) to
	// avoid a square root.
	Vector3 diff = dragonWrapper.transform.position - scratchWrapper.transform.position;
	if (diff.sqrMagnitude < tooCloseDist * tooCloseDist)
		{
		dragonMode = DragonModeEnum.OM_INITIAL_TURN;
		}	
	}

  //------
  
  if (headRotationFromLateUpdate > 35.0f)
    {
    // Uses the previous frame's head angle: when the scratch wrapper is more than 35 degrees to
    // either side of an idle or menacing dragon, it turns at 180 deg/s, and TURNING stops when the
    // wrapper crosses forward.
    if (dragonMode == DragonModeEnum.OM_IDLE ||
        dragonMode == DragonModeEnum.OM_MENACE)
      {
	  turnRateInDegsPerSecond = 180.0f;
	  startTurnTime = Time.time;
	  dragonMode = DragonModeEnum.OM_TURNING;    
      }
    }

  if (headRotationFromLateUpdate < -35.0f)
    {
    if (dragonMode == DragonModeEnum.OM_IDLE || dragonMode == DragonModeEnum.OM_MENACE)
      {
	  turnRateInDegsPerSecond = -180.0f;
	  startTurnTime = Time.time;
	  dragonMode = DragonModeEnum.OM_TURNING;    
      }
    }
  
  // Answers are judged only while a fact is open and the dragon has left WAITING. The check is
  // skipped in WRONG and WRONG_PLAYING1, so the flags stay set until a later frame.
  if (ScoreControl_script.factInProgress && dragonMode != DragonModeEnum.OM_WAITING_FOR_INITIAL_TROT)
    {
    if (AnswerInput_script.answered || ScoreControl_script.timeRanOut)
      {
      if (dragonMode != DragonModeEnum.OM_WRONG && dragonMode != DragonModeEnum.OM_WRONG_PLAYING1)
		{
	    // A miss or a timeout counts as wrong; any other answer counts as right.
	    if (AnswerInput_script.missed || ScoreControl_script.timeRanOut)
		    {
	      	ScoreControl_script.GotAnswerWrong();
		    dragonMode = DragonModeEnum.OM_WRONG;
		    startTime = Time.time;
		    
		    // After a timeout, back-dating by 1 s lets the WRONG block start its clip on the next
		    // frame without the usual 1 s wait.
		    if (ScoreControl_script.timeRanOut)
		    	startTime = Time.time - 1.0f;
		    }
	    else
		    {
	      	ScoreControl_script.GotAnswerRight();
		    dragonMode = DragonModeEnum.OM_RIGHT;
		    startTime = Time.time;
		    }

		// Both flags are cleared so one answer or timeout is judged only once.
		AnswerInput_script.answered = false;
		ScoreControl_script.timeRanOut = false;
		}
      }
    
    if (AnswerInput_script.doneWithInput)
      {
      AnswerInput_script.answered = false;
      }
    }
    
  moveDirection = Vector3.zero;

  // apply gravity

  moveDirection.y -= Time.deltaTime*10.0f;
  }
    
//==================================

  public void LateUpdate ()
  {
	// Both directions are flattened to the horizontal plane, so the rotation between them is a
	// pure yaw.
	Vector3 fwd = dragonWrapper.transform.TransformDirection(Vector3.right).normalized;
	Vector3 toScr = (scratchWrapper.transform.position - dragonWrapper.transform.position).normalized;
	
	fwd.y = 0.0f;				// project both lines onto but ogre and scratch height plane
	toScr.y = 0.0f;
	
	// eulerAngles.y lies in [0, 360) and is mapped into (-180, 180]; for example, 300 becomes -60,
	// meaning the target is on the negative-rotation side.
	Quaternion between = Quaternion.FromToRotation(fwd, toScr);		// a quaternion
	Vector3 betweenVector = between.eulerAngles;				// convert to euler angles
	float betweenFlat = betweenVector.y;					// get what we want
	if (betweenFlat > 180.0f)
		betweenFlat -= 360.0f;
		
	headRotationFromLateUpdate = betweenFlat;				// sign indicates right or left
	
	// The head tracks the target only while stand is playing and the target is within 50 degrees
	// either side; otherwise it eases back.
	headMode = 1;
	
	if (betweenFlat > 50 ||		// if angle of attack is too great, don't try to turn head
		betweenFlat < -50 ||
		! animationHeadComp.IsPlaying("stand"))
		{
		headMode = 0;
		}
   
    if (headMode == 0)
      {
      // With t = deltaTime the head closes about 1/60 of the remaining gap per frame at 60 fps.
      dragonHeadParentObj.transform.localRotation = Quaternion.Slerp(
      dragonHeadParentObj.transform.localRotation,
      Quaternion.identity,
      Time.deltaTime * 1.0f);
      }
      
    //-------  
      
    if (headMode == 1)
		{
		// LookAt aims local +Z at a point 3 units above the scratch wrapper. The -90 degree yaw
		// turns local +X onto that line, matching the +X forward used elsewhere. The result is
		// then blended from the previous rotation with t = deltaTime*5, about 0.083 at 60 fps.
		Quaternion beforeRotation = dragonHeadParentObj.transform.localRotation;
      	dragonHeadParentObj.transform.LookAt(scratchWrapper.transform.position + new Vector3(0, 3, 0));
      	dragonHeadParentObj.transform.localRotation *= Quaternion.Euler(0, -90, 0);
		Quaternion afterRotation = dragonHeadParentObj.transform.localRotation;
		
		dragonHeadParentObj.transform.localRotation = Quaternion.Slerp(beforeRotation, afterRotation, Time.deltaTime * 5.0f);
      	}
      	
    //--------
    
    if (animationHeadComp.IsPlaying("right") || 
        animationHeadComp.IsPlaying("shoot") ||
        animationHeadComp.IsPlaying("wrong") ||
        animationHeadComp.IsPlaying("roarfire"))
      {
	  // Runs after the tracking steps, so during these clips the head is snapped to identity
	  // regardless of headMode.
	  headMode = 0;
	  dragonHeadParentObj.transform.localRotation = Quaternion.identity;
      }
  }
 
//==================================
  
  public void OnControllerColliderHit (ControllerColliderHit hit)
  {
	  if (hit.collider.name == "ScratchWrapper")
	  {
	  }
  }
  
//==================================

	public static Vector3 FindBestDragonLocation()
	{
	// Collects the scratch wrapper's position and its local +X direction, the start locator and
	// the third waypoint; the result is whatever GB.FindBestBossLocation returns for these inputs
	// and 5.0f.
	Vector3 scrpos = scratchWrapper.transform.position;
	Vector3 scrfwd = scratchWrapper.transform.TransformDirection(Vector3.right).normalized;
	Vector3 startpos = dragonStartLocation.transform.position;
	Vector3 enddstpos = dragonWaypoint[2].transform.position;
	
	return GB.FindBestBossLocation(scrpos, scrfwd, startpos, enddstpos, 5.0f);
	}
	
//==================================

	public static void ClearBellyNumbers()
	{
	// Passes 10 to each of the seven digit slots; the bar and multiply sign are left as they are.
	AnswerInput_script.PlaceDigit(10, b_timesee1);
	AnswerInput_script.PlaceDigit(10, b_timesee2);
	AnswerInput_script.PlaceDigit(10, b_timeser1);
	AnswerInput_script.PlaceDigit(10, b_timeser2);
	AnswerInput_script.PlaceDigit(10, b_answer1);
	AnswerInput_script.PlaceDigit(10, b_answer2);
	AnswerInput_script.PlaceDigit(10, b_answer3);
	}
	
//==================================

	public static int SetBellyNumbers()
	{
	int timeser;
	int timesee;
	
	// Resets the answer slots, then takes the factors for the battle kind chosen by battleRoomIdx.
	// The product passed to Initialize equals the returned value, for example 7 × 8 gives 56.
	AnswerInput_script.PlaceDigit(10, b_answer1);
	AnswerInput_script.PlaceDigit(10, b_answer2);
	AnswerInput_script.PlaceDigit(10, b_answer3);
	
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

	return (timeser * timesee);
	}
	
//==================================

	public static void EnableBattleBelly()
	{
	// Activates the nine sprite objects themselves, then passes the digit slots through
	// ClearBellyNumbers.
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
	
//==================================

	public static void DisableBattleBelly()
	{
	// Hides the same nine sprites without changing their digits.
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
	
//==================================
}
