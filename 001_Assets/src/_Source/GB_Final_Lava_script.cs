/*
 * Sets up and runs a lava level. Awake copies inspector assets into static fields, places the
 * player wrapper at its start marker, and gives numbered scene objects flow scripts, trigger
 * colliders, looping audio and steam. It also spawns fire vents and parks two closing platforms
 * and the boss elevator pad at their starting points. Each frame, Update gathers frame-rate
 * statistics, logs play minutes, plays ambiance, reacts to flags from TriggerTest_Lava_script,
 * animates the platforms and the portal warp, and then calls HandleMode, a state machine on
 * finalMode that drives the boss battle. Almost all state is static, so SynchronousAwake must run
 * before the first Update.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GB_Final_Lava_script : MonoBehaviour
{

    public GameObject pickupBundleTemplate;
    public static GameObject s_pickupBundleTemplate;
    /// <summary>
    /// Found by name in SynchronousAwake and handed to GB_Lava_script.AddSteam for each moving lava
    /// and fountain.
    /// </summary>
    public static GameObject s_lavaSteamTemplate;

    public AudioClip ambiance1Clip;
    public AudioClip ambiance2Clip;
    public AudioClip checkPointClip;
    /// <summary>
    /// Static copies of the inspector fields, filled in Awake.
    /// </summary>
    public static AudioClip ambiance1Clip_s;
    public static AudioClip ambiance2Clip_s;
    public static AudioClip checkPointClip_s;

    /// <summary>
    /// Root whose whole hierarchy is scanned for collider-tagged names.
    /// </summary>
    static GameObject objSceneRoot;
    public static GameObject scratchWrapper;
    public static GameObject scratchStartLoc;
    public static GameObject scratchStartAtTopLoc;
    public static int scratchCanUnlockIdx;
    /// <summary>
    /// -1 means the id has not been fetched yet. Update asks LevelControl_script for it on the
    /// first frame. GB_Timeser_time is the base of the current minute and moves forward in
    /// 60-second steps.
    /// </summary>
    public static int GB_Timeser;
    public static Single GB_Timeser_time;

    public static GameObject eggPrefab;

    public Texture2D c1;
    public Texture2D c2;
    public Texture2D c3;
    public Texture2D c4;
    public Texture2D c5;
    /// <summary>
    /// Countdown digit textures; HandleMode shows c5_s down to c1_s as countdownIdx goes from 5 to
    /// 1.
    /// </summary>
    public static Texture2D c1_s;
    public static Texture2D c2_s;
    public static Texture2D c3_s;
    public static Texture2D c4_s;
    public static Texture2D c5_s;

    public static GameObject wallDoor;
    public static int battleRoomIdx;

    public static GameObject platform0;
    public static GameObject platform0Start;
    public static GameObject platform0Stop;
    /// <summary>
    /// closePlatform0 asks for the motion, and closedPlatform0 latches true once it ends so the
    /// request is not raised again. A start time of -1 marks motion not yet begun.
    /// </summary>
    public static bool closePlatform0;
    public static bool closedPlatform0;
    public static Single closePlatform0StartTime;

    public static GameObject platform1;
    public static GameObject platform1Start;
    public static GameObject platform1Stop;
    public static bool closePlatform1;
    public static bool closedPlatform1;
    public static Single closePlatform1StartTime;


    /// <summary>
    /// Lowest smoothed fps seen after the first 10 seconds, shown only in debug builds.
    /// </summary>
    Single minfps = 1000.0f;
    public static GameObject bossElevatorPad;
    public static GameObject countdown;
    public static GameObject bossForce;
    public static AudioSource s_audio;

    /// <summary>
    /// The "Scratch" child under the wrapper; LateUpdate forces its scale every frame.
    /// </summary>
    protected static Transform scratchForUnityTransform;



    // portal stuff
    public static GameObject portal;
    /// <summary>
    /// True during the 0.5-second portal warp; the start time and position are sampled once when it
    /// begins.
    /// </summary>
    public static bool inPortal;
    public static Single inPortalStartTime;
    public static Vector3 inPortalStartPos;



    /// <summary>
    /// Starting at -1000 makes the first Update already play a clip, since Time.time + 1000 &gt;
    /// 60.
    /// </summary>
    protected Single timeOfLastAmbiance = -1000.0f;
    protected Single timeOfTextCheckpointReached;

    public static bool canTriggerCheckpoint;

    /// <summary>
    /// 0 waits for the boss door, 1 starts the fight, 2 raises the pad during the countdown, 3
    /// idles the dragon, 4 waits, 5 ends the battle, 6 lowers the pad, 7 resets its height, 8 ends
    /// the sequence.
    /// </summary>
    public static int finalMode;
    public static int countdownIdx;
    public static Single countdownTimer;
    public static bool wonFinalBattle;



    /// <summary>
    /// Indexed by the numeric suffix of movingLavaN, lavaFountainN and GlowLavaN. The number of
    /// objects found with each prefix must not exceed the array length (13, 10 and 13), because the
    /// index reads the array directly.
    /// </summary>
    public static float[] lavaFlowRates = new float[] { 0.1f, 0.05f, 0.1f, 0.01f, 0.1f, 0.01f, 0.02f, 0.1f, 0.02f, 0.1f, 0.1f, 0.1f, 0.1f };
    public static float[] fountainFlowRates = new float[] { 0.1f, 0.08f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };
    public static float[] glowFlowRates = new float[] { -0.05f, -0.01f, -0.05f, -0.01f, -0.05f, -0.01f, -0.02f, -0.05f, -0.02f, -0.05f, -0.05f, -0.05f, -0.05f };

    /// <summary>
    /// Copies instance values into statics before SynchronousAwake, because the static HandleMode
    /// later reads s_audio and the c?_s textures.
    /// </summary>
    public void Awake()
    {
        ambiance1Clip_s = ambiance1Clip;
        ambiance2Clip_s = ambiance2Clip;
        checkPointClip_s = checkPointClip;

        s_audio = audio;

        c1_s = c1;
        c2_s = c2;
        c3_s = c3;
        c4_s = c4;
        c5_s = c5;

        SynchronousAwake();
    }



    public static void SynchronousAwake()
    {
        GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;

        scratchWrapper = GameObject.Find("ScratchWrapper");
        GB.scratchWrapper = scratchWrapper;

        // A missing child is only logged; LateUpdate tests the transform before using it.
        scratchForUnityTransform = scratchWrapper.transform.FindChild("Scratch");
        if (scratchForUnityTransform == null)
        {
            GB.SSDebug("scratchForUnityTransform == null");
        }
        /////////

        String scratchStartName = "ScratchStart0";
        scratchCanUnlockIdx = 0;
        // The null checks here only log, and the lines below dereference scratchStartLoc, so the
        // scene must contain it.
        scratchStartLoc = GameObject.Find(scratchStartName);
        if (scratchStartLoc == null)
        {
            GB.SSDebug("scratchStartLoc == null");
        }

        scratchStartAtTopLoc = GameObject.Find("ScratchStartLocationTop");
        if (scratchStartAtTopLoc == null)
        {
            GB.SSDebug("scratchStartAtTopLoc == null");
        }
        //////////

        Vector3 vscratchStartLocLocalPosition = scratchStartLoc.transform.position;
        Quaternion qscratchStartLocLocalRotation = scratchStartLoc.transform.rotation;

        scratchWrapper.transform.localPosition = new Vector3(vscratchStartLocLocalPosition.x, vscratchStartLocLocalPosition.y, vscratchStartLocLocalPosition.z);
        scratchWrapper.transform.localRotation = new Quaternion(qscratchStartLocLocalRotation.x, qscratchStartLocLocalRotation.y, qscratchStartLocLocalRotation.z, qscratchStartLocLocalRotation.w);
        scratchWrapper.transform.localScale = new Vector3(1, 1, 1);

        WalkScratch_script.WalkSpeed = 6;
        WalkScratch_script.RunSpeed = 15;

        AttenuateScratch_script.SynchronousAwake();
        /////////
        GB.noUpdate = false;
        if (GB.ND)
        {
            GB.SSDebug("19");
        }
        TAWindowBase.SetHints(1);

        objSceneRoot = GameObject.Find("SceneRoot");


        // Colliders are added only when SceneRoot exists; other setup continues either way.
        if (objSceneRoot != null)
        {
            Transform root = objSceneRoot.transform;
            RecursivelyAddColliders(root);
        }


        TriggerTest_Lava_script.SynchronousAwake();

        GameOptions gameOptions = FileIO_script.GetCurrentOptions();
        // The brightness becomes a grey ambient light, and the shader gets brightness / 2 + 0.25,
        // so brightness 1.0 gives 0.75 and 0.5 gives 0.5.
        Color aColor = new Color(gameOptions.brightness, gameOptions.brightness, gameOptions.brightness, 1.0f);
        RenderSettings.ambientLight = aColor;
        Shader.SetGlobalFloat("_BrightnessOption", gameOptions.brightness / 2.0f + 0.25f);

        Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);
        Shader.SetGlobalFloat("_ScratchAlphaFac", 1.0f);


        Key_Lava_script.SynchronousAwake();
        ScoreControl_script.Healed();

        GB_Timeser = -1;
        GB_Timeser_time = Time.time;

        // One counter serves every discovery loop and is reset before each one.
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
            // The index is read before it is incremented, so object N gets lavaFlowRates[N].
            tFSL.rate = lavaFlowRates[index];

            // Each moving lava also gets a trigger box on layer 15.
            BoxCollider boxc = (BoxCollider)testObject.AddComponent(typeof(BoxCollider));
            boxc.isTrigger = true;
            testObject.layer = 15;
            index++;

            // A looping audio child is placed at the lava's origin.
            GameObject aGM = (GameObject)Instantiate(GB.ASObjectL2);
            aGM.audio.clip = SndL.L.lavaFlowBubbly;
            aGM.audio.loop = true;
            aGM.transform.parent = testObject.transform;
            aGM.transform.localPosition = Vector3.zero;

            GB_Lava_script.AddSteam(testObject, s_lavaSteamTemplate);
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
            tFSL.rate = glowFlowRates[index];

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
            tFSL.rate = fountainFlowRates[index];

            index++;

            GameObject aGM = (GameObject)Instantiate(GB.ASObjectL2);
            aGM.audio.clip = SndL.L.lavaFlow1;
            aGM.audio.loop = true;
            aGM.transform.parent = testObject.transform;
            aGM.transform.localPosition = Vector3.zero;

            GB_Lava_script.AddSteam(testObject, s_lavaSteamTemplate);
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
                GameObject flameThrower = (GameObject)Instantiate(flameThrowerForVents);
                flameThrower.transform.position = testObject.transform.position;
                flameThrower.transform.rotation = testObject.transform.rotation;
                FlameThrower_Lava_script flameThrowerScript = (FlameThrower_Lava_script)flameThrower.AddComponent(typeof(FlameThrower_Lava_script));

                GameObject aGM = (GameObject)Instantiate(GB.ASObjectL3);
                aGM.audio.clip = SndL.L.flameThrower;
                aGM.audio.loop = true;
                aGM.transform.parent = flameThrower.transform;
                aGM.transform.localPosition = Vector3.zero;

                // Every vent is initialized with its own index. Vent 0 then gets a second
                // Initialize call with index 1 and the values 3, 3 and 0.
                flameThrowerScript.Initialize(index);

                if (index == 0)
                {
                    flameThrowerScript.Initialize(index + 1, 3.0f, 3.0f, 0.0f);
                }
                index++;

            }

        }
        if (flameThrowerForVents != null)
        {
            Destroy(flameThrowerForVents);
        }

        ////

        // closing lavas

        // 0
        platform0 = GameObject.Find("platform0_c_");
        if (platform0 == null)
        {
            GB.SSDebug("platform0 == null");
        }
        platform0Start = GameObject.Find("aMiniBossB5start0");
        if (platform0Start == null)
        {
            GB.SSDebug("platform0Start == null");
        }
        platform0Stop = GameObject.Find("aMiniBossB4end0");
        if (platform0Stop == null)
        {
            GB.SSDebug("platform0Stop == null");
        }
        closePlatform0 = false;
        closedPlatform0 = false;
        closePlatform0StartTime = -1.0f;

        // The platform starts at its start marker. The checks above only log, so a missing object
        // or marker throws here.
        platform0.transform.position = platform0Start.transform.position;

        // 1
        platform1 = GameObject.Find("platform1_c_");
        if (platform1 == null)
        {
            GB.SSDebug("platform1 == null");
        }
        platform1Start = GameObject.Find("bMiniBossB5start1");
        if (platform1Start == null)
        {
            GB.SSDebug("platform1Start == null");
        }
        platform1Stop = GameObject.Find("bMiniBossB5end1");
        if (platform1Stop == null)
        {
            GB.SSDebug("platform1Stop == null");
        }
        closePlatform1 = false;
        closedPlatform1 = false;
        closePlatform1StartTime = -1.0f;

        platform1.transform.position = platform1Start.transform.position;



        ///
        // boss stuff
        bossElevatorPad = GameObject.Find("up_c_");
        if (bossElevatorPad == null)
        {
            GB.SSDebug("bossElevatorPad null");
        }

        // The pad is sunk to local y -20. That is the floor the lowering state in HandleMode
        // clamps to, while the raising state targets 0.7068689.
        Vector3 vpos = bossElevatorPad.transform.localPosition;
        vpos.y = -20.0f;
        bossElevatorPad.transform.localPosition = vpos;

        countdown = GameObject.Find("Countdown");
        // Hidden until HandleMode's countdown ticks show it.
        countdown.active = false;

        bossForce = GameObject.Find("BossForce_c_");
        if (bossForce == null)
        {
            GB.SSDebug("bossForce null");
        }
        ////////

        portal = GameObject.Find("Portalnew");
        if (portal == null)
        {
            GB.SSDebug("cannot find Portalnew");
        }
        inPortal = false;



        /////
        finalMode = 0;
    }


    /// <summary>
    /// Walks the hierarchy depth first. Any node whose name contains "_c_" or "_rc_" anywhere gets
    /// a MeshCollider unless it already has one, so running it twice adds no duplicates. For
    /// example, "wall_c_3" matches at position 4.
    /// </summary>
    public static void RecursivelyAddColliders(Transform node)
    {
        String name;
        bool boolIsCube;
        GameObject child;

        child = node.gameObject;
        name = child.name;
        boolIsCube = false;

        int jIdx = 0;
        // Tests every start position where a three-character slice fits. Names shorter than 3 skip
        // the loop, and the scan continues after a match.
        while (jIdx < name.Length - 2)
        {
            if (name.Substring(jIdx, 3).Equals("_c_"))
            {
                boolIsCube = true;
            }
            jIdx++;
        }
        jIdx = 0;
        while (jIdx < name.Length - 3)
        {
            if (name.Substring(jIdx, 4).Equals("_rc_"))
            {
                boolIsCube = true;
            }
            jIdx++;
        }


        if (boolIsCube)
        {
            MeshCollider meshCollider = (MeshCollider)child.GetComponent(typeof(MeshCollider));
            if (meshCollider == null)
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


    /// <summary>
    /// Returns at once while GB.noUpdate is set. The checkpoint branch below sets it, and
    /// SynchronousAwake clears it.
    /// </summary>
    public void Update()
    {
        if (GB.noUpdate)
        {
            return;
        }
        // Readings of 10000 fps or more, from near-zero frame times, are kept out of the max and
        // the total but still count as frames.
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
        // Catches up one minute per frame. At Time.time 125 with base 0, one frame logs a minute
        // and moves the base to 60; the next frame sees 65 and logs another, moving it to 120.
        if (Time.time - GB_Timeser_time >= 60.0f)
        {
            FileIO_script.IncrementTimeserStats_Minutes(GB_Timeser, 1);
            GB_Timeser_time += 60.0f;
        }

        // The next clip is scheduled 60 to 89 seconds later, because the integer Random.Range(0,
        // 30) returns 0 through 29 and is added to the stamp.
        if (Time.time - timeOfLastAmbiance > 60.0f)
        {
            audio.clip = Random.value < 0.5f ? ambiance1Clip : ambiance2Clip;
            audio.volume = 0.75f;
            audio.Play();

            timeOfLastAmbiance = Time.time + Random.Range(0, 30);
        }

        // The door trigger moves the mode from 0 to 1 only once; later modes ignore it.
        if (finalMode == 0 && TriggerTest_Lava_script.inTrigger_DoorBoss)
        {
            finalMode = 1;
        }


        if (TriggerTest_Lava_script.inTrigger_Jen && !closedPlatform0)
        {
            closePlatform0 = true;
        }

        // Setting noUpdate stops later frames, but the rest of this frame still runs.
        if (TriggerTest_Lava_script.inTrigger_Checkpoint)
        {
            GB.noUpdate = true;
            TAWindowBase.RaiseCheckpoint();

            GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
        }

        // A two-second timeline: rawPerc is clamped to 0..1 and eased by
        // Drawbridge_Machine_script. One second in, rawPerc is 0.5. The close latches only when
        // the eased value reaches 1.
        if (closePlatform0 && !closedPlatform0)
        {
            Single rawPerc;

            if (closePlatform0StartTime == -1.0f)
            {
                closePlatform0StartTime = Time.time;

            }

            rawPerc = (Time.time - closePlatform0StartTime) / 2.0f;
            if (rawPerc < 0.0f)
            {
                rawPerc = 0.0f;
            }
            if (rawPerc > 1.0f)
            {
                rawPerc = 1.0f;
            }

            Single movePerc = Drawbridge_Machine_script.ComputePositionPercentage(rawPerc);

            if (movePerc >= 1.0f)
            {
                movePerc = 1.0f;
                closePlatform0 = false;
                closedPlatform0 = true;
            }

            platform0.transform.position = Vector3.Lerp(platform0Start.transform.position, platform0Stop.transform.position, movePerc);
        }

        // Same motion for platform 1. In this class only HandleMode requests it, after a won
        // battle.
        if (closePlatform1 && !closedPlatform1)
        {
            Single rawPerc;

            if (closePlatform1StartTime == -1.0f)
            {
                closePlatform1StartTime = Time.time;

            }

            rawPerc = (Time.time - closePlatform1StartTime) / 2.0f;
            if (rawPerc < 0.0f)
            {
                rawPerc = 0.0f;
            }
            if (rawPerc > 1.0f)
            {
                rawPerc = 1.0f;
            }

            Single movePerc = Drawbridge_Machine_script.ComputePositionPercentage(rawPerc);

            if (movePerc >= 1.0f)
            {
                movePerc = 1.0f;
                closePlatform1 = false;
                closedPlatform1 = true;
            }

            platform1.transform.position = Vector3.Lerp(platform1Start.transform.position, platform1Stop.transform.position, movePerc);
        }





        // The pit flag is consumed, and the player is dropped 3 units above the top start marker
        // with the camera snapped after them.
        if (TriggerTest_Lava_script.inTrigger_Pit)
        {
            TriggerTest_Lava_script.inTrigger_Pit = false;
            scratchWrapper.transform.position = scratchStartAtTopLoc.transform.position + new Vector3(0, 3, 0);
            scratchWrapper.transform.rotation = scratchStartAtTopLoc.transform.rotation;
            FollowScratch_script.followScratch_script.PositionCameraArg(false);
        }


        // The portal spins at 70 degrees per second about its vertical axis.
        portal.transform.rotation *= Quaternion.Euler(0, -Time.deltaTime * 70, 0);

        // The shortcut flag is consumed and the warp starts once; it cannot restart while inPortal
        // is set.
        if (TriggerTest_Lava_script.inTrigger_ShortcutToTop && !inPortal)
        {
            GB.ASObject1.audio.volume = 0.0f;
            TriggerTest_Lava_script.inTrigger_ShortcutToTop = false;




            inPortal = true;
            inPortalStartTime = Time.time;
            inPortalStartPos = scratchWrapper.transform.position;

            AudioUtils_script.PlayDelayedAtCamera(SndD.D.portalSuck, Time.time, 1f);
        }

        if (inPortal)
        {
            // The ratio goes from 0 to 1 over 0.5 seconds and can pass 1 on the final frame; the
            // motion function clamps it.
            Single ratio = (Time.time - inPortalStartTime) / 0.5f;


            Vector3 toMove = portal.transform.position - inPortalStartPos;
            Vector3 toMove2 = toMove;
            toMove2.y = 0.0f;
            Single xzDist = toMove2.magnitude;
            // The horizontal part follows x^0.5 and the vertical part x^1.1. At ratio 0.25 the
            // player has covered 0.5 of the horizontal distance and about 0.218 of the height.
            Single xzMove = xzDist * MotionFunction_Parabolic(ratio, 0.5f);

            // Normalized after its length is taken. If the start is straight above or below the
            // portal, this vector is zero and xzMove is zero as well.
            toMove2.Normalize();

            Single yDist = toMove.y;
            Single yMove = yDist * MotionFunction_Parabolic(ratio, 1.1f);

            scratchWrapper.transform.position = inPortalStartPos + toMove2 * xzMove + new Vector3(0, yMove, 0);

            // The player shrinks with the ratio but never below 0.1.
            Single scale = 1 - ratio;
            if (scale < 0.1f)
            {
                scale = 0.1f;
            }
            scratchWrapper.transform.localScale = new Vector3(scale, scale, scale);

            // The player lands at the top marker, keeping their height above ScratchStart0:
            // entering 2 units above it lands 2 units above the top marker. Full scale is
            // restored.
            if (ratio >= 1.0f)
            {
                Single vert = inPortalStartPos.y - scratchStartLoc.transform.position.y;
                scratchWrapper.transform.position = scratchStartAtTopLoc.transform.position + new Vector3(0, vert, 0);
                scratchWrapper.transform.rotation = scratchStartAtTopLoc.transform.rotation;
                scratchWrapper.transform.localScale = new Vector3(1, 1, 1);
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
    /// Clamps x to [0,1] and raises it to powerFactor. 0.5 with power 2 gives 0.25, and any x above
    /// 1 gives 1.
    /// </summary>
    protected static float MotionFunction_Parabolic(float x, float powerFactor)
    {
        if (x < 0.0f)
        {
            x = 0.0f;
        }
        if (x > 1.0f)
        {
            x = 1.0f;
        }
        return Mathf.Pow(x, powerFactor);
    }


    /// <summary>
    /// Runs after every Update, so the child's 1/16 scale is reapplied even while the warp changes
    /// the wrapper's scale, which multiplies into it.
    /// </summary>
    public void LateUpdate()
    {

        if (scratchForUnityTransform)
        {
            scratchForUnityTransform.localScale = new Vector3(1.0f / 16.0f, 1.0f / 16.0f, 1.0f / 16.0f);
        }

    }


    /// <summary>
    /// The states are tested in order within one call, so a change can run the next block in the
    /// same frame: 1 also takes the first rising step of 2, 3 goes straight to 4, 5 to 6, and the
    /// end of 6 goes to 7 and then 8.
    /// </summary>
    public static void HandleMode()
    {
        if (finalMode == 1)
        {

            BattleControl_script.inFinalBattle = true;
            DragonAI_Final_Lava_script.Awaken();

            // Moves the dragon down 3 units through its controller as the fight begins.
            DragonAI_Final_Lava_script.controller.Move(new Vector3(0, -3, 0));



            countdownTimer = Time.time;

            // countdownIdx starts at 6, so the first tick after one second drops it to 5, shows
            // the hidden digit and plays the sound.
            countdown.guiTexture.texture = c5_s;
            countdownIdx = 6;
            finalMode = 2;
        }


        if (finalMode == 2)
        {
            // The pad and dragon rise together at 3 units per second. Going from -20 to 0.7068689
            // takes about 6.9 seconds, while the ticks at seconds 1 through 5 show 5 to 1 and the
            // tick at second 6 ends the countdown.
            Vector3 pos = bossElevatorPad.transform.localPosition;
            Vector3 dpos = DragonAI_Final_Lava_script.dragonWrapper.transform.position;
            float amt = Time.deltaTime * 3.0f;
            pos.y += amt;
            dpos.y += amt;

            // Reaching the top hides the countdown and moves on, which stops further ticks. The
            // tick check below still runs in this frame.
            if (pos.y > 0.7068689f)
            {
                pos.y = 0.7068689f;
                countdown.active = false;
                finalMode = 3;
            }

            bossElevatorPad.transform.localPosition = pos;
            DragonAI_Final_Lava_script.dragonWrapper.transform.position = dpos;

            // Each tick resets the timer to the current time instead of adding one second, so
            // frame overshoot adds up from tick to tick.
            if (Time.time - countdownTimer >= 1.0f)
            {
                countdownIdx--;
                countdownTimer = Time.time;
                countdown.active = true;
                if (countdownIdx <= 0)
                {
                    countdown.active = false;
                }
                else
                {
                    switch (countdownIdx)
                    {
                        case 5:
                            countdown.guiTexture.texture = c5_s;
                            s_audio.PlayOneShot(SndC.C.countdown);
                            break;
                        case 4:
                            countdown.guiTexture.texture = c4_s;
                            s_audio.PlayOneShot(SndC.C.countdown);
                            break;
                        case 3:
                            countdown.guiTexture.texture = c3_s;
                            s_audio.PlayOneShot(SndC.C.countdown);
                            break;
                        case 2:
                            countdown.guiTexture.texture = c2_s;
                            s_audio.PlayOneShot(SndC.C.countdown);
                            break;
                        case 1:
                            countdown.guiTexture.texture = c1_s;
                            s_audio.PlayOneShot(SndC.C.countdown);
                            break;
                    }
                }
                // Index 0 hides the digit and plays the end sound.
                if (countdownIdx == 0)
                {
                    s_audio.PlayOneShot(SndC.C.countdownEnd);
                }
            }
        }

        if (finalMode == 3)
        {
            DragonAI_Final_Lava_script.dragonMode = DragonAI_Final_Lava_script.DragonModeEnum.OM_IDLE;
            finalMode = 4;
        }

        // Nothing in this class moves the mode from 4 to 5.
        if (finalMode == 4)
        {
            // waiting for defeat
        }


        // Clears the battle flag and records results exactly once before lowering starts.
        if (finalMode == 5)
        {
            BattleControl_script.inFinalBattle = false;

            ScoreControl_script.RecordTimeserResults();
            finalMode = 6;
        }

        // The pad and dragon sink at 3 units per second. The camera is eased back toward its
        // original values: tilt rises 5 per second, lag rises 1 per second, and height falls 0.5
        // per second, each clamped at its original value.
        if (finalMode == 6)
        {
            Vector3 pos = bossElevatorPad.transform.localPosition;
            Vector3 dpos = DragonAI_Final_Lava_script.dragonWrapper.transform.position;
            float amt = Time.deltaTime * 3.0f;
            pos.y -= amt;
            dpos.y -= amt;

            // At the bottom the result is read once. A win requests platform 1 to close and turns
            // off bossForce; the results frame opens either way.
            if (pos.y < -20.0f)
            {
                pos.y = -20.0f;


                wonFinalBattle = ScoreControl_script.DidWeWinFinalBattle();

                if (wonFinalBattle)
                {
                    closePlatform1 = true;
                    bossForce.active = false;
                }

                TAWindowBase.RaiseResultsFrame();
                finalMode = 7;
            }

            bossElevatorPad.transform.localPosition = pos;
            DragonAI_Final_Lava_script.dragonWrapper.transform.position = dpos;



            FollowScratch_script.CameraTilt += Time.deltaTime * 5.0f;
            FollowScratch_script.DebugCameraTilt += Time.deltaTime * 5.0f;
            if (FollowScratch_script.CameraTilt > FollowScratch_script.CameraTiltOrig)
            {
                FollowScratch_script.CameraTilt = FollowScratch_script.CameraTiltOrig;
                FollowScratch_script.DebugCameraTilt = FollowScratch_script.CameraTiltOrig;
            }

            FollowScratch_script.CameraLag += Time.deltaTime * 1.0f;
            if (FollowScratch_script.CameraLag > FollowScratch_script.CameraLagOrig)
            {
                FollowScratch_script.CameraLag = FollowScratch_script.CameraLagOrig;
            }

            FollowScratch_script.CameraHgt -= Time.deltaTime * 0.5f;
            if (FollowScratch_script.CameraHgt < FollowScratch_script.CameraHgtOrig)
            {
                FollowScratch_script.CameraHgt = FollowScratch_script.CameraHgtOrig;
            }
        }


        // Puts the pad back at its top height. Mode 8 has no block, so HandleMode does nothing
        // after this.
        if (finalMode == 7)
        {
            Vector3 pos = bossElevatorPad.transform.localPosition;
            pos.y = 0.7068689f;
            bossElevatorPad.transform.localPosition = pos;
            finalMode = 8;
        }

    }
}
