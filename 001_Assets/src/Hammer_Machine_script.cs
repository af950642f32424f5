/*
 * Moves an object on a 10-second cycle: it turns about Y along an ease curve for 4 s, holds for 1
 * s, turns back for 4 s and holds for 1 s, with a start angle and sweep that depend on its index;
 * index 4 also rises and falls by riseDelta. When the player's last hit collider has this object's
 * name, the player wrapper is carried along by that frame's change in angle and height. A child
 * AudioSource loops the hammer clip after a random delay, with volume set by distance and hushed
 * during the holds. Initialize must run before Update, which uses the child it creates.
 */
using UnityEngine;

public class Hammer_Machine_script : MonoBehaviour
{
    protected int idx;
    protected float originalY;
    /// <summary>
    /// Height that index 4 climbs above originalY at the top of its motion.
    /// </summary>
    protected float riseDelta = 12.3634796f;
    protected Vector3 prevPos;
    protected float prevHammerAngle;
    protected float prevHammerHeight;
    protected AudioSource childAudioSource;
    protected Transform childTransform;
    protected bool startedAudio;
    protected float startAudioTime;
    /// <summary>
    /// Only index 4 records originalY. The child object parented to this one carries the audio, and
    /// its start is spread randomly from 0 to 5 s after now.
    /// </summary>
    public void Initialize(int _idx)
    {
        idx = _idx;

        if (idx == 4)
        {
            originalY = transform.position.y;
        }

        GameObject childGO = new GameObject();
        childTransform = childGO.transform;
        childGO.transform.parent = transform;
        childAudioSource = (AudioSource)childGO.AddComponent(typeof(AudioSource));
        childAudioSource.clip = SndM.M.hammer;
        childAudioSource.loop = true;
        childAudioSource.volume = 1;
        startedAudio = false;
        startAudioTime = Time.time + Random.value * 5.0f;
    }

    public void Update()
    {
        // t2 is the phase of the 10-second cycle in [0,1); for example, Time.time 37 gives t2 =
        // 0.7, which falls in the return phase.
        float t = Time.time / 10;
        float t2 = t - Mathf.Floor(t);

        // Defaults are a start angle of 0 and a sweep of 180. Indices 1, 10 and 11 sweep 90, index
        // 4 sweeps -180, and indices 2, 5 and 11 start at 90.
        float a0 = 0;
        float da = 180;
        if (idx == 1)
        {
            da = 90;
        }
        if (idx == 2)
        {
            a0 = 90;
        }
        if (idx == 4)
        {
            da = -180;
        }
        if (idx == 5)
        {
            a0 = 90;
        }
        if (idx == 10)
        {
            da = 90;
        }
        if (idx == 11)
        {
            da = 90;
        }
        if (idx == 11)
        {
            a0 = 90;
        }
        // Volume multiplier, dropped to 0.01 in both hold phases.
        float k = 1;
        if (t2 < 0.4f)
        {
            // Maps phase 0..0.4 onto 0..1; for example, t2 = 0.2 gives t3 = 0.5, an eased value of
            // 0.5 and an angle of da/2 + a0, which is 90 with the defaults.
            float t3 = t2 / 0.4f;
            transform.localRotation = Quaternion.Euler(0, ComputePositionPercentage(t3) * da + a0, 0);
            if (idx == 4)
            {
                Vector3 pos = transform.position;
                pos.y = Mathf.Lerp(originalY, originalY + riseDelta, ComputePositionPercentage(t3));
                transform.position = pos;
            }
        }
        if (t2 >= 0.4f && t2 < 0.5f)
        {
            transform.localRotation = Quaternion.Euler(0, 0 + da + a0, 0);
            if (idx == 4)
            {
                Vector3 pos = transform.position;
                pos.y = Mathf.Lerp(originalY, originalY + riseDelta, 1);
                transform.position = pos;
            }
            k *= 0.01f; // hammer is down, be quiet
        }
        if (t2 >= 0.5f && t2 < 0.9f)
        {
            // The return phase runs the curve backwards using 1 - t3.
            float t3 = (t2 - 0.5f) / 0.4f;
            transform.localRotation = Quaternion.Euler(0, ComputePositionPercentage(1 - t3) * da + a0, 0);
            if (idx == 4)
            {
                Vector3 pos = transform.position;
                pos.y = Mathf.Lerp(originalY, originalY + riseDelta, ComputePositionPercentage(1 - t3));
                transform.position = pos;
            }
        }
        if (t2 >= 0.9f)
        {
            transform.localRotation = Quaternion.Euler(0, 0 + a0, 0);
            if (idx == 4)
            {
                Vector3 pos = transform.position;
                pos.y = Mathf.Lerp(originalY, originalY + riseDelta, 0);
                transform.position = pos;
            }
            k *= 0.01f; // hammer is down, be quiet
        }

        // follow hammer position and rotation
        if (WalkScratch_script.hitColliderName == base.gameObject.name)
        {
            // Rotates the wrapper's offset from this object by the yaw change since last frame and
            // adds the height change. The yaw change is wrapped into [-180,180] because
            // eulerAngles.y lies in 0..360: going from 350 to 10 gives -340, which becomes 20.
            Vector3 newpos;
            newpos = WalkScratch_script.scratchWrapper.transform.position - transform.position;

            float newy;
            newy = transform.rotation.eulerAngles.y - this.prevHammerAngle;
            if (newy < -180)
            {
                newy += 360;
            }
            if (newy > 180)
            {
                newy -= 360;
            }
            float newheight;
            newheight = transform.position.y - prevHammerHeight;

            Vector3 result;
            result = Quaternion.Euler(0, newy, 0) * newpos;
            WalkScratch_script.scratchWrapper.transform.position = transform.position + new Vector3(0, newheight, 0) + result;
        }
        // Saved every frame, even when the player isn't being carried, so the first carried frame
        // uses a one-frame change.
        this.prevPos = transform.position;
        this.prevHammerHeight = transform.position.y;
        this.prevHammerAngle = transform.rotation.eulerAngles.y;


        // The audio child is kept 10 units above the main camera; distance to the player sets its
        // volume.
        childTransform.position = Camera.main.transform.position + new Vector3(0, 10, 0);

        // Distance 13 or less gives 0.25 and 60 or more gives 0, linear in between; for example, a
        // distance of 36.5 gives cpct 0.5 and a volume of 0.125 before k is applied.
        float dist = (GB.scratchWrapper.transform.position - transform.position).magnitude;
        float cpct = (dist - 13f) / (60f - 13f);
        if (cpct < 0)
        {
            cpct = 0;
        }
        if (cpct > 1)
        {
            cpct = 1;
        }
        cpct = (1 - cpct) * 0.25f;
        childAudioSource.volume = cpct * k;

        // Starts once, after the random delay; the volume is still updated every frame before
        // that.
        if (!startedAudio && Time.time >= startAudioTime)
        {
            startedAudio = true;
            childAudioSource.Play();
        }

    }

    /// <summary>
    /// Same ease curve as GB_Machine_script's: 0.25 maps to 0.125 and 0.75 to 0.875, with inputs
    /// clamped to 0..1.
    /// </summary>
    protected float ComputePositionPercentage(float f)
    {
        return MotionFunction(f);
    }

    protected float MotionFunction(float x)
    {
        if (x < 0.5f)
        {
            x *= 2;
            if (x < 0)
            {
                x = 0;
            }
            if (x > 1)
            {
                x = 1;
            }
            return x * x / 2;
        }
        else
        {
            x = (x - 0.5f) * 2;
            if (x < 0)
            {
                x = 0;
            }
            if (x > 1)
            {
                x = 1;
            }
            return ((1 - (1 - x) * (1 - x)) / 2) + 0.5f;

        }
    }
}
