/*
 * Handles collisions for an energy ball on behalf of the PickupBundle_Machine_script on its
 * parent, whose mode decides the outcome: at 16 or above hits are ignored, at 15 the ball explodes
 * or is returned, and otherwise it only plays a bounce sound.
 */
using UnityEngine;

public class EnergyBallWrapper_Machine_script : MonoBehaviour {

	protected PickupBundle_Machine_script parentScript;
	
	public void Awake() {
		parentScript = (PickupBundle_Machine_script)transform.parent.gameObject.GetComponent(typeof(PickupBundle_Machine_script));
	}
	
	public void OnCollisionEnter(Collision collision) {
		if (parentScript.mode >= 16) return;
				
		if (parentScript.mode==15) {
			bool shouldExplode = false;
			// Only the door placeholder of the current battle room counts; hitting BallWrapper
			// before any bounce also explodes the ball.
			if (BattleControl_script.battleRoomIdx == 0 && collision.collider.name == "ElectricDoor_Placeholder0") shouldExplode = true;
			if (BattleControl_script.battleRoomIdx == 1 && collision.collider.name == "ElectricDoor_Placeholder1") shouldExplode = true;
			if (BattleControl_script.battleRoomIdx == 2 && collision.collider.name == "ElectricDoor_Placeholder2") shouldExplode = true;
			
			if (collision.collider.name == "BallWrapper" &&	parentScript.numBounces==0) shouldExplode = true;
			
			if (shouldExplode) {
				audio.PlayOneShot(SndC.C.energyBall2);
				GameHUD_Pickups.numThrown++;
				parentScript.mode = 16;
				Vector3 dirToCam = (Camera.main.transform.position - transform.position).normalized;
				// The explosion is placed 2 units from the ball toward the camera.
				PickupBundle_Parent_script.explosionLocation = transform.position + dirToCam*2.0f;
			}
			else {
				// A miss returns the ball: the picked-up count drops, and the parent goes back to
				// mode 5 with a fresh start time.
				audio.PlayOneShot(SndC.C.bounce);
				GameHUD_Pickups.numPickedUp--;
				parentScript.startTime = Time.time;
				parentScript.mode = 5;
				parentScript.pickedUp = false;
			}
		}
		else {
			audio.PlayOneShot(SndC.C.bounce);
		}
	}
}
