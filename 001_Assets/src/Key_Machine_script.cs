/*
 * Manages one key object through static fields. SynchronousAwake finds KeyWrapper, KeyForUnity and
 * KeyGlow in the scene and hides the key. ActivateKey shows it very small at a position, records
 * which battle location it unlocks and starts the timing. Update spins the key at a slowing rate,
 * grows and bounces it during the first second and eases it from start to end, and hides it 0.1 s
 * after KeyCollision_Machine_script sets deactivateKey to 0. SynchronousAwake must run before
 * ActivateKey, which uses keyWrapper.
 */
using UnityEngine;

public class Key_Machine_script : MonoBehaviour
{
    public static int battleLocationIdx;
    public static GameObject keyWrapper;
    public static GameObject keyForUnity;
    public static GameObject keyGlow;
    /// <summary>
    /// Deactivation state: -1 is idle, 0 is requested and 1 is timing the 0.1 s delay.
    /// </summary>
    public static int deactivateKey;
    public static Vector3 startPosition;
    public static Vector3 endPosition;
    public static Vector3 currentPosition;
    public static float startTime;
    public static float rotationRate;
    protected static bool playedClip1 = false;
    protected float keyCollisionStartTime;

    public static void SynchronousAwake()
    {
        Key_Machine_script.keyWrapper = GameObject.Find("KeyWrapper");
        if (keyWrapper == null)
        {
            GB.SSDebug("keyWrapper null");
        }

        Key_Machine_script.keyForUnity = GameObject.Find("KeyForUnity");
        if (keyForUnity == null)
        {
            GB.SSDebug("keyForUnity null");
        }

        Key_Machine_script.keyGlow = GameObject.Find("KeyGlow");
        if (keyGlow == null)
        {
            GB.SSDebug("keyGlow null");
        }

        Key_Machine_script.keyWrapper.SetActiveRecursively(false);
        Key_Machine_script.deactivateKey = -1;
    }

    /// <summary>
    /// With a single position, start and end are the same, so the key grows and bounces but never
    /// travels.
    /// </summary>
    public static void ActivateKey(Vector3 keyPosition, int keyUnlocksIdx)
    {
        Key_Machine_script.ActivateKey(keyPosition, keyPosition, keyUnlocksIdx);
    }

    public static void ActivateKey(Vector3 keyPosition, Vector3 keyEndPosition, int keyUnlocksIdx)
    {
        AudioSource.PlayClipAtPoint(SndC.C.keyGrow, keyPosition);
        // Resetting playedClip1 makes the bounce clip play again 0.5 s after each activation; the
        // spin starts at 360 degrees per second.
        Key_Machine_script.playedClip1 = false;
        Key_Machine_script.startPosition = keyPosition;
        Key_Machine_script.endPosition = keyEndPosition;
        Key_Machine_script.currentPosition = Key_Machine_script.startPosition;
        Key_Machine_script.startTime = Time.time;
        Key_Machine_script.rotationRate = 360;
        Key_Machine_script.battleLocationIdx = keyUnlocksIdx;
        Key_Machine_script.keyWrapper.SetActiveRecursively(true);
        Key_Machine_script.keyWrapper.transform.position = keyPosition;
        Key_Machine_script.keyWrapper.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
    }

    public void Update()
    {
        if ((Time.time - Key_Machine_script.startTime) > .5f)
        {
            if (!Key_Machine_script.playedClip1)
            {
                AudioSource.PlayClipAtPoint(SndC.C.keyBounce2, transform.position);
                Key_Machine_script.playedClip1 = true;
            }
        }
        // The spin rate falls by 360 degrees per second each second and stops at a floor of 45,
        // which it reaches about 0.875 s after activation.
        Key_Machine_script.rotationRate -= Time.deltaTime * 360;
        if (Key_Machine_script.rotationRate < 45)
        {
            Key_Machine_script.rotationRate = 45;
        }
        transform.localRotation *= Quaternion.AngleAxis(Key_Machine_script.rotationRate * Time.deltaTime, Vector3.up);

        // A request of 0 records the time on whichever instance runs Update, then moves to 1; once
        // 0.1 s has passed, the state returns to -1 and the wrapper is hidden.
        if (Key_Machine_script.deactivateKey == 0)
        {
            keyCollisionStartTime = Time.time;
            Key_Machine_script.deactivateKey++;
        }
        else if (Key_Machine_script.deactivateKey > 0)
        {
			if ((Time.time - keyCollisionStartTime) >= 0.1f)
            {
                Key_Machine_script.deactivateKey = -1;
                if (Key_Machine_script.keyWrapper.active)
                {
                    Key_Machine_script.keyWrapper.SetActiveRecursively(false);
                }
            }

        }

        // For the first second, the key sits at currentPosition plus the bounce height, with scale
        // dt/8 clamped to 0.01..0.0625 (dt 0.25 gives 0.03125, and full size arrives at dt 0.5).
        // After that it rests 2 units up at full size.
        float dt = Time.time - Key_Machine_script.startTime;
        if (dt < 1)
        {
            Vector3 tempPos = Key_Machine_script.currentPosition;
            tempPos.y += BounceFunction(dt);
            Key_Machine_script.keyWrapper.transform.position = tempPos;

            float s = dt * 1 / 16;
            s *= 2;
            if (s < 0.01f)
            {
                s = 0.01f;
            }
            if (s > 0.0625f)
            {
                s = 0.0625f;
            }
            Key_Machine_script.keyWrapper.transform.localScale = new Vector3(s, s, s);
        }
        else
        {
            Key_Machine_script.keyWrapper.transform.localScale = new Vector3(0.0625f, 0.0625f, 0.0625f);
            Key_Machine_script.keyWrapper.transform.position = Key_Machine_script.currentPosition + new Vector3(0f, 2f, 0f);
        }

        // currentPosition is eased in over 1 s by 1 - cos(πt/2); t = 0.5 gives about 0.293. It is
        // computed after the placement above, so that placement uses the previous frame's value.
        float t = Time.time - Key_Machine_script.startTime;
        if (t < 0)
        {
            t = 0;
        }
        if (t > 1)
        {
            t = 1;
        }
        float tt = (1 - Mathf.Cos(((float)Mathf.PI * 0.5f) * t));
        if (tt < 0)
        {
            tt = 0;
        }
        if (tt > 1)
        {
            tt = 1;
        }
        Key_Machine_script.currentPosition = Vector3.Lerp(Key_Machine_script.startPosition, Key_Machine_script.endPosition, tt);
    }
    /// <summary>
    /// The first half is a sine arc scaled by 2/sin(0.75π), so it peaks near 2.83 at x ≈ 1/3 and
    /// reaches exactly 2 at x = 0.5. The second half adds three shrinking bumps above 2: at x = 0.5
    /// + 1/12, x2 = 1/6 and y = (0.5·1·5/6)² ≈ 0.174, giving about 2.17. At x = 1 it returns to 2,
    /// which matches the 2-unit rest height Update uses afterwards.
    /// </summary>
    protected float BounceFunction(float x)
    {
        float v;
        if (x < 0.5f)
        {
            v = Mathf.Sin((float)System.Math.PI * 0.75f);
            v = 2 / v;
            return v * Mathf.Sin((float)System.Math.PI * 0.75f * x * 2);
        }
        x = x - 0.5f;
        x *= 2;
        float x2 = x;
        x *= 3;
        x *= (float)Mathf.PI;

        float y = Mathf.Sin(x);
        y = Mathf.Abs(y);
        y *= 0.5f;
        y *= 1 - x2;
        y *= y;
        return 2f + y;
    }
}
