/*
 * Handles collisions for a ball that is the child of a pickup bundle, and works by reading and
 * updating the parent bundle's mode and bounce count. While the bundle is picked up, the ball
 * explodes if it hits either of the two door colliders that belong to the current battle room, or
 * if it hits "BallWrapper" before any bounce. An explosion sets the explode-and-respawn mode and
 * records a blast point for the bundle parent. Any other hit counts as a bounce, and after more
 * than three bounces the bundle goes back to respawning.
 */
using UnityEngine;

public class EnergyBallWrapper_script : MonoBehaviour {

    protected PickupBundle_script parentScript;

    public void Awake()
    {
        // The ball's transform must have a parent that carries a PickupBundle_script, because
        // every collision reads the mode and counters from it.
        parentScript = (PickupBundle_script)transform.parent.gameObject.GetComponent(typeof(PickupBundle_script));
    }

    public void OnCollisionEnter(Collision collision)
    {
        // This relies on the enum order: PB_EXPLODE_AND_RESPAWN and every later mode ignore
        // collisions completely, so an exploding ball cannot score twice.
        if (parentScript.mode >= (int)PickupBundle_script.PickupBundleEnum.PB_EXPLODE_AND_RESPAWN)
            return;
        if (parentScript.mode == (int)PickupBundle_script.PickupBundleEnum.PB_PICKED_UP)
        {
            bool explode = false;
            if (BattleControl_script.battleRoomIdx == 0)
            {
                if (collision.collider.name == "Mdoor0_c_" ||
                    collision.collider.name == "Mdoor1_c_")
                    explode = true;
            }

            if (BattleControl_script.battleRoomIdx == 1)
            {
                if (collision.collider.name == "Mdoor2_c_" ||
                    collision.collider.name == "Mdoor3_c_")
                    explode = true;
            }

            if (BattleControl_script.battleRoomIdx == 2)
            {
                if (collision.collider.name == "Mdoor4_c_" ||
                    collision.collider.name == "Mdoor5_c_")
                    explode = true;
            }

            // A direct hit on BallWrapper only counts while numBounces is still zero, so a ball
            // that has already ricocheted just bounces off it.
            if (collision.collider.name == "BallWrapper"
                    && parentScript.numBounces == 0
                    )
                    explode = true;


            if (explode)
            {
                audio.PlayOneShot(SndC.C.energyBall2);
                GameHUD_Pickups.numThrown++;
                parentScript.mode = (int)PickupBundle_script.PickupBundleEnum.PB_EXPLODE_AND_RESPAWN;
                Vector3 dirToCam = (Camera.main.transform.position - transform.position).normalized; ;
                // The blast point is pulled 2 units from the ball toward the camera, so the
                // explosion appears in front of whatever was hit.
                PickupBundle_Parent_script.explosionLocation = transform.position + dirToCam * 2.0f;
            }
            else
            {
                audio.PlayOneShot(SndC.C.bounce, 0.75f);
                parentScript.numBounces++;
                // numBounces reaches 4 on the fourth non-exploding hit. That undoes the pickup
                // count and restarts the respawn timer from now.
                if (parentScript.numBounces > 3)
                {
                    GameHUD_Pickups.numPickedUp--;

                    parentScript.startTime = Time.time;
                    parentScript.mode = (int)PickupBundle_script.PickupBundleEnum.PB_RESPAWNING;
                    parentScript.pickedUp = false;
                }    
            }
        }
        else
        {
            audio.PlayOneShot(SndC.C.bounce, 0.75f);
        }
    }
}
