/*
 * Animates one shared key whose objects and animation state live in static fields.
 * SynchronousAwake must run first to find and hide the key objects, and ActivateKey then shows the
 * key and restarts the animation clock. Update spins the key, bounces and grows it over the first
 * second while easing its base toward the end position, then holds it 2 units up. deactivateKey is
 * a step counter: -1 idle, 0 armed by a trigger, above 0 during a 0.1 second wait before hiding.
 */
using UnityEngine;

public class Key_Lava_script : MonoBehaviour {
	public static int battleLocationIdx;
	public static GameObject keyWrapper;
	public static GameObject keyForUnity;
	public static GameObject keyGlow;
	public static int deactivateKey;

	public static Vector3 startPosition;
	public static Vector3 endPosition;
	public static Vector3 currentPosition;
	public static float startTime;
	public static float rotationRate;
	protected static bool playedClip1;

	protected float keyCollisionStartTime;
	
	public static void SynchronousAwake () {
		
		keyWrapper = GameObject.Find("KeyWrapper");
		if(keyWrapper == null){
			GB.SSDebug("keyWrapper null");
		}
		keyForUnity = GameObject.Find("KeyForUnity");
		if(keyForUnity == null){
			GB.SSDebug("keyForUnity null");
		}
		keyGlow = GameObject.Find("KeyGlow");
		if(keyGlow == null){
			GB.SSDebug("keyGlow null");
		}
		keyWrapper.SetActiveRecursively(false);
		// Idle state, so the hide countdown starts only once a trigger sets 0.
		deactivateKey = -1;
	}

	public static void ActivateKey(Vector3 keyPosition, int keyUnlocksIdx) {
		ActivateKey (keyPosition, keyPosition, keyUnlocksIdx);
	}

	public static void ActivateKey(Vector3 keyPosition, Vector3 keyEndPosition, int keyUnlocksIdx) {
		AudioSource.PlayClipAtPoint(SndC.C.keyGrow, keyPosition);
		playedClip1 = false;
		startPosition = keyPosition;
		endPosition = keyEndPosition;
		currentPosition = startPosition;
		startTime = Time.time;
		rotationRate = 360.0f;
		battleLocationIdx = keyUnlocksIdx;
		keyWrapper.SetActiveRecursively(true);
		keyWrapper.transform.position = keyPosition;
		// Starts tiny, and Update grows it to full size within half a second.
		keyWrapper.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
	}

	public void Update () {
		if(Time.time - startTime > 0.5f && !playedClip1){
			AudioSource.PlayClipAtPoint(SndC.C.keyBounce2, this.transform.position);
			playedClip1 = true;
		}
		// Starting at 360 degrees per second and losing 360 each second, the spin reaches the 45
		// floor after 0.875 s.
		rotationRate -= Time.deltaTime* 360.0f;
		if(rotationRate < 45.0f) {
			rotationRate = 45.0f; 
		}
		this.transform.localRotation *= Quaternion.AngleAxis(rotationRate * Time.deltaTime, Vector3.up);

		if(deactivateKey == 0 ) {
			keyCollisionStartTime = Time.time;
			deactivateKey = deactivateKey + 1;
		}
		else if(deactivateKey > 0 && Time.time - keyCollisionStartTime >= 0.1f ) {
			deactivateKey = -1;
			if(keyWrapper != null) {
				if(keyWrapper.active) {
					keyWrapper.SetActiveRecursively(false);
				}
			}
		}
		
		float currentTime = Time.time - startTime;
		float scaleMax = 0.0625f;
		
		if(currentTime < 1.0f ){
			Vector3 targetPosition = currentPosition;
			targetPosition.y = targetPosition.y + BounceFunction(currentTime);
			if(keyWrapper != null) {
				keyWrapper.transform.position = targetPosition;
			}
			
			// Doubling makes the scale reach scaleMax at 0.5 s; at 0.25 s it is 0.25*0.0625*2 =
			// 0.03125.
			float targetScale = currentTime*scaleMax;
			targetScale *= 2.0f;
			if(targetScale < 0.01f) {
				targetScale = 0.01f;
			}
			if(targetScale > scaleMax){
				targetScale = scaleMax;
			}
			keyWrapper.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
			
		}
		else {
			if(keyWrapper != null) {
				keyWrapper.transform.localScale = new Vector3(scaleMax, scaleMax, scaleMax);
			}
			if(keyWrapper != null) {
				keyWrapper.transform.position = currentPosition + new Vector3(0, 2.0f, 0);
			}
		}
		
		
		float newTime = Time.time - startTime;
		if(newTime < 0.0f) newTime = 0.0f;
		if(newTime > 1.0f) newTime = 1.0f;
		// Ease-in from start to end: at 0.5 s the key is 1 - cos(π/4) ≈ 0.29 of the way, and it
		// reaches the end at 1 s.
		float newX = 1.0f - Mathf.Cos(Mathf.PI*0.5f*newTime);
		if(newX < 0.0f) newX = 0.0f;
		if(newX > 1.0f) newX = 1.0f;
		currentPosition = Vector3.Lerp(startPosition, endPosition, newX);
	}
	
	/// <summary>
	/// Rises in a sine arc that overshoots to about 2.83 near 0.33 s and lands at exactly 2 at 0.5
	/// s, then adds three fading bounces that end at 2.
	/// </summary>
	protected float BounceFunction(float x) {
		if(x < 0.5f) {
			var scale = 2.0f/Mathf.Sin(Mathf.PI*0.75f);
			return (scale*Mathf.Sin(Mathf.PI*0.75f*x*2.0f));
		}
		
		x -= 0.5f;
		x *= 2.0f;
		
		var oldX = x;
		x *= 3.0f;
		x *= Mathf.PI;
		
		var sinVal = Mathf.Sin(x);
		sinVal = Mathf.Abs(sinVal);
		sinVal *= 0.5f;
		sinVal *= (1.0f - oldX);
		sinVal *= sinVal;
		return 2.0f+sinVal;
	}
}
