/*
 * Shows the truncated frame rate in a GUI text object found by name. The object starts hidden and
 * ToggleFPSDisplay flips it.
 */
using UnityEngine;

public class GameFPSCounter_script : MonoBehaviour {

	protected static GameObject gameFPSCounter;

	public void Awake() {
    gameFPSCounter = GameObject.Find("GameFPSCounter");
		gameFPSCounter.active = false;
		Application.DontDestroyOnLoad(gameObject);
	}

  public void Update () {
		float fps = 1f / Time.smoothDeltaTime;
    gameFPSCounter.guiText.text = ((int)fps).ToString();
  }
  
  public static void ToggleFPSDisplay() {
    gameFPSCounter.active = !gameFPSCounter.active;
  }
}
