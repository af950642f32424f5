/*
 * Serializable arena settings that DispenserManager reads to place its arena in the xz plane.
 */
using UnityEngine;
using System;

[Serializable]
public class ArenaParams {
    public Vector3 centre;
    public float radius;
    public int numSides;
    public float yAngle;
}
