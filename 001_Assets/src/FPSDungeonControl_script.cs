using UnityEngine;

public class FPSDungeonControl_script : FPSBasketControl_script {

	public static float farClipPlaneMax = 90f; // the final dungeon raises it
}
