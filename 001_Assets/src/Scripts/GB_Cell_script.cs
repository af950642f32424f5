using UnityEngine;

using System;
using System.Xml.Serialization;

/// <summary>
/// Controls the cell scene. It does the setup, frame rate stats, growl and ambient sound, the
/// checkpoint, and the two falling block sequences, from the stairs and from the ceiling.
/// </summary>
public class GB_Cell_script : MonoBehaviour {
	
	/***************************************************************************
	 * static class instance variables
	 **************************************************************************/		
	public AudioClip doorSecretClip; // played when door opens all the way	
	public AudioClip growlClip;
	public AudioClip ambiance1Clip;
	public AudioClip ambiance2Clip;
	public AudioClip checkPointClip;
	public GameObject steam;
	
	/// <summary>
	/// Static copies of the inspector fields, so the static SynchronousAwake can use them. They
	/// must be assigned before SynchronousAwake runs.
	/// </summary>
	public static AudioClip doorSecretClip_s; // played when door opens all the way	
	public static AudioClip growlClip_s;
	public static AudioClip ambiance1Clip_s;
	public static AudioClip ambiance2Clip_s;	
	public static AudioClip checkPointClip_s;	
	public static GameObject steam_s;
	
	/// <summary>
	/// Starts high so the first sample taken after 10 s replaces it.
	/// </summary>
	private float minfps = 1000;
	
	/// <summary>
	/// -1000 lets the first growl and the first ambient clip play right away.
	/// </summary>
	protected float timeOfLastGrowl = -1000f;
	protected float timeOfLastAmbiance = -1000f;
	
	/// <summary>
	/// The length must equal the number of block0_rc_ to block8_rc_ children. blockOrderStairs must
	/// hold each index 0 to 8 exactly once, or a block would get a second Rigidbody.
	/// </summary>
	private static GameObject[] rbListStairs = new GameObject[9];
	private static int[] blockOrderStairs = {0,6,2,8,7,1,3,4,5}; // plays nicely with ci scene
	private static int fallingBlockStairsIdx;
	public static bool canRunStairPhysics;
	public static bool beginStairPhysics;

	private static GameObject[] rbListFloor = new GameObject[19];
	/// <summary>
	/// Each of 0 to 18 must appear exactly once, to match the 19 block children in BlocksFloor.
	/// </summary>
	private static int[] blockOrderFloor = {18,8,0,15,9,10,14,6,17,11,7,16,5,13,1,2,3,12,4};
	private static int fallingBlockFloorIdx; // special case try to match order of the above guys
	private static float timeInUpperFloorTrigger;
	private static float floorBlockStartTime;
	private static float stairBlockStartTime;
	
	private static GameObject objLOD;
	private static GameObject objSceneRoot;
	private static GameObject objCell;	
	private static GameObject objTorchBarriers;
	
	public static GameObject scratchWrapper;

	public static GameObject blocksTopLight_Stairs;
	public static GameObject blocksTopLight_UpperFloor;
	public static BlockTopShadow_script blocksTopLight_Stairs_script;
	public static BlockTopShadow_script blocksTopLight_UpperFloor_script;
	
	public static GameObject ramp1;
	public static GameObject ramp2;
	
	protected static Transform scratchForUnityTransform;
	protected static bool adjustBrightnessRaised;
	
	public static bool tallyCellStartFPS;
	public static float totalCellStartFPSFrames;
	public static float startTimeCellStartFPS; // 2.. time after its start to analyze FPS
	
	protected float timeOfTextCheckpointReached;
	
	public static bool canTriggerCheckpoint; // true at start only so that walking over the trigger wont cause checkpoint
	
	protected static BlockCollision_Cell_script prevColliderScript = null;
	
	/***************************************************************************
	 * constructors/destructors
	 **************************************************************************/
	
	public GB_Cell_script() {
	}
	
	/***************************************************************************
	 * instance methods
	 **************************************************************************/	

	public void Awake() {
		doorSecretClip_s = doorSecretClip;
		growlClip_s = growlClip;
		ambiance1Clip_s = ambiance1Clip;
		ambiance2Clip_s = ambiance2Clip;
		checkPointClip_s = checkPointClip;
		steam_s = steam;
		fallingBlockStairsIdx = 0;
		fallingBlockFloorIdx = 0;
		SynchronousAwake();
		// In the editor this overrides the brightness that SynchronousAwake derives from the saved
		// options with a fixed 1.
		if(Application.isEditor) {
			Shader.SetGlobalFloat("_BrightnessOption", 1f);
			Shader.SetGlobalFloat("_NewShadowFactor", 1f);
		}
	}
	
	public static void SynchronousAwake() {
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.FINALBOSSPREP;
		
		scratchWrapper = GameObject.Find("ScratchWrapper");
		// put it at the starting location for this basket
 		GameObject startGO = GameObject.Find("ScratchStartLocation");
		Vector3 startP = startGO.transform.position;
		Quaternion startR = startGO.transform.rotation;
		// The marker's world position and rotation are written as local values on the wrapper.
		scratchWrapper.transform.localPosition = new Vector3(startP.x, startP.y, startP.z);
		scratchWrapper.transform.localRotation = new Quaternion(startR.x, startR.y, startR.z, startR.w);
		scratchWrapper.transform.localScale = new Vector3(1, 1, 1);
		scratchForUnityTransform = scratchWrapper.transform.FindChild("Scratch");
		if(scratchForUnityTransform == null) {
			GB.SSDebug("scratchForUnityTransform == null");
		}
		
		// for the scratch attenuation
		AttenuateScratch_script.SynchronousAwake();
		PlaceTorchLights_script.SynchronousAwake();
		
		GB.noUpdate = false;
		if(GB.ND) {
			GB.SSDebug("16");
		}
		
		TAWindowBase.SetHints(0);
		
		if(!GB.debugBuild) {
			GB.ToggleHints(true); 
		} else {
			GB.ToggleHints(false);
		}
		
		objSceneRoot = GameObject.Find("SceneRoot");
		if(objSceneRoot != null) {
			// This runs before the block lists are filled, so the _rc_ stair blocks already have
			// MeshColliders.
			RecursivelyAddColliders(objSceneRoot.transform);
		}
		
		fallingBlockStairsIdx = 0;
		GameObject curGO = GameObject.Find("stairs");
		for(int i = 0; i < rbListStairs.Length; i++) {
			// A missing child makes FindChild return null, and reading .gameObject then throws.
			rbListStairs[i] = curGO.transform.FindChild("Stairblocks/" + "block" + i + "_rc_").gameObject;
		}
		
		GameObject stairPhysicsTriggerGO =  GameObject.Find("Stairs_c_");
		stairPhysicsTriggerGO.layer = 14;

		GameObject floorPhysicsTriggerGO = GameObject.Find("Floor1_c_");
		MeshCollider floorPhysicsTriggerMC = (MeshCollider)floorPhysicsTriggerGO.GetComponent(typeof(MeshCollider));
		// Zero bounciness on the floor, as on the blocks' BoxColliders, so dropped blocks settle
		// rather than bounce.
		floorPhysicsTriggerMC.material.bouncyness = 0;

		canRunStairPhysics = true;
		beginStairPhysics = false;
		
		fallingBlockFloorIdx = 0;
		curGO = GameObject.Find("Floorup");
		for(int i = 0; i < rbListFloor.Length; i++) {
			rbListFloor[i] = curGO.transform.FindChild("BlocksFloor/" + "block" + i + "_c_").gameObject;
		}
		
		GameObject roomLowerGO = GameObject.Find("RoomLower_c_");
		MeshCollider roomLowerMC = (MeshCollider)roomLowerGO.GetComponent(typeof(MeshCollider));
		roomLowerMC.material.bouncyness = 0;

		GameObject roomLowerLoGO = GameObject.Find("RoomLowerLo_c_");
		MeshCollider roomLowerLoMC = (MeshCollider)roomLowerLoGO.GetComponent(typeof(MeshCollider));
		roomLowerLoMC.material.bouncyness = 0;
		
		timeInUpperFloorTrigger = 0;
		
		GameObject dirtGO = GameObject.Find("Dirt");
		dirtGO.layer = 11;

		GameObject outGO = GameObject.Find("wallsOut_c_");
		outGO.layer = 11;
		
		GameObject outLoGO = GameObject.Find("wallsOutLo_c_");
		outLoGO.layer = 11;
		
		// place the door on the ground
		GameObject doorGO = GameObject.Find("CellDoor");
		doorGO.layer = 11; // has to be ground because of the raycasting used to get the drop points
		doorGO.AddComponent(typeof(MeshCollider)); // doesnt add this automatically for the doors
		
		// The door is given Door_script here, and the clip is assigned right after AddComponent
		// returns.
		Door_script dscript = (Door_script)doorGO.AddComponent(typeof(Door_script));
		dscript.doorSecretClip = doorSecretClip_s;
		
		GameOptions gameOptions = FileIO_script.GetCurrentOptions();
		Color c = new Color(gameOptions.brightness, gameOptions.brightness, gameOptions.brightness, 1);
		RenderSettings.ambientLight = c;		
		// This maps brightness b to b/2 + 0.25. For example, 0 gives 0.25 and 1 gives 0.75.
		Shader.SetGlobalFloat("_BrightnessOption", gameOptions.brightness / 2f + 0.25f);
		Shader.SetGlobalFloat("_NewShadowFactor", 1);
		Shader.SetGlobalFloat("_ScratchAlphaFac", 1);
		
		floorBlockStartTime = 0;
		stairBlockStartTime = 0;
		
		prevColliderScript = null;
		
		canTriggerCheckpoint = true; // a cell basket specific item
		
		blocksTopLight_Stairs = GameObject.Find("BlocksTopLight_Stairs");
		blocksTopLight_UpperFloor = GameObject.Find("BlocksTopLight_UpperFloor");
		blocksTopLight_Stairs_script = (BlockTopShadow_script)blocksTopLight_Stairs.GetComponent(typeof(BlockTopShadow_script));
		blocksTopLight_UpperFloor_script = (BlockTopShadow_script)blocksTopLight_UpperFloor.GetComponent(typeof(BlockTopShadow_script));
		
 		objCell = GameObject.Find("Cell");
		objLOD = GameObject.Find("LOD");
		objTorchBarriers = GameObject.Find("InvisiableBarriers");
		// Hidden until TurnOnLoLOD swaps it in for Cell.
		objLOD.SetActiveRecursively(false);
		ramp1 = GameObject.Find("InvisibleRamp0_c_");
		ramp2 = GameObject.Find("InvisibleRamp1_c_");
		
		Mirror_script.DisableMirror();
		
		adjustBrightnessRaised = false;
		tallyCellStartFPS = false;
		totalCellStartFPSFrames = 0f;
		startTimeCellStartFPS = 0f;
	}
	
	// a block on the cell block is a transform whose name also has an mesh collider as a child
	// we must create these mesh colliders on every block in the cell scene
	// mesh colliders are for object to object collisions, used for throwing pebbles down the stairs
	// if we did not do this recursive generic turning on of mesh colliders we would have had to do it
	// by hand for each and every block in the scene
	protected static void RecursivelyAddColliders(Transform node) {
		
		GameObject nodeGO = node.gameObject;
		
		String name = nodeGO.name;
		bool _c__Found = false;
		// The bounds i < Length-2 and i < Length-3 keep Substring within the name. Names shorter
		// than the marker are skipped.
		for(int i = 0; i < name.Length - 2; i++) {
			if(name.Substring(i, 3).Equals("_c_")) _c__Found = true;
		}
		for(int i = 0; i < name.Length - 3; i++) {
			if(name.Substring(i, 4).Equals("_rc_")) _c__Found = true; 
		}
		
		if(_c__Found) {
			if(nodeGO.GetComponent(typeof(MeshCollider)) == null) {
				nodeGO.AddComponent(typeof(MeshCollider));  // only do this if it is not going to add one several times
			}			
		}
		
		foreach(Transform child in node) {
			RecursivelyAddColliders(child);
		}
		
		// resolve a floating point numerical issue that removes barrier for troll when using mirror
		if(name == "Frame1_c_") {
			Vector3 t = nodeGO.transform.localPosition;
			t.y -= (float)0.001f;
			nodeGO.transform.localPosition = t;
		}
		if(name == "Frame2_c_") {
			Vector3 t = nodeGO.transform.localPosition;
			t.x -= (float)0.001f;
			nodeGO.transform.localPosition = t;
		}
		
	}
	
	// Update is called once per frame
	public void Update() {
		
		if(GB.noUpdate)
			return;
				
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.FINALBOSSPREP;
		
		// STATS GATHERING
		
		// limit one
		float temp = 1 / (Time.smoothDeltaTime);
		if(temp < GB.fpsMin) 
			GB.fpsMin = temp;
		if(temp > GB.fpsMax && temp < 10000) 
			GB.fpsMax = temp;
		if(temp < 10000)
			GB.fpsTotal += temp;
		GB.framesTotal++;
		
		// limit two
		if(Time.time > 10f && temp < minfps)
			minfps = temp; 	
		
		// DISPLAY DEBUG MESSAGE
		if(GB.debugBuild) {
			guiText.text = temp.ToString("#,##0.0 : ") + minfps.ToString("#,##0.0");
		} else {
			guiText.text = "";
		}
		
		// growl if we are in the grove
		if(TriggerTest_Cell_script.inTrigger_Growl && Time.time - timeOfLastGrowl > 10) {
			Vector3 pos = scratchWrapper.transform.position;
			AudioSource.PlayClipAtPoint(growlClip, pos, 1);
			timeOfLastGrowl = Time.time;
		}
		
		if(Time.time - timeOfLastAmbiance > 60) {
			if(UnityEngine.Random.value < 0.5f) {
			audio.clip = ambiance1Clip;
			} else {
				audio.clip = ambiance2Clip;
			}
			audio.volume = 0.75f;
			audio.Play();
			// The next ambient clip starts 60 to 89 s later, because the integer Range gives 0 to
			// 29.
			timeOfLastAmbiance = Time.time + UnityEngine.Random.Range(0, 30);
		}
		
		// check for checkpoint reached, no fog on this basket to deal with
		if(TriggerTest_Cell_script.inTrigger_Checkpoint) {
			// This stops this Update and Door_script's, so the checkpoint is raised only once.
			GB.noUpdate = true; // reset at end of basket, but need this to run for nonlinear game play
			TAWindowBase.RaiseCheckpoint();
			GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
			FileIO_script.SetWhichCheckpointReached(1); // at door outside cell
		}
		
		// check trigger body above stairs
		if(TriggerTest_Cell_script.inTrigger_StairBlocks) {
			beginStairPhysics = true;
		}
		
		// FALLING BLOCKS FROM STAIRS PUZZLE
		// check if we can still do this trick still
		if(canRunStairPhysics && beginStairPhysics && fallingBlockStairsIdx < rbListStairs.Length) {
			// A stair block drops only after the previous one has raised collided, and 0.05 to 0.1
			// s after the last drop. If a block rests above height 5, the rest never fall.
			if(prevColliderScript == null || prevColliderScript.collided) {
				if(Time.time - stairBlockStartTime > 0.05f + UnityEngine.Random.Range(0f, 0.05f)) {
					
					// make the block smaller so they can bounce off one another
					Vector3 gScale = rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].transform.localScale;
					// Each block is scaled once, since the index moves past it right after.
					rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].transform.localScale = gScale * 0.9f; 
					
					// add it to the blocks top shadow list for shadow cast on stairs
					blocksTopLight_Stairs_script.AddGO(rbListStairs[blockOrderStairs[fallingBlockStairsIdx]]);
					rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].layer = 13;					
					
					Rigidbody rb = (Rigidbody)rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].AddComponent(typeof(Rigidbody));
					Vector3 rand = new Vector3(UnityEngine.Random.value * 50, 0, UnityEngine.Random.value * 50);
					rb.AddTorque(rand);
					rb.mass = 10;
					BoxCollider bc = (BoxCollider)rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].AddComponent(typeof(BoxCollider)); // need this in model then show here
					bc.material.bouncyness = 0;
					prevColliderScript = (BlockCollision_Cell_script)rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].AddComponent(typeof(BlockCollision_Cell_script));
					fallingBlockStairsIdx++;
					stairBlockStartTime = Time.time;
				} // else do nothing
			} // else do nothing
		} 	
		
		// FALLING BLOCKS FROM CEILING PUZZLE
		// once it has run once it is out of the equation, once falling starts it wont stop
		if(canRunStairPhysics) {
			if(TriggerTest_Cell_script.inTrigger_UpperFloor) {
				timeInUpperFloorTrigger += Time.deltaTime;
			}
			// Time in the trigger adds up across separate visits. Ceiling blocks fall every 0.1 to
			// 0.2 s, with no wait on collisions. Both sequences stop once canRunStairPhysics is
			// false.
			if( fallingBlockFloorIdx < rbListFloor.Length && timeInUpperFloorTrigger > 1f && 
				(Time.time - floorBlockStartTime > 0.1f + UnityEngine.Random.Range(0f, 0.1f)) ) {
				
				// add it to the blocks top shadow list for shadow cast on stairs
				blocksTopLight_UpperFloor_script.AddGO(rbListFloor[blockOrderFloor[fallingBlockFloorIdx]]);
				rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].layer = 13;				
				
				Rigidbody rb = (Rigidbody)rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].AddComponent(typeof(Rigidbody));
				rb.angularDrag = 0; // stone travels past pit edge otherwise
				Vector3 rand = new Vector3(UnityEngine.Random.value * 500, 0, UnityEngine.Random.value * 500);
				rb.AddTorque(rand);
				rb.mass = 10;
				BoxCollider bc = (BoxCollider)rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].AddComponent(typeof(BoxCollider)); // need this in model then show here
				bc.material.bouncyness = 0;
				rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].AddComponent(typeof(BlockCollision_Cell_script));
				fallingBlockFloorIdx++;
				floorBlockStartTime = Time.time;
			} // else do nothing
		}
		
		// counts the frames of one second, starting 3 seconds after the level loads, to get an idea on the look of the 
		// start of the scene
		if(Time.timeSinceLevelLoad > 3f && totalCellStartFPSFrames == 0) {
			tallyCellStartFPS = true;
			startTimeCellStartFPS = Time.time;
		}
		if(tallyCellStartFPS) {
			totalCellStartFPSFrames++;
			if(Time.time - startTimeCellStartFPS >= 1.0f) {
				tallyCellStartFPS = false;
				GB.fpsCellStart = totalCellStartFPSFrames;
			}
		}
		
	}
	
	public void LateUpdate() {
		if(scratchForUnityTransform) {
			// 0.0625 is 1/16.
			scratchForUnityTransform.localScale = new Vector3(0.06250f, 0.06250f, 0.06250f); // for scene, dont know why it sets to 1 initially
		}
	}
	
	/// <summary>
	/// Swaps the full cell for the LOD geometry and turns on the ramps and barriers. Stair blocks
	/// are shown and ceiling blocks hidden, whatever point their falls had reached.
	/// </summary>
	public static void TurnOnLoLOD() {
		objCell.SetActiveRecursively(false);
		objLOD.SetActiveRecursively(true);
		ramp1.active = true;
		ramp2.active = true;
		if(objTorchBarriers != null) {
			objTorchBarriers.SetActiveRecursively(true);
		}
		
		for(int i = 0; i < rbListStairs.Length; i++) {
			rbListStairs[i].active = true;
		}
		for(int i = 0; i < rbListFloor.Length; i++) {
			rbListFloor[i].active = false;
		}
	}
	
	/// <summary>
	/// Hides only the ceiling blocks. The stair blocks stay where they landed.
	/// </summary>
	public static void RemoveFallingBlocks() {
		for(int i = 0; i < rbListFloor.Length; i++) {
			rbListFloor[i].active = false;
		}
	}
	
}
