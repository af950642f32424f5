/*
 * Readies a dungeon level in one static call. It places Scratch's wrapper at the scene's start
 * pose, wakes the attenuation, light and key scripts, and adds colliders under SceneRoot. It sets
 * ambient light and shader globals from the saved brightness option and hands the scene's battle
 * card objects to BattleControl_script. It ends by recording the elevator cards' turn and size for
 * the current basket and resetting the room unlock state.
 */
using UnityEngine;

public partial class GB_Machine_script : MonoBehaviour
{
    public static void SynchronousAwake()
    {
        GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;

        GB_Machine_script.scratchWrapper = GameObject.Find("ScratchWrapper");
        GB.scratchWrapper = GB_Machine_script.scratchWrapper;
        // A missing model is only logged; the setup carries on.
        GB_Machine_script.scratchForUnityTransform = GB_Machine_script.scratchWrapper.transform.FindChild("Scratch");
        if (GB_Machine_script.scratchForUnityTransform == null)
        {
            GB.SSDebug("scratchForUnityTransform == null");
        }

        GameObject startLocation = GameObject.Find("ScratchStartLocation");
        if (startLocation == null)
        {
            GB.SSDebug("ScratchStartLocation == null");
        }
        Vector3 vec = startLocation.transform.position;
        Quaternion rot = startLocation.transform.rotation;
        // The start object's world position and rotation become the wrapper's local ones,
        // component by component, with scale reset to 1.
        GB_Machine_script.scratchWrapper.transform.localPosition = new Vector3(vec.x, vec.y, vec.z);
        GB_Machine_script.scratchWrapper.transform.localRotation = new Quaternion(rot.x, rot.y, rot.z, rot.w);
        GB_Machine_script.scratchWrapper.transform.localScale = new Vector3(1, 1, 1);

        WalkScratch_script.WalkSpeed = 6;
        WalkScratch_script.RunSpeed = 15;

        AttenuateScratch_script.SynchronousAwake();
        PlaceLights_Machine_script.SynchronousAwake();

        GB.noUpdate = false;
        if (GB.ND)
        {
            GB.SSDebug("12");
        }

        TAWindowBase.SetHints(1);

        GB_Machine_script.objSceneRoot = GameObject.Find("SceneRoot");
        if (GB_Machine_script.objSceneRoot != null)
        {
            // Colliders are added only when a SceneRoot object exists.
            GB_Machine_script.RecursivelyAddColliders(GB_Machine_script.objSceneRoot.transform);
        }

        GameOptions gameOptions = FileIO_script.GetCurrentOptions();
        // Ambient light is a grey equal to the brightness option, while the shader value maps it
        // to brightness / 2 + 0.25. An option of 0.5 gives ambient (0.5, 0.5, 0.5) and
        // _BrightnessOption 0.5; an option of 1 gives 0.75.
        Color lightColor = new Color(gameOptions.brightness, gameOptions.brightness, gameOptions.brightness, 1);
        RenderSettings.ambientLight = lightColor;
        Shader.SetGlobalFloat("_BrightnessOption", (gameOptions.brightness / 2.0f) + 0.25f);
        Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);
        Shader.SetGlobalFloat("_ScratchAlphaFac", 1.0f);

        Key_Machine_script.SynchronousAwake();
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
        // The pickup bundle template comes from GB_Machine_script's own static, and all of these
        // lookups are assigned before BattleControl_script.Awaken is called.
        BattleControl_script.pickupBundleTemplate = GB_Machine_script.s_pickupBundleTemplate;
        BattleControl_script.Awaken();

        GB_Machine_script.GB_Timeser = -1;
        GB_Machine_script.GB_Timeser_time = Time.time;

        GB_Machine_script.wallDoor = GameObject.Find("walldoor0_c_");
        GB_Machine_script.dungeon4Pad = GameObject.Find("pad");

        // the elevators' mini battle card lies on the card of the floor where it stops (card0_c_..card11_c_, four
        // floors a room), turned and sized as that card is
        ElevatorAI_Machine_script.cardRotation = new float[4, 3, 4];
        // Card i goes to room i / 4 and floor i % 4 under the current basket, so card7_c_ lands at
        // [currentBasket - 1, 1, 3]. The array is made anew on each call, so the other baskets'
        // entries are zero. adjustmentScale keeps card11_c_'s scale, because it is written last.
        for (int i = 0; i < 12; i++)
        {
            GameObject card = GameObject.Find("card" + i + "_c_");
            ElevatorAI_Machine_script.cardRotation[LevelControl_script.currentBasket - 1, i / 4, i % 4] = card.transform.eulerAngles.y;
            ElevatorAI_Machine_script.adjustmentScale = card.transform.lossyScale;
        }

        // rooms A..D are unlocked in turn, from room A: a won mini boss battle (ElevatorAI_Machine_script)
        // or the key (KeyCollision_Machine_script) moves it on, 4 is the checkpoint
        GB_Machine_script.scratchCanUnlockIdx = 0;
        // The previous index is set to match the current one, and the fall and sound flags are
        // cleared, so these start fresh on each call.
        GB_Machine_script.prevScratchCanUnlockIdx = 0;
        GB_Machine_script.battleRoomIdx = 0;
        GB_Machine_script.fellOverEdge = false;
        GB_Machine_script.playedWaaah = false;
    }
}
