/*
 * Any trigger entry passes the key's battle index to the machine script and starts hiding the key
 * if it is idle.
 */
using UnityEngine;

public class KeyCollision_Machine_script : MonoBehaviour
{
    public void OnTriggerEnter()
    {
        GB_Machine_script.scratchCanUnlockIdx = Key_Machine_script.battleLocationIdx;

        if (Key_Machine_script.deactivateKey == -1)
        {
            Key_Machine_script.deactivateKey = 0;
        }
    }
}
