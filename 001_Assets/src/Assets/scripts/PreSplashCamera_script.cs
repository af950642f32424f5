/*
 * Draws the system-check problem screen after the camera renders, while
 * PreSplash_script.systemCheckShowingProblem is set: a centered 300x200 frame, the server message
 * with its four-character prefix removed, an Okay button and the mouse pointer. Pressing the
 * button sets PreSplash_script.systemCheckDone, which lets PreSplash_script.Update leave its
 * fade-in mode.
 */
using UnityEngine;

public class PreSplashCamera_script : MonoBehaviour {
	//// CONFIGURATION ////
	public Texture2D button_Okay;
	public Texture2D button_OkayDown;
	public Texture2D button_OkayOver;
	public Texture2D messageFrame;
	//// CONFIGURATION ////

	//// INSTANCE VARIABLES ////
	protected ShellButton okayButton;
	protected MousePointer mousePointer;
	//// INSTANCE VARIABLES ////

    public void OnPostRender() {
		// Button and pointer are built lazily on the first post-render, so the texture fields must
		// be assigned before the camera first renders.
		if (okayButton == null) {
			okayButton = new ShellButton();
			okayButton.normalTexture = button_Okay;
			okayButton.overTexture = button_OkayOver;
			okayButton.downTexture = button_OkayDown;
			okayButton.Restart();
		}
		if (mousePointer == null) {
			mousePointer = new MousePointer();
		}

		if (PreSplash_script.systemCheckShowingProblem) {
			int w = 300, h = 200;
			int x = (Screen.width - w) / 2, y = (Screen.height - h) / 2;
			TAG.OnTexture(x, y, w, h, messageFrame);
			TAG.OnSolidScreen(Color.white);
			
			string serverMsg = "";
			if (PreSplash_script.systemCheckServerResults != null) {
				serverMsg = PreSplash_script.systemCheckServerResults.Substring(4);		
			}
			FontManager.DrawText(serverMsg, x + w/2, y + h/2 - 50, 24, 0);
		
			okayButton.x = (640 - okayButton.w) / 2;
			okayButton.y = (480 - okayButton.h) / 2 + 100;
			bool done = okayButton.DoFrame();
			if (done) {
				PreSplash_script.systemCheckDone = true;
			}
			mousePointer.DoFrame();
		}
	}
}
