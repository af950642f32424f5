/*
 * Shows a timed splash and quits: Update fades a GUI texture in over 0.75 s to half alpha, holds
 * it for 5 s, fades it out over 0.75 s and then calls Application.Quit.
 */
using UnityEngine;

public class T2_script : MonoBehaviour {
	//// STATIC VARIABLES ////
	public static float startTime;
	public static GameObject background;
	public static GameObject preSplash;
	public static GameObject mainCamera;
	//// STATIC VARIABLES ////

	
	//// INSTANCE VARIABLES ////
	private int mode; // 0 = fade in, 1 = wait then start loading, 2 = fade out, 3 = idle
	//// INSTANCE VARIABLES ////
	
	public void Awake() {
		background = GameObject.Find("Background");
		preSplash = GameObject.Find("PreSplash");
		mainCamera = GameObject.Find("Main Camera");
		startTime = Time.time;
	}

	public void Update() {
		if (mode == 0) {
			float newAlpha = (Time.time - startTime) / 0.75f;
			if (newAlpha > 1.0f) {
				newAlpha = 1.0f;
			}
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, newAlpha * 0.5f);
			if (newAlpha == 1.0f) {
				// startTime is reset on entering the hold, so the 5 s count starts when the
				// fade-in completes.
				mode = 1;
				startTime = Time.time;
			}
		}
		if (mode == 1) {
			if (Time.time - startTime > 5) {
				startTime = Time.time;
				mode = 2;
			}
		}
		if (mode == 2) {
			float newAlpha = 1.0f - (Time.time - startTime) / 0.75f;
			if (newAlpha < 0.0f) {
				newAlpha = 0.0f;
			}
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, newAlpha * 0.5f);
			if (newAlpha == 0.0f) {
				Application.Quit();
				// Mode 3 matches no branch, so the fade stops updating once quitting is requested.
				mode = 3;
			}
		}
	}
}
