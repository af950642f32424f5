using UnityEngine;

// the scene controller of the Lava baskets 1-4
public class GB_Lava_script : MonoBehaviour
{
    // 0-2: the dragon head room whose battle card comes next, 3: the basket boss, 4: the key of the checkpoint was taken
    public static int scratchCanUnlockIdx;

    // the room whose mini boss is fought (set when its battle card is answered)
    public static int battleRoomIdx;

    // a copy of the steam template rises from the lava object, with its looping hiss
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
}
