/*
 * On trigger entry, hands the key's battle index to GB_Dungeon_script, starts hiding the key if no
 * hide is in progress, and plays the pickup sound.
 */
using UnityEngine;

public class KeyCollision_Dungeon_script : MonoBehaviour {
	
	public KeyCollision_Dungeon_script()
	{
	}
	
	public void OnTriggerEnter()
	{
		GB_Dungeon_script.scratchCanUnlockIdx = Key_Dungeon_script.battleLocationIdx;
		
		
		if (Key_Dungeon_script.deactivateKey == -1) 
		{
			Key_Dungeon_script.deactivateKey = 0;
		}
		
		AudioSource.PlayClipAtPoint(SndC.C.pickup2, Camera.main.transform.position);
	}
}
