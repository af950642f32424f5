/*
 * Holds one throw's release point, target, aim point, speed and hit radius.
 */
using UnityEngine;

public class ThrowParams {

    public Vector3 releasePos;
    public Transform target;
    public Vector3 aimPos;
    public float speed, hitRadius;

    public ThrowParams(Vector3 newReleasePos, Transform newTarget, Vector3 newAimPos, float newSpeed, float newHitRadius) {
        releasePos = newReleasePos;
        target = newTarget;
        aimPos = newAimPos;
        speed = newSpeed;
        hitRadius = newHitRadius;
    }

    /// <summary>
    /// The squared hit radius: 0.5 gives 0.25.
    /// </summary>
    public float sqHitRadius {
        get {
            return hitRadius * hitRadius;
        }
    }

}
