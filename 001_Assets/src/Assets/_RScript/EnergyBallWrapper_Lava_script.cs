/*
 * Handles collisions for the thrown energy ball, using the mode of the parent pickup bundle. In
 * mode 15, a hit on the current room's lower jaw, or on BallWrapper with no bounces, scores the
 * throw. Any other hit sends the ball back to mode 5.
 */
using UnityEngine;

public class EnergyBallWrapper_Lava_script : MonoBehaviour
{
	protected PickupBundle_Lava_script parentScript;
	
	public void Awake ()
	{
		parentScript = ((PickupBundle_Lava_script) transform.parent.gameObject.GetComponent(typeof(PickupBundle_Lava_script)) );
	}
	
	
	public void OnCollisionEnter (Collision collision)
	{
		// Modes 16 and above ignore collisions, so a scored ball cannot score again.
		if (parentScript.mode >= 16)
			return;
		
		if (parentScript.mode == 15)
		{//put the ball in the hole
			bool boxCheck = false;
			if ( (BattleControl_script.battleRoomIdx == 0) && (collision.collider.name == "lowerJawA_c_") ) boxCheck = true;
			if ( (BattleControl_script.battleRoomIdx == 1) && (collision.collider.name == "lowerJawB_c_") ) boxCheck = true;
			if ( (BattleControl_script.battleRoomIdx == 2) && (collision.collider.name == "lowerJawC_c_") ) boxCheck = true;
			// BallWrapper counts only when the parent records zero bounces.
			if ( (collision.collider.name == "BallWrapper") && (parentScript.numBounces == 0) ) boxCheck = true;
			
			if (boxCheck)
			{
				audio.PlayOneShot(SndC.C.energyBall2);
				GameHUD_Pickups.numThrown++;
				parentScript.mode = 16;
				
				Vector3 toCenter = (Camera.main.transform.position - transform.position).normalized;
				// The explosion is placed 2 units from the ball toward the camera.
				PickupBundle_Parent_script.explosionLocation = transform.position + (toCenter * 2f);
			}
			else
			{
				audio.PlayOneShot(SndC.C.bounce);
				
				// A miss undoes the pickup count and restarts the parent's timer in mode 5 with
				// pickedUp cleared.
				GameHUD_Pickups.numPickedUp--;
				parentScript.startTime = Time.time;
				parentScript.mode = 5;
				parentScript.pickedUp = false;
			}
		}
		else
		{
			audio.PlayOneShot(SndC.C.bounce);
		}
	}
}
