/*
 * Sets up and runs a dungeon level. SynchronousAwake finds scene objects by name and stores them
 * in static fields, places ScratchWrapper at a start marker, adds mesh colliders, applies
 * brightness options and hands references to Key_Dungeon_script and BattleControl_script. Update
 * then runs every frame until GB.noUpdate is set. It keeps frame-rate stats and timeser minutes,
 * slides the wall door for baskets 2 to 4, and plays growl and ambiance audio. It also turns
 * room-trigger flags plus scratchCanUnlockIdx into battle cards, the boss battle or a checkpoint,
 * and raises the basket 4 lift. Other scripts read and write these statics, so SynchronousAwake
 * must run before any of them use the references.
 */
using UnityEngine;

public class GB_Dungeon_script : MonoBehaviour {

	public GameObject pickupBundleTemplate;
	public static GameObject s_pickupBundleTemplate;

	public AudioClip growlClip, ambiance1Clip, ambiance2Clip, checkPointClip;
	public static AudioClip growlClip_s, ambiance1Clip_s, ambiance2Clip_s, checkPointClip_s;

	protected static GameObject objSceneRoot;

	public static GameObject scratchWrapper;
	
	/// <summary>
	/// Battle index the key has unlocked; -1 means nothing is pending. Update acts on 0 to 3 when
	/// the matching room trigger is active and resets it to -1, so each card shows only once. A
	/// value of 4 raises the checkpoint.
	/// </summary>
	public static int scratchCanUnlockIdx;
	
	/// <summary>
	/// -1 until the first Update reads it from LevelControl_script. GB_Timeser_time marks the start
	/// of the current counted minute.
	/// </summary>
	public static int GB_Timeser;
	public static float GB_Timeser_time;
	
	public static bool raiseDungeon4Elevator;
	
	public static GameObject wallDoor;
	public static GameObject dungeon4Pad;
	
	public static bool firstFall;
	
	public Shader shaderWallNonParallax;
	public Shader shaderWallParallax;
	public static GameObject roomLower;
	public static Material roomLowerMaterial;
	public static bool usingParallax;
	
	/// <summary>
	/// LateUpdate forces this child's scale every frame.
	/// </summary>
	protected static Transform scratchForUnityTransform;
	
	public static bool tallyDungeonFallFPS;
	public static float totalDungeonFallFPSFrames;
	public static float startTimeDungeonFallFPS;
	
	public static Vector3 startElevatorPos;
	
	protected float timeOfTextCheckpointReached;
	public static bool canTriggerCheckpoint;
	
	/// <summary>
	/// The inspector clips and template are copied to statics first, because SynchronousAwake and
	/// other static code read only the static copies.
	/// </summary>
	public void Awake()
	{
		ambiance1Clip_s = ambiance1Clip;
		ambiance2Clip_s = ambiance2Clip;
		checkPointClip_s = checkPointClip;
		growlClip_s = growlClip;
		s_pickupBundleTemplate = pickupBundleTemplate;
		SynchronousAwake();
	}
	
	public static void SynchronousAwake()
	{
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;
		scratchWrapper = GameObject.Find("ScratchWrapper");
		GB.scratchWrapper = scratchWrapper;
		scratchForUnityTransform = scratchWrapper.transform.FindChild("Scratch");
		if (scratchForUnityTransform == null)
		{
			GB.SSDebug("scratchForUnityTransform == null");
		}

		// On a repeat run with marker N > 0, the start object becomes "ScratchStartLocationN" and
		// the pending unlock is N-1. For example, N = 2 gives "ScratchStartLocation2" and index 1.
		// A marker of 0 or less keeps the plain name and clamps the index to 0.
		string startLocationObjName = "ScratchStartLocation";
		scratchCanUnlockIdx = -1;
		if (FileIO_script.IsRepeat())
		{
			int markerNum = FileIO_script.GetRepeatMiniBossMarker();
			if (markerNum > 0)
			{
				startLocationObjName += markerNum.ToString();
			}
			scratchCanUnlockIdx = markerNum-1;
			if (scratchCanUnlockIdx < 0)
			{
				scratchCanUnlockIdx = 0;
			}
		}
		
		GameObject startLocation = GameObject.Find(startLocationObjName);
		Vector3 vec = startLocation.transform.position;
		Quaternion rot = startLocation.transform.rotation;
		
		// Only position and rotation come from the marker; scale is reset to 1.
		scratchWrapper.transform.localPosition = new Vector3(vec.x, vec.y, vec.z);
		scratchWrapper.transform.localRotation = new Quaternion(rot.x, rot.y, rot.z, rot.w);
		scratchWrapper.transform.localScale = new Vector3(1, 1, 1);
		
		WalkScratch_script.WalkSpeed = 6.0f;
		WalkScratch_script.RunSpeed = 15.0f;

		AttenuateScratch_script.SynchronousAwake();
		PlaceTorchLights_Dungeon_script.SynchronousAwake();
		
		GB.noUpdate = false;

		if (GB.ND) GB.SSDebug("10");
		

		// Outside debug builds, hints are switched on only for basket 1. Debug builds always
		// switch them off.
		TAWindowBase.SetHints(1);
		if (!GB.debugBuild)
		{
			if (LevelControl_script.currentBasket == 1)
			{
				GB.ToggleHints(true);
			}
		}
	
		else GB.ToggleHints(false);
		
		// Every node under SceneRoot whose name contains "_c_" or "_rc_" gets a MeshCollider
		// before the layer assignments below.
		objSceneRoot = GameObject.Find("SceneRoot");
		if (objSceneRoot != null)
		{
			RecursivelyAddColliders(objSceneRoot.transform);
		}
	
		GameObject go;
		
		go = GameObject.Find("Dirt");
		go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("BDoor0_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("BDoor1_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("Mdoor0_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("Mdoor1_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("Mdoor2_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("Mdoor3_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("Mdoor4_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("Mdoor5_c_");	go.layer = 11;	// layer 11 == FloorCollision
		go = GameObject.Find("CellDoor_c_");	if (go != null) go.layer = 11;	// layer 11 == FloorCollision

		GameOptions go1 = FileIO_script.GetCurrentOptions();
		// Brightness sets a grey ambient light and a shader value of brightness/2 + 0.25. For
		// example, 0.5 gives 0.5 and 1.0 gives 0.75.
		Color lightColor = new Color(go1.brightness, go1.brightness, go1.brightness, 1);
		RenderSettings.ambientLight = lightColor;
		Shader.SetGlobalFloat("_BrightnessOption", (go1.brightness / 2.0f) + 0.25f);

		Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);
		Shader.SetGlobalFloat("_ScratchAlphaFac", 1.0f);
		
		Key_Dungeon_script.SynchronousAwake();
		// Same marker rule as above: marker N > 0 puts the key at placement N-1 and makes it
		// unlock N-1. Otherwise it uses placement 0 and unlock 0.
		int keyPlacementIdx = 0;
		int keyUnlocksIdx = 0;
		if (FileIO_script.IsRepeat())
		{
			int markerNum = FileIO_script.GetRepeatMiniBossMarker();
			if (markerNum > 0)
			{
				keyPlacementIdx = markerNum-1;
				keyUnlocksIdx = markerNum-1;
			}
		}

		Key_Dungeon_script.ActivateKey(keyPlacementIdx, keyUnlocksIdx);
		
		ScoreControl_script.Healed();
		
		BattleControl_script.battleCardStartLocation1 = GameObject.Find("BattleCardStartLocation1");
		BattleControl_script.battleCardStartLocation2 = GameObject.Find("BattleCardStartLocation2");
		BattleControl_script.battleCardStartLocation3 = GameObject.Find("BattleCardStartLocation3");
		BattleControl_script.battleCardRoot = GameObject.Find("BattleCardRoot");
		BattleControl_script.c_answer1 = GameObject.Find("Answer1");
		BattleControl_script.c_answer2 = GameObject.Find("Answer2");
		BattleControl_script.c_answer3 = GameObject.Find("Answer3");
		BattleControl_script.c_line = GameObject.Find("Underline");
		BattleControl_script.c_timesSymbol = GameObject.Find("Times Symbol");
		BattleControl_script.c_timesee1 = GameObject.Find("Timesee1 (top)");
		BattleControl_script.c_timesee2 = GameObject.Find("Timesee2 (top)");
		BattleControl_script.c_timeser1 = GameObject.Find("Timeser1 (bottom)");
		BattleControl_script.c_timeser2 = GameObject.Find("Timeser2 (bottom)");
		BattleControl_script.pickupBundleTemplate = s_pickupBundleTemplate;
		BattleControl_script.Awaken();
		
		GB_Timeser = -1;
		GB_Timeser_time = Time.time;
	
		wallDoor = GameObject.Find("walldoor0_c_");
		dungeon4Pad = GameObject.Find("pad");
		// In basket 4 the lift pad starts at its top position. The checkpoint trigger later drops
		// it to y = -32.
		if (LevelControl_script.currentBasket == 4)
		{
			if (dungeon4Pad != null)
			{
				dungeon4Pad.transform.localPosition = new Vector3(0,0,0);
			}
		}
		raiseDungeon4Elevator = false;
		
		firstFall = false;
		
		// The mirror stays enabled only in basket 1.
		Mirror_script.EnableMirror();
		if (LevelControl_script.currentBasket > 1)
		{
			Mirror_script.DisableMirror();
		}

		roomLower = GameObject.Find("RoomLower_c_");
		if (roomLower != null)
		{
			roomLowerMaterial = roomLower.renderer.material;
		}
		
		usingParallax = true;
		
		tallyDungeonFallFPS = false;
		totalDungeonFallFPSFrames = 0;
		startTimeDungeonFallFPS = 0;
	}
	
	/// <summary>
	/// Depth-first walk over the node and all its descendants. It adds a MeshCollider wherever the
	/// name contains "_c_" or "_rc_" and none is present yet. The loop bounds stop each Substring
	/// at the end of the name, and names shorter than the pattern skip their loop.
	/// </summary>
	protected static void RecursivelyAddColliders(Transform node)
	{
		GameObject meshObj = node.gameObject;
		
		string nodeName = meshObj.name;
		bool isColliderObj = false;
		
		for (int i=0; i < nodeName.Length-2; i++)
		{
			if (nodeName.Substring(i, 3).Equals("_c_")) isColliderObj = true;
		}
		for (int i=0; i < nodeName.Length-3; i++)
		{
			if (nodeName.Substring(i, 4).Equals("_rc_")) isColliderObj = true;
		}
		
		if (isColliderObj)
		{
			if (meshObj.GetComponent(typeof(MeshCollider)) == null)
			{
				meshObj.AddComponent(typeof(MeshCollider));
			}
		}
		foreach (Transform child in node)
		{
			RecursivelyAddColliders(child);
		}
	}
	
	/// <summary>
	/// Lowest frame rate seen after the first 10 seconds, shown in the debug text.
	/// </summary>
	float minfps = 1000;
	/// <summary>
	/// The -1000 start lets the first growl and the first ambiance play at once.
	/// </summary>
	protected float timeOfLastGrowl = -1000;
	protected float timeOfLastAmbiance = -1000;
	
	public void Update () {
		
		if (GB.noUpdate)
		{
			return;
		}
		
		// Instant fps is 1/smoothDeltaTime. Readings of 10000 or more are left out of the max and
		// the total.
		if (1.0f / Time.smoothDeltaTime < GB.fpsMin)
		{
			GB.fpsMin = 1.0f / Time.smoothDeltaTime;
		}
		if (1.0f / Time.smoothDeltaTime > GB.fpsMax && 1.0f / Time.smoothDeltaTime < 10000)
		{
			GB.fpsMax = 1.0f / Time.smoothDeltaTime;
		}
		if (1.0f / Time.smoothDeltaTime < 10000)
		{
			GB.fpsTotal += 1.0f / Time.smoothDeltaTime;
		}

		GB.framesTotal++;
		
		if (Time.time > 10 && 1.0f / Time.smoothDeltaTime < minfps)
		{
			minfps = (1.0f / Time.smoothDeltaTime);
		}
		
		if (GB.debugBuild)
		{
			guiText.text = (1.0f / Time.smoothDeltaTime).ToString("#,##0.0 : ") + minfps.ToString("#,##0.0");
		}
		else
		{
			guiText.text = "";
		}
		
		if (GB_Timeser == -1)
		{
			GB_Timeser = LevelControl_script.GetTimeser();
		}
		
		// Adds 60 rather than resetting to Time.time, so whole minutes are counted without drift.
		if (Time.time - GB_Timeser_time >= 60.0f)
		{
			FileIO_script.IncrementTimeserStats_Minutes(GB_Timeser, 1);
			GB_Timeser_time += 60.0f;
		}

		
		// The door sound follows the camera, and repeat runs mute it. Once the door reaches its
		// stop point, the end clip plays and wallDoor is nulled, so this block stops running.
		if (wallDoor != null)
		{
			GB.ASObject1.transform.position = Camera.main.transform.position;
			if (FileIO_script.IsRepeat()) GB.ASObject1.audio.volume = 0.0f;
			if (LevelControl_script.currentBasket == 2)
			{
				Vector3 wdv = wallDoor.transform.position;
				// Basket 2 slides the door along +x at 2 units per second until x passes -14.
				if (wdv.x > -14)
				{
					GB.ASObject1.audio.Stop();
					GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1End;
					GB.ASObject1.audio.loop = false;
					GB.ASObject1.audio.Play();
					wallDoor = null;
				}
				else if (Time.time - GB_Timeser_time > 1.0f)
				{
					// Moves only when more than 1 s has passed since GB_Timeser_time. Because that
					// mark advances by 60 each minute, movement also pauses for the first second
					// after each minute mark.
					wdv.x += Time.deltaTime * 2;
					wallDoor.transform.position = wdv;
					GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1;
					if (!GB.ASObject1.audio.isPlaying)
					{
						GB.ASObject1.audio.loop = true;
						GB.ASObject1.audio.Play();
					}
				}
			}
			else if (LevelControl_script.currentBasket == 3)
			{
				Vector3 wdv = wallDoor.transform.position;
				if (wdv.x > 64)
				{
					GB.ASObject1.audio.Stop();
					GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1End;
					GB.ASObject1.audio.loop = false;
					GB.ASObject1.audio.Play();
					wallDoor = null;
				}
				else if (Time.time - GB_Timeser_time > 1.0f)
				{
					wdv.x += Time.deltaTime * 2;
					wallDoor.transform.position = wdv;
					GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1;
					if (!GB.ASObject1.audio.isPlaying)
					{
						GB.ASObject1.audio.loop = true;
						GB.ASObject1.audio.Play();
					}
				}
			}
			else if (LevelControl_script.currentBasket == 4)
			{
				Vector3 wdv = wallDoor.transform.position;
				if (wdv.z < 29)
				{
					GB.ASObject1.audio.Stop();
					GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1End;
					GB.ASObject1.audio.loop = false;
					GB.ASObject1.audio.Play();
					wallDoor = null;
				}
				else if (Time.time - GB_Timeser_time > 1.0f)
				{
					wdv.z -= Time.deltaTime * 2;
					wallDoor.transform.position = wdv;
					GB.ASObject1.audio.clip = SndD.D.doorHeavyStone1;
					if (!GB.ASObject1.audio.isPlaying)
					{
						GB.ASObject1.audio.loop = true;
						GB.ASObject1.audio.Play();
					}
				}
			}
		}
		
		// At most one growl every 10 seconds while the trigger flag is set.
		if (TriggerTest_Dungeon_script.inTrigger_Growl)
		{
			if (Time.time - timeOfLastGrowl > 10.0f)
			{
				Vector3 cameraLocation = scratchWrapper.transform.position;
				AudioSource.PlayClipAtPoint(growlClip, cameraLocation, 1.0f);
				timeOfLastGrowl = Time.time;
			}
		}
		// After playing, the timer is pushed up to 29 seconds into the future (integer
		// Random.Range excludes 30), so the next clip starts 60 to 89 seconds later.
		if (Time.time - timeOfLastAmbiance > 60.0f)
		{
			if (Random.value < 0.5f)
			{
				audio.clip = ambiance1Clip;
			}
			else
			{
				audio.clip = ambiance2Clip;
			}
			audio.volume = 0.75f;
			audio.Play();
			timeOfLastAmbiance = Time.time + Random.Range(0, 30);
		}

		// Each room shows its card only if the key's index matches. The index is cleared even when
		// a card is already active, so that room's card is then skipped.
		if (TriggerTest_Dungeon_script.inTrigger_RoomA && scratchCanUnlockIdx == 0)
		{
			scratchCanUnlockIdx = -1;
			if (!BattleControl_script.IsActiveBattleCard())
			{
				BattleControl_script.ShowInitialCard(0);
			}
		}
		if (TriggerTest_Dungeon_script.inTrigger_RoomB && scratchCanUnlockIdx == 1)
		{
			scratchCanUnlockIdx = -1;
			if (!BattleControl_script.IsActiveBattleCard())
			{
				BattleControl_script.ShowInitialCard(1);
			}
		}
		if (TriggerTest_Dungeon_script.inTrigger_RoomC && scratchCanUnlockIdx == 2)
		{
			scratchCanUnlockIdx = -1;
			if (!BattleControl_script.IsActiveBattleCard())
			{
				BattleControl_script.ShowInitialCard(2);
			}
		}
		// Room D starts the boss battle instead of a card: it resets pickup counts, opens door 3,
		// wakes ogre 3 and sets battle mode 2.
		if (TriggerTest_Dungeon_script.inTrigger_RoomD && scratchCanUnlockIdx == 3)
		{
			scratchCanUnlockIdx = -1;

			BattleControl_script.DisableBattleCard();
			
			GameHUD_Pickups.numPickedUp = 0;
			GameHUD_Pickups.numThrown = 0;
			

			BattleControl_script.sentThinkNotification = false;
			Door_Dungeon_script.Open(3);
			OgreAI_Basket_Dungeon_script.Awaken(3);

			ScoreControl_script.StartBasketBossBattle();
			BattleControl_script.mode = 2;
		}
		// Setting noUpdate stops all later Update work, so the checkpoint is counted once.
		if (scratchCanUnlockIdx == 4)
		{
			GB.noUpdate = true;
			TAWindowBase.RaiseCheckpoint();
			GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
			FileIO_script.IncrementCheckpointReached();
		}
		
		if (LevelControl_script.currentBasket == 4 && TriggerTest_Dungeon_script.inTrigger_Checkpoint)
		{
			dungeon4Pad.transform.localPosition = new Vector3(0,-32,0);
		}
		// The sounds are timed to the climb. The loop starts 0.125 s in, and the end clip plays at
		// 3.625 s, just before the lift arrives.
		if (TriggerTest_Dungeon_script.inTrigger_Elevator && !raiseDungeon4Elevator)
		{
			raiseDungeon4Elevator = true;
			
			startElevatorPos = scratchWrapper.transform.localPosition;

			AudioUtils_script.PlayDelayedAtPoint(
				SndD.D.level4LiftStart, 
				Time.time, 
				1.0f,
				Camera.main.transform.position);

			AudioUtils_script.PlayDelayedAtPoint(
				SndD.D.level4LiftLoop, 
				Time.time + 0.125f, 
				0.5f,
				Camera.main.transform.position);

			AudioUtils_script.PlayDelayedAtPoint(
				SndD.D.level4LiftEnd, 
				Time.time + 3.75f - 0.125f, 
				1.0f,
				Camera.main.transform.position);
		}
		if (raiseDungeon4Elevator)
		{
			Vector3 liftPos = dungeon4Pad.transform.localPosition;
			Vector3 scratchPos = scratchWrapper.transform.localPosition;
			
			// About 8.77 units per second, so a pad dropped to y = -32 reaches 0 in 3.65 s.
			// ScratchWrapper rises by the same amount each frame.
			float liftRaisePerFrame = (Time.deltaTime * 10.0f) * 3.2f/3.65f;
			
			liftPos.y += liftRaisePerFrame;
			scratchPos.y += liftRaisePerFrame;
			
			if (liftPos.y > 0)
			{
				liftPos.y = 0;
				raiseDungeon4Elevator = false;
			}
			
			dungeon4Pad.transform.localPosition = liftPos;
			scratchWrapper.transform.localPosition = scratchPos;
		}

		
		if (TriggerTest_Dungeon_script.inTrigger_FirstFall)
		{
			firstFall = true;
		}
		
		// The fall ends on the first grounded frame after the trigger. It disables the mirror and
		// starts counting frames for one second.
		if (firstFall && WalkScratch_script.controller.isGrounded)
		{
			firstFall = false;
			Mirror_script.DisableMirror();
			tallyDungeonFallFPS = true;
			startTimeDungeonFallFPS = Time.time;
		}
		
		// Frames counted over one second give the fps at the dungeon fall. It is stored along with
		// the screen resolution.
		if (tallyDungeonFallFPS)
		{
			totalDungeonFallFPSFrames++;
			if (Time.time - startTimeDungeonFallFPS >= 1.0f)
			{
				tallyDungeonFallFPS = false;
				GB.fpsDungeonFall = totalDungeonFallFPSFrames;
				
				GB.resolutionAtDungeonFall = Screen.width.ToString() + "x" + Screen.height.ToString();
			}
		}
		
		// The mirror is also disabled whenever the measured fps drops to 5 or below.
		if (FPSControl_script.fps <= 5.0f)
		{
			Mirror_script.DisableMirror();
		}
	}
	
	/// <summary>
	/// Runs after Update each frame, keeping the Scratch child at 1/16 scale whatever changed it.
	/// </summary>
	public void LateUpdate()
	{
		if (scratchForUnityTransform)
		{
			scratchForUnityTransform.localScale = new Vector3(0.0625f, 0.0625f, 0.0625f);
		}
	}
}
