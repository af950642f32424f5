/*
 * Trigger entry passes the key's unlock index onward and arms the key's removal.
 */
using UnityEngine;

public class KeyCollision_Lava_script : MonoBehaviour {
	public void OnTriggerEnter(){
		GB_Lava_script.scratchCanUnlockIdx = Key_Lava_script.battleLocationIdx;
		if(Key_Lava_script.deactivateKey == -1){
			Key_Lava_script.deactivateKey = 0;
		}
	}
}
