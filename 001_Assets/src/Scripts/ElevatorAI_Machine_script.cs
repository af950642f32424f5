/*
 * Runs the elevator mini-boss battle: a mini-boss rides between five locators per battle room,
 * carrying the player's wrapper object with it, and at each stop shows a multiplication card to
 * answer. Awaken picks a room and resets the ride. Update then alternates between moving (mode 0)
 * and waiting for an answer (mode 1). MoveMiniBoss and InterpolateMiniBossLocators place the boss
 * and drive the looping ride sound. A right answer climbs one level, a wrong one drops the boss
 * back to level 0, and reaching locator 4 ends the battle. All state is static, so only one
 * mini-boss ride is tracked at a time.
 */
using UnityEngine;

public class ElevatorAI_Machine_script : MonoBehaviour {
	
	public static GameObject scratchWrapper;
	
	public static int battleRoomIdx;
	public static GameObject battleCardRoot;
	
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
	/// Indexed [battle room, level]: three rooms, each with five stops. Stops 0 to 3 show a card,
	/// and stop 4 ends the battle.
	/// </summary>
	public static GameObject[,] miniBossLocator;
	public static GameObject miniBoss;
	public static float startAnswerTime;
	/// <summary>
	/// toIdx is the level being travelled to and fromIdx the level being left; while the boss
	/// stands still the two are equal.
	/// </summary>
	public static int toIdx;
	public static int fromIdx;
	/// <summary>
	/// -1 means idle (Update does nothing), 0 means moving toward toIdx, and 1 means waiting for an
	/// answer at the current card.
	/// </summary>
	public static int mode;
	public static float startMoveTime;
	
	//this is the time needed to move between locators, if moving up 1 level
	//multiply by 2 to get the duration between locators for a 2-level drop
	//multiply by 3 to get the duration between locators for a 3-level drop
	public static float moveDuration;

	//size of array is # of floors in mini boss
	public static GameObject[] miniBossCards;
	
	/// <summary>
	/// Set after a wrong answer. downToZeroFromIdx keeps the level the fall started from, so Update
	/// and MoveMiniBoss can split the drop into one segment per level.
	/// </summary>
	public static bool downToZero;
	public static int downToZeroFromIdx;

	public static Vector3 adjustmentVector;
	public static Vector3 adjustmentScale;
	/// <summary>
	/// Yaw in degrees for the battle card, indexed [basket - 1, room, level]. It is filled outside
	/// this class and must be set before ShowMiniBattleCard runs.
	/// </summary>
	public static float[,,] cardRotation;
	
	public void Awake () {
		scratchWrapper = GameObject.Find("ScratchWrapper");
		if (scratchWrapper==null) {
			GB.SDebug("scratchWrapper null");	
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
		
		// A missing locator is only logged; the null stays in the array and would fail later when
		// MoveMiniBoss reads its transform.
		miniBossLocator = new GameObject[3,5];
		for (int i=0; i<3; i++) {
			for (int j=0; j<5; j++) {
				string str = "MiniBossLocator_" + i + "_" + j;
				miniBossLocator[i,j] = GameObject.Find(str);
				if (miniBossLocator[i,j]==null) {
					GB.SSDebug(str+" null");	
				}
			}
		}
		
		// The ride sound loops from the start at zero volume; InterpolateMiniBossLocators raises
		// the volume only while the boss is between locators.
		GB.ASObjectM2.audio.clip = SndM.M.coalCar;
		if (LevelControl_script.currentBasket==4) {
			GB.ASObjectM2.audio.clip = SndM.M.crane;
		}
		GB.ASObjectM2.audio.loop = true;
		GB.ASObjectM2.audio.volume = 0;
		GB.ASObjectM2.audio.Play();
		
		fromIdx = 0;
		downToZero = false;
		// Mode -1 keeps Update idle until Awaken is called with messWithScratch true.
		mode = -1;
	}

	/// <summary>
	/// Takes the eight corners of the object's renderer bounds, passes each through the object's
	/// TransformPoint, and encapsulates it into the caller's bounds. Bounds is a struct, so ref is
	/// what lets the growth reach the caller.
	/// </summary>
	public static void ExpandBounds(ref Bounds bounds,GameObject obj) {
		Bounds b = obj.renderer.bounds;
		Vector3 min = b.min;
		Vector3 max = b.max;
		Vector3 adjusted;

		adjusted = new Vector3(min.x,min.y,min.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));

		adjusted = new Vector3(max.x,min.y,min.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));

		adjusted = new Vector3(min.x,max.y,min.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));

		adjusted = new Vector3(max.x,max.y,min.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));

		adjusted = new Vector3(min.x,min.y,max.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));

		adjusted = new Vector3(max.x,min.y,max.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));

		adjusted = new Vector3(min.x,max.y,max.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));

		adjusted = new Vector3(max.x,max.y,max.z);
		bounds.Encapsulate(obj.transform.TransformPoint(adjusted));
	}
		
		
	/// <summary>
	/// Hides the card, then snaps each room's mini-boss to locator 0: after Awaken, fromIdx is 0
	/// and toIdx is 1, and MoveMiniBoss at t=0 eases to 0, giving exactly locator 0. The false
	/// flags leave mode at -1 and the wrapper unmoved. Room 2 is the one left selected.
	/// </summary>
	public void Start () {
		DisableBattleCard();
		Awaken(0,false);
		MoveMiniBoss(0.0f, false);
		Awaken(1,false);
		MoveMiniBoss(0.0f, false);
		Awaken(2,false);
		MoveMiniBoss(0.0f, false);
	}
	
	public static void Awaken(int _battleRoomIdx) {
		Awaken(_battleRoomIdx,true);
	}
	/// <summary>
	/// Selects a room and resets the ride to start from level 0 toward level 1 at the current time.
	/// Only when messWithScratch is true does it set mode 0, which makes the next Update start the
	/// climb.
	/// </summary>
	public static void Awaken(int _battleRoomIdx, bool messWithScratch) {
		battleRoomIdx = _battleRoomIdx;
		
		miniBoss = GameObject.Find("MiniBoss"+battleRoomIdx.ToString()+"_c_");
		if (miniBoss==null) {
			GB.SSDebug("miniBoss == null");	
		}
		miniBossCards = new GameObject[4];
		
		// Each room owns four consecutive cards, so room 1 looks up card4 to card7.
		int offset = battleRoomIdx*4;
		miniBossCards[0] = GameObject.Find("card"+(offset+0).ToString()+"_c_");
		miniBossCards[1] = GameObject.Find("card"+(offset+1).ToString()+"_c_");
		miniBossCards[2] = GameObject.Find("card"+(offset+2).ToString()+"_c_");
		miniBossCards[3] = GameObject.Find("card"+(offset+3).ToString()+"_c_");
		
		if (miniBossCards[0]==null)GB.SSDebug("miniBossCards[0] null");	
		if (miniBossCards[1]==null)GB.SSDebug("miniBossCards[1] null");	
		if (miniBossCards[2]==null)GB.SSDebug("miniBossCards[2] null");	
		if (miniBossCards[3]==null)GB.SSDebug("miniBossCards[3] null");	
		
		BattleControl_script.battleCreature=null;
		BattleControl_script.scratchWrapper = ElevatorAI_Machine_script.scratchWrapper;

		fromIdx = 0;
		toIdx = 1;
		startMoveTime = GB.Time.time;
		downToZero = false;
		downToZeroFromIdx = 0;
		
		if (messWithScratch) {
			FollowScratch_script.interpolateHeight = false;
			mode = 0;
		}
		
		// Per-level travel time by basket: 1, 1.5, 2 and 2 seconds, with 1 second for any other
		// basket.
		switch(LevelControl_script.currentBasket) {
		case 1:
			moveDuration = 1.0f;
			break;
		case 2:
			moveDuration = 1.5f;
			break;
		case 3:
			moveDuration = 2.0f;
			break;
		case 4:
			moveDuration = 2.0f;
			break;
		default:
			moveDuration = 1.0f;
			break;
		}
		GB.ASObjectM2.audio.volume = 0f;
		GB.ASObjectM2.transform.localPosition = new Vector3(0,0,0);
		GB.ASObjectM2.transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// The move phase turns elapsed time into progress p and arrives when p reaches 1. The answer
	/// phase waits for an answer or a timeout, chooses the next level, and returns to moving once
	/// input is done.
	/// </summary>
	public void Update () {
		if (GB.noUpdate) return;
		
		if (mode == 0)
		{
			float p = 1.0f;
			
			// When fromIdx equals toIdx there is nothing to travel, p stays 1, and the arrival
			// branch runs at once, as after a miss at level 0.
			if (fromIdx != toIdx) {
				p = (GB.Time.time-startMoveTime)/moveDuration;
				// A drop from level L lasts L times moveDuration. Easing is applied here to the
				// whole fall, and MoveMiniBoss then splits it into per-level segments without
				// easing again.
				if (downToZero) {
					FollowScratch_script.fixedCamera = true;
					if (downToZeroFromIdx==2)
						p = (GB.Time.time-startMoveTime)/(moveDuration*2.0f);
					if (downToZeroFromIdx==3)
						p = (GB.Time.time-startMoveTime)/(moveDuration*3.0f);
				
					p = MotionFunction_Parabolic(p);
					if (downToZeroFromIdx==2 && p>=0.5f) {
						fromIdx = 1;
						toIdx = 0;
					}
					// The segment indices are advanced here so MoveMiniBoss interpolates the right
					// pair of locators. With a fall from level 3 and eased p=0.5, the pair becomes
					// 2 to 1.
					if (downToZeroFromIdx==3 && p>=0.33333334f && p < 0.6666667f) {
						fromIdx = 2;
						toIdx = 1;
					}
					if (downToZeroFromIdx==3 && p>=0.6666667f) {
						fromIdx = 1;
						toIdx = 0;
					}
				}
				else{
					FollowScratch_script.fixedCamera = false;			
				}
				// Clamping above 1 is what lets the exact test p==1f below succeed once the time
				// has run out.
				if (p<0f)p=0f;
				if (p>1f)p=1f;
				MoveMiniBoss(p);
			}
			if (p==1f)
			{
				downToZero = false;
				FollowScratch_script.fixedCamera = false;
				// Arrival at a card level (0 to 3) shows that card, starts the fact timer, and
				// switches to waiting for an answer.
				if (toIdx<4) {
					FollowScratch_script.interpolateHeight = true;
					fromIdx = toIdx;
					int answer = ShowMiniBattleCard();
					ScoreControl_script.StartFact(answer);
					startAnswerTime = GB.Time.time;
					WalkScratch_script.startThinking = true;
					mode = 1;
				}
				else {
					FollowScratch_script.interpolateHeight = true;
					ScoreControl_script.EndMiniBossBattle();
					FileIO_script.SetFactPair_Completed(BattleControl_script.miniBossTimeser,BattleControl_script.miniBossTimesee);
					BattleControl_script.mode = 0;
					GB_Machine_script.scratchCanUnlockIdx = BattleControl_script.battleRoomIdx+1;
					mode = -1;
				}
			}
		}
		if (mode == 1)
		{
			if (AnswerInput_script.answered || ScoreControl_script.timeRanOut) {
				// A timeout counts as a miss even without an answer.
				if (AnswerInput_script.missed || ScoreControl_script.timeRanOut) {
					ScoreControl_script.GotAnswerWrong();
					WalkScratch_script.beSad = true;
					// At this point toIdx equals the current level. After a miss at level 2,
					// fromIdx is 2, toIdx is 1 and downToZeroFromIdx is 2, and the ride then
					// continues down to 0.
					if (toIdx>0) {
						downToZero = true;
						downToZeroFromIdx = toIdx;
						toIdx--;
					}
					else {
						toIdx = 0;
					}
					// Since no input arrived, input is marked done here so the block below can
					// restart the move.
					if (ScoreControl_script.timeRanOut) {
						AnswerInput_script.doneWithInput = true;
						AnswerInput_script.mode = -1;
					}
					// If the hit is fatal, every fight scope is ended and a restart is raised with
					// 2.0 passed as its delay argument.
					bool died = ScoreControl_script.GotBlasted();
					if (died) {
						ScoreControl_script.EndFact();
						ScoreControl_script.EndMiniBossBattle();
						ScoreControl_script.EndBasketBossBattle();
						TAWindowBase.RaiseRestartDied(true,2.0f);
					}
				}
				else {
					ScoreControl_script.GotAnswerRight();
					toIdx++;
					downToZero = false;
				}
				// Clearing both flags keeps this answer from being handled again on the next frame
				// while waiting for doneWithInput.
				ScoreControl_script.EndFact();
				
				
				AnswerInput_script.answered = false;
				ScoreControl_script.timeRanOut = false;
			}
			
			// The move starts only once input is finished, so the timer is reset here and not at
			// the moment the answer came in.
			if (AnswerInput_script.doneWithInput) {
				AnswerInput_script.answered = false;
				mode = 0;
				startMoveTime = GB.Time.time;
				FollowScratch_script.interpolateHeight = false;
			}
		}
	}
	
	public static void MoveMiniBoss(float t) {
		MoveMiniBoss(t, true);
	}
	
 	/// <summary>
 	/// Places the boss at progress t between the current locator pair. During a drop, t is first
 	/// remapped to the local progress of its segment. For a fall from 3 at t=0.5, that gives
 	/// (0.5-0.33333334)*3 ≈ 0.5 along the 2 to 1 segment, and pre tells the interpolation not to
 	/// ease again.
 	/// </summary>
 	public static void MoveMiniBoss(float t, bool moveScratchToo) {
		Vector3 position;
		Quaternion rotation;
		float p = t;
		bool pre = false;;
		if (downToZero) {
			pre = true;
			if (downToZeroFromIdx==2) {
				if (p<0.5f) p*=2;
				else p=(p-0.5f)*2f;
			}
			if (downToZeroFromIdx==3) {
				if (p<0.33333334f) p*=3;
				else if (p<0.6666667f) p=(p-0.33333334f)*3f;
				else p=(p-0.6666667f)*3f;
			}
		}
		if (p<0f)p=0f;
		if (p>1f)p=1f;
		InterpolateMiniBossLocators(miniBossLocator[battleRoomIdx,fromIdx], miniBossLocator[battleRoomIdx,toIdx], out position, out rotation, p,pre);
    	
		// Negating x, y and z of a unit quaternion gives its inverse. changeRotation is therefore
		// the turn from the boss's old rotation to its new one.
		Quaternion miniBossRotation = miniBoss.transform.localRotation;
		miniBossRotation.x = -miniBossRotation.x;
		miniBossRotation.y = -miniBossRotation.y;
		miniBossRotation.z = -miniBossRotation.z;
		Quaternion changeRotation = rotation*miniBossRotation;
		
		// The offset is taken before the boss moves, so it describes the wrapper relative to the
		// old boss pose.
		Vector3 vScratchToBoss = scratchWrapper.transform.position - miniBoss.transform.position;

		miniBoss.transform.position = position;
		miniBoss.transform.localRotation = rotation;
		
		if (moveScratchToo) {
			// Turning the old offset by the same change in rotation and adding it to the new boss
			// position keeps the wrapper fixed relative to the boss, as if it were attached.
			Vector3 newScratchPos = changeRotation*vScratchToBoss;
			scratchWrapper.transform.localRotation *= changeRotation;
			scratchWrapper.transform.position = miniBoss.transform.position + newScratchPos;
			// Only in world 1, basket 3, the wrapper is also repositioned along a fixed direction
			// in the boss's own space.
			if (FileIO_script.GetCurrentWorld()==1 && LevelControl_script.currentBasket==3) {
				MoveScratchWithMiniBossRotation();
			}
		}
	}
	
	/// <summary>
	/// Keeps the wrapper's height and horizontal distance from the boss, but puts it along the
	/// boss's local -z axis, or along +x in room 1, turned into world space.
	/// </summary>
	public static void MoveScratchWithMiniBossRotation() {
		Vector3 scratchDirInBossSpace = new Vector3(0,0,-1);
		if (battleRoomIdx==1) scratchDirInBossSpace=new Vector3(1,0,0);
		
		Vector3 scratchToBoss = miniBoss.transform.position - scratchWrapper.transform.position;
		scratchToBoss.y = 0;
		
		float dist = scratchToBoss.magnitude;
		Vector3 scratchDirInWorldSpace = miniBoss.transform.TransformDirection(scratchDirInBossSpace);
		
		Vector3 newPos = miniBoss.transform.position;
		newPos.y = scratchWrapper.transform.position.y;
		newPos += scratchDirInWorldSpace*dist;
		
		scratchWrapper.transform.position = newPos;
	}
	
	public static void InterpolateMiniBossLocators(GameObject locator1, GameObject locator2, out Vector3 position, out Quaternion rotation, float t) {
		Vector3 _position;
		Quaternion _rotation;
		InterpolateMiniBossLocators(locator1,locator2, out _position, out _rotation, t, false);
		position = _position;
		rotation = _rotation;
	}
	/// <summary>
	/// salt is eased progress unless the caller already eased it. Position is a straight blend and
	/// rotation a Slerp between the two locators.
	/// </summary>
	public static void InterpolateMiniBossLocators(GameObject locator1, GameObject locator2, out Vector3 position, out Quaternion rotation, float t, bool preinterpolated) {
		float salt = MotionFunction_Parabolic(t);
		if (preinterpolated) salt = t;
		
		position = locator1.transform.position*(1f-salt)+locator2.transform.position*salt;
		rotation = Quaternion.Slerp(locator1.transform.rotation, locator2.transform.rotation, salt);
		
    	// salt is folded into the distance from the nearer end (0 to 0.5). Multiplied by 500 and
    	// clamped, the volume is full once salt reaches 0.002, so the sound fades only at the very
    	// ends of a segment.
    	if (salt>0.5f)salt=1.0f-salt;
		
		float gain = (salt);
		float pitch = salt;
		if (t<0.5f) {
			gain = salt*500f;
		}
		else {
			gain = salt*500f;
		}
		pitch*=50f;
		if (gain<0f) gain=0f;
		if (gain>1f) gain=1f;
		if (pitch<0f) pitch=0f;
		if (pitch>1f) pitch=1f;
		GB.ASObjectM2.audio.volume = gain;
		GB.ASObjectM2.audio.pitch = 1;
		// The sound object is placed at the main camera's position, so the ride sound plays where
		// the camera is.
		GB.ASObjectM2.transform.localPosition = Camera.main.transform.position;
	}
	
	/// <summary>
	/// Smoothstep 3x²-2x³; Lerp clamps its factor to 0 to 1. For example, x=0.25 gives 0.15625.
	/// </summary>
	protected static float MotionFunction_Hermite_SoCalled(float x) {
		//x**2(3-2x) //x:1  hermite
	
		x=Mathf.Lerp(0f,1f,(x*x*(3-2*x)));
		return x;
	}
	
	/// <summary>
	/// Ease-in-out built from two parabolas that meet at (0.5, 0.5). For example, 0.25 gives 0.125
	/// and 0.75 gives 0.875. Input outside 0 to 1 is clamped to the ends.
	/// </summary>
	protected static float MotionFunction_Parabolic(float x) {
		if (x<0.5f) {
			x*=2f;//0 --> 1
			if (x<0f) x=0f;
			if (x>1f) x=1f;
			return x*x/2f;
		}
		else {
			x=(x-0.5f)*2.0f;
			if (x<0f) x=0f;
			if (x>1f) x=1f;
			return (1f-((1f-x)*(1f-x)))/2f+0.5f;
		}
	}
		
	/// <summary>
	/// Shows the card for level toIdx, sets up input for the product, and returns that product so
	/// Update can start the fact with it.
	/// </summary>
	public static int ShowMiniBattleCard() {
		
		int theirTimeser;
		int theirTimesee;
		int theirAnswer;
		
		battleCardRoot.active = true;
		b_line.active = true;
		b_timesSymbol.active = true;
		b_timesee1.active = true;
		b_timesee2.active = true;
		b_timeser1.active = true;
		b_timeser2.active = true;
		b_answer1.active = true;
		b_answer2.active = true;
		b_answer3.active = true;
		
		// The card's yaw comes from cardRotation, indexed by basket - 1. It requires a basket of
		// at least 1, as well as a filled table.
		battleCardRoot.transform.position = miniBossCards[toIdx].transform.position;
		battleCardRoot.transform.rotation = Quaternion.Euler(0,cardRotation[LevelControl_script.currentBasket-1,battleRoomIdx,toIdx],0);
		battleCardRoot.transform.localScale = adjustmentScale;
		
		// The offsets are turned by the card's rotation through TransformDirection, so the digits
		// follow however the card is oriented.
		b_line.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(0.6f,-0.5f,0));
		b_timesSymbol.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(-0.05f,-0.5f,1.0f));
		
		b_answer1.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(1.5f,-0.52f,-1f));
		b_answer2.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(1.5f,-0.51f,0f));
		b_answer3.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(1.5f,-0.5f,0.8f));
		
		b_timeser1.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(-0.2f,-0.51f,-1f));
		b_timeser2.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(-0.2f,-0.5f,-0.2f));
		
		b_timesee1.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(-1.5f,-0.51f,-1f));
		b_timesee2.transform.position = 
			miniBossCards[toIdx].transform.position + 
				miniBossCards[toIdx].transform.TransformDirection(new Vector3(-1.5f,-0.5f,-0.2f));
		
		theirTimeser = ScoreControl_script.GetMiniBossBattleTimeser();
		theirTimesee = ScoreControl_script.GetMiniBossBattleTimesee();
		
		AnswerInput_script.PlaceDigits(theirTimesee, b_timesee1, b_timesee2, b_timesee2);
		AnswerInput_script.PlaceDigits(theirTimeser, b_timeser1, b_timeser2, b_timeser2);
		
		// Each answer slot starts showing digit 10.
		AnswerInput_script.PlaceDigit(10, b_answer1);
		AnswerInput_script.PlaceDigit(10, b_answer2);
		AnswerInput_script.PlaceDigit(10, b_answer3);
		
		theirAnswer = theirTimeser*theirTimesee;
		
		AnswerInput_script.Initialize(
			theirAnswer,
			b_answer1,
			b_answer2,
			b_answer3,
			AnswerInput_script.AnswerContextEnum.AT_MACHINE_MINIBOSS
		);
		
		return theirAnswer;
	}
	
	/// <summary>
	/// Hides the card root and each of its parts. Start calls it before any ride, and every
	/// referenced object must have been found in Awake.
	/// </summary>
	public static void DisableBattleCard() {
		if (battleCardRoot==null) {
			GB.Debug("BattleCardRoot not found",1);
		}
		battleCardRoot.active = false;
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
