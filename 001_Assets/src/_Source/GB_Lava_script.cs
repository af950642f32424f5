/*
 * Sets up a Lava basket scene and runs its battle flow. Awake puts the inspector's bundle template
 * in a static, then SynchronousAwake places Scratch, resets the shared static state and connects
 * BattleControl_script to the scene's card objects. Each frame Update first adds play minutes to
 * the stats. It then moves on scratchCanUnlockIdx: a room's trigger shows its battle card, the
 * mini boss starts after the card's mode is reached, the boss door starts the basket boss, and the
 * value 4 raises the checkpoint. scratchCanUnlockIdx, battleRoomIdx and the timing fields are
 * public statics.
 */
using UnityEngine;

// the scene controller of the Lava baskets 1-4
public class GB_Lava_script : MonoBehaviour
{
    public GameObject pickupBundleTemplate;
    public static GameObject s_pickupBundleTemplate;

    public static GameObject scratchWrapper;
    protected static Transform scratchForUnityTransform;

    // 0-2: the dragon head room whose battle card comes next, 3: the basket boss, 4: the key of the checkpoint was taken
    public static int scratchCanUnlockIdx;

    // the room whose mini boss is fought (set when its battle card is answered)
    public static int battleRoomIdx;

    public static int GB_Timeser;
    public static float GB_Timeser_time;

    public void Awake()
    {
        // SynchronousAwake is static, so it can read the template only through this static, which
        // it passes on to BattleControl_script.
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

        // a repeat game starts at the room of its mini boss marker
        string startLocationObjName = "ScratchStartLocation";
        // Statics keep their values across scene loads, so this is reset on every load, and a new
        // game starts with room 0's card. For a repeat game with marker 2, the name becomes
        // ScratchStartLocation2 and scratchCanUnlockIdx becomes 1, so room B's card is next. A
        // marker of 0 or less keeps the plain start.
        scratchCanUnlockIdx = 0;
        if (FileIO_script.IsRepeat())
        {
            int markerNum = FileIO_script.GetRepeatMiniBossMarker();
            if (markerNum > 0)
            {
                startLocationObjName += markerNum.ToString();
                scratchCanUnlockIdx = markerNum - 1;
            }
        }

        // If the scene has no object of that name, GameObject.Find returns null and the next line
        // throws.
        GameObject startLocation = GameObject.Find(startLocationObjName);
        Vector3 vec = startLocation.transform.position;
        Quaternion rot = startLocation.transform.rotation;
        scratchWrapper.transform.localPosition = new Vector3(vec.x, vec.y, vec.z);
        scratchWrapper.transform.localRotation = new Quaternion(rot.x, rot.y, rot.z, rot.w);
        scratchWrapper.transform.localScale = new Vector3(1, 1, 1);

        WalkScratch_script.WalkSpeed = 6;
        WalkScratch_script.RunSpeed = 15;

        AttenuateScratch_script.SynchronousAwake();

        GB.noUpdate = false;
        TAWindowBase.SetHints(1);

        GameObject objSceneRoot = GameObject.Find("SceneRoot");
        if (objSceneRoot != null)
        {
            GB_Final_Lava_script.RecursivelyAddColliders(objSceneRoot.transform);
        }

        TriggerTest_Lava_script.SynchronousAwake();

        GameOptions gameOptions = FileIO_script.GetCurrentOptions();
        RenderSettings.ambientLight = new Color(gameOptions.brightness, gameOptions.brightness, gameOptions.brightness, 1.0f);
        // Brightness is mapped into a narrower band here: 0 gives 0.25, 0.5 gives 0.5 and 1.0
        // gives 0.75.
        Shader.SetGlobalFloat("_BrightnessOption", gameOptions.brightness / 2.0f + 0.25f);
        Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);
        Shader.SetGlobalFloat("_ScratchAlphaFac", 1.0f);

        Key_Lava_script.SynchronousAwake();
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
        // All of BattleControl_script's scene references and its template are set before its
        // Awaken call.
        BattleControl_script.pickupBundleTemplate = s_pickupBundleTemplate;
        BattleControl_script.Awaken();

        battleRoomIdx = 0;
        // The value -1 means the level's value has not been read yet, and Update fetches it on its
        // first running frame. The minute clock starts now.
        GB_Timeser = -1;
        GB_Timeser_time = Time.time;
    }

    public void Update()
    {
        if (GB.noUpdate)
        {
            return;
        }

        if (GB_Timeser == -1)
        {
            GB_Timeser = LevelControl_script.GetTimeser();
        }
        // The clock moves on by exactly 60 instead of restarting at Time.time, so fractions carry
        // over. After a 130 s stall, it counts one minute this frame and another the next, leaving
        // 10 s in hand.
        if (Time.time - GB_Timeser_time >= 60.0f)
        {
            FileIO_script.IncrementTimeserStats_Minutes(GB_Timeser, 1);
            GB_Timeser_time += 60.0f;
        }

        // the battle card of a dragon head room (the head opens in Dragonhead_Lava_script)
        if (TriggerTest_Lava_script.inTrigger_BattleA && scratchCanUnlockIdx == 0)
        {
            ShowCard(0);
        }
        if (TriggerTest_Lava_script.inTrigger_BattleB && scratchCanUnlockIdx == 1)
        {
            ShowCard(1);
        }
        if (TriggerTest_Lava_script.inTrigger_BattleC && scratchCanUnlockIdx == 2)
        {
            ShowCard(2);
        }

        // once the card is answered the head drops it and its dragonfly waits: the mini boss battle;
        // beating it sets scratchCanUnlockIdx to the next room
        if ((TriggerTest_Lava_script.inTrigger_MiniBossA || TriggerTest_Lava_script.inTrigger_MiniBossB || TriggerTest_Lava_script.inTrigger_MiniBossC) &&
            BattleControl_script.mode == 2 && !ScoreControl_script.battleInProgress && MiniBossAI_Lava_script.mode == -1)
        {
            // This starts only while BattleControl_script.mode is 2, no battle is in progress and
            // MiniBossAI_Lava_script.mode is -1. battleRoomIdx, not which trigger fired, picks the
            // room whose boss wakes.
            MiniBossAI_Lava_script.Awaken(battleRoomIdx);
            ScoreControl_script.StartMiniBossBattle(battleRoomIdx);
        }

        // the basket boss; beating it drops the key (scratchCanUnlockIdx 4)
        if (TriggerTest_Lava_script.inTrigger_DoorBoss && scratchCanUnlockIdx == 3)
        {
            // This is cleared first so the branch runs only once. The pickup counts and the think
            // notification are then reset for the boss fight.
            scratchCanUnlockIdx = -1;

            BattleControl_script.DisableBattleCard();
            GameHUD_Pickups.numPickedUp = 0;
            GameHUD_Pickups.numThrown = 0;
            BattleControl_script.sentThinkNotification = false;

            DragonAI_Lava_script.Awaken();
            ScoreControl_script.StartBasketBossBattle();
            BattleControl_script.mode = 2;
        }

        if (scratchCanUnlockIdx == 4)
        {
            // With GB.noUpdate set, Update returns early from the next frame on, so the checkpoint
            // is raised and counted only once.
            GB.noUpdate = true;
            TAWindowBase.RaiseCheckpoint();
            GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
            FileIO_script.IncrementCheckpointReached();
        }
    }

    protected static void ShowCard(int room)
    {
        // This is cleared even when a card is already up, so a trigger that stays true can't call
        // this again. In that case the room's card is not shown at all.
        scratchCanUnlockIdx = -1;
        if (!BattleControl_script.IsActiveBattleCard())
        {
            BattleControl_script.ShowInitialCard(room);
        }
    }

    public void LateUpdate()
    {
        // This check covers a scene without the Scratch child, which SynchronousAwake only logs.
        // Because this runs in LateUpdate, the 1/16 scale overrides any scale set during the
        // frame's Update calls.
        if (scratchForUnityTransform)
        {
            scratchForUnityTransform.localScale = new Vector3(1.0f / 16.0f, 1.0f / 16.0f, 1.0f / 16.0f);
        }
    }

    // a copy of the steam template rises from the lava object, with its looping hiss
    public static void AddSteam(GameObject lavaObject, GameObject steamTemplate)
    {
        // Without a template, neither the steam nor its sound is made.
        if (steamTemplate == null)
        {
            return;
        }

        GameObject steam = (GameObject)Instantiate(steamTemplate);
        steam.transform.parent = lavaObject.transform;
        steam.transform.localPosition = Vector3.zero;

        // The sound object is a child of the steam copy, so destroying the steam also removes the
        // hiss.
        GameObject aGM = (GameObject)Instantiate(GB.ASObjectL2);
        aGM.audio.clip = SndL.L.steam;
        aGM.audio.loop = true;
        aGM.transform.parent = steam.transform;
        aGM.transform.localPosition = Vector3.zero;
        aGM.audio.Play();
    }
}
