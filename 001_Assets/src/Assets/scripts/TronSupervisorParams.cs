/*
 * Scene references and tuning values set in the inspector and read by TronSupervisor: platforms,
 * dispensers, planks, the ball path, and the timings and speeds of each state.
 */
using UnityEngine;

[System.Serializable]
public class TronSupervisorParams
{
	public Transform trooperSpawnPoint;

	/// <summary>
	/// Every entry needs a renderer, because SetRoomLightLevel recolours all of its materials.
	/// </summary>
	public GameObject[] roomGraphics;
	public float lightsOnDelay;
	public float lightRampTime;
	
	
	public Transform nearPlank;
	public Transform farPlank;
	public float nearPlankLength;
	public float farPlankLength;
	public float plankTime;
	
	public Transform trooperPlatform;
	public Transform scratchPlatform;
	/// <summary>
	/// Sets the range of the platform tilt and also the edge beyond which a knocked trooper or
	/// character falls.
	/// </summary>
	public float platformRadius;
	public float platformUsableRadius;
	public float platformFloatDist;
	public float platformFloatFreq;
	public float platformFloatDetune;
	
	public Transform trooperDispenser;
	public Transform scratchDispenser;
	/// <summary>
	/// Needs at least four points, in dispenser-local space, used as start, first control, second
	/// control and end.
	/// </summary>
	public Vector3[] ballPath;
	public float dispenserLiftTime;
	public float dispenserRotateTime;
	public float dispenserRotateEase;
	/// <summary>
	/// The ratio ballCatchHeight / ballMaxHeight sets where the trooper's flight parabola ends.
	/// </summary>
	public float ballMaxHeight;
	public float ballCatchHeight;
	public Vector3 ballLaunchTravel;
	public float ballTravelTime;
	public float ballHoldTime;
	public float throwAnimTime;
	public float trooperThrowVelocity;
	public float scratchThrowVelocity;
	public float scratchThrowGradient;
	public float scratchTargetHeight;
	public float maxMissDistance;
	public float scratchPowerDecayTime;
	public float scratchKnockSpeed;
	public float scratchKnockDecel;
	public float scratchFallHeight;
	/// <summary>
	/// The fraction of scratchThrowVelocity that the character's ball must exceed to knock a
	/// trooper.
	/// </summary>
	public float trooperKnockPowerThreshold;
	public float trooperKnockSpeed;
	public float trooperKnockDecel;
	public float trooperFallAccel;
	public float trooperFallTime;
	public float factFloatHeight;
	public float factResponseTime;
	
	public Material scratchTeleportMaterial;
	
	public float prematerialiseTime;
	public float materialiseTime;
}
