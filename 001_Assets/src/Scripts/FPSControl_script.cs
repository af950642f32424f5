using UnityEngine;

/**
 * Measures the frame rate every frame and trades detail against it: under lowerLimit the basket's script is asked
 * for less detail, over upperLimit for more; after each change the next one waits delayInSecondsForNextPossibleLevelChange.
 * The basket scripts (FPSBasketControl_script) inherit this and set the limits, the delay and themselves as
 * basketSpecificFPSControlScript in their Awake.
 */
public class FPSControl_script : MonoBehaviour {

	public static float fps = 30f; // until the first frame is measured
	public static float lowerLimit = 20f;
	public static float upperLimit = 30f;
	public static float delayInSecondsForNextPossibleLevelChange = 0f;
	public static FPSBasketControl_script basketSpecificFPSControlScript;
	
	protected float lastLevelChangeTime;
	
	// the first change waits the delay too, counted from the basket's start
	public void Start() {
		lastLevelChangeTime = Time.time;
	}
	
	public void Update() {
		fps = 1f / Time.smoothDeltaTime;
		
		if(basketSpecificFPSControlScript == null) {
			return;
		}
		if(Time.time - lastLevelChangeTime < delayInSecondsForNextPossibleLevelChange) {
			return;
		}
		
		if(fps < lowerLimit) {
			basketSpecificFPSControlScript.ModifyFPSStrategyLevel(false);
			lastLevelChangeTime = Time.time;
		} else if(fps > upperLimit) {
			basketSpecificFPSControlScript.ModifyFPSStrategyLevel(true);
			lastLevelChangeTime = Time.time;
		}
	}
}
