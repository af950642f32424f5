/*
 * Runs the final dungeon level. Awake copies inspector-assigned clips and textures into statics,
 * then SynchronousAwake finds scene objects by name, places the player wrapper at the start
 * marker, adds mesh colliders, applies the brightness option and resets the final-sequence state.
 * Update runs every frame until GB.noUpdate is set. It records frame-rate stats, credits play
 * minutes, slides the wall door open and plays ambiance. It also reacts to trigger flags from
 * TriggerTest_Dungeon_script, animates the portal shortcut and then calls HandleMode. HandleMode
 * moves the static finalMode counter through the battle, results and exit-door stages, so
 * SynchronousAwake must have filled pad, countdown, portal and the gates first.
 */
using UnityEngine;

public class GB_Dungeon_Final_script : MonoBehaviour
{
	public AudioClip ambiance1Clip;
	public AudioClip ambiance2Clip;
	public AudioClip checkPointClip;

	/// <summary>
	/// Static copies let the static methods SynchronousAwake and HandleMode reach assets assigned
	/// in the inspector; Awake fills them from the instance fields above.
	/// </summary>
	public static AudioClip ambiance1Clip_s;
	public static AudioClip ambiance2Clip_s;
	public static AudioClip checkPointClip_s;

	public Texture2D c1;
	public Texture2D c2;
	public Texture2D c3;
	public Texture2D c4;
	public Texture2D c5;
	/// <summary>
	/// Countdown digit textures; HandleMode shows c5_s first and steps down to c1_s, one per
	/// second.
	/// </summary>
	public static Texture2D c1_s;
	public static Texture2D c2_s;
	public static Texture2D c3_s;
	public static Texture2D c4_s;
	public static Texture2D c5_s;


	
	private static GameObject objSceneRoot;

	/// <summary>
	/// The player wrapper; it is placed at the start marker on setup, lifted out of the pit and
	/// carried through the portal by Update.
	/// </summary>
	public static GameObject scratchWrapper = null;
	public static GameObject scratchStartLoc = null;
	public static GameObject scratchStartAtTopLoc = null;
	public static int scratchCanUnlockIdx = -1;

	/// <summary>
	/// -1 means not fetched yet; Update asks LevelControl_script on the first frame.
	/// GB_Timeser_time is the base of the per-minute play counter.
	/// </summary>
	public static int GB_Timeser = -1;
	public static float GB_Timeser_time = 0.0f;

	public static GameObject wallDoor;
	public static GameObject pad;
	public static GameObject countdown;
	public static GameObject finalDungeonDoor0;
	public static GameObject finalDungeonDoor1;
	/// <summary>
	/// Time and gate0 height captured when mode 9 begins; both gates are raised from this
	/// reference.
	/// </summary>
	public static float finalDoorStartRaiseTime;
	public static float finalDoorStartRaiseY;

	public static AudioSource s_audio;

	protected static Transform scratchForUnityTransform;



	public static GameObject portal;
	/// <summary>
	/// True during the half-second portal animation; while set, the shortcut trigger is ignored.
	/// </summary>
	public static bool inPortal = false;
	public static float inPortalStartTime;
	public static Vector3 inPortalStartPos;

	protected float timeOfTextCheckpointReached = 0.0f;
	public static bool canTriggerCheckpoint = false;

	/// <summary>
	/// Stage counter driven by HandleMode: 0 waits for room A, 1 starts the battle, 2 raises the
	/// pad with a countdown, 3 idles the ogre, 4 waits, 5 to 7 end the battle and lower the pad, 8
	/// waits at the door, 9 raises the gates. Nothing in this class sets 5.
	/// </summary>
	public static int finalMode = 0;
	public enum FinalModeEnum { FM_COLLECT_LAST_ENERGY_BALLS = 5 }; // codes of finalMode
	/// <summary>
	/// Starts at 6 so that the first one-second tick decrements it to 5 and shows c5_s.
	/// </summary>
	public static int countdownIdx;
	public static float countdownTimer;


	public static bool wonFinalBattle;


	// Method: Awake
	public void Awake()
	{
		ambiance1Clip_s = ambiance1Clip;
		ambiance2Clip_s = ambiance2Clip;
		checkPointClip_s = checkPointClip;


		// s_audio gives the static HandleMode an AudioSource for its countdown PlayOneShot calls.
		s_audio = audio;

		c1_s = c1;
		c2_s = c2;
		c3_s = c3;
		c4_s = c4;
		c5_s = c5;


		// Setup lives in a static method so it can also be called without an instance.
		SynchronousAwake();
	}
	
	public static void SynchronousAwake()
	{
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;


		scratchWrapper = GameObject.Find("ScratchWrapper");
		GB.scratchWrapper = scratchWrapper;
		// FindChild returns null when the child is absent; LateUpdate tests the transform before
		// using it.
		scratchForUnityTransform = scratchWrapper.transform.FindChild("Scratch");
		if (scratchForUnityTransform==null) {
			GB.SSDebug("scratchForUnityTransform == null");
		}

		scratchStartLoc = GameObject.Find("ScratchStartLocation");
		if (scratchStartLoc==null) {
			GB.SSDebug("scratchStartLoc == null");
		}
		scratchStartAtTopLoc = GameObject.Find("ScratchStartLocationTop");
		if (scratchStartAtTopLoc==null) {
			GB.SSDebug("scratchStartAtTopLoc == null");
		}

		Vector3 posOffset = scratchStartLoc.transform.position;
		Quaternion rotOffset = scratchStartLoc.transform.rotation;
		// Copies the marker's world position and rotation into the wrapper's local values and
		// resets scale to 1.
		scratchWrapper.transform.localPosition = new Vector3(posOffset.x, posOffset.y, posOffset.z);
		scratchWrapper.transform.localRotation = new Quaternion(rotOffset.x, rotOffset.y, rotOffset.z, rotOffset.w);
		scratchWrapper.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		WalkScratch_script.WalkSpeed = 6.0f;
		WalkScratch_script.RunSpeed = 15.0f;

		AttenuateScratch_script.SynchronousAwake();

		PlaceTorchLights_Dungeon_script.SynchronousAwake();

		GB.noUpdate = false;

		if (GB.ND) GB.SSDebug("11");


		scratchCanUnlockIdx = -1;



		TAWindowBase.SetHints(1);


		objSceneRoot = GameObject.Find("SceneRoot");
		if (objSceneRoot != null) {
			// Gives a MeshCollider to every node under SceneRoot whose name contains "_c_" or
			// "_rc_".
			RecursivelyAddColliders(objSceneRoot.transform);
		}
		else {
			GB.SSDebug("could not find SceneRoot");
		}


		GameObject dirt = GameObject.Find("Dirt");
		dirt.layer = 11;

		GameObject cellDoor = GameObject.Find("CellDoor_c_");
		if (cellDoor != null) {
			cellDoor.layer = 11;
		}

		GameOptions gameOptions = FileIO_script.GetCurrentOptions();
		if (gameOptions!=null) {
			Color col;
			col = new Color(gameOptions.brightness, gameOptions.brightness, gameOptions.brightness, 1.0f);
			RenderSettings.ambientLight = col;
			// Maps brightness into the shader value: 0 gives 0.25, 1 gives 0.75.
			Shader.SetGlobalFloat("_BrightnessOption", gameOptions.brightness/2.0f+0.25f);
			Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);
			Shader.SetGlobalFloat("_ScratchAlphaFac", 1.0f);
		}

		ScoreControl_script.Healed();

		BattleControl_script.c_answer1 = GameObject.Find("Answer1");
		BattleControl_script.c_answer2 = GameObject.Find("Answer2");
		BattleControl_script.c_answer3 = GameObject.Find("Answer3");
		BattleControl_script.c_line = GameObject.Find("Underline");
		BattleControl_script.c_timesSymbol = GameObject.Find("Times Symbol");
		BattleControl_script.c_timesee1 = GameObject.Find("Timesee1 (top)");
		BattleControl_script.c_timesee2 = GameObject.Find("Timesee2 (top)");
		BattleControl_script.c_timeser1 = GameObject.Find("Timeser1 (bottom)");
		BattleControl_script.c_timeser2 = GameObject.Find("Timeser2 (bottom)");


		// Restarts the minute counter from level start; the id is fetched lazily in Update.
		GB_Timeser = -1;
		GB_Timeser_time = Time.time;



		wallDoor = GameObject.Find("walldoor0_c_");
		pad = GameObject.Find("pad_c_");

		countdown = GameObject.Find("Countdown");
		// Hidden until HandleMode's countdown shows it in mode 2.
		countdown.active = false;

		finalDungeonDoor0 = GameObject.Find("gate0_c_");
		finalDungeonDoor1 = GameObject.Find("gate1_c_");
		if (finalDungeonDoor0 == null) {
			GB.SSDebug("cannot find gate0_c_");
		}
		if (finalDungeonDoor1 == null) {
			GB.SSDebug("cannot find gate1_c_");
		}


		portal = GameObject.Find("Portalnew");
		if (portal == null) {
			GB.SSDebug("cannot find Portalnew");
		}

		inPortal = false;

		FPSDungeonControl_script.farClipPlaneMax = 150.0f;
		Camera.main.farClipPlane = FPSDungeonControl_script.farClipPlaneMax;

		finalMode = 0;
	}

	protected static void RecursivelyAddColliders(Transform node)
	{
		GameObject objGameObject = node.gameObject;

		string name = objGameObject.name;
		bool doing = false;
		// Checks every 3-character window; for "wall_c_" (length 7) i runs 0 to 4, and
		// Substring(4, 3) is "_c_". Names shorter than 3 characters skip the loop.
		for(int i=0; i<name.Length-2; i++) {
			if (name.Substring(i, 3).Equals("_c_")) {
				doing = true;
			}
		}
		for(int i=0; i<name.Length-3; i++) {
			if (name.Substring(i, 4).Equals("_rc_")) {
				doing = true;
			}
		}

		if (doing) {
			// The existing-collider check means repeated calls never add a second MeshCollider.
			if (objGameObject.GetComponent(typeof(MeshCollider)) == null) {
				objGameObject.AddComponent(typeof(MeshCollider));
			}
		}

		// Traverse children
		foreach (Transform childNode in node) {
			RecursivelyAddColliders(childNode);
		}
	}
	
	/// <summary>
	/// Lowest fps seen after the first 10 seconds of play, so slow startup frames are left out.
	/// </summary>
	float minfps=1000.0f;

	/// <summary>
	/// Starts far in the past so the first Update plays an ambiance clip at once.
	/// </summary>
	protected float timeOfLastAmbiance = -1000.0f;

	// Method: Update
	public void Update()
	{
		if (GB.noUpdate) {
			return;
		}

		// Frame rate from the smoothed delta; readings of 10000 or more are kept out of the max
		// and the running total.
		float fpsNow = 1.0f/Time.smoothDeltaTime;
		if (fpsNow<GB.fpsMin) GB.fpsMin = fpsNow;
		if (fpsNow>GB.fpsMax) if (fpsNow<10000.0f) GB.fpsMax = fpsNow;
		if (fpsNow<10000.0f) GB.fpsTotal += fpsNow;
		GB.framesTotal++;

		if (Time.time>10.0f) {
			if (fpsNow<minfps) {
				minfps = fpsNow;
			}
		}
		if (GB.debugBuild) {
			// Debug builds show "current : minimum" fps.
			guiText.text = ""+fpsNow.ToString("#,##0.0 : ")+minfps.ToString("#,##0.0");
		}
		else {
			guiText.text = "";
		}


		if (GB_Timeser == -1) {
			GB_Timeser = LevelControl_script.GetTimeser();
		}

		// Advancing the base by 60 instead of resetting it keeps leftover seconds. At Time.time
		// 125 with base 0, two frames credit two minutes and leave the base at 120.
		if (Time.time-GB_Timeser_time>=60.0f) {
			FileIO_script.IncrementTimeserStats_Minutes(GB_Timeser, 1);
			GB_Timeser_time += 60.0f;
		}


		


		// The door slides along local z at 2 units per second once more than a second has passed
		// since GB_Timeser_time. Past z 15.5 it plays the end sound once and nulls wallDoor, which
		// ends this block for good.
		if (wallDoor != null) {
			GB.ASObject1.transform.position = Camera.main.transform.position;

			Vector3 pos = wallDoor.transform.localPosition;
			if (pos.z>15.5f) {
				GB.ASObject1.audio.Stop();
				GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1End;
				GB.ASObject1.audio.loop = false;
				GB.ASObject1.audio.volume = 1.0f;
				GB.ASObject1.audio.Play();
				wallDoor = null;
			}
			else if (Time.time-GB_Timeser_time>1.0f) {
				pos.z += Time.deltaTime*2.0f;
				wallDoor.transform.localPosition = pos;

				GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1;
				if (!GB.ASObject1.audio.isPlaying) {
					GB.ASObject1.audio.loop = true;
					GB.ASObject1.audio.Play();
				}
			}
		}

		// Range(0, 30) on ints yields 0 to 29, so the next clip plays 60 to 89 seconds after this
		// one.
		if (Time.time-timeOfLastAmbiance>60.0f) {
			if (UnityEngine.Random.value<0.5f) {
				audio.clip = ambiance1Clip;
			}
			else {
				audio.clip = ambiance2Clip;
			}
			audio.volume = 0.75f;
			audio.Play();
			timeOfLastAmbiance = Time.time + UnityEngine.Random.Range(0, 30);
		}






		if (finalMode==0) {
			if (TriggerTest_Dungeon_script.inTrigger_RoomA) {
				finalMode = 1;
			}
		}



		// Room B halts all further Update work through GB.noUpdate and raises the checkpoint
		// window.
		if (TriggerTest_Dungeon_script.inTrigger_RoomB) {
			GB.noUpdate = true;
			TAWindowBase.RaiseCheckpoint();
			GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
		}

		if (TriggerTest_Dungeon_script.inTrigger_Pit) {
			// Clearing the flag makes one pit entry cause one respawn, 3 units above the top start
			// marker.
			TriggerTest_Dungeon_script.inTrigger_Pit = false;

			scratchWrapper.transform.position = scratchStartAtTopLoc.transform.position + new Vector3(0.0f, 3.0f, 0.0f);
			scratchWrapper.transform.rotation = scratchStartAtTopLoc.transform.rotation;
			FollowScratch_script.followScratch_script.PositionCameraArg(false);
		}

		// Spins the portal at 70 degrees per second about y.
		portal.transform.rotation *= Quaternion.Euler(0.0f, -Time.deltaTime*70.0f, 0.0f);

		if (TriggerTest_Dungeon_script.inTrigger_ShortcutToTop && !inPortal) {
			// Mutes the door sound channel while the portal sound plays.
			GB.ASObject1.audio.volume = 0.0f;

			TriggerTest_Dungeon_script.inTrigger_ShortcutToTop = false;
			inPortal = true;
			inPortalStartTime = Time.time;
			inPortalStartPos = scratchWrapper.transform.position;
			
			AudioUtils_script.PlayDelayedAtCamera(SndD.D.portalSuck, Time.time, 1.0f);
		}

		if (inPortal) {
			// 0 to 1
			float fac = (Time.time-inPortalStartTime)/0.5f;

			Vector3 toVec = portal.transform.position-inPortalStartPos;
			Vector3 toVecXZ = toVec;
			toVecXZ.y = 0.0f;
			float toVecXZMag = toVecXZ.magnitude;

			// Horizontal progress uses power 0.5 (fast start) and vertical uses 1.1 (near linear),
			// which curves the path. At fac 0.25 the player has covered 0.5 of the XZ distance but
			// only about 0.22 of the height.
			float curSplitXZ = toVecXZMag * MotionFunction_Parabolic(fac, 0.5f);
			toVecXZ.Normalize();

			float toVecY = toVec.y;;
			float curSplitY = toVecY * MotionFunction_Parabolic(fac, 1.1f);

			scratchWrapper.transform.position = inPortalStartPos + toVecXZ*curSplitXZ + new Vector3(0.0f, curSplitY, 0.0f);

			// Shrinks with progress but never below 0.1, so the scale never reaches zero.
			float facScale = 1.0f-fac;
			if (facScale<0.1f) facScale = 0.1f;
			scratchWrapper.transform.localScale = new Vector3(facScale, facScale, facScale);

			if (fac>=1.0f) {
				// Keeps the height offset the player had above the bottom start marker when
				// entering, and reapplies it at the top marker.
				float diffToScratchStartLoc = inPortalStartPos.y-scratchStartLoc.transform.position.y;

				scratchWrapper.transform.position = scratchStartAtTopLoc.transform.position + new Vector3(0.0f, diffToScratchStartLoc, 0.0f);
				scratchWrapper.transform.rotation = scratchStartAtTopLoc.transform.rotation;
				scratchWrapper.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				FollowScratch_script.followScratch_script.PositionCameraArg(false);

				inPortal = false;
			}
		}


		HandleMode();
	}


	protected static float MotionFunction_Parabolic(float x)
	{
		return MotionFunction_Parabolic(x, 2.0f);
	}

	/// <summary>
	/// Clamps x to [0, 1] and returns x raised to powerFactor, so the result is 0 at 0 and 1 at 1.
	/// </summary>
	protected static float MotionFunction_Parabolic(float x, float powerFactor)
	{
		if (x<0.0f) x=0.0f;
		if (x>1.0f) x=1.0f;
		return Mathf.Pow(x, powerFactor);
	}	
	




	// Method: LateUpdate
	public void LateUpdate()
	{
		if (scratchForUnityTransform) {
			// Reapplied every frame after animation so the model's scale stays at 1/16.
			scratchForUnityTransform.localScale = new Vector3(0.0625f, 0.0625f, 0.0625f);
		}
	}

	public static void HandleMode()
	{
		// Mode 1 lasts one frame: it wakes the ogre, shows 5 and arms the countdown.
		if (finalMode==1) {
			BattleControl_script.inFinalBattle = true;
			OgreAI_Final_Dungeon_script.Awaken();

			countdownTimer = Time.time;
			countdown.guiTexture.texture = c5_s;
			countdownIdx = 6;

			finalMode = 2;
		}



		if (finalMode==2) {
			Vector3 padPos = pad.transform.localPosition;
			Vector3 ogrePos = OgreAI_Final_Dungeon_script.ogreWrapper.transform.position;
			float dHgt = Time.deltaTime*3.0f;
			padPos.y += dHgt;
			ogrePos.y += dHgt;
			// Pad and ogre rise together at 3 units per second; at 65.6 the pad is clamped and
			// mode 3 follows.
			if (padPos.y>65.6f) {
				padPos.y = 65.6f;
				finalMode = 3;

				countdown.active = false;
			}
			pad.transform.localPosition = padPos;
			OgreAI_Final_Dungeon_script.ogreWrapper.transform.position = ogrePos;


			// Each full second lowers countdownIdx. Values 5 to 1 show a digit with a beep, and 0
			// hides the display and plays the end sound.
			if (Time.time-countdownTimer>=1.0f) {
				countdownIdx--;
				countdownTimer = Time.time;
				countdown.active = true;

				if (countdownIdx<=0) {
					countdown.active = false;
				}
				else {
					if      (countdownIdx==5) {
						countdown.guiTexture.texture = c5_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==4) {
						countdown.guiTexture.texture = c4_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==3) {
						countdown.guiTexture.texture = c3_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==2) {
						countdown.guiTexture.texture = c2_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==1) {
						countdown.guiTexture.texture = c1_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
				}

				if (countdownIdx==0) {
					s_audio.PlayOneShot(SndC.C.countdownEnd);
				}
			}
		}



		if (finalMode==3) {
			OgreAI_Final_Dungeon_script.ogreMode = OgreAI_Final_Dungeon_script.OgreModeEnum.OM_IDLE;
			finalMode = 4;
		}


		if (finalMode==4) {
		}


		// Runs once: it ends the battle flag and records results before lowering starts.
		if (finalMode==5) {
			BattleControl_script.inFinalBattle = false;

			ScoreControl_script.RecordTimeserResults();
			finalMode = 6;
		}


		if (finalMode==6) {
			Vector3 padPos = pad.transform.localPosition;
			Vector3 ogrePos = OgreAI_Final_Dungeon_script.ogreWrapper.transform.position;
			float dHgt = Time.deltaTime*3.0f;
			padPos.y -= dHgt;
			ogrePos.y -= dHgt;
			// At 49 the pad stops, the win result is stored, the ogre is hidden and the results
			// frame opens.
			if (padPos.y<49.0f) {
				padPos.y = 49.0f;
				wonFinalBattle = ScoreControl_script.DidWeWinFinalBattle();

				OgreAI_Final_Dungeon_script.ogreWrapper.active = false;
				TAWindowBase.RaiseResultsFrame();
				finalMode = 7;
			}
			pad.transform.localPosition = padPos;
			OgreAI_Final_Dungeon_script.ogreWrapper.transform.position = ogrePos;


			// During the descent, tilt, lag and height ease back toward their stored originals,
			// each clamped once it reaches them.
			FollowScratch_script.CameraTilt += Time.deltaTime*5.0f;
			FollowScratch_script.DebugCameraTilt += Time.deltaTime*5.0f;
			if (FollowScratch_script.CameraTilt > FollowScratch_script.CameraTiltOrig) {
				FollowScratch_script.CameraTilt = FollowScratch_script.CameraTiltOrig;
				FollowScratch_script.DebugCameraTilt = FollowScratch_script.CameraTiltOrig;
			}
			FollowScratch_script.CameraLag += Time.deltaTime*1.0f;
			if (FollowScratch_script.CameraLag > FollowScratch_script.CameraLagOrig) {
				FollowScratch_script.CameraLag = FollowScratch_script.CameraLagOrig;
			}
			FollowScratch_script.CameraHgt -= Time.deltaTime*0.5f;
			if (FollowScratch_script.CameraHgt < FollowScratch_script.CameraHgtOrig) {
				FollowScratch_script.CameraHgt = FollowScratch_script.CameraHgtOrig;
			}
		}
		


		if (finalMode==7) {
			Vector3 padPos = pad.transform.localPosition;
			// Snaps the pad back to the top height of 65.6 in one frame.
			padPos.y = 65.6f;
			pad.transform.localPosition = padPos;

			finalMode = 8;
		}


		// Door exit
		if (finalMode==8) {
			// The exit gates open only after a won battle, once the player stands in the last-door
			// trigger.
			if (wonFinalBattle && TriggerTest_Dungeon_script.inTrigger_LastDoor) {
				finalMode = 9;
				finalDoorStartRaiseTime = Time.time;
				finalDoorStartRaiseY = finalDungeonDoor0.transform.position.y;

				AudioUtils_script.PlayDelayedAtCamera(SndD.D.doorMetal2, Time.time, 1.0f);
			}
		}


		if (finalMode==9) {
			// Height grows by 8 units per 5.25 seconds, about 1.52 per second. dHgt is taken
			// against gate0's current height and added to both gates, so gate1 keeps its offset
			// from gate0.
			float fac = (Time.time-finalDoorStartRaiseTime)/5.25f;

			float maxHgt = 8.0f;
			float hgtNow = finalDoorStartRaiseY+maxHgt*fac;
			float dHgt = hgtNow-finalDungeonDoor0.transform.position.y;
			finalDungeonDoor0.transform.position += new Vector3(0.0f, dHgt, 0.0f);
			finalDungeonDoor1.transform.position += new Vector3(0.0f, dHgt, 0.0f);
		}
	}
}
