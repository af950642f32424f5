/*
 * Runs the machine level's per-frame game logic. Awake copies inspector clips and templates into
 * static fields, makes a hidden clone of the shared explosion prefab, starts one looping chopper
 * sound and then calls SynchronousAwake. Update reads trigger flags that other scripts set in
 * order to open doors, show battle cards, start battles, raise the checkpoint and handle falls,
 * and it also gathers frame-rate figures and per-minute play-time stats. Most state is shared
 * through static fields; for example, KeyCollision_Machine_script writes a room index into
 * scratchCanUnlockIdx, and Update sets it back to -1 once that room is handled. LateUpdate then
 * fixes one transform's scale.
 */
using UnityEngine;

public partial class GB_Machine_script : MonoBehaviour
{
    // initialization in Awake, so done before any other game code
    public GameObject pickupBundleTemplate;
    /// <summary>
    /// Static copy of pickupBundleTemplate, assigned in Awake.
    /// </summary>
    public static GameObject s_pickupBundleTemplate = null;
    public AudioClip ambiance1Clip;
    public AudioClip ambiance2Clip;
    public AudioClip checkPointClip;
    public static AudioClip ambiance1Clip_s;
    public static AudioClip ambiance2Clip_s;
    public static AudioClip checkPointClip_s;
    private static GameObject objSceneRoot;
    public static GameObject scratchWrapper;
    /// <summary>
    /// Set from Key_Machine_script.battleLocationIdx when the key is touched; Update handles 0 to 3
    /// as rooms A to D and 4 as the checkpoint, and resets it to -1 after a room is handled,
    /// keeping the old value in prevScratchCanUnlockIdx.
    /// </summary>
    public static int scratchCanUnlockIdx;
    public static int prevScratchCanUnlockIdx;
    /// <summary>
    /// A value of -1 means not fetched yet, and Update then loads it from LevelControl_script;
    /// GB_Timeser_time is the time from which whole minutes are credited.
    /// </summary>
    public static int GB_Timeser;
    public static float GB_Timeser_time;
    public static GameObject wallDoor;
    public static GameObject dungeon4Pad;
    // which elevator should emerge
    public static int battleRoomIdx;
    /// <summary>
    /// Update clears this each frame before its two fall checks set it again; playedWaaah makes the
    /// scream start only once while it stays true.
    /// </summary>
    public static bool fellOverEdge;
    public static bool playedWaaah;
    protected static Transform scratchForUnityTransform;
    public GameObject explosionPrefab;
    public static GameObject explosionPrefab_s;
    public GameObject chopperSoundObj;
    protected float timeOfTextCheckpointReached;
    public static bool canTriggerCheckpoint;
    /// <summary>
    /// Lowest fps seen once Time.time passes 10; it starts high so the first such sample replaces
    /// it.
    /// </summary>
    private float minfps = 1000;
    protected float timeOfLastAmbiance = -1000;
    public void Awake()
    {
        ambiance1Clip_s = ambiance1Clip;
        ambiance2Clip_s = ambiance2Clip;
        checkPointClip_s = checkPointClip;
        
		GB_Machine_script.s_pickupBundleTemplate = this.pickupBundleTemplate;
        if (GB.explosionPrefab_s == null)
        {
            GB.SSDebug("GB.explosionPrefab null");
        }
        // Cloned from GB's shared prefab and then made inactive, so explosionPrefab_s holds a
        // hidden instance owned by this scene.
        this.explosionPrefab = (GameObject)GameObject.Instantiate(GB.explosionPrefab_s);
        if (this.explosionPrefab == null)
        {
            GB.SSDebug("explosionPrefab null");
        }
        GB_Machine_script.explosionPrefab_s = this.explosionPrefab;
        GB_Machine_script.explosionPrefab_s.active = false;

        // One unparented looping copterLight source at half volume; Update moves it to the nearest
        // chopper each frame.
        this.chopperSoundObj = (GameObject)GameObject.Instantiate(GB.ASObjectM1);
        this.chopperSoundObj.transform.parent = null;
        this.chopperSoundObj.transform.localPosition = Vector3.zero;
        this.chopperSoundObj.transform.localRotation = Quaternion.identity;
        this.chopperSoundObj.audio.clip = SndM.M.copterLight;
        this.chopperSoundObj.audio.loop = true;
        this.chopperSoundObj.audio.volume = 0.5f;
        this.chopperSoundObj.audio.Play();

        // Runs last, after every static above has been assigned.
        SynchronousAwake();
    }

    /// <summary>
    /// Ease-in/ease-out curve on 0..1: the first half rises quadratically to 0.5 and the second
    /// half mirrors it. For example, 0.25 gives 0.125 and 0.75 gives 0.875. Inputs below 0 give 0,
    /// inputs above 1 give 1, and 0.5 gives 0.5 from the second branch, so the curve has no jump
    /// there.
    /// </summary>
    protected float MotionFunction(float x)
    {
        if (x < 0.5f)
        {
            x *= 2;
            if (x < 0)
            {
                x = 0;
            }
            if (x > 1)
            {
                x = 1;
            }
            return x * x / 2;
        }
        else
        {
            x = (x - 0.5f) * 2;
            if (x < 0)
            {
                x = 0;
            }
            if (x > 1)
            {
                x = 1;
            }
            return ((1 - (1 - x) * (1 - x)) / 2) + 0.5f;
        }
    }

    /// <summary>
    /// Adds a MeshCollider to each node whose name contains "_c_" or "_rc_" anywhere and has none
    /// yet, then recurses depth-first into every child. For example, "wall_c_01" matches at index
    /// 4, and names shorter than three characters never match.
    /// </summary>
    protected static void RecursivelyAddColliders(Transform node)
    {
        GameObject go = node.gameObject;

        string s = go.name;
        bool shouldAddCollider = false;
        // The bounds keep Substring in range: a five-character name is checked from i = 0 to 2.
        for (int i = 0; i < s.Length - 2; i++)
        {
            if (s.Substring(i, 3).Equals("_c_"))
            {
                shouldAddCollider = true;
            }
        }
        for (int i = 0; i < s.Length - 3; i++)
        {
            if (s.Substring(i, 4).Equals("_rc_"))
            {
                shouldAddCollider = true;
            }
        }

        if (shouldAddCollider)
        {
            if (go.GetComponent(typeof(MeshCollider)) == null)
            {
                go.AddComponent(typeof(MeshCollider));
            }
        }

        foreach (Transform child in node)
        {
            RecursivelyAddColliders(child);
        }
    }

    public void Update()
    {
		// Update sets this flag itself on reaching the checkpoint, which halts all of the logic
		// below.
		if (GB.noUpdate) {
			return;
		}
		
        // Samples of 10000 fps or more, such as those from a near-zero delta, are kept out of the
        // maximum and the running total, but framesTotal still counts them.
        float fps = 1.0f / Time.smoothDeltaTime;
        if (fps < GB.fpsMin)
        {
            GB.fpsMin = fps;
        }
        if (fps > GB.fpsMax && fps < 10000)
        {
            GB.fpsMax = fps;
        }
        if (fps < 10000)
        {
            GB.fpsTotal += fps;
        }
        GB.framesTotal++;

        if (Time.time > 10 && fps < this.minfps)
        {
            this.minfps = fps;
        }
        if (GB.debugBuild)
        {
            // The debug text shows the current fps, then " : ", then the lowest fps.
            this.guiText.text = fps.ToString("#,##0.0 : ") + this.minfps.ToString("#,##0.0");
        }
        else
        {
            this.guiText.text = "";
        }

        if (GB_Machine_script.GB_Timeser == -1)
        {
            GB_Machine_script.GB_Timeser = LevelControl_script.GetTimeser();
        }
        // Credits one minute once 60 s have passed since GB_Timeser_time, and then moves that base
        // forward by 60 rather than to now, so leftover seconds carry over. For example, at
        // Time.time 130 with a base of 60, one minute is credited and the base becomes 120. At
        // most one minute is credited per frame.
        if (Time.time - GB_Machine_script.GB_Timeser_time >= (1 * 60))
        {
            FileIO_script.IncrementTimeserStats_Minutes(GB_Machine_script.GB_Timeser, 1);
            GB_Machine_script.GB_Timeser_time += (1 * 60);
        }

        this.audio.clip = SndM.M.machineAmbient;
        this.audio.loop = true;
        this.audio.volume = 0.25f;
        // Play is called only when the source is idle, so the loop isn't restarted every frame.
        if (!this.audio.isPlaying)
        {
            this.audio.Play();
        }

        // Picks the chopper closest to the camera by squared distance, which avoids a square root,
        // and moves the single chopper sound there. If there are no choppers, the sound stays
        // where it was.
        float minDist = 10000000f;
        int i;
        float f;
        for (i = 0; i < PlaceLights_Machine_script.choppers.Length; i++)
        {
            f = (Camera.main.transform.position - PlaceLights_Machine_script.choppers[i].transform.position).sqrMagnitude;
            if (f < minDist)
            {
                minDist = f;
                this.chopperSoundObj.transform.position = PlaceLights_Machine_script.choppers[i].transform.position;
                this.chopperSoundObj.transform.rotation = PlaceLights_Machine_script.choppers[i].transform.rotation;
            }
        }

        // Each door opens only while its doorOpened flag is false; the Door1 trigger opens door
        // index 2 and passes 2.5.
        if ((TriggerTest_Machine_script.enterTrigger_Door0) &&
            (!Door_Machine_script.doorOpened[0]))
        {
            Door_Machine_script.Open(0);
        }

        if ((TriggerTest_Machine_script.enterTrigger_Door1) &&
            (!Door_Machine_script.doorOpened[2]))
        {
            Door_Machine_script.Open(2, 2.5f);
        }

        // In rooms A to C, the index is consumed (set to -1) as soon as the player is in the
        // matching room, even when a card is already active and no new card is shown.
        if (TriggerTest_Machine_script.inTrigger_RoomA && GB_Machine_script.scratchCanUnlockIdx == 0)
        {
            GB_Machine_script.prevScratchCanUnlockIdx = GB_Machine_script.scratchCanUnlockIdx;
            GB_Machine_script.scratchCanUnlockIdx = -1;
            if (!BattleControl_script.IsActiveBattleCard())
            {
                BattleControl_script.ShowInitialCard(0);
            }
        }
        if (TriggerTest_Machine_script.inTrigger_RoomB && GB_Machine_script.scratchCanUnlockIdx == 1)
        {
            GB_Machine_script.prevScratchCanUnlockIdx = GB_Machine_script.scratchCanUnlockIdx;
            GB_Machine_script.scratchCanUnlockIdx = -1;
            if (!BattleControl_script.IsActiveBattleCard())
            {
                BattleControl_script.ShowInitialCard(1);
            }
        }
        if (TriggerTest_Machine_script.inTrigger_RoomC && GB_Machine_script.scratchCanUnlockIdx == 2)
        {
            GB_Machine_script.prevScratchCanUnlockIdx = GB_Machine_script.scratchCanUnlockIdx;
            GB_Machine_script.scratchCanUnlockIdx = -1;
            if (!BattleControl_script.IsActiveBattleCard())
            {
                BattleControl_script.ShowInitialCard(2);
            }
        }
        // Room D starts the basket boss battle instead, and sets BattleControl mode 2, which the
        // fall handling below sets back to 0.
        if (TriggerTest_Machine_script.inTrigger_RoomD && GB_Machine_script.scratchCanUnlockIdx == 3)
        {
            GB_Machine_script.prevScratchCanUnlockIdx = GB_Machine_script.scratchCanUnlockIdx;
            GB_Machine_script.scratchCanUnlockIdx = -1;
            RobotAI_Machine_script.Awaken();
            Door_Machine_script.Open(1);
            ScoreControl_script.StartBasketBossBattle();
            BattleControl_script.mode = 2;
        }

        // All three battle triggers use the shared battleRoomIdx rather than an index of their
        // own, and each fires only while no battle is in progress.
        if (TriggerTest_Machine_script.inTrigger_BattleA && !ScoreControl_script.battleInProgress)
        {
            ElevatorAI_Machine_script.Awaken(GB_Machine_script.battleRoomIdx);
            ScoreControl_script.StartMiniBossBattle(GB_Machine_script.battleRoomIdx);
        }
        if (TriggerTest_Machine_script.inTrigger_BattleB && !ScoreControl_script.battleInProgress)
        {
            ElevatorAI_Machine_script.Awaken(GB_Machine_script.battleRoomIdx);
            ScoreControl_script.StartMiniBossBattle(GB_Machine_script.battleRoomIdx);
        }
        if (TriggerTest_Machine_script.inTrigger_BattleC && !ScoreControl_script.battleInProgress)
        {
            ElevatorAI_Machine_script.Awaken(GB_Machine_script.battleRoomIdx);
            ScoreControl_script.StartMiniBossBattle(GB_Machine_script.battleRoomIdx);
        }

        // Because noUpdate is set, later frames return early, so this block doesn't repeat while
        // the flag stays set.
        if (GB_Machine_script.scratchCanUnlockIdx == 4)
        {
            GB.noUpdate = true;
			TAWindowBase.RaiseCheckpoint();
			GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
            FileIO_script.IncrementCheckpointReached();
        }

        // A fall is detected when vertical speed drops below -50. The first such frame plays waaah
        // at full volume; on later frames the volume is 1 - (-50 - vy)/100, clamped to 0..1, so vy
        // = -100 gives 0.5 and vy = -150 or faster gives 0.
        GB_Machine_script.fellOverEdge = false;
        Vector3 v = WalkScratch_script.controller.velocity;
        if (v.y < -50)
        {
            GB_Machine_script.fellOverEdge = true;
            WalkScratch_script.scratchBreathingAudio.audio.Stop();
            if (!GB_Machine_script.playedWaaah)
            {
                GB_Machine_script.playedWaaah = true;
                GB.ASObject2.audio.clip = SndM.M.waaah;
                GB.ASObject2.audio.loop = false;
                GB.ASObject2.audio.Play();
                GB.ASObject2.audio.volume = 1f;
            }
            else
            {
                GB.ASObject2.audio.volume = 1f - (-50f - WalkScratch_script.controller.velocity.y) / 100f;
                if (GB.ASObject2.audio.volume < 0)
                {
                    GB.ASObject2.audio.volume = 0;
                }
                if (GB.ASObject2.audio.volume > 1)
                {
                    GB.ASObject2.audio.volume = 1;
                }
            }
        }

        // This is a hard fall: the wrapper is more than 20 units below WalkScratch_script.lastY
        // while no retrace window is active. The flag returned by GotBlasted chooses between
        // raising a restart window and raising a retrace window.
        if (GB_Machine_script.scratchWrapper.transform.position.y < WalkScratch_script.lastY - 20 && !TAWindowBase.isActiveRetraceDied)
        {
            GB_Machine_script.fellOverEdge = true;
            bool gameOver = ScoreControl_script.GotBlasted();
            ScoreControl_script.EndAllBattles();
            // If a type-0 battle was running, the mini boss is put back at the first locator for
            // its room before the battle flag is cleared.
            if (ScoreControl_script.battleInProgress && ScoreControl_script.battleTypeInProgress == 0 && ElevatorAI_Machine_script.miniBoss != null && ElevatorAI_Machine_script.battleRoomIdx >= 0)
            {
                ElevatorAI_Machine_script.miniBoss.transform.position = ElevatorAI_Machine_script.miniBossLocator[ElevatorAI_Machine_script.battleRoomIdx, 0].transform.position;
                ElevatorAI_Machine_script.miniBoss.transform.localRotation = ElevatorAI_Machine_script.miniBossLocator[ElevatorAI_Machine_script.battleRoomIdx, 0].transform.rotation;
            }
            ScoreControl_script.battleInProgress = false;
            if (BattleControl_script.mode == 2)
            {
                BattleControl_script.mode = 0;
            }
            if (gameOver)
            {
                ScoreControl_script.EndFact();
                ScoreControl_script.EndMiniBossBattle();
                ScoreControl_script.EndBasketBossBattle();
                TAWindowBase.RaiseRestartDied(true, 2f);
            }
            else
            {
                TAWindowBase.RaiseRetraceDied(true, 2f);
            }
        }
    }

    public void LateUpdate()
    {
        // A Unity object tests false when it is null or destroyed. LateUpdate runs after every
        // Update, so this 1/16 scale overrides any scale set during the frame.
        if (GB_Machine_script.scratchForUnityTransform)
        {
            GB_Machine_script.scratchForUnityTransform.localScale = new Vector3(0.0625f, 0.0625f, 0.0625f);
        }
    }

}
