using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity save and edit these fields inline wherever this class is a field of a
/// component.
/// </summary>
[Serializable]
public class NewTronSupervisorParams {
    public GameObject[] roomGraphics; //Room graphics (Lighting states)
    
    public float lightsOnDelay; //Time in secs to leave it before the lights come on
    public float lightRampTime; //Time in secs that the graphics should take to come on

    public Transform scratchPlatform;
    public Transform trooperPlatform; //Transforms for platform positions

    public float scratchPlatformRadius, trooperPlatformRadius; //Radii of the platforms

    public float scratchFallMargin, trooperFallMargin;

    public float scratchKnockSpeed, trooperKnockSpeed;

    public Transform fallCamLocator;

    public float floatFreq, floatTravel, floatSpeedEffect, floatRestoreFrac; //Floating effect params

    public float unitLeanAngle;

    public Transform trooperSpawnPoint;

    public Transform scratchDispenserLoc, trooperDispenserLoc;

    public Transform scratchBridge;
    public float scratchBridgeWithdraw; //Cross bridge, and distance it withdraws
    public float bridgeWithdrawTime;
    public float bridgeWithdrawEase;

    public Transform trooperBridge;
    public float trooperBridgeWithdraw; //Trooper bridge

    public Door trooperDoor;

    public float gravity;
    public float ballAngSpeed;

    public float trooperCatchTime;
    public Vector3 trooperCatchPos;

    public float trooperThrowTime;
    public Vector3 trooperThrowPos;
    public float trooperThrowSpeed;

    public Vector3 scratchTargetOffset;

    public float scratchHitRadius;

    public Material scratchTeleportMaterial;
    
}
