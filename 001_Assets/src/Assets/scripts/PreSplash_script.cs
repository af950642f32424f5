/*
 * Runs the startup splash: it fades a GUI texture in, waits for the system check to finish, loads
 * the Shell level, then fades out. The check state is shared through static fields.
 * UploadGraphicsCardName fills them from a web request, and PreSplashCamera_script reads them when
 * drawing a problem message. Update sets systemCheckDone from the server reply or after a
 * 30-second timeout.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class PreSplash_script : MonoBehaviour {
	//// STATIC VARIABLES ////
	public static float startTime;
	public static GameObject background;
	public static GameObject preSplash;
	public static GameObject mainCamera;
	public static bool systemCheckDone;
	public static bool systemCheckShowingProblem;
	public static string systemCheckServerResults;
	public static bool showedGraphicsCardError;
	//// STATIC VARIABLES ////

	
	//// INSTANCE VARIABLES ////
	private int mode; // 0 = fade in, 1 = wait then start loading, 2 = fade out, 3 = idle
	//// INSTANCE VARIABLES ////

	//// DLL DEFINITIONS ////
	[DllImport("BadCardPlugin")]
	private static extern int PrintThisMessage(string msg);
	//// DLL DEFINITIONS ////

	public void Awake() {
		background = GameObject.Find("Background");
		preSplash = GameObject.Find("PreSplash");
		mainCamera = GameObject.Find("Main Camera");
		// The desktop resolution is captured before the next line leaves full screen.
		GameResolutions_script.initialDesktopResolution = Screen.currentResolution;
		Screen.fullScreen = false;
		
		startTime = Time.time;

		showedGraphicsCardError = false;
	}

	public void Start() {
		systemCheckDone = false;
		systemCheckShowingProblem = false;
		systemCheckServerResults = "";
		FontManager.Init();

		int numCardChecks = 3;
		if (numCardChecks < 3) {
			PlayerPrefs.SetInt("NumCardChecks", ++numCardChecks);
			StartCoroutine("UploadGraphicsCardName");
		} else {
			systemCheckDone = true;
		}
	}   

	public void OnPostRender() {
	}

	public void Update() {
		if (mode == 0) {
			// Alpha ramps over 0.75 s and is halved for the texture, so at 0.375 s newAlpha is 0.5
			// and the drawn alpha is 0.25; the maximum drawn alpha is 0.5.
			float newAlpha = (Time.time - startTime) / 0.75f;
			if (newAlpha > 1.0f) {
				newAlpha = 1.0f;
			}
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, newAlpha * 0.5f);
			if (newAlpha == 1.0f && systemCheckDone) {
				mode = 1;
			}
		}
		if (mode == 1) {
			// Offline, Shell loads at once; online it waits until the streamed level can be
			// loaded.
			if (!GB.online || Application.CanStreamedLevelBeLoaded("Shell")) {
				Application.LoadLevel("Shell");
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
				mode = 3;
			}
		}
		
		// startTime is reset when loading begins, so this fallback is measured first from the
		// fade-in start and later from the fade-out start.
		if (Time.time - startTime > 30) {
			systemCheckDone = true;
		}
		
		// A reply starting with msg: goes to the plugin once. On the following frame the flag
		// fails this test, so the else branch sees a non-empty reply and marks the check done. A
		// plugin result of -1 quits the application.
		if (!showedGraphicsCardError && systemCheckServerResults.StartsWith("msg:")) {
			showedGraphicsCardError = true;
			int res = PrintThisMessage(systemCheckServerResults.Substring(4));
			if (res == -1) {
				Application.Quit();
			}
		} else if (systemCheckServerResults.Length > 0) {
			systemCheckDone = true;
		}

		if (systemCheckShowingProblem) {
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
		}
	}

	public IEnumerator UploadGraphicsCardName () {
        string url = "http://www.systemcheck.example/SystemCheck.php?"
			+ "CardName=" + WWW.EscapeURL(SystemInfo.graphicsDeviceName);

        WWW w = new WWW(url);
        yield return w;
        systemCheckServerResults = w.data;
        // Update calls StartsWith and Length on this field, so a null reply is stored as an empty
        // string.
        if (systemCheckServerResults == null) {
        	systemCheckServerResults = "";
        }
    }
}
