/*
 * Runs the Cell level as a loadable game segment. Load asks TALevel to load the CELL world. The
 * first DoFrame after that finds the scene root, wires up the control component, runs Awake, and
 * places and enables Scratch. Every DoFrame then runs Update, which plays growl and ambiance
 * sounds, drops stair and upper-floor blocks as physics bodies in a fixed order, and measures the
 * frame rate shortly after the level loads. DoFrame returns 2 the first time Scratch is inside the
 * checkpoint trigger and 0 otherwise. The block and scene references are static, so TurnOnLoLOD
 * and RemoveFallingBlocks work without an instance.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

internal class CellGame: LoadableBaseClass
{
    public override void Load(Transform prevEndAnchor)
    {
        // prevEndAnchor is not used; Scratch is placed at the level's own start location on the
        // first frame.
        _Load();        
    }

    public override int DoFrame()
    {
        return _DoFrame();
    }

    public override void DestroyGameObject()
    {
        _DestroyGameObject();
    }

    /// <summary>
    /// Each call makes a new empty GameObject at the world origin and returns its transform.
    /// </summary>
    public override Transform GetStartAnchor()
    {
        return _GetStartAnchor();
    }

    public override Transform GetEndAnchor()
    {
        return _GetEndAnchor();
    }

    public CellGame(GameInstance _gameInstance, TACamera _camera, Scratch _scratch)
    {
        _CellGame(_gameInstance, _camera, _scratch);
    }

    protected void _CellGame(GameInstance _gameInstance, TACamera _camera, Scratch _scratch)
    {
        gameInstance = _gameInstance;
        camera = _camera;
        scratch = _scratch;

        mode = 0;

        // This code sets the ambient light, which is an additional light that shines on all objects
        
        Color ambientColor = new Color(0, 0, 0, 1);
        // Ambient light is set to black.
        RenderSettings.ambientLight = ambientColor;

        // These global shader values apply to every material; Awake sets _BrightnessOption to 1.0
        // again when running in the editor.
        Shader.SetGlobalFloat("_BrightnessOption", 0.25f);
        
        Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);            
        Shader.SetGlobalFloat("_ScratchAlphaFac", 1.0f);

        control = null;

        audio = null;
    }

    protected void _Load()
    {
        TALevel.LoadLevel(G.GameWorldsEnum.CELL);
        
        // Scene lookups wait for the first DoFrame, after LoadLevel has been asked for the level.
        firstFrame = true;
        reportedFinished = false;
    }

    protected void _DestroyGameObject()
    {
        if (cellGameObject != null)
        {
            UnityEngine.Object.Destroy(cellGameObject);
        }
    }

    protected Transform _GetStartAnchor()
    {
        return new GameObject().transform;
    }

    protected Transform _GetEndAnchor()
    {
        if (control == null) { return new GameObject().transform; }     // control is looked up on the first frame
        return control.endAnchor.transform;
    }
    
    protected int _DoFrame()
    {
        if (firstFrame)
        {
            firstFrame = false;
            // The level is in now
            cellGameObject = GameObject.Find("SceneRoot");
            // Update plays ambiance only once this source exists.
            audio = (AudioSource) cellGameObject.AddComponent(typeof(AudioSource));
            GameObject controlGameObject = (GameObject) cellGameObject.transform.FindChild("Control").gameObject;
            if (controlGameObject == null)
            {
                TAError.SLog("controlGameObject == null");
            }

            if (controlGameObject != null)
            {
                control = (Exc_Ctl_CellControl)controlGameObject.GetComponent(typeof(Exc_Ctl_CellControl));
            }

            if (control != null)
            {
                // Hides the avaRoot object and both torch master objects.
                control.avaRoot.SetActiveRecursively(false);
                control.torchMasterLoLOD.SetActiveRecursively(false);
                control.torchMasterHiLOD.SetActiveRecursively(false);
            }

            // Awake and Update are called explicitly from DoFrame. Awake must run after SceneRoot
            // is found, because SynchronousAwake looks up named objects in the loaded scene.
            Awake();
            checkpointTrigger = new Trigger(control.checkpointTrigger);
            scratch.SetPosition(control.scratchStartLocation.transform.position);
            scratch.SetRotation(control.scratchStartLocation.transform.rotation);
            scratch.Enable();
        }

        Update();

        // reportedFinished makes the result 2 one-shot; every later frame returns 0.
        if (!reportedFinished && checkpointTrigger.IsScratchInTrigger(scratch))
        {
            reportedFinished = true;
            return 2;
        }

        return 0;
    }

    protected int mode;
    protected float loadingStartTime;
    protected Exc_Ctl_CellControl control;
    protected bool firstFrame;
    protected bool reportedFinished;
    protected AudioSource audio;

    protected GameInstance gameInstance;
    protected Scratch scratch;
    protected TACamera camera;

    protected Trigger checkpointTrigger;
    
    protected GameObject cellGameObject;

    public AudioClip doorSecretClip;

    public AudioClip growlClip;
    public AudioClip ambiance1Clip;
    public AudioClip ambiance2Clip;
    public AudioClip checkPointClip;
    
    public static AudioClip doorSecretClip_s;

    public static AudioClip growlClip_s;
    public static AudioClip ambiance1Clip_s;
    public static AudioClip ambiance2Clip_s;
    public static AudioClip checkPointClip_s;

    /// <summary>
    /// Starting at -1000 lets the first time checks pass at once, e.g. at Time.time 5, 5 - (-1000)
    /// = 1005 &gt; 60.
    /// </summary>
    protected float timeOfLastGrowl = -1000;
    protected float timeOfLastAmbiance = -1000;
    

    //Stairs.rc falling blocks
    private static GameObject[] rbListStairs = new GameObject[9];
    /// <summary>
    /// Position in blockOrderStairs of the next stair block to drop; 9 means all have dropped.
    /// </summary>
    private static int fallingBlockStairsIdx;
    //the order in which the stair blocks fall
    private static int[] blockOrderStairs =  {0, 6, 2, 8, 7, 1, 3, 4, 5};
    /// <summary>
    /// canRunStairPhysics gates both the stair and the floor drops. beginStairPhysics is latched
    /// true the first time Scratch is in the stair trigger.
    /// </summary>
    public static bool canRunStairPhysics;
    public static bool beginStairPhysics;

    //Upper floor blocks falling
    private static GameObject[] rbListFloor = new GameObject[19];
    private static int fallingBlockFloorIdx;
    //the order in which the upper floor blocks fall
    private static int[] blockOrderFloor =  {18, 8, 0, 15, 9, 10, 14, 6, 17, 11, 7, 16, 5, 13, 1, 2, 3, 12, 4};
    /// <summary>
    /// Seconds Scratch has spent in the upper-floor trigger; floor blocks start dropping once this
    /// passes 1.0.
    /// </summary>
    private static float timeInUpperFloorTrigger = 0;
    private static float floorBlockStartTime;
    private static float stairBlockStartTime;

    public static GameObject blocksTopLight_Stairs;
    public static GameObject blocksTopLight_UpperFloor;
    public static BlockTopShadow_script blocksTopLight_Stairs_script;
    public static BlockTopShadow_script blocksTopLight_UpperFloor_script;
    
    public static GameObject ramp1;
    public static GameObject ramp2;

    protected static Transform scratchForUnityTransform;
    protected static bool adjustBrightnessRaised;
    
    /// <summary>
    /// Frame-rate sampling state: a one-second frame count that starts 3 seconds after the level
    /// loads.
    /// </summary>
    public static bool tallyCellStartFPS = false;
    public static float totalCellStartFPSFrames = 0.0f;
    public static float startTimeCellStartFPS = 0.0f;       

    /// <summary>
    /// Found in SynchronousAwake and used by TurnOnLoLOD, which needs SynchronousAwake to have run
    /// first.
    /// </summary>
    private static GameObject objLOD = null;
    private static GameObject objSceneRoot = null;
    private static GameObject objCell = null;
    private static GameObject objTorchBarriers = null;
    
    //-------------------------------------------------------------------------

    public void Awake()
    {
        // Static copies of the clip fields.
        doorSecretClip_s = doorSecretClip;
        growlClip_s = growlClip;
        ambiance1Clip_s = ambiance1Clip;
        ambiance2Clip_s = ambiance2Clip;
        checkPointClip_s = checkPointClip;

		fallingBlockStairsIdx = 0;
        fallingBlockFloorIdx = 0;
        
        SynchronousAwake();
		// Inside the editor, brightness is forced to 1.0 instead of the 0.25 set in the
		// constructor.
		if (UnityEngine.Application.isEditor)
		{
            Shader.SetGlobalFloat("_BrightnessOption", 1.0f);
            Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);
		}
    }

	public void SynchronousAwake()
	{
	
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.FINALBOSSPREP;
		
		
		// Recursively walk the world geometry tree, identifying each node with a collider
		// by its object name.  All objects with a name containing the string "_c_" will
		// recieve colliders.

		objSceneRoot = GameObject.Find("SceneRoot");

		if (objSceneRoot != null)
		{
			RecursivelyAddColliders(objSceneRoot.transform);
		}
		
		fallingBlockStairsIdx = 0;
		GameObject outGo = GameObject.Find("stairs");
		for ( int j = 0; j < rbListStairs.Length; j++ )
		{	
			// Stair blocks are named block0_rc_ to block8_rc_. The _rc_ in the name is what gives
			// them MeshColliders in RecursivelyAddColliders.
			rbListStairs[j] = (GameObject)outGo.transform.FindChild("Stairblocks/block" + j + "_rc_").gameObject;
		} 
        
        // remove the Z fighting artifacts on the stairs
        GameObject stairsObj = GameObject.Find("Stairs_c_");
        stairsObj.layer = 14;
                
        // remove the Z fighting artifacts on the upper landing
        GameObject floor1_c_ = GameObject.Find("Floor1_c_");
        MeshCollider mc_f1 = (MeshCollider)floor1_c_.GetComponent(typeof(MeshCollider));
        mc_f1.material.bouncyness = 0f;
        
		canRunStairPhysics = true;
		beginStairPhysics = false;
       
       
        fallingBlockFloorIdx = 0;
        GameObject outGo2 = GameObject.Find("Floorup");
        for ( int i = 0; i < rbListFloor.Length; i++ )
        {	
            // Floor blocks are named block0_c_ to block18_c_ under BlocksFloor.
            rbListFloor[i] = (GameObject)outGo2.transform.FindChild("BlocksFloor/block" + i + "_c_").gameObject;
		} 
        
        // remove the Z fighting artifacts on the floor
        GameObject roomLower_c_ = GameObject.Find("RoomLower_c_");
        MeshCollider mc_rl = (MeshCollider)roomLower_c_.GetComponent(typeof(MeshCollider));
        mc_rl.material.bouncyness = 0f;

        GameObject RoomLowerLo_c_ = GameObject.Find("RoomLowerLo_c_");
        MeshCollider mcrll = (MeshCollider)RoomLowerLo_c_.GetComponent(typeof(MeshCollider));
        mcrll.material.bouncyness = 0f;

        timeInUpperFloorTrigger = 0f;
        
        GameObject dirt_c_ = GameObject.Find("Dirt");
        dirt_c_.layer = 11;
        
        GameObject wallsOut_c_ = GameObject.Find("wallsOut_c_");        
        wallsOut_c_.layer = 11;
        
        GameObject wallsOutLo_c_ = GameObject.Find("wallsOutLo_c_");        
        wallsOutLo_c_.layer = 11;

        floorBlockStartTime = 0;
        stairBlockStartTime = 0;
        
        // A null previous script lets the first stair block drop without waiting for a collision.
        prevColliderScript = null;
        
        canTriggerCheckpoint = true;

        objCell = GameObject.Find("Cell");
        objLOD = GameObject.Find("LOD");
        
        objTorchBarriers = GameObject.Find("InvisiableBarriers");
        // LOD stays hidden until TurnOnLoLOD swaps it in.
        objLOD.SetActiveRecursively(false);

        ramp1 = GameObject.Find("InvisibleRamp0_c_");
        ramp2 = GameObject.Find("InvisibleRamp1_c_");

        Mirror_script.DisableMirror();
        
        adjustBrightnessRaised = false;
        tallyCellStartFPS = false;
        totalCellStartFPSFrames =0;
        startTimeCellStartFPS = 0;

	}

    /// <summary>
    /// Walks the tree depth-first and adds a MeshCollider to each node whose name contains _c_ or
    /// _rc_, unless it already has one. Afterwards Frame1_c_ is lowered by 0.001 and Frame2_c_ is
    /// shifted by -0.001 on x, both in local space.
    /// </summary>
    protected static void RecursivelyAddColliders(Transform node)
    {
        GameObject obj;
        int i;

        obj = node.gameObject;

        string nodeName = obj.name;
        bool addColliders = false;



        // The bound Length - 2 keeps Substring(i, 3) in range; names shorter than 3 characters
        // skip the loop. Example: Floor1_c_ has length 9, so i runs 0 to 6 and Substring(6, 3) is
        // _c_.
        for (i = 0; i < nodeName.Length - 2; i++)
        {
            if (nodeName.Substring(i, 3).Equals("_c_"))
                addColliders = true;
        }

        // block3_rc_ does not contain _c_, so this second scan is the one that gives the stair
        // blocks colliders.
        for (i = 0; i < nodeName.Length - 3; i++)
        {
        if (nodeName.Substring(i, 4).Equals("_rc_"))
                addColliders = true;
        }


        if (addColliders)
        {
            if (obj.GetComponent(typeof(MeshCollider)) == null)
            {
                
                obj.AddComponent(typeof(MeshCollider));
            }
        }
            

        // Children are handled before the frame nudges below; the offsets are local, so children
        // move with their parent.
        foreach (Transform sub in node)
        {
            RecursivelyAddColliders(sub);
        }

        //If this is the floor frame piece, move it down a mm so that Scratch
        //doesn't see it as a potential drop
        if (nodeName == "Frame1_c_")
        {
            Vector3 posTmp;
            posTmp = obj.transform.localPosition;
            posTmp.y -= 0.001f;
            obj.transform.localPosition = posTmp;
        }

        if (nodeName == "Frame2_c_")
        {
            Vector3 posTmp;
            posTmp = obj.transform.localPosition;
            posTmp.x -= 0.001f;
            obj.transform.localPosition = posTmp;
        }

    }

    public void Update()
    {
        // While Scratch stays in the growl trigger, the growl repeats at most once every 10
        // seconds, at Scratch's position.
        if( TriggerTest_Cell_script.inTrigger_Growl && Time.time - timeOfLastGrowl > 10.0f )
        {
            Vector3 scratchPos = scratch.GetPosition();
            AudioSource.PlayClipAtPoint(growlClip, scratchPos, 1.0f);
            timeOfLastGrowl = Time.time;
        }

        // Picks one of the two clips at random. timeOfLastAmbiance is set up to 29 seconds into
        // the future (integer Random.Range excludes 30), so the next play comes 60 to 89 seconds
        // later.
        if( Time.time - timeOfLastAmbiance > 60.0f  &&  audio != null )
        {
            audio.clip = Random.value < 0.5f ? ambiance1Clip : ambiance2Clip;
            audio.volume = 0.75f;
            audio.Play();
            
            timeOfLastAmbiance = Time.time + Random.Range(0, 30);
        }

        if( TriggerTest_Cell_script.inTrigger_StairBlocks)
        {
            beginStairPhysics = true;
        }

		if( canRunStairPhysics && beginStairPhysics && fallingBlockStairsIdx < rbListStairs.Length )
		{
            // A stair block drops only after the previous one reports a collision and 0.05 to 0.1
            // seconds have passed since it dropped, so blocks fall one at a time.
            if ( prevColliderScript == null  ||  prevColliderScript.collided )
            {
				if( Time.time - stairBlockStartTime > 0.05f + Random.Range(0f,0.05f) )
				{
					Vector3 tempScale = rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].transform.localScale;
					rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].transform.localScale = tempScale * .9f;

					blocksTopLight_Stairs_script.AddGO(rbListStairs[blockOrderStairs[fallingBlockStairsIdx]]);
					// Adding a Rigidbody hands the block to physics, with random torque up to 50
					// about x and z and a mass of 10.
					rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].layer = 13;
					Rigidbody rb = (Rigidbody) rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].AddComponent(typeof(Rigidbody));
                	rb.AddTorque(Random.value * 50f, 0, Random.value * 50f);
                	rb.mass = 10;
					BoxCollider collider = (BoxCollider) rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].AddComponent(typeof(BoxCollider));
					collider.material.bouncyness = 0f;
					prevColliderScript = (BlockCollision_Cell_script) rbListStairs[blockOrderStairs[fallingBlockStairsIdx]].AddComponent(typeof(BlockCollision_Cell_script));
				   
				   fallingBlockStairsIdx++;
				   stairBlockStartTime = Time.time;
				}
            }

        }
		
		
		// Floor blocks do not wait for collisions: one drops every 0.1 to 0.2 seconds, with zero
		// angular drag and torque up to 500.
		if(canRunStairPhysics)
		{
			if(TriggerTest_Cell_script.inTrigger_UpperFloor)
			{
				timeInUpperFloorTrigger = timeInUpperFloorTrigger + Time.deltaTime;				
			}
			
			//spread them out and wait for the player to go out of the collider (the room is small so this takes about 1sec)
			if( fallingBlockFloorIdx < rbListFloor.Length && timeInUpperFloorTrigger > 1.0f && 
				Time.time - floorBlockStartTime > 0.1f + Random.Range(0f,0.1f) )
			{			
				blocksTopLight_UpperFloor_script.AddGO(rbListFloor[blockOrderFloor[fallingBlockFloorIdx]]);
				rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].layer = 13;  
				Rigidbody rb;
				rb = (Rigidbody) rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].AddComponent(typeof(Rigidbody));
                rb.angularDrag = 0;
                rb.AddTorque(Random.value * 500f, 0, Random.value * 500f);
                rb.mass = 10;
				BoxCollider collider = (BoxCollider) rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].AddComponent(typeof(BoxCollider));
				collider.material.bouncyness = 0f;
				rbListFloor[blockOrderFloor[fallingBlockFloorIdx]].AddComponent(typeof(BlockCollision_Cell_script));
                 
				fallingBlockFloorIdx++;
				floorBlockStartTime = Time.time;
			}  
		}
		
        // A nonzero frame count stops this from restarting after the first window. Example: 60
        // frames counted between 3.0 and 4.0 seconds give fpsCellStart = 60.
        if ((Time.timeSinceLevelLoad > 3.0f) && (CellGame.totalCellStartFPSFrames == 0.0f))
        {
            CellGame.tallyCellStartFPS = true;
            CellGame.startTimeCellStartFPS = Time.time;
        }
        
        if (CellGame.tallyCellStartFPS == true)
        {
            CellGame.totalCellStartFPSFrames++;
        	if ((Time.time - CellGame.startTimeCellStartFPS) >= 1.0f)
        	{
				CellGame.tallyCellStartFPS = false;
                GB.fpsCellStart = CellGame.totalCellStartFPSFrames;	//fps
        	}
        }       


	}		


	/// <summary>
	/// Swaps the Cell geometry for LOD, turns on the invisible ramps and the torch barriers if
	/// found, makes every stair block active and hides every floor block.
	/// </summary>
	public static void TurnOnLoLOD()
	{
		objCell.SetActiveRecursively(false);
		objLOD.SetActiveRecursively(true);
        ramp1.active = true;
        ramp2.active = true;
		if(objTorchBarriers != null)
			objTorchBarriers.SetActiveRecursively(true);
		for ( int i = 0; i < rbListStairs.Length; i++ )
		{ 
			rbListStairs[i].active = true;
		}
		for ( int i = 0; i < rbListFloor.Length; i++ )
		{ 
		     rbListFloor[i].active = false;
		} 
	}
	
	/// <summary>
	/// Hides every upper-floor block.
	/// </summary>
	public static void RemoveFallingBlocks()
	{
		for ( int i = 0; i < rbListFloor.Length; i++ )
		{ 
			rbListFloor[i].active = false;
		} 
	}




	
	public static bool canTriggerCheckpoint;
	
	/// <summary>
	/// Static, so the collision wait carries across instances until SynchronousAwake clears it.
	/// </summary>
	protected static BlockCollision_Cell_script prevColliderScript;
	protected float timeOfTextCheckpointReached;

}
