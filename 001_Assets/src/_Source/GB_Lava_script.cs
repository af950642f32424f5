using System;
using UnityEngine;
using Random = UnityEngine.Random;

// the scene controller of the Lava baskets 1-4
public class GB_Lava_script : MonoBehaviour
{

    public GameObject pickupBundleTemplate;
    public static GameObject s_pickupBundleTemplate;
    public static GameObject s_lavaSteamTemplate;

    public AudioClip ambiance1Clip;
    public AudioClip ambiance2Clip;
    public AudioClip checkPointClip;
    public static AudioClip ambiance1Clip_s;
    public static AudioClip ambiance2Clip_s;
    public static AudioClip checkPointClip_s;

    static GameObject objSceneRoot;
    public static GameObject scratchWrapper;
    // 0-2: the dragon head room whose battle card comes next, 3: the basket boss, 4: the key of the checkpoint was taken
    public static int scratchCanUnlockIdx;
    public static int GB_Timeser;
    public static Single GB_Timeser_time;

    // the room whose mini boss is fought (set when its battle card is answered)
    public static int battleRoomIdx;

    protected static Transform scratchForUnityTransform;

    Single minfps = 1000.0f;
    protected Single timeOfLastAmbiance = -1000.0f;

    public static float lavaFlowRate = 0.1f;
    public static float fountainFlowRate = 0.1f;
    public static float glowFlowRate = -0.05f;

    public void Awake()
    {
        ambiance1Clip_s = ambiance1Clip;
        ambiance2Clip_s = ambiance2Clip;
        checkPointClip_s = checkPointClip;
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

        String startLocationObjName = "ScratchStartLocation";
        scratchCanUnlockIdx = 0;
        if (FileIO_script.IsRepeat())
        {
            int markerNum = FileIO_script.GetRepeatMiniBossMarker();
            if (markerNum > 0)
            {
                startLocationObjName += markerNum.ToString();
            }
            scratchCanUnlockIdx = markerNum - 1;
            if (scratchCanUnlockIdx < 0)
            {
                scratchCanUnlockIdx = 0;
            }
        }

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

        objSceneRoot = GameObject.Find("SceneRoot");
        if (objSceneRoot != null)
        {
            RecursivelyAddColliders(objSceneRoot.transform);
        }

        TriggerTest_Lava_script.SynchronousAwake();

        GameOptions gameOptions = FileIO_script.GetCurrentOptions();
        Color aColor = new Color(gameOptions.brightness, gameOptions.brightness, gameOptions.brightness, 1.0f);
        RenderSettings.ambientLight = aColor;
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
        BattleControl_script.pickupBundleTemplate = s_pickupBundleTemplate;
        BattleControl_script.Awaken();

        battleRoomIdx = 0;

        GB_Timeser = -1;
        GB_Timeser_time = Time.time;

        int index = 0;
        s_lavaSteamTemplate = GameObject.Find("LavaSteamTemplate");
        if (s_lavaSteamTemplate == null)
        {
            GB.SSDebug("s_lavaSteamTemplate == null");
        }

        // moving lavas
        while (true)
        {
            GameObject testObject = GameObject.Find("movingLava" + index);
            if (testObject == null)
            {
                break;
            }
            Flow_Lava_script tFSL = (Flow_Lava_script)testObject.AddComponent(typeof(Flow_Lava_script));
            tFSL.rate = lavaFlowRate;

            BoxCollider boxc = (BoxCollider)testObject.AddComponent(typeof(BoxCollider));
            boxc.isTrigger = true;
            testObject.layer = 15;
            index++;

            GameObject aGM = (GameObject)Instantiate(GB.ASObjectL2);
            aGM.audio.clip = SndL.L.lavaFlowBubbly;
            aGM.audio.loop = true;
            aGM.transform.parent = testObject.transform;
            aGM.transform.localPosition = Vector3.zero;

            AddSteam(testObject, s_lavaSteamTemplate);
        }


        // glowing lavas
        index = 0;
        while (true)
        {
            GameObject testObject = GameObject.Find("GlowLava" + index);
            if (testObject == null)
            {
                break;
            }
            Flow_Lava_script tFSL = (Flow_Lava_script)testObject.AddComponent(typeof(Flow_Lava_script));
            tFSL.rate = glowFlowRate;

            index++;
        }


        // fountains
        index = 0;
        while (true)
        {
            GameObject testObject = GameObject.Find("lavaFountain" + index);
            if (testObject == null)
            {
                break;
            }
            Flow_Lava_script tFSL = (Flow_Lava_script)testObject.AddComponent(typeof(Flow_Lava_script));
            tFSL.rate = fountainFlowRate;

            index++;

            GameObject aGM = (GameObject)Instantiate(GB.ASObjectL2);
            aGM.audio.clip = SndL.L.lavaFlow1;
            aGM.audio.loop = true;
            aGM.transform.parent = testObject.transform;
            aGM.transform.localPosition = Vector3.zero;

            AddSteam(testObject, s_lavaSteamTemplate);
        }


        // fire blasts
        GameObject flameThrowerForVents = GameObject.Find("FlameThrowerForVents");
        index = 0;
        if (flameThrowerForVents != null)
        {
            while (true)
            {
                GameObject testObject = GameObject.Find("FireBlast" + index);
                if (testObject == null)
                {
                    break;
                }
                GameObject yyy = (GameObject)Instantiate(flameThrowerForVents);
                yyy.transform.position = testObject.transform.position;
                yyy.transform.rotation = testObject.transform.rotation;
                FlameThrower_Lava_script zzz = (FlameThrower_Lava_script)yyy.AddComponent(typeof(FlameThrower_Lava_script));

                GameObject aGM = (GameObject)Instantiate(GB.ASObjectL3);
                aGM.audio.clip = SndL.L.flameThrower;
                aGM.audio.loop = true;
                aGM.transform.parent = yyy.transform;
                aGM.transform.localPosition = Vector3.zero;

                zzz.Initialize(index);
                index++;
            }

            Destroy(flameThrowerForVents);
        }
    }


    // steam rising from a lava: a copy of the steam template, with its hiss, on the lava object
    public static void AddSteam(GameObject lavaObject, GameObject steamTemplate)
    {
        if (steamTemplate == null)
        {
            return;
        }

        GameObject steam = (GameObject)Instantiate(steamTemplate);
        steam.transform.parent = lavaObject.transform;
        steam.transform.localPosition = Vector3.zero;

        GameObject aGM = (GameObject)Instantiate(GB.ASObjectL2);
        aGM.audio.clip = SndL.L.steam;
        aGM.audio.loop = true;
        aGM.transform.parent = steam.transform;
        aGM.transform.localPosition = Vector3.zero;
    }


    protected static void RecursivelyAddColliders(Transform node)
    {
        GameObject child = node.gameObject;
        String name = child.name;
        bool boolIsCube = false;

        for (int jIdx = 0; jIdx < name.Length - 2; jIdx++)
        {
            if (name.Substring(jIdx, 3).Equals("_c_"))
            {
                boolIsCube = true;
            }
        }
        for (int jIdx = 0; jIdx < name.Length - 3; jIdx++)
        {
            if (name.Substring(jIdx, 4).Equals("_rc_"))
            {
                boolIsCube = true;
            }
        }

        if (boolIsCube)
        {
            if (child.GetComponent(typeof(MeshCollider)) == null)
            {
                child.AddComponent(typeof(MeshCollider));
            }
        }

        // transverse all children
        foreach (Transform child1 in node)
        {
            RecursivelyAddColliders(child1);
        }
    }


    public void Update()
    {
        if (GB.noUpdate)
        {
            return;
        }
        Single fps = 1.0f / Time.smoothDeltaTime;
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

        if (Time.time > 10.0f && fps < minfps)
        {
            minfps = fps;
        }

        if (GB.debugBuild)
        {
            guiText.text = fps.ToString("#,##0.0 : ") + minfps.ToString("#,##0.0");
        }
        else
        {
            guiText.text = "";
        }

        if (GB_Timeser == -1)
        {
            GB_Timeser = LevelControl_script.GetTimeser();
        }
        if (Time.time - GB_Timeser_time >= 60.0f)
        {
            FileIO_script.IncrementTimeserStats_Minutes(GB_Timeser, 1);
            GB_Timeser_time += 60.0f;
        }

        if (Time.time - timeOfLastAmbiance > 60.0f)
        {
            audio.clip = Random.value < 0.5f ? ambiance1Clip : ambiance2Clip;
            audio.volume = 0.75f;
            audio.Play();

            timeOfLastAmbiance = Time.time + Random.Range(0, 30);
        }

        // the battle card of a dragon head room (the head opens in Dragonhead_Lava_script)
        if (TriggerTest_Lava_script.inTrigger_BattleA && scratchCanUnlockIdx == 0)
        {
            scratchCanUnlockIdx = -1;
            if (!BattleControl_script.IsActiveBattleCard())
            {
                BattleControl_script.ShowInitialCard(0);
            }
        }
        if (TriggerTest_Lava_script.inTrigger_BattleB && scratchCanUnlockIdx == 1)
        {
            scratchCanUnlockIdx = -1;
            if (!BattleControl_script.IsActiveBattleCard())
            {
                BattleControl_script.ShowInitialCard(1);
            }
        }
        if (TriggerTest_Lava_script.inTrigger_BattleC && scratchCanUnlockIdx == 2)
        {
            scratchCanUnlockIdx = -1;
            if (!BattleControl_script.IsActiveBattleCard())
            {
                BattleControl_script.ShowInitialCard(2);
            }
        }

        // the mini boss, once its card was answered; beating it sets scratchCanUnlockIdx to the next room
        if ((TriggerTest_Lava_script.inTrigger_MiniBossA || TriggerTest_Lava_script.inTrigger_MiniBossB || TriggerTest_Lava_script.inTrigger_MiniBossC) &&
            scratchCanUnlockIdx == -1 && !BattleControl_script.IsActiveBattleCard() && !ScoreControl_script.battleInProgress)
        {
            MiniBossAI_Lava_script.Awaken(battleRoomIdx);
            ScoreControl_script.StartMiniBossBattle(battleRoomIdx);
        }

        // the basket boss; beating it drops the key (scratchCanUnlockIdx 4)
        if (TriggerTest_Lava_script.inTrigger_DoorBoss && scratchCanUnlockIdx == 3)
        {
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
            GB.noUpdate = true;
            TAWindowBase.RaiseCheckpoint();
            GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
            FileIO_script.IncrementCheckpointReached();
        }
    }


    public void LateUpdate()
    {
        if (scratchForUnityTransform)
        {
            scratchForUnityTransform.localScale = new Vector3(1.0f / 16.0f, 1.0f / 16.0f, 1.0f / 16.0f);
        }
    }
}
