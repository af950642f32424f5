using UnityEngine;

public class FPSDungeonControl_script : FPSBasketControl_script {

	protected float farClipPlaneMin;
	public static float farClipPlaneMax = 90f; // the final dungeon raises it
	
	public void Awake() {
		farClipPlaneMin = 50f;
		
		FPSControl_script.basketSpecificFPSControlScript = this;
		FPSControl_script.delayInSecondsForNextPossibleLevelChange = 0f;
		
		Camera.main.farClipPlane = farClipPlaneMax;
	}
	
	// trades render distance against frame rate
	public override bool ModifyFPSStrategyLevel(bool increase) {
		
		if(increase) {
			if(Camera.main.farClipPlane < farClipPlaneMax) {
				Camera.main.farClipPlane += 1f;
			}
		} else {
			if(Camera.main.farClipPlane > farClipPlaneMin) {
				Camera.main.farClipPlane -= 1f;
			}
		}
		
		return false;
	}
}
