/*
 * Drives the final ogre boss as a state machine over the static ogreMode, and the scene's other
 * scripts can read and set its static fields and call its static methods. Awake caches the ogre
 * hierarchy and the belly digit sprites, then hides the ogre, and the static Awaken must run after
 * that to show it and start the boss battle. Update breathes, blinks, turns toward the
 * scratchWrapper object, starts a new fact through ScoreControl_script and AnswerInput_script, and
 * settles each answer as right or wrong. LateUpdate measures the signed yaw to scratchWrapper,
 * which the next Update uses to decide whether to turn, and it steers the head toward that target.
 */
using UnityEngine;


public class OgreAI_Final_Dungeon_script : MonoBehaviour
{
    public GameObject sceneRoot;
    /// <summary>
    /// These statics are assigned by Awake, so only one instance can be live; a second instance
    /// would overwrite them.
    /// </summary>
    public static GameObject ogreWrapper;
    public static GameObject ogreObj;
    public static GameObject ogreHeadObj;
    public static GameObject ogreHeadParentObj;
    public static GameObject scratchWrapper;
    public GameObject scratchWrapper_l;
    public static GameObject ogreHead1;
    public static GameObject ogreHead2;
    public static GameObject ogreHead3;
    public static GameObject ogreHeadAtlas;
    public static GameObject currentOgreHead;
    /// <summary>
    /// Must be set in the inspector, because Awake looks up OgreStartLocation1 underneath it.
    /// </summary>
    public GameObject ogreLocations;
    public static GameObject ogreStartLocation1;
    public static GameObject b_answer1;
    public static GameObject b_answer2;
    public static GameObject b_answer3;
    public static GameObject b_line;
    public static GameObject b_timesSymbol;
    public static GameObject b_timesee1;
    public static GameObject b_timesee2;
    public static GameObject b_timeser1;
    public static GameObject b_timeser2;

    protected CharacterController controller;
    protected Animation animationComp;
    protected Animation animationHeadComp;
    
    protected Vector3 moveDirection;
    /// <summary>
    /// Set when the ogre enters OM_RIGHT, OM_WRONG or OM_IDLE_SHOWING_CORRECT_ANSWER, and timed
    /// against for the 1 s and 0.5 s waits in those modes.
    /// </summary>
    public static float startTime;
    public static float startMenaceTime;
    public static float startAnswerTime;
    /// <summary>
    /// Signed yaw in degrees, in the range (-180, 180], from the ogre's local +x facing to
    /// scratchWrapper. LateUpdate writes it and the following frame's Update reads it.
    /// </summary>
    public static float headRotationFromLateUpdate;
    /// <summary>
    /// Time the last blink began. Stand resumes 1 s after it, and the next blink comes 3 s after
    /// it.
    /// </summary>
    public static float startBlinkTime;


    /// <summary>
    /// OM_IDLE is the only mode from which a new fact or a turn can begin.
    /// </summary>
    public enum OgreModeEnum
    {
        OM_IDLE = 0,
        OM_WAITING_FOR_BATTLE,
        OM_TURNING,
        OM_RIGHT,
        OM_WRONG,
        OM_IDLE_SHOWING_CORRECT_ANSWER,
        OM_WAITING_FOR_DESCENT

    }

    public static OgreModeEnum ogreMode;

    /// <summary>
    /// Set to +180 or -180 when a turn starts, and the sign chooses the direction.
    /// </summary>
    public static float turnRateInDegsPerSecond;
    public static float startTurnTime;
    public static float endTurnTime;
    /// <summary>
    /// 1 means the head tracks scratchWrapper, and 0 means it eases back to its rest rotation.
    /// </summary>
    public static int headMode;

    /// <summary>
    /// The multiplicand of the current fact, stored by SetBellyNumbers and reported back with each
    /// right or wrong answer.
    /// </summary>
    public static int currentFinalTimesee;

    /// <summary>
    /// Every child path looked up here must exist in the prefab hierarchy exactly as written.
    /// </summary>
    public void Awake()
    {

        ogreWrapper = gameObject;
        if (ogreWrapper == null)
        {
            GB.SDebug("ogreWrapper null");
        }
        ogreObj = ogreWrapper.transform.FindChild("OgreForUnity").gameObject;
        if (ogreObj == null)
        {
            GB.SDebug("ogreForObj null");
        }
        ogreHeadParentObj = ogreWrapper.transform.FindChild("OgreHeadForUnityParent").gameObject;
        if (ogreHeadParentObj == null)
        {
            GB.SDebug("ogreHeadParentObj null");
        }
        ogreHeadObj = ogreHeadParentObj.transform.FindChild("GameObject/OgreHeadForUnity").gameObject;
        if (ogreHeadObj == null)
        {
            GB.SDebug("ogreHeadForObj null");
        }

        controller = (CharacterController)GetComponent(typeof(CharacterController) );
        animationComp = (Animation)ogreObj.GetComponent(typeof(Animation));
        animationHeadComp = (Animation)ogreHeadObj.GetComponent(typeof(Animation));
        // This uses a local SceneRoot found by name in the scene, which is where scratchWrapper is
        // looked up.
        GameObject sceneRoot = GameObject.Find("SceneRoot");
        if (sceneRoot == null)
        {
            GB.SSDebug("sceneRoot == null");
        }
        scratchWrapper = sceneRoot.transform.FindChild("ScratchWrapper").gameObject;
        if (scratchWrapper == null)
        {
            GB.SDebug("scratchWrapper null");
        }
        

        ogreHead1 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre2/RO1_head2").gameObject;
        if (ogreHead1 == null)
        {
            GB.SDebug("ogreHead1 null");
        }
        ogreHead2 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre3/RO1_head3").gameObject;
        if (ogreHead2 == null)
        {
            GB.SDebug("ogreHead2 null");
        }
        ogreHead3 = ogreHeadObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_ogre1/RO1_head1/RO1_neutral1").gameObject;
        if (ogreHead3 == null)
        {
            GB.SDebug("ogreHead3 null");
        }
        currentOgreHead = ogreHead2;

        ogreStartLocation1 = ogreLocations.transform.FindChild("OgreStartLocation1").gameObject;
        if (ogreStartLocation1 == null)
        {
            GB.SSDebug("ogreStartLocation1 null");
        }

        GameObject o2s = ogreObj.transform.FindChild("RO1_ogre/RO1_ogreSkin/RO1_Sprites").gameObject;
        if (o2s == null)
        {
            GB.SDebug("sprites null");
        }

        b_timesee1 = o2s.transform.FindChild("RO1_TimeZee1s").gameObject;
        b_timesee2 = o2s.transform.FindChild("RO1_TimeZee10s").gameObject;
        b_timeser1 = o2s.transform.FindChild("RO1_TimeZer1s").gameObject;
        b_timeser2 = o2s.transform.FindChild("RO1_Timezer10s").gameObject;
        b_line = o2s.transform.FindChild("RO1_Line").gameObject;
        b_timesSymbol = o2s.transform.FindChild("RO1_x").gameObject;
        b_answer1 = o2s.transform.FindChild("RO1_Answer1s").gameObject;
        b_answer2 = o2s.transform.FindChild("RO1_Answer10s").gameObject;
        b_answer3 = o2s.transform.FindChild("RO1_Answer100s").gameObject;
        if (b_timesee1 == null)
            GB.SSDebug("b_timesee1 null");
        if (b_timesee2 == null)
            GB.SSDebug("b_timesee2 null");
        if (b_timeser1 == null)
            GB.SSDebug("b_timeser1 null");
        if (b_timeser2 == null)
            GB.SSDebug("b_timeser2 null");
        if (b_line == null)
            GB.SSDebug("b_line null");
        if (b_timesSymbol == null)
            GB.SSDebug("b_timesSymbol null");
        if (b_answer1 == null)
            GB.SSDebug("b_answer1 null");
        if (b_answer2 == null)
            GB.SSDebug("b_answer2 null");
        if (b_answer3 == null)
            GB.SSDebug("b_answer3 null");


        // The whole ogre stays hidden until Awaken is called.
        ogreWrapper.SetActiveRecursively(false);
        ogreMode = OgreModeEnum.OM_WAITING_FOR_BATTLE;
        
    }

    /// <summary>
    /// Awaken depends on the statics filled in by Awake. It shows the ogre at 2.5 times scale,
    /// clears the belly digits and starts the scoring for the boss battle.
    /// </summary>
    public static void Awaken()
    {
        ogreWrapper.SetActiveRecursively(true);
        ogreWrapper.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        // Reactivating the wrapper recursively switched on every head, so the two alternate heads
        // are turned off again and head 3 stays visible.
        ogreHead1.SetActiveRecursively(false);
        ogreHead2.SetActiveRecursively(false);
        EnableBattleBelly();
        ScoreControl_script.StartFinalBossBattle();
        ogreMode = OgreModeEnum.OM_WAITING_FOR_BATTLE;
        headRotationFromLateUpdate = 0.0f;
        startBlinkTime = 0.0f;
    }


    public void OnEnable()
    {
        
    }
    
    // Update is called once per frame
    public void Update()
    {
        if (GB.noUpdate) return;
        
        // Each mode block is a separate if, so a mode set by an earlier block can run a later
        // block in the same frame; for example, a turn that ends falls straight into the idle
        // block.
        if (ogreMode == OgreModeEnum.OM_WAITING_FOR_BATTLE)
        {
            // The cross-fade is only started when the clip isn't already playing, so calling this
            // every frame does not restart the loop.
            if (!animationComp.IsPlaying("stand"))
            {
                animationComp.CrossFade("stand");
                animationComp.wrapMode = WrapMode.Loop;

                animationHeadComp.CrossFade("stand");
                animationHeadComp.wrapMode = WrapMode.Loop;
            }
        }
        if (ogreMode == OgreModeEnum.OM_TURNING)
        {
            audio.clip = SndD.D.ogreStep;
            audio.loop = true;
            if (!audio.isPlaying)
                audio.Play();


            if (!animationComp.IsPlaying("turn"))
            {
                animationComp.CrossFade("turn");
                animationComp.wrapMode = WrapMode.Loop;

                animationHeadComp.CrossFade("turn");
                animationHeadComp.wrapMode = WrapMode.Loop;
            }
            
            // The ogre rotates by rate × deltaTime. Then acos of the dot product gives the
            // unsigned angle from its +x facing to the target, and cross.y gives that angle's
            // sign. A positive angle means the target lies in the direction of positive yaw.
            ogreWrapper.transform.Rotate(0.0f, turnRateInDegsPerSecond * Time.deltaTime, 0.0f);
            Vector3 ogreDir = ogreWrapper.transform.TransformDirection(Vector3.right).normalized;
            Vector3 toScratch = (scratchWrapper.transform.position - ogreWrapper.transform.position).normalized;
            Vector3 cross = Vector3.Cross(ogreDir, toScratch);
            float d = Vector3.Dot(ogreDir, toScratch);

            float angle = Mathf.Acos(d) * Mathf.Rad2Deg;
            if (cross.y < 0) angle = -angle;

            // The turn stops once the ogre passes the target, which is when the angle's sign flips
            // against the turn direction. For example, a target 60° away at 180°/s is passed after
            // about a third of a second.
            if (turnRateInDegsPerSecond > 0.0f && angle < 0)
            {
                ogreMode = OgreModeEnum.OM_IDLE;
            }

            if (turnRateInDegsPerSecond < 0.0f && angle > 0)
            {
                ogreMode = OgreModeEnum.OM_IDLE;
            }

        }
        if (ogreMode == OgreModeEnum.OM_IDLE)
        {
            audio.clip = SndD.D.ogreBreathe;
            audio.loop = true;
            if (!audio.isPlaying)
                audio.Play();

            if (!animationComp.IsPlaying("stand"))
            {
                // Stand resumes only once 1 s has passed since the blink started, which gives the
                // blink time to play.
                if (Time.time - startBlinkTime > 1.0f)
                {
                    animationComp.CrossFade("stand");
                    animationComp.wrapMode = WrapMode.Loop;

                    animationHeadComp.CrossFade("stand");
                    animationHeadComp.wrapMode = WrapMode.Loop;
                    
                }
            }

            if (animationComp.IsPlaying("stand"))
            {
                // After 3 s since the last blink, another blink starts and the timer resets, so
                // the ogre blinks about every 3 s while standing.
                if (Time.time - startBlinkTime > 3.0f)
                {
                    animationComp.CrossFade("blink");
                    animationComp.wrapMode = WrapMode.Loop;

                    animationHeadComp.CrossFade("blink");
                    animationHeadComp.wrapMode = WrapMode.Loop;
                    startBlinkTime = Time.time;
                }
            }


            //start another battle?
            if (ScoreControl_script.battleInProgress)
            {
                // A new fact starts only in OM_IDLE, while a battle is running and no fact is
                // active. SetBellyNumbers writes the factors and returns the product that
                // ScoreControl_script uses.
                if (!ScoreControl_script.factInProgress)
                {
                    
                    //start a new fact
                    int product = SetBellyNumbers();
                    ScoreControl_script.StartFact(product);
                    startAnswerTime = Time.time;
                    WalkScratch_script.startThinking = true;
                }
            }

        }
        if (ogreMode == OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER)
        {
            audio.clip = SndD.D.ogreBreathe;
            audio.loop = true;
            if (!audio.isPlaying)
                audio.Play();

            if (!animationComp.IsPlaying("stand"))
            {
                if (Time.time - startBlinkTime > 1.0f)
                {
                    animationComp.CrossFade("stand");
                    animationComp.wrapMode = WrapMode.Loop;

                    animationHeadComp.CrossFade("stand");
                    animationHeadComp.wrapMode = WrapMode.Loop;
                }
            }

            if (animationComp.IsPlaying("stand"))
            {
                if (Time.time - startBlinkTime > 3.0f)
                {
                    animationComp.CrossFade("blink");
                    animationComp.wrapMode = WrapMode.Loop;

                    animationHeadComp.CrossFade("blink");
                    animationHeadComp.wrapMode = WrapMode.Loop;
                    startBlinkTime = Time.time;
                }
            }
            // After 0.5 s the ogre returns to idle, but only when scratch is not playing "yeah"
            // and is not blasted, lying down or reviving. Until then it stays in this mode, so no
            // new fact or turn can begin.
            if (Time.time - startTime > 0.5f)
            {

                if (!WalkScratch_script.animationComp.IsPlaying("yeah"))
                {
                    if (!WalkScratch_script.blasted && !WalkScratch_script.lyingDown &&
                        !WalkScratch_script.revive)
                    {
                        ogreMode = OgreModeEnum.OM_IDLE;
                    }
                }
            }
        }
        if (ogreMode == OgreModeEnum.OM_RIGHT)
        {
            if (!animationComp.IsPlaying("aright"))
            {
                animationComp.CrossFade("aright");
                animationComp.wrapMode = WrapMode.Loop;

                animationHeadComp.CrossFade("aright");
                animationHeadComp.wrapMode = WrapMode.Loop;
            }

            // One second after a right answer the fact ends. If that ended a battle the player
            // won, the ogre waits for descent, the belly is cleared and the final scene moves on
            // to collecting the last energy balls. If the battle ended without a win, the idle
            // block starts no new fact, because battleInProgress is false.
            if (Time.time - startTime > 1.0f)
            {

                ScoreControl_script.EndFact(); 
                startTime = Time.time;
                ogreMode = OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER;

                if (!ScoreControl_script.battleInProgress)
                {
                    if (ScoreControl_script.won)
                    {
                        ogreMode = OgreModeEnum.OM_WAITING_FOR_DESCENT;
                        ScoreControl_script.EndFinalBossBattle();
                        ClearBellyNumbers();
                        GB_Dungeon_Final_script.finalMode = (int)GB_Dungeon_Final_script.FinalModeEnum.FM_COLLECT_LAST_ENERGY_BALLS;
                    }
                }
            }
        }
        // A wrong answer starts no animation of its own. After 1 s it ends the fact and returns to
        // idle, with the same check for a won battle as the right branch.
        if (ogreMode == OgreModeEnum.OM_WRONG)
        {

            if (Time.time - startTime > 1.0f)
            {

                ScoreControl_script.EndFact();
                startTime = Time.time;
                ogreMode = OgreModeEnum.OM_IDLE;

                if (!ScoreControl_script.battleInProgress)
                {
                    if (ScoreControl_script.won)
                    {
                        ogreMode = OgreModeEnum.OM_WAITING_FOR_DESCENT;
                        ScoreControl_script.EndFinalBossBattle();
                        ClearBellyNumbers();
                        GB_Dungeon_Final_script.finalMode = (int)GB_Dungeon_Final_script.FinalModeEnum.FM_COLLECT_LAST_ENERGY_BALLS;
                    }
                }
            }
        }

        if (ogreMode == OgreModeEnum.OM_WAITING_FOR_DESCENT)
        {
            if (!animationComp.IsPlaying("stand"))
            {
                animationComp.CrossFade("stand");
                animationComp.wrapMode = WrapMode.Loop;

                animationHeadComp.CrossFade("stand");
                animationHeadComp.wrapMode = WrapMode.Loop;
            }
        }

        // Turns start only from OM_IDLE, once the target is more than 45° to either side, using
        // the angle from the previous LateUpdate.
        if (headRotationFromLateUpdate > 45.0f)
        {
            if (ogreMode == OgreModeEnum.OM_IDLE)
            {
                turnRateInDegsPerSecond = 180.0f;
                startTurnTime = Time.time;
                ogreMode = OgreModeEnum.OM_TURNING;
            }
        }
        if (headRotationFromLateUpdate < -45.0f)
        {
            if (ogreMode == OgreModeEnum.OM_IDLE)
            {
                turnRateInDegsPerSecond = -180.0f;
                startTurnTime = Time.time;
                ogreMode = OgreModeEnum.OM_TURNING;
            }
        }

        // Answers are settled only while a fact is active and the ogre is neither waiting for
        // battle nor waiting for descent. A miss or a timeout counts as wrong, and any other
        // answer counts as right.
        if (ScoreControl_script.factInProgress &&
            ogreMode != OgreModeEnum.OM_WAITING_FOR_BATTLE &&
            ogreMode != OgreModeEnum.OM_WAITING_FOR_DESCENT)
        {
            

            if (AnswerInput_script.answered || 
                ScoreControl_script.timeRanOut)
            {
                if (AnswerInput_script.missed || 
                    ScoreControl_script.timeRanOut)
                {
                    ScoreControl_script.GotFinalAnswerWrong(OgreAI_Final_Dungeon_script.currentFinalTimesee);
                    ogreMode = OgreModeEnum.OM_WRONG;
                    startTime = Time.time;
                    // A timeout also sends AnswerInput_script into its time-out flash mode and
                    // plays the expiry sound.
                    if (ScoreControl_script.timeRanOut)
                    {
                        AnswerInput_script.mode = (int)AnswerInput_script.AnswerInputEnum.IM_WAITING_FOR_FLASH_TIME_OUT;
                        AnswerInput_script.tmpTime = Time.time;
                        audio.PlayOneShot(SndC.C.timeExpire);
                    }
                }
                else 
                {
                    AudioUtils_script.PlayDelayedAtPoint(SndD.D.ogreGrunt3, Time.time, 1.0f, Camera.main.transform.position);
                    ScoreControl_script.GotFinalAnswerRight(OgreAI_Final_Dungeon_script.currentFinalTimesee);
                    ogreMode = OgreModeEnum.OM_RIGHT;
                    startTime = Time.time;
                }
                // Both flags are cleared so that one answer is settled only once.
                AnswerInput_script.answered = false;
                ScoreControl_script.timeRanOut = false;
            }

            if (AnswerInput_script.doneWithInput)
            {
                AnswerInput_script.answered = false;
            }

        }


        moveDirection = Vector3.zero;
        moveDirection.y -= Time.deltaTime * 10;
        
    }


    /// <summary>
    /// LateUpdate runs after animation is applied, so the head rotation set here overrides the
    /// animated head pose for this frame.
    /// </summary>
    public void LateUpdate()
    {
        Vector3 ogreDir = ogreWrapper.transform.TransformDirection(Vector3.right).normalized;
        Vector3 toScratch = (scratchWrapper.transform.position - ogreWrapper.transform.position).normalized;

        // Flattening both vectors keeps height differences out of the yaw. An eulerAngles.y of
        // 0–360 is mapped into (-180, 180], so 300 becomes -60.
        ogreDir.y = 0.0f;
        toScratch.y = 0.0f;
        Quaternion aR = Quaternion.FromToRotation(ogreDir, toScratch);
        float angle = aR.eulerAngles.y;
        if (angle > 180.0f) angle -= 360.0f;
        headRotationFromLateUpdate = angle;

        headMode = 1;
        // Beyond ±50° the head gives up and returns to rest. Inside that range it tracks only
        // while stand, blink or turn is playing.
        if (angle > 50.0f || angle < -50.0f)
        {
            headMode = 0;
        }
        else
        {
            if (!animationComp.IsPlaying("stand") &&
                !animationComp.IsPlaying("blink") &&
                !animationComp.IsPlaying("turn"))
            {
                headMode = 0;
            }
        }

        if (headMode == 0)
        {
            // A Slerp step of deltaTime eases back slowly, about 1.7% of the remaining rotation
            // per frame at 60 fps.
            ogreHeadParentObj.transform.localRotation = Quaternion.Slerp(ogreHeadParentObj.transform.localRotation,
                            Quaternion.identity, Time.deltaTime * 1.0f);
        }

        if (headMode == 1)
        {
            Quaternion oldRotation = ogreHeadParentObj.transform.localRotation;
            // LookAt aims local +z at a point 3 units above scratch. The -90° yaw after it makes
            // the head's +x axis point there instead, to match the ogre's +x facing.
            ogreHeadParentObj.transform.LookAt(scratchWrapper.transform.position + new Vector3(0.0f, 3.0f, 0.0f) );
            ogreHeadParentObj.transform.localRotation *= Quaternion.Euler(0.0f, -90.0f, 0.0f);
            Quaternion newRotation = ogreHeadParentObj.transform.localRotation;
            // The rotation blends from the previous pose toward the target by 5 × deltaTime, about
            // 8% per frame at 60 fps, so the head follows smoothly.
            ogreHeadParentObj.transform.localRotation = Quaternion.Slerp(oldRotation, newRotation, Time.deltaTime * 5.0f); 
            
        }

        // While "aright" plays, the head snaps straight to its rest rotation, whatever the
        // tracking code above set.
        if (animationComp.IsPlaying("aright"))
        {
            headMode = 0;
            ogreHeadParentObj.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Returns true when scratch's local +x is within 60° of the direction to the ogre, since a dot
    /// product above 0.5 means the angle is under 60°.
    /// </summary>
    public static bool IsScratchLookingTowardBoss()
    {
        Vector3 forward = scratchWrapper.transform.TransformDirection(Vector3.right).normalized;
        Vector3 toOgre = (ogreWrapper.transform.position - scratchWrapper.transform.position).normalized;
        float dot = Vector3.Dot(forward, toOgre);
        if (dot > 0.5f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes 10 into all seven belly digit slots. SetBellyNumbers writes the same value into the
    /// three answer slots before each fact.
    /// </summary>
    public static void ClearBellyNumbers()
    {
        AnswerInput_script.PlaceDigit(10, b_timesee1);
        AnswerInput_script.PlaceDigit(10, b_timesee2);
        AnswerInput_script.PlaceDigit(10, b_timeser1);
        AnswerInput_script.PlaceDigit(10, b_timeser2);

        AnswerInput_script.PlaceDigit(10, b_answer1);
        AnswerInput_script.PlaceDigit(10, b_answer2);
        AnswerInput_script.PlaceDigit(10, b_answer3);
    }

    //this tells us what the true product should be.
    public static int SetBellyNumbers()
    {
        AnswerInput_script.PlaceDigit(10, b_answer1);
        AnswerInput_script.PlaceDigit(10, b_answer2);
        AnswerInput_script.PlaceDigit(10, b_answer3);

        int timeser = ScoreControl_script.GetFinalBossBattleTimeser();
        int timesee = ScoreControl_script.GetFinalBossBattleTimesee();
        OgreAI_Final_Dungeon_script.currentFinalTimesee = timesee;
        AnswerInput_script.PlaceDigits(timesee, b_timesee1,
            b_timesee2, b_timesee1);
        AnswerInput_script.PlaceDigits(timeser, b_timeser1,
            b_timeser2, b_timeser1);

        AnswerInput_script.Initialize(timeser * timesee,
                b_answer1, b_answer2, b_answer3, 
                AnswerInput_script.AnswerContextEnum.AT_FINAL_OGRE);

        int product = timeser * timesee;
        return product;
    }

    /// <summary>
    /// Activates all nine belly objects, then blanks the digits. DisableBattleBelly hides the same
    /// nine objects without changing their digits.
    /// </summary>
    public static void EnableBattleBelly()
    {
        b_answer1.active = true;
        b_answer2.active = true;
        b_answer3.active = true;
        b_line.active = true;
        b_timesSymbol.active = true;
        b_timesee1.active = true;
        b_timesee2.active = true;
        b_timeser1.active = true;
        b_timeser2.active = true;
    
        ClearBellyNumbers();
    
        
    }
    public static void DisableBattleBelly()
    {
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
