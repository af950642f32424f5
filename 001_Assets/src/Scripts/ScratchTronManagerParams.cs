using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can show and save it as a nested block of settings. NewTronSupervisor's
/// constructor hands one instance to ScratchTronManager.
/// </summary>
[Serializable]
public class ScratchTronManagerParams {
	public Transform platform;
	public float platformRadius;
	public float platformMargin;
	public float knockSpeed;

	public Transform fallCamLocator;

	public float scratchMidHeight;

	// speed at which the camera tilts (in some unknown interpolation curve)
	public float tumbleSpeed;

	// position relative to platform at which scratch elegantly smashes through the bottom of the cone, and the matching transformations on the camera
	public Vector3 scratchConeTunnelPos;
	public Vector3 camConeTunnelOffset;

	// time taken for the fall down the cone
	public float coneFallTime;

	// same for the short fall through the gantry to the tunnel
	public Vector3 scratchTunnelOffset;
	public Vector3 camTunnelOffset;
	public float tunnelFallTime;

	// material used for teleport effect
	public Material teleportMaterial;

	// delay before throw (with animations etc)
	public float teleportBuildUpTime;

	public float teleportFadeTime;

	// how high above the platform to 'build-up' the teleport 'beam'
	public float fallHeight;

	// position from scratch to place it at after the fall have finished
	public Vector3 ballPos;

	// delay before throw (with animations etc)
	public float ballHoldTime;

	// speed at which the trooper throws
	public float throwSpeed;

	// safety margin for scratch's hitbox used in the throw parabola (should be big enough to compensate for animation translation offsets)
	public float trooperHitRadius;

	public Vector3 scratchThrowVec;
}
