/*
 * Runs a three-room mini-boss sequence in which a card-carrying dragonfly asks multiplication
 * facts while rocks carry Scratch forward. Awake looks up scene objects by name into static
 * fields, and Start parks each room at its first step. Awaken(room) then selects a room and resets
 * the move indices. Update drives a state machine on the static mode field: 0 animates from step
 * fromIdx to toIdx over moveDuration, 1 waits for an answer, and -1 is idle. A right answer
 * advances toIdx, a wrong answer or timeout sends it back to 0, and reaching step 4 ends the
 * battle and turns off that room's barrier. Baskets below 3 swing a single rock between locators,
 * while baskets 3 and 4 slide four separate rocks between start and end locators.
 */
using UnityEngine;
using Debug=UnityEngine.Debug;

public class MiniBossAI_Lava_script : MonoBehaviour
{
	/// <summary>
	/// Found in Awake and switched off there; PlaceMiniBossDragonFly switches it back on, and Hover
	/// and the Move/Rotate methods reposition it every frame.
	/// </summary>
	public static GameObject dragonflyWrapper=null;
	/// <summary>
	/// One locator per battle room, indexed by battleRoomIdx. Awake raises every entry in this
	/// array and in dragonflyLocatorAsk by 5 units.
	/// </summary>
	public static GameObject[] dragonflyLocatorStart = null;
	public static GameObject[] dragonflyLocatorAsk = null;
	public static GameObject scratchWrapper=null;
	public static int battleRoomIdx=0;
	public static GameObject battleCardRoot=null;
	public static GameObject b_answer1=null;
	public static GameObject b_answer2=null;
	public static GameObject b_answer3=null;
	public static GameObject b_line=null;
	public static GameObject b_timesSymbol=null;
	public static GameObject b_timesee1=null,b_timesee2=null;
	public static GameObject b_timeser1=null,b_timeser2=null;
	/// <summary>
	/// Indexed [room, step] with 3 rooms and steps 0..4. It is filled in every basket but read only
	/// when currentBasket is below 3.
	/// </summary>
	public static GameObject[,] miniBossLocator=null;
	/// <summary>
	/// Indexed [room, rock 0..3, 0 = start locator / 1 = end locator]. It stays null unless
	/// currentBasket is 3 or 4.
	/// </summary>
	public static GameObject[,,] miniBossLocatorForLavaCD=null;
	public static GameObject miniBoss;
	/// <summary>
	/// Awaken allocates five slots but fills only indices 0..3.
	/// </summary>
	public static GameObject[] miniBossRocksForLavaCD=null;
	/// <summary>
	/// One barrier per room. The barrier for battleRoomIdx is deactivated when that room's battle
	/// is won.
	/// </summary>
	public static GameObject[] barrier=null;
	public static float startAnswerTime=0;
	public static GameObject cardObj = null;
	/// <summary>
	/// The row is currentBasket-1 and the column is the room, so currentBasket must be 1..4 when
	/// Awake runs. Every row currently holds the same three values.
	/// </summary>
	public static float[,] dragonflyAskAdjustments = {{-0.1f, 0.075f, -0.307f},{-0.1f, 0.075f, -0.307f},{-0.1f, 0.075f, -0.307f},{-0.1f, 0.075f, -0.307f}};
	
	/// <summary>
	/// These are step indices for the current move. When they are equal, Update skips the animation
	/// and goes straight to the arrival branch.
	/// </summary>
	public static int toIdx=0,fromIdx=0;
	/// <summary>
	/// -1 = idle, 0 = moving toward toIdx, 1 = waiting for an answer or a timeout.
	/// </summary>
	public static int mode = -1;
	public static float startMoveTime=0;
	public static float moveDuration=0.5f;
	public static float hoverScale = 1;
	public static Vector3 PrevDragonflyPos;
	/// <summary>
	/// Applied to battleCardRoot's scale each frame in RotateDragonflyToAlwaysFaceScratch.
	/// </summary>
	public static Vector3 adjustmentScale = new Vector3(0.75f,0.9f,0.75f);
	//first mode: 0 - showing next monster, 1 - letting scratch answer

	public void Awake()
	{		
		// Each lookup uses an exact scene object name. A missing object only produces a debug
		// message here, and the code carries on.
		scratchWrapper = GameObject.Find("ScratchWrapper");
		if (scratchWrapper==null) GB.SDebug("scratchWrapper null");

		dragonflyWrapper = GameObject.Find("DragonflyMiniBoss");
		if (dragonflyWrapper==null) GB.SDebug("dragonflyWrapper null");
		dragonflyWrapper.SetActiveRecursively(false);

		
		// Rooms 0, 1 and 2 map to the letters a, b and c, giving names such as "aDragonFly0" and
		// "cDragonFly1".
		dragonflyLocatorStart = new GameObject[3];
		dragonflyLocatorAsk = new GameObject[3];
		for(int i=0;i<3;i++) {
			char r = 'a';
			if(i==1)
				r = 'b';
			else if(i==2)
				r = 'c';
			
			dragonflyLocatorStart[i] = GameObject.Find(r + "DragonFly0");
			if (dragonflyLocatorStart[i]==null) GB.SDebug("dragonflyLocatorStart["+i+"] null");

			dragonflyLocatorAsk[i] = GameObject.Find(r + "DragonFly1");
			if (dragonflyLocatorAsk[i]==null) GB.SDebug("dragonflyLocatorAsk["+i+"] null");
			
			{
				Transform T = dragonflyLocatorStart[i].transform;
				// This shifts the world position of the scene locator itself, so every later read
				// of these locators already includes the extra 5 units.
				T.position = T.position + new Vector3(0,5,0);
			}
			{
				Transform T = dragonflyLocatorAsk[i].transform;
				// Ask locators get an extra lift taken from dragonflyAskAdjustments. For example,
				// basket 1 and room 0 give 5 + (-0.1) = 4.9 units up.
				T.position = T.position + new Vector3(0,5,0) + new Vector3(0,dragonflyAskAdjustments[LevelControl_script.currentBasket-1,i],0);
			}
		}

		battleCardRoot = GameObject.Find("BattleCardMiniRoot");
		b_answer1 = GameObject.Find("M_Answer1");
		b_answer2 = GameObject.Find("M_Answer2");
		b_answer3 = GameObject.Find("M_Answer3");
		b_line = GameObject.Find("M_Underline");
		b_timesSymbol = GameObject.Find("M_Times Symbol");
		b_timesee1 = GameObject.Find("M_Timesee1 (top)");
		b_timesee2 = GameObject.Find("M_Timesee2 (top)");
		b_timeser1 = GameObject.Find("M_Timeser1 (bottom)");
		b_timeser2 = GameObject.Find("M_Timeser2 (bottom)");
		
		
		// Looks up "aMiniBoss0" through "cMiniBoss4". Missing entries are reported only for
		// baskets below 3, the only baskets that use them.
		miniBossLocator = new GameObject[3,5];

		for (int j=0;j<3;j++) { 
			for(int i=0;i<5;i++) {
				char r = 'a';
				if(j==1)
					r = 'b';
				else if(j==2)
					r = 'c';
					
				string n = ""+r+"MiniBoss"+i;
				miniBossLocator[j,i] = GameObject.Find(n);
				if (LevelControl_script.currentBasket < 3)
					if (miniBossLocator[j,i]==null) GB.SSDebug(n + " null");

				//B2 rotated boat monsters
				if(LevelControl_script.currentBasket == 2 && j == 1) {
					// In basket 2, room 1, the step locators get yaws of 0, -20, -40, -60 and -90
					// degrees. InterpolateMiniBossLocators then slerps the rock through this turn
					// step by step.
					switch(i)
					{
						case 0: { miniBossLocator[j,i].transform.localRotation = Quaternion.Euler(0f, 0, 0f); break; }
						case 1:	{ miniBossLocator[j,i].transform.localRotation = Quaternion.Euler(0f, -20f, 0f); break; }
						case 2:	{ miniBossLocator[j,i].transform.localRotation = Quaternion.Euler(0f, -40f, 0f); break; }
						case 3:	{ miniBossLocator[j,i].transform.localRotation = Quaternion.Euler(0f, -60f, 0f); break; }
						case 4: { miniBossLocator[j,i].transform.localRotation = Quaternion.Euler(0f, -90f, 0f); break; }
					}
				}
			
					
			}
		}
		
		// Baskets 3 and 4 load a start/end locator pair per rock. Names follow the pattern
		// "aMiniBossB3start0"/"aMiniBossB3end0", and the B4 set works the same way.
		if (LevelControl_script.currentBasket == 3) {
			miniBossLocatorForLavaCD = new GameObject[3,4,2];
			for (int j=0;j<3;j++) { 
				for(int i=0;i<4;i++) {
					char r = 'a';
					if(j==1)
						r = 'b';
					else if(j==2)
						r = 'c';
					
					string n = ""+r+"MiniBossB3start"+i;
					miniBossLocatorForLavaCD[j,i,0] = GameObject.Find(n);
					if (LevelControl_script.currentBasket == 3 ) if (miniBossLocatorForLavaCD[j,i,0]==null) GB.SSDebug(n + " null");
					n = ""+r+"MiniBossB3end"+i;
					miniBossLocatorForLavaCD[j,i,1] = GameObject.Find(n);				
					if (LevelControl_script.currentBasket == 3 ) if (miniBossLocatorForLavaCD[j,i,1]==null) GB.SSDebug(n + " null");
				}
			}
		} else if (LevelControl_script.currentBasket == 4) {
			miniBossLocatorForLavaCD = new GameObject[3,4,2];
			for (int j=0;j<3;j++) { 
				for(int i=0;i<4;i++) {
					char r = 'a';
					if(j==1)
						r = 'b';
					else if(j==2)
						r = 'c';
					
					string n = ""+r+"MiniBossB4start"+i;
					miniBossLocatorForLavaCD[j,i,0] = GameObject.Find(n);
					if (LevelControl_script.currentBasket == 4 ) if (miniBossLocatorForLavaCD[j,i,0]==null) GB.SSDebug(n + " null");
					n = ""+r+"MiniBossB4end"+i;
					miniBossLocatorForLavaCD[j,i,1] = GameObject.Find(n);				
					if (LevelControl_script.currentBasket == 4 ) if (miniBossLocatorForLavaCD[j,i,1]==null) GB.SSDebug(n + " null");
				}
			}
		}
		// Rooms 0..2 map to "InvisibleForce3_c_" through "InvisibleForce5_c_".
		barrier = new GameObject[3];
		
		for(int i=0; i<3; i++)
			barrier[i] = GameObject.Find("InvisibleForce"+(i+3)+"_c_");
		
		// Awake leaves the script idle. Nothing animates until Awaken(room) sets mode to 0.
		fromIdx=0;
		mode = -1;
		
	}

	// Use this for initialization
	public void Start ()
	{
		// The card is hidden first. Then each room is selected without touching Scratch, which
		// leaves mode at -1, and snapped to its starting pose with t = 0. After this,
		// battleRoomIdx is left at 2.
		DisableBattleCard();
				
		Awaken(0, false);
		MoveMiniBoss(0f, false);
		
		Awaken(1, false);
		MoveMiniBoss(0f, false);

		Awaken(2, false);
		MoveMiniBoss(0f, false);

	}
	
	/// <summary>
	/// This overload is the one that starts a battle, because it passes messWithScratch = true and
	/// so sets mode to 0.
	/// </summary>
	public static void Awaken(int _battleRoomIdx)
	{
		Awaken(_battleRoomIdx, true);
	}
	/// <summary>
	/// Selects the room whose rocks and locators every later call will use.
	/// </summary>
	public static void Awaken(int _battleRoomIdx, bool messWithScratch)
	{
	
		battleRoomIdx=_battleRoomIdx;
		char r = 'A';
		if(battleRoomIdx==1)
			r = 'B';
		else if(battleRoomIdx==2)
			r = 'C';
		
		// Rooms 0, 1 and 2 pick "RockA1_c_", "RockB1_c_" or "RockC1_c_". This is the rock that
		// MoveMiniBoss swings in baskets below 3.
		miniBoss = GameObject.Find("Rock"+r+"1_c_");

		
		miniBossRocksForLavaCD = new GameObject[5];
		// For basket 3 and above, the four rocks "RockX0_c_".."RockX3_c_" are found and moved to
		// their start locators, so every battle begins with all rocks at the start.
		if (LevelControl_script.currentBasket >= 3) {
			for(int i=0;i<4;i++) {
				string m = ""+"Rock"+r+i+"_c_";
				miniBossRocksForLavaCD[i] = GameObject.Find(m);
				if (LevelControl_script.currentBasket == 3 || LevelControl_script.currentBasket == 4 ) {
					if (miniBossRocksForLavaCD[i]==null) GB.SSDebug(m + " null");
				}
					miniBossRocksForLavaCD[i].transform.position = Vector3.zero;
					miniBossRocksForLavaCD[i].transform.position = miniBossLocatorForLavaCD[battleRoomIdx,i,0].transform.position;
			}
		}
		
		BattleControl_script.battleCreature = null;
		BattleControl_script.scratchWrapper = scratchWrapper;
		
		// The first move always runs from step 0 to step 1, timed from this moment.
		fromIdx=0;	toIdx=1;
		startMoveTime = GB.Time.time;
	
		// Start passes false here so the rooms stay idle. With true, mode 0 starts the first move,
		// and Scratch's height interpolation stays off until the rock arrives.
		if(messWithScratch) 
		{
			FollowScratch_script.interpolateHeight = false;
			mode = 0;
		}

		// Every basket currently gets 2 seconds.
		switch(LevelControl_script.currentBasket) {
			case 1: { moveDuration = 2.0f; break; }
			case 2: { moveDuration = 2.0f; break; }
			case 3: { moveDuration = 2.0f; break; }
			case 4: { moveDuration = 2.0f; break; }
			default:  {
				moveDuration = 2.0f;
				break;
			}
		}

	}
	
	/// <summary>
	/// Adds a sine bob with a 2-second period and an amplitude of 0.02 × hoverScale. The offset is
	/// added to the current position rather than to a stored base, so it accumulates frame by frame
	/// on top of whatever the move methods set.
	/// </summary>
	public static void Hover()
	{
		//Hover
		float fMag = 0.02f;	
		float period = 2f;
		// Only the fraction of the period is kept. For example, time 0.5 s gives t = 0.25 and yOfs
		// = 0.02 × hoverScale.
		float t = GB.Time.time / period;
		t -= Mathf.Floor(t);
		float yOfs = Mathf.Sin(t* 2*Mathf.PI) * fMag;
		yOfs *= hoverScale;
		Vector3 pos = dragonflyWrapper.transform.position; 
		pos.y = pos.y+ yOfs;
		dragonflyWrapper.transform.position = pos;

	}
	// Update is called once per frame
	public void Update ()
	{
		if (GB.noUpdate) return;
		
		//lock these either way
		if (cardObj!=null) {
			// The card's local pose is forced every frame in every mode, so animation or parenting
			// cannot shift it.
			cardObj.transform.localPosition = new Vector3(0,-97f,15.5f);
			cardObj.transform.localRotation = Quaternion.Euler(0, 90, 0);
			cardObj.transform.localScale = new Vector3(0.75f,0.9f,0.75f);
		}

		// Defaults to 1 so that rotation and card visibility treat everything outside an active
		// move as finished.
		float t = 1;
		
		if(mode == 0)
		{
			if(fromIdx != toIdx)
			{
				// This is normalised move progress. For example, 1 s into a 2 s move gives 0.5,
				// and the value is clamped to 0..1.
				t = (GB.Time.time - startMoveTime)/moveDuration;
				if (t<0) t = 0;
				if (t>1)t = 1;
				MoveMiniBoss(t);
				
				// A looping move sound is placed at the rock. The clip depends on the basket.
				GB.ASObjectL1.transform.position = miniBoss.transform.position;
				
				switch(LevelControl_script.currentBasket) {
					case 1: { GB.ASObjectL1.audio.clip = SndL.L.doorStoneBig; break; }
					case 2: { GB.ASObjectL1.audio.clip = SndL.L.crane1; break; }
					case 3: { GB.ASObjectL1.audio.clip = SndL.L.doorStoneBig; break; }
					case 4: { GB.ASObjectL1.audio.clip = SndL.L.doorStoneBig; break; }
					default:  { GB.ASObjectL1.audio.clip = SndL.L.crane1; break; }
				}
				
			
				// From t = 0.87 the volume is multiplied by 0.75 on every frame, which fades it
				// out. Before that point it is held at 1.
				if (t >= .87f)
					GB.ASObjectL1.audio.volume *= 0.75f;
				else
					GB.ASObjectL1.audio.volume = 1;
			
				
				GB.ASObjectL1.audio.loop = true;
				if (!GB.ASObjectL1.audio.isPlaying)
				{
					GB.ASObjectL1.audio.Play();
				}
			}
			// Arrival, also reached at once when fromIdx equals toIdx: the sound stops.
			if(t == 1) {
				GB.ASObjectL1.audio.Stop();
				
				// Steps 0..3 ask a fact. Starting from step 0, four right answers in a row are
				// needed before toIdx reaches 4.
				if(toIdx<4) {
					
					FollowScratch_script.interpolateHeight = true;
					fromIdx = toIdx;
					
					// Shows the card and returns the product, which ScoreControl uses as the
					// expected answer.
					int answer = ShowMiniBattleCard();
					
					ScoreControl_script.StartFact(answer);
					
					startAnswerTime = GB.Time.time;
					
					WalkScratch_script.startThinking = true;
					
					PrevDragonflyPos = dragonflyWrapper.transform.position;
					mode = 1;
				} else {
					// Step 4 was reached, so the battle is finished. BattleControl's room index
					// plus 1 is stored as the unlock index; for example, room 0 gives 1. This
					// script's own room barrier is then disabled and the script goes idle.
					ScoreControl_script.EndMiniBossBattle();
					FileIO_script.SetFactPair_Completed(BattleControl_script.miniBossTimeser,BattleControl_script.miniBossTimesee);
					BattleControl_script.mode = 0;
					GB_Lava_script.scratchCanUnlockIdx = (1-1) + BattleControl_script.battleRoomIdx + 1;
					barrier[battleRoomIdx].active = false;
					mode = -1;
				}
			}
		}
		
		if(mode == 1)
		{
			// An answer or a timeout is handled here only once, because both flags are cleared
			// below.
			if(AnswerInput_script.answered || ScoreControl_script.timeRanOut) {
			
				
				if(AnswerInput_script.missed || ScoreControl_script.timeRanOut) {
					ScoreControl_script.GotAnswerWrong();
					WalkScratch_script.beSad = true;
					// A wrong answer or a timeout sends the sequence back to step 0. If it is
					// already at step 0, no move happens and the card is shown again on the next
					// arrival check.
					toIdx = 0;
					
					if(ScoreControl_script.timeRanOut) {
						AnswerInput_script.doneWithInput = true;
						AnswerInput_script.mode = -1;
					}
					// When GotBlasted returns true, the fact and both battles are ended and a
					// restart is raised with a 2-second argument.
					if (ScoreControl_script.GotBlasted()) {
						ScoreControl_script.EndFact();
						ScoreControl_script.EndMiniBossBattle();
						ScoreControl_script.EndBasketBossBattle();
						TAWindowBase.RaiseRestartDied(true, 2f);
						
					}
					
				}
				else {
					ScoreControl_script.GotAnswerRight();
					// A right answer targets the next step.
					toIdx++;
				
				}
				ScoreControl_script.EndFact();
				
				AnswerInput_script.answered = false;
				ScoreControl_script.timeRanOut = false;
			}
			//am I deciding to walk away or bail out
			if(AnswerInput_script.doneWithInput) {
				// The switch back to mode 0 waits for doneWithInput. startMoveTime is reset so the
				// next move starts at t = 0.
				AnswerInput_script.answered = false;
				mode = 0;
				startMoveTime = GB.Time.time;
				FollowScratch_script.interpolateHeight = false;
			}
		}	
		

		// The dragonfly keeps turning while the battle runs in mode 0 or 1.
		if(mode > -1)
		{
			RotateDragonflyToAlwaysFaceScratch(t);
		}
		
		
		// Hover runs every frame in every mode unless GB.noUpdate is set.
		Hover();
		
	}//end Update
	
	/// <summary>
	/// This overload carries Scratch along with the rock.
	/// </summary>
	public static void MoveMiniBoss(float t)
	{
		MoveMiniBoss(t, true);
		
	}
	//Slerp works at slerping quaternions, where Lerp interpolates between Vector3s.
	public static void MoveMiniBoss(float t, bool moveScratchToo)
	{
		// In baskets below 3, one rock moves between the step locators fromIdx and toIdx with
		// parabolic easing.
		if (LevelControl_script.currentBasket < 3) {
			Vector3 miniBossFinalPos;
			Quaternion miniBossFinalRotAdjustment, miniBossRotadjustment;
			Quaternion miniBossFinalRotCorrected;
			Vector3 localOffsetScratch;
			
			InterpolateMiniBossLocators(miniBossLocator[battleRoomIdx,fromIdx],miniBossLocator[battleRoomIdx,toIdx], out miniBossFinalPos, out miniBossFinalRotAdjustment, t);
			
			miniBossRotadjustment = miniBoss.transform.localRotation;
            // Negating x, y and z gives the conjugate of the rock's current rotation, which is its
            // inverse for a unit quaternion. Multiplying the target by it gives the rotation
            // change for this frame.
            miniBossRotadjustment.x = -miniBossRotadjustment.x;
            miniBossRotadjustment.y = -miniBossRotadjustment.y;
            miniBossRotadjustment.z = -miniBossRotadjustment.z;
			miniBossFinalRotCorrected = miniBossFinalRotAdjustment * miniBossRotadjustment;
			
			//save local offset
			localOffsetScratch = (scratchWrapper.transform.position - miniBoss.transform.position);
			
			// The Scratch-to-rock offset is measured before the rock moves, so it can be turned by
			// this frame's rotation change.
			miniBoss.transform.position = miniBossFinalPos;
			miniBoss.transform.localRotation = miniBossFinalRotAdjustment;
			
			//start moving / rotating scratch
			if(moveScratchToo && WalkScratch_script.hitColliderName.Substring(0,4) == "Rock") {
				
				// This runs only when moveScratchToo is true and Scratch's collider name starts
				// with "Rock". Scratch's offset and facing are rotated by the same change as the
				// rock, so Scratch orbits with it.
				Vector3 worldOffsetScratch = (miniBossFinalRotCorrected) * localOffsetScratch;
				
				scratchWrapper.transform.localRotation = scratchWrapper.transform.localRotation * miniBossFinalRotCorrected;
				
				scratchWrapper.transform.position = (miniBoss.transform.position) + worldOffsetScratch;
				
			}
		} else {
			
			// After a wrong answer, all four rocks lerp from their end locators back to their
			// start locators.
			if(toIdx==0) { //walking away, wreck house
				for(int j=0;j<4;j++) {
					Vector3 oldRockPos = miniBossRocksForLavaCD[j].transform.position;
					Vector3 newRockPos = Vector3.Lerp (miniBossLocatorForLavaCD[battleRoomIdx,j,1].transform.position, miniBossLocatorForLavaCD[battleRoomIdx,j,0].transform.position, t);
					
					if(LevelControl_script.currentBasket == 3) {
						// In basket 3 a rock moves only if it is above its lerped target. At t = 0
						// the target is the end position, so lowered rocks do not jump up; they
						// only ever fall. The fall delta is added to Scratch if Scratch stands on
						// that rock.
						if (miniBossRocksForLavaCD[j].transform.position.y > newRockPos.y) {
							miniBossRocksForLavaCD[j].transform.position = newRockPos;
							
							//if they knocked down rocks under you whilst standing, you go with them
							Vector3 rockDeltaVector = miniBossRocksForLavaCD[j].transform.position - oldRockPos;
							if(WalkScratch_script.hitColliderName==miniBossRocksForLavaCD[j].name) {
								
								scratchWrapper.transform.position += rockDeltaVector;
							}
						}
					} else if (LevelControl_script.currentBasket == 4) {
						// In basket 4 a rock moves until it sits exactly on its start locator.
						if (miniBossRocksForLavaCD[j].transform.position != miniBossLocatorForLavaCD[battleRoomIdx,j,0].transform.position) {
							miniBossRocksForLavaCD[j].transform.position = newRockPos;
							
							//if they knocked down rocks under you whilst standing, you go with them
							Vector3 rockDeltaVector = miniBossRocksForLavaCD[j].transform.position - oldRockPos;
							if(WalkScratch_script.hitColliderName==miniBossRocksForLavaCD[j].name) {
							
								// Here Scratch is carried through its CharacterController, with a
								// 0.01 upward nudge added to the rock's delta.
								WalkScratch_script.controller.Move(rockDeltaVector + new Vector3(0,.01f,0));
							
							}
						}
					}
					
				}
			}
			
			
			// Moving to step k raises rock k-1 from start to end; for example, toIdx 2 raises rock
			// 1. Scratch is carried by the same delta if it stands on that rock.
			if(toIdx>=1) {
				Vector3 oldRockPos = miniBossRocksForLavaCD[toIdx-1].transform.position;
				miniBossRocksForLavaCD[toIdx-1].transform.position = Vector3.Lerp (miniBossLocatorForLavaCD[battleRoomIdx,toIdx-1,0].transform.position, miniBossLocatorForLavaCD[battleRoomIdx,toIdx-1,1].transform.position, t);
				Vector3 rockDeltaVector = miniBossRocksForLavaCD[toIdx-1].transform.position - oldRockPos;
				
				if(WalkScratch_script.hitColliderName==miniBossRocksForLavaCD[toIdx-1].name)
					scratchWrapper.transform.position += rockDeltaVector;
				
			}
		}
		// Steps 0..3 keep the dragonfly beside the rocks. Step 4 sends it back to its start
		// locator and hides the card.
		if(toIdx<4) {
			if(LevelControl_script.currentBasket >= 3)
				MoveMiniBossDragonFlyLavaCD(t);
			else
				MoveMiniBossDragonFly(t);
			
		} else
		{
			MoveMiniBossDragonFlyHome(t);
			DisableBattleCard();
		}
		
		
		
	}

	/// <summary>
	/// Switches the dragonfly on, hides the DragonFlyForUnity child, and loops the holder's
	/// "holdcard" animation. It caches the card as cardObj, which Update then pins in place, and
	/// puts the wrapper at the current room's start locator.
	/// </summary>
	public static void PlaceMiniBossDragonFly()
	{
		dragonflyWrapper.SetActiveRecursively(true);
		
		Transform dragonflyTransform = dragonflyWrapper.transform.FindChild("DragonFlyForUnity");
		if (dragonflyTransform==null) GB.SSDebug("dragonflyTransform == null");
		GameObject dragonflyObj = dragonflyTransform.gameObject;
		
		dragonflyObj.SetActiveRecursively(false);
		
		Transform dragonflyHolderTransform = dragonflyWrapper.transform.FindChild("DragonFlyHolderForUnity");
		if (dragonflyHolderTransform==null) GB.SSDebug("dragonflyHolderTransform == null");
		GameObject dragonflyHolderObj = dragonflyHolderTransform.gameObject;
		
		
		Transform cardTransform = dragonflyWrapper.transform.FindChild("ExportCard");
		if (cardTransform==null) GB.SSDebug("cardTransform == null");
		cardObj = cardTransform.gameObject;
		
		
		if (dragonflyHolderObj.animation != null)
		{
			dragonflyHolderObj.animation.Play("holdcard");
			dragonflyHolderObj.animation.wrapMode = WrapMode.Loop;
		}
		else
			GB.SSDebug("dragonflyObj.animation == null");
		
		
		
		
		
		dragonflyWrapper.transform.localPosition = dragonflyLocatorStart[battleRoomIdx].transform.position;
		dragonflyWrapper.transform.localRotation = dragonflyLocatorStart[battleRoomIdx].transform.rotation;
		
		PrevDragonflyPos = dragonflyWrapper.transform.localPosition;
	}
	
	//update
	public static void MoveMiniBossDragonFly(float t)
	{
		
		// The dragonfly copies the rock's displacement from step 0. Its endpoints are the ask
		// locator plus the offset of the fromIdx and toIdx locators from step 0.
		Vector3 amtMiniBossMovedFrom = miniBossLocator[battleRoomIdx,fromIdx].transform.position - miniBossLocator[battleRoomIdx,0].transform.position;
		Vector3 amtMiniBossMovedTo = miniBossLocator[battleRoomIdx,toIdx].transform.position - miniBossLocator[battleRoomIdx,0].transform.position;
		Vector3 dragonflyInitialPosFrom = dragonflyLocatorAsk[battleRoomIdx].transform.position +  amtMiniBossMovedFrom;
		Vector3 dragonflyFinalPosTo = dragonflyLocatorAsk[battleRoomIdx].transform.position + amtMiniBossMovedTo;
		
		Vector3 newPos;
		InterpolateMiniBossDragonflyPositions(dragonflyInitialPosFrom, dragonflyFinalPosTo, out newPos, t);

		// The eased target is lerped from the current position by t a second time. At t = 1 the
		// dragonfly lands exactly on the target.
		dragonflyWrapper.transform.position = Vector3.Lerp(dragonflyWrapper.transform.position, newPos, t);
		
	}

	//update
	public static void MoveMiniBossDragonFlyHome(float t)
	{
		
		// The start point is re-read from the wrapper every frame, so the path shortens as the
		// dragonfly flies home. At t = 1 it ends on the start locator.
		Vector3 dragonflyInitialPosFrom = dragonflyWrapper.transform.position;
		Vector3 dragonflyFinalPosTo = dragonflyLocatorStart[battleRoomIdx].transform.position
		;
		
		Vector3 newPos;
		InterpolateMiniBossDragonflyPositions(dragonflyInitialPosFrom, dragonflyFinalPosTo, out newPos, t);

		dragonflyWrapper.transform.position = Vector3.Lerp(dragonflyWrapper.transform.position, newPos, t);
		
	}

	public static void MoveMiniBossDragonFlyLavaCD(float t)
	{
		
		// Step k follows the end locator of rock k-1, measured from rock 0's end locator. Step 0
		// clamps to rock 0, which gives a zero offset; for example, toIdx 3 uses rock 2's end
		// minus rock 0's end.
		Vector3 amtMiniBossMovedFrom = miniBossLocatorForLavaCD[battleRoomIdx,fromIdx <= 0?0: fromIdx-1,1].transform.position - miniBossLocatorForLavaCD[battleRoomIdx,0,1].transform.position;
		Vector3 amtMiniBossMovedTo = miniBossLocatorForLavaCD[battleRoomIdx,toIdx <= 0?0: toIdx-1,1].transform.position - miniBossLocatorForLavaCD[battleRoomIdx,0,1].transform.position;
		Vector3 dragonflyInitialPosFrom = dragonflyLocatorAsk[battleRoomIdx].transform.position +  amtMiniBossMovedFrom;
		Vector3 dragonflyFinalPosTo = dragonflyLocatorAsk[battleRoomIdx].transform.position + amtMiniBossMovedTo;
		
		Vector3 newPos;		

		InterpolateMiniBossDragonflyPositions(dragonflyInitialPosFrom, dragonflyFinalPosTo, out newPos, t);

		dragonflyWrapper.transform.position = Vector3.Lerp(dragonflyWrapper.transform.position, newPos, t);
		
	}
	

	/// <summary>
	/// Blends between facing Scratch and facing along the current move, using move progress tt,
	/// then turns the wrapper and pins the card root to it.
	/// </summary>
	public static void RotateDragonflyToAlwaysFaceScratch(float tt)
	{
		//from
		Vector3 amtMiniBossMovedFrom;
		Vector3 amtMiniBossMovedTo;
		
		if (LevelControl_script.currentBasket < 3) {
			 amtMiniBossMovedFrom = miniBossLocator[battleRoomIdx,fromIdx].transform.position - miniBossLocator[battleRoomIdx,0].transform.position;
			 amtMiniBossMovedTo = miniBossLocator[battleRoomIdx,toIdx].transform.position - miniBossLocator[battleRoomIdx,0].transform.position;
		} else {
			 amtMiniBossMovedFrom = miniBossLocatorForLavaCD[battleRoomIdx,fromIdx <= 0?0: fromIdx-1,1].transform.position - miniBossLocatorForLavaCD[battleRoomIdx,0,1].transform.position;
			 amtMiniBossMovedTo = miniBossLocatorForLavaCD[battleRoomIdx,toIdx <= 0?0: toIdx-1,1].transform.position - miniBossLocatorForLavaCD[battleRoomIdx,0,1].transform.position;
		}
		Vector3 dragonflyInitialPosFrom = dragonflyLocatorAsk[battleRoomIdx].transform.position +  amtMiniBossMovedFrom;
		Vector3 dragonflyFinalPosTo = dragonflyLocatorAsk[battleRoomIdx].transform.position + amtMiniBossMovedTo;
		
		
		// When fromIdx equals toIdx, this direction is zero. That case always has tt = 1, where
		// the blend weight is 0, so only dirToScratch is used.
		Vector3 dirAsk = (dragonflyFinalPosTo - dragonflyInitialPosFrom).normalized;
		
		Vector3 dirSide = dragonflyWrapper.transform.TransformDirection(Vector3.right).normalized;
		Vector3 dirToScratch = (scratchWrapper.transform.position - dragonflyWrapper.transform.position).normalized;
		
		// The weight rises from 0 to 1 over the first third of the move, holds at 1, and falls
		// back to 0 over the last third. For example, tt = 0.5 gives t = 1, so the dragonfly faces
		// along its path in mid-move and faces Scratch at both ends.
		float t = 0;
		if(tt < 0.33f)
				t = tt/0.33f;
		else if(tt >= 0.33f && tt < 0.67f)
				t = 1f;
		else if(tt >= 0.67f)
				t = 1f - (tt - 0.67f)/0.33f;
		
		t = MotionFunction_Parabolic(t);
		
		Vector3 dir = Vector3.Slerp(dirToScratch, dirAsk, t); 
		
		dirSide.y = dir.y = 0;
		// Both vectors are flattened to the horizontal before their yaw difference is taken.
		Quaternion q = Quaternion.FromToRotation(dirSide, dir);
		
		// The yaw is wrapped into -180..180, offset by 90 degrees, and multiplied onto the current
		// rotation each frame, so the turn builds up over successive frames.
		float pp = q.eulerAngles.y;
		if (pp > 180) pp -= 360; 
		q = Quaternion.Euler(0, pp + 90, 0);
		
		// The turn is skipped when either flattened vector is nearly zero, such as when the target
		// lies straight above or below.
		if (dirSide.magnitude > 0.01f && dir.magnitude > 0.01f)
			dragonflyWrapper.transform.localRotation *= q;
		

		// The root is placed at the dragonfly, then shifted along its own axes. This happens
		// before its rotation is set below, so the shifts use the previous frame's rotation.
		battleCardRoot.transform.position = Vector3.zero;
		battleCardRoot.transform.localPosition =  dragonflyWrapper.transform.position;
		battleCardRoot.transform.Translate(0f,-6.5f,1.5f);

		battleCardRoot.transform.Translate(-2.75f,1f,-0.1f);
		
		
		battleCardRoot.transform.rotation = Quaternion.identity;
		battleCardRoot.transform.localRotation = dragonflyWrapper.transform.rotation;
		
		battleCardRoot.transform.localScale =  adjustmentScale;
		
		
		// The card is visible only when a move has finished and a battle is active.
		if(!(tt >= 1) || mode == -1)
			DisableBattleCard();
		else
			EnableBattleCard();
		
	}
	
	/// <summary>
	/// Puts Scratch at its current horizontal distance from the rock along the rock's local -Z axis
	/// (local +X in room 1), keeping Scratch's height.
	/// </summary>
	public static void MoveScratchWithMiniBossRotation()
	{
		Vector3 pointToScratch = new Vector3(0,0,-1);
		if(battleRoomIdx == 1)
			pointToScratch = new Vector3(1,0,0);
		
		Vector3 vecToScratch = miniBoss.transform.position - scratchWrapper.transform.position;
		vecToScratch.y = 0;
		float minDistToScratch = vecToScratch.magnitude;

		Vector3 dir = miniBoss.transform.TransformDirection(pointToScratch);
		Vector3 newPos = miniBoss.transform.position;			
		newPos.y = scratchWrapper.transform.position.y;
		
		newPos = newPos + dir * minDistToScratch;
		
		scratchWrapper.transform.position = newPos;
	}
	/// <summary>
	/// Position is lerped and rotation slerped, both with the same parabolic easing.
	/// </summary>
	public static void InterpolateMiniBossLocators(GameObject locator1, GameObject locator2, out Vector3 position, out Quaternion rotation, float t)
	{
		float T = MotionFunction_Parabolic (t);
		position = locator1.transform.position*(1-T) + locator2.transform.position * T;
		rotation = Quaternion.Slerp(locator1.transform.rotation, locator2.transform.rotation, T);
	}

	public static void InterpolateMiniBossDragonflyPositions(Vector3 pos1, Vector3 pos2, out Vector3 position, float t)
	{
		float T = MotionFunction_InverseParabolic (t, 1.25f); 
		position = pos1*(1-T) + pos2 * T;
	}

	/// <summary>
	/// Computes 3x² − 2x³. Mathf.Lerp clamps the result to 0..1.
	/// </summary>
	protected static float MotionFunction_Hermite_SoCalled(float x)
	{
		// take a normalized linear function 0..1, use it as a parameter to a 
		// Hermite function that yields 0..1, but eases at zeros and ones
		// neat way to apply acceleration and deceleration to motion;
		
		return Mathf.Lerp(0,1,(x*x*(3-2*x)));
	}

	/// <summary>
	/// This ease is piecewise quadratic. For example, x = 0.25 gives 0.125, x = 0.5 gives 0.5, and
	/// x = 0.75 gives 0.875; inputs are clamped to 0..1.
	/// </summary>
	protected static float MotionFunction_Parabolic(float x)
	{
		// take a normalized linear function 0..1, use it as a parameter to a 
		// Parabolic function that yields 0..1, but eases at zeros, trans to fast a .5
		// neat way to apply acceleration and deceleration to motion;
		if(x < 0.5f)
		{
			x*=2;
			if(x<0) x=0;
			if(x>1) x=1;
			
			return (x*x)/2;
		} else {
			x = (x-0.5f)*2;
			if(x<0) x=0;
			if(x>1) x=1;
			
			return (1-((1-x)*(1-x)))/2 + 0.5f;
		}
	}
	
	protected static float MotionFunction_InverseParabolic(float x)
	{
		return MotionFunction_InverseParabolic(x, 2);
	}

	/// <summary>
	/// Clamps x to 0..1 and raises it to powerFactor. For example, with a power of 1.25, x = 0.5
	/// gives about 0.42.
	/// </summary>
	protected static float MotionFunction_InverseParabolic(float x, float powerFactor)
	{
		// take a normalized linear function 0..1, use it as a parameter to a 
		// Inverse Parabolic function that yields 0..1, but eases slow
		// neat way to apply acceleration and deceleration to motion;
		
		if(x<0) x=0;
		if(x>1) x=1;
		
		return Mathf.Pow(x,powerFactor);
	}


	
	/// <summary>
	/// Writes the timesee and timeser digits onto the card, puts digit 10 in all three answer
	/// slots, and sets up input with the product. For example, 6 × 7 expects 42.
	/// </summary>
	public static int ShowMiniBattleCard()
	{
		EnableBattleCard();
		

		//return the answer here too
		
		int a = ScoreControl_script.GetMiniBossBattleTimeser();
		int b = ScoreControl_script.GetMiniBossBattleTimesee();
		
		AnswerInput_script.PlaceDigits(b, b_timesee1, b_timesee2, b_timesee2);
		AnswerInput_script.PlaceDigits(a, b_timeser1, b_timeser2, b_timeser2);
		
		AnswerInput_script.PlaceDigit(10, b_answer1);
		AnswerInput_script.PlaceDigit(10, b_answer2);
		AnswerInput_script.PlaceDigit(10, b_answer3);
			
		  
		AnswerInput_script.Initialize(a*b, b_answer1, b_answer2, b_answer3, AnswerInput_script.AnswerContextEnum.AT_LAVA_MINIBOSS);
				

		return a*b;
	}
	
	/// <summary>
	/// Shows the card root and all nine card parts.
	/// </summary>
	public static void EnableBattleCard()
	{
		if (battleCardRoot==null) GB.Debug("BattleCardRoot not found", 1);
		battleCardRoot.active = true;
	
		b_answer1.active = true;
		b_answer2.active = true;
		b_answer3.active = true;
		b_line.active = true;
		b_timesSymbol.active = true;
		b_timesee1.active = true;b_timesee2.active = true;
		b_timeser1.active = true;b_timeser2.active = true;
	}
	/// <summary>
	/// Hides the card root and all nine card parts. Start, MoveMiniBoss and
	/// RotateDragonflyToAlwaysFaceScratch all call this.
	/// </summary>
	public static void DisableBattleCard()
	{
		if (battleCardRoot==null) GB.Debug("BattleCardRoot not found", 1);
		battleCardRoot.active = false;
	
		b_answer1.active = false;
		b_answer2.active = false;
		b_answer3.active = false;
		b_line.active = false;
		b_timesSymbol.active = false;
		b_timesee1.active = false;b_timesee2.active = false;
		b_timeser1.active = false;b_timeser2.active = false;
		
	}
}
