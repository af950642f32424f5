/*
 * Moves this object's local position from its starting point to start plus offset, eased by
 * TAUtils.AcceleratedMotion. The move begins triggerDelay seconds after Start and takes moveSpeed
 * seconds.
 */
using UnityEngine;

public class ObjectRaiser : MonoBehaviour {
	public float moveSpeed;
	public float triggerDelay;
	public Vector3 offset;
	
	protected Vector3 startPos;
	protected float startupTime;
	protected float startTriggerTime;
	
	// Use this for initialization
	public void Start () {
		startPos = transform.localPosition;
		startupTime = Time.time;
		startTriggerTime = startupTime + triggerDelay;
		
		// moveSpeed divides elapsed time below, so zero falls back to 3 seconds.
		if(moveSpeed == 0.0f)
			moveSpeed = 3.0f;
	}
	
	// Update is called once per frame
	public void Update () {
		Vector3 maxPos = startPos + offset;
		
		float totalTime = moveSpeed + triggerDelay;
		float delayRatio = triggerDelay / totalTime;
		
		// Example: delay 1, moveSpeed 3, 2.5 s after Start gives (2.5 - 1) / 3 = 0.5.
		float percentage = (Time.time - startTriggerTime) / moveSpeed;
		if(percentage < 0.0f) {percentage = 0.0f;}
		if(percentage > 1.0f) {percentage = 1.0f;}
		
		float adjustedPerccentage = MotionFunction(percentage, delayRatio);
		transform.localPosition = Vector3.Lerp(startPos, maxPos, adjustedPerccentage);
	}
	
	protected float MotionFunction(float x, float delayRatio) {
		return TAUtils.AcceleratedMotion(x, 0.2f);
	}
}
