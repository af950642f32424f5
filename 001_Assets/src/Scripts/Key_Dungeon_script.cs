/*
 * Shows and animates the dungeon key. ActivateKey stores a start and end point and the battle
 * index that the key unlocks, then shows KeyWrapper. Update then runs a one-second pop-in: the key
 * bounces, grows, spins down and eases toward the end point, then rests 2 units above it.
 * KeyCollision_Dungeon_script starts the pickup hide through deactivateKey, and GB_Dungeon_script
 * reads battleLocationIdx.
 */
using UnityEngine;

public class Key_Dungeon_script : MonoBehaviour {
	
	public static int battleLocationIdx;
	
	public static GameObject keyWrapper;
	public static GameObject keyForUnity;
	public static GameObject keyGlow;
	
	public static GameObject keyStartLocation1;
	public static GameObject keyStartLocation2;
	public static GameObject keyStartLocation3;
	
	/// <summary>
	/// Hide state: -1 is idle and 0 means picked up. The next Update records the time and sets 1,
	/// and 0.1 s later the key is hidden and the state returns to -1.
	/// </summary>
	public static int deactivateKey;
	
	public static Vector3 startPosition, endPosition, currentPosition;
	public static float startTime;
	public static float rotationRate;
	
	protected static bool playedClip1 = false;
	
	protected float keyCollisionStartTime;
	
	protected static bool calledFromKeyPlacementIdx = false;
	

	public Key_Dungeon_script()
	{
	}
	
	public static void SynchronousAwake()
	{
		keyWrapper = GameObject.Find("KeyWrapper");
		keyForUnity = GameObject.Find("KeyForUnity");
		keyGlow = GameObject.Find("KeyGlow");
		
		keyWrapper.SetActiveRecursively(false);

		deactivateKey = -1;
		calledFromKeyPlacementIdx = false;
		
		keyStartLocation1 = GameObject.Find("KeyStartLocation1");
		keyStartLocation2 = GameObject.Find("KeyStartLocation2");
		keyStartLocation3 = GameObject.Find("KeyStartLocation3");
	}
	
	/// <summary>
	/// Index 0, 1 or 2 picks a start marker; any other value uses marker 1. The flag suppresses the
	/// grow sound, and setting playedClip1 afterwards suppresses the bounce sound.
	/// </summary>
	public static void ActivateKey(int keyPlacementIdx, int keyUnlocksIdx)
	{
		calledFromKeyPlacementIdx = true;
		switch (keyPlacementIdx)
		{
		case 0:
			ActivateKey(keyStartLocation1.transform.position, keyUnlocksIdx);
			break;
		case 1:
			ActivateKey(keyStartLocation2.transform.position, keyUnlocksIdx);
			break;
		case 2:
			ActivateKey(keyStartLocation3.transform.position, keyUnlocksIdx);
			break;
		default:
			ActivateKey(keyStartLocation1.transform.position, keyUnlocksIdx);
			break;
		}
		playedClip1 = true;
	}
	
	public static void ActivateKey(Vector3 keyPosition, int keyUnlocksIdx)
	{
		ActivateKey(keyPosition, keyPosition, keyUnlocksIdx);
	}
	
	/// <summary>
	/// Resets the animation clock and starts the key at 0.01 scale. Called directly, it plays the
	/// grow sound, and the bounce sound follows after 0.5 s.
	/// </summary>
	public static void ActivateKey(Vector3 keyPosition, Vector3 keyEndPosition, int keyUnlocksIdx)
	{
		if (!calledFromKeyPlacementIdx)
		{
			AudioSource.PlayClipAtPoint(SndC.C.keyGrow, keyPosition);
		}
		playedClip1 = false;
		
		startPosition = keyPosition;
		endPosition = keyEndPosition;
		currentPosition = startPosition;
		startTime = Time.time;
		rotationRate = 360.0f;

		battleLocationIdx = keyUnlocksIdx;

		keyWrapper.SetActiveRecursively(true);
		keyWrapper.transform.position = keyPosition;
		keyWrapper.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		
		calledFromKeyPlacementIdx = false;
	}

	// Update is called once per frame
	public void Update () {
		
		if (Time.time - startTime > 0.5f && !playedClip1)
		{
			AudioSource.PlayClipAtPoint(SndC.C.keyBounce2, transform.position);
			playedClip1 = true;
		}
		
		// Spin starts at 360 degrees per second and slows by 360 each second, down to a floor of
		// 45 after 0.875 s.
		rotationRate -= Time.deltaTime * 360.0f;
		if (rotationRate < 45.0f) rotationRate = 45.0f;
		transform.localRotation *= Quaternion.AngleAxis(rotationRate * Time.deltaTime, Vector3.up);
		
		if (deactivateKey == 0)
		{
			keyCollisionStartTime = Time.time;
			deactivateKey++;
		}
		else if (deactivateKey > 0 && Time.time - keyCollisionStartTime >= 0.1f)
		{
			deactivateKey = -1;
			if (keyWrapper.active)
			{
				keyWrapper.SetActiveRecursively(false);
			}
		}
			
		float currentTime = Time.time - startTime;
		if (currentTime < 1.0f)
		{
			Vector3 currentpos = currentPosition;
			currentpos.y += BounceFunction(currentTime);
			keyWrapper.transform.position = currentpos;
			
			// Scale grows at 0.125 per second, clamped to 0.01 to 0.0625, so it is full size from
			// 0.5 s on.
			float scaleCoeff = currentTime * 0.0625f;
			scaleCoeff *= 2.0f;
			if (scaleCoeff < 0.01f) scaleCoeff = 0.01f;
			if (scaleCoeff > 0.0625f) scaleCoeff = 0.0625f;
			keyWrapper.transform.localScale = new Vector3(scaleCoeff, scaleCoeff, scaleCoeff);

		}
		else
		{
			keyWrapper.transform.localScale = new Vector3(0.0625f, 0.0625f, 0.0625f);
			
			keyWrapper.transform.position = currentPosition + new Vector3(0, 2, 0);
			
		}

		
		// Ease-in over one second: 1 - cos(π/2 · t) gives 0 at t = 0, about 0.29 at t = 0.5 and 1
		// at t = 1.
		var lerpRate = Time.time - startTime;
		if (lerpRate < 0) lerpRate = 0;
		if (lerpRate > 1.0f) lerpRate = 1.0f;
		var LerpRate = 1.0f - Mathf.Cos(1.5707964f * lerpRate);
		if (LerpRate < 0) LerpRate = 0;
		if (LerpRate > 1.0f) LerpRate = 1.0f;
		
		currentPosition = Vector3.Lerp(startPosition, endPosition, LerpRate);
		
	}
	
	/// <summary>
	/// Height offset for t in [0, 1). The first half rises along a sine scaled to peak near 2.83 at
	/// t ≈ 0.33 and lands exactly at 2 at t = 0.5. The second half adds three shrinking hops above
	/// 2 that fade to 0 at t = 1, matching the resting offset of 2.
	/// </summary>
	protected float BounceFunction(float x)
	{
		if (x < 0.5f)
		{
			var a = Mathf.Sin(2.3561945f);
			var b = 2.0f / a;
			
			return b * Mathf.Sin(2.3561945f * x * 2.0f);
		}
		else
		{
			x -= 0.5f;
			x *= 2.0f;
			
			var oldhm = x;

			x *= 3.0f;
			
			x *= Mathf.PI;
			var f = Mathf.Sin(x);
			f = Mathf.Abs(f);
			f *= 0.5f;
			f *= 1 - oldhm;
			f *= f;

			return 2.0f + f;			
			
		}
		
	}
}
