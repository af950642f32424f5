/*
 * Holds pending resolution and window choices in static fields, then writes them into the current
 * options and applies screen size, fullscreen, ambient light, a global shader brightness value and
 * listener volume. RaiseOptionsSliders and Reset load the pending fields from the stored options,
 * and SaveAndApplyWindowAndResolutionOptions commits them. Screen.SetResolution is called only
 * inside SetRes, which also realigns the shell cover to the new screen. ForceLowestResolution
 * stores the current resolution so that ForcePreviousResolution can restore it. A window value of
 * 0 means fullscreen.
 */
using UnityEngine;

public class OptionsSlider_script : MonoBehaviour {

// Static class for Options Management actions
// The default Unity Screen.SetResolution does not work well on many systems that silently reject a resolution change to a system-supported resolution that is not shown as choice in the list available.
// Therefore, this script is somewhat hardcoded to only acknowledge standard choices.
// https://forum.unity.com/threads/getting-current-actual-screen-resolution.974146/
//	https://forum.unity.com/threads/detect-supported-resolutions.76871/
	public static int tempNewResX;
	public static int tempNewResY;
	public static int tempWindow;
	
	public static Resolution previousResolution;
	/// <summary>
	/// Starts at -1 while currentResolutionIdx starts at -2; SetRes copies the current index here
	/// whenever it changes the screen.
	/// </summary>
	static public int previousResolutionIdx = -1;
	static public int currentResolutionIdx = -2;
	static public void RaiseOptionsSliders() {
		
		tempNewResX = FileIO_script.GetCurrentOptions().resX;
		tempNewResY = FileIO_script.GetCurrentOptions().resY;
		tempWindow = FileIO_script.GetCurrentOptions().window;

		// Nothing in this class sets a listed index, so after this call SetRes can only copy -1
		// into previousResolutionIdx.
		currentResolutionIdx = -1;
		
	}

 	protected static bool SetRes(int w, int h, bool fs) 
    {
    	bool prefScreenFullScreen = false;
    		// When size and fullscreen already match, SetResolution is skipped, the previous index
    		// is left alone and the method returns false.
    		if(Screen.width != w || Screen.height != h || Screen.fullScreen != fs) {
    			Screen.SetResolution(w, h, fs);
    			if(fs) {
    				prefScreenFullScreen = true;
    			}
    			previousResolutionIdx = currentResolutionIdx;
			}
		// This runs even when nothing changed, so the cover is realigned on every call.
		ShellControl_script.ResetShellTransform();
		if(ShellControl_script.ShellCover.active) {
			Vector3 tempScreenPos = ShellControl_script.ShellCover.transform.localPosition;
			Vector3 ssht = ShellControl_script.Shell.transform.position;
			// Negating the shell's x and y places the cover back at the screen origin in the
			// shell's local space.
			tempScreenPos.x = -ssht.x;
			tempScreenPos.y = -ShellControl_script.Shell.transform.position.y;
			ShellControl_script.ShellCover.transform.localPosition = tempScreenPos;
			GUITexture texComponent = GB.GUIT(ShellControl_script.ShellCover);
			// The inset spans the whole screen from the bottom-left corner.
			Rect newPixelInset = new Rect(0, 0, Screen.width,Screen.height);
			
			texComponent.pixelInset = newPixelInset;
		}
		return prefScreenFullScreen;
	}
	
	public static bool SaveAndApplyWindowAndResolutionOptions() {
		bool prefScreenFullScreen = false;
		FileIO_script.GetCurrentOptions().resX = tempNewResX;
		FileIO_script.GetCurrentOptions().resY = tempNewResY;
		FileIO_script.GetCurrentOptions().window = tempWindow;
		// fs is true only when window is 0.
		bool fs = ((((FileIO_script.GetCurrentOptions().window == 0) ? true : false) == true) ? true : false);
		
		// Saved before the change so ForcePreviousResolution can return to it.
		previousResolution = Screen.currentResolution;

		prefScreenFullScreen = SetRes(FileIO_script.GetCurrentOptions().resX, FileIO_script.GetCurrentOptions().resY, fs);
		ShellControl_script.ResetShellTransform();
		//Sets the Brightness power in the global illumination.
		float b = FileIO_script.GetCurrentOptions().brightness;
		
		Color brightness = new Color(b, b, b, 1.0f);
		
		RenderSettings.ambientLight = brightness;

		// Maps brightness b to b/2 + 0.25, so 0 gives 0.25, 0.5 gives 0.5 and 1 gives 0.75.
		Shader.SetGlobalFloat("_BrightnessOption", (FileIO_script.GetCurrentOptions().brightness/2) + 0.25f);
		
		AudioListener.volume = FileIO_script.GetCurrentOptions().volume;
		return prefScreenFullScreen;
	}
	
	/// <summary>
	/// Applies the stored options as they are, without copying the pending fields or saving the
	/// previous resolution.
	/// </summary>
	public static void ApplyCurrentOptionsImmediately() {
		bool fs = ((((FileIO_script.GetCurrentOptions().window == 0) ? true : false) == true) ? true : false);

		SetRes(FileIO_script.GetCurrentOptions().resX, FileIO_script.GetCurrentOptions().resY, fs);
		ShellControl_script.ResetShellTransform();

		float b = FileIO_script.GetCurrentOptions().brightness;
		
		Color brightness = new Color(b, b, b, 1.0f);
		RenderSettings.ambientLight = brightness;

		Shader.SetGlobalFloat("_BrightnessOption", (FileIO_script.GetCurrentOptions().brightness/2) + 0.25f);
		
		AudioListener.volume = FileIO_script.GetCurrentOptions().volume;
	}

	/// <summary>
	/// The pending fields must be refreshed before saving, because the save copies them back into
	/// the options and would otherwise overwrite the reset values.
	/// </summary>
	public static void Reset() {
		FileIO_script.ResetCurrentOptions();
		
		tempNewResX = FileIO_script.GetCurrentOptions().resX;
		tempNewResY = FileIO_script.GetCurrentOptions().resY;
		tempWindow = FileIO_script.GetCurrentOptions().window;
		TAWindowBase.SetSlidersToCurrentOptions();
		SaveAndApplyWindowAndResolutionOptions();

	}
	
	public static void ForceWindowMode(bool fullscreen) {
		// true becomes 0 (fullscreen) and false becomes 1.
		int w = (fullscreen) ? 0 : 1;
		tempWindow = w;
		
		FileIO_script.GetCurrentOptions().window = tempWindow;
		
		SetRes(FileIO_script.GetCurrentOptions().resX, FileIO_script.GetCurrentOptions().resY, fullscreen);
		ShellControl_script.ResetShellTransform();

	}
	
	public static void ForceLowestResolution() {
		previousResolution = Screen.currentResolution;
		
		// Entry 0 of the list for the current aspect is treated as the lowest.
		FileIO_script.GetCurrentOptions().resX = GameResolutions_script.GetResolution(0, FileIO_script.IsWidescreen()).width;
		FileIO_script.GetCurrentOptions().resY = GameResolutions_script.GetResolution(0, FileIO_script.IsWidescreen()).height;

		SetRes(FileIO_script.GetCurrentOptions().resX, FileIO_script.GetCurrentOptions().resY, FileIO_script.GetCurrentOptions().window == 0);

		ShellControl_script.ResetShellTransform();
	}
	
	public static void ForcePreviousResolution() {
		FileIO_script.GetCurrentOptions().resX = previousResolution.width;
		FileIO_script.GetCurrentOptions().resY = previousResolution.height;

		SetRes(FileIO_script.GetCurrentOptions().resX, FileIO_script.GetCurrentOptions().resY, FileIO_script.GetCurrentOptions().window == 0);

		ShellControl_script.ResetShellTransform();
	}
	
	/// <summary>
	/// Scans six entries and keeps the last one in list order whose width is at most Screen.width.
	/// With widths 800, 1024 and 1280 and a 1100-wide screen, 1024 wins. If none fits, entry 0
	/// stays.
	/// </summary>
	public static void GetListedResolutionClosestToActual(out int wid, out int hgt) {
		wid = GameResolutions_script.GetResolution(0, FileIO_script.IsWidescreen()).width;
		hgt = GameResolutions_script.GetResolution(0, FileIO_script.IsWidescreen()).height;
		int refWidth = Screen.width;
		int totalResolutions = 6;
		int i;
		for(i=0;i<totalResolutions;i++) {
			int tm = GameResolutions_script.GetResolution(i, FileIO_script.IsWidescreen()).width;
			if(tm <= refWidth) {
				wid = GameResolutions_script.GetResolution(i, FileIO_script.IsWidescreen()).width;
				hgt = GameResolutions_script.GetResolution(i, FileIO_script.IsWidescreen()).height;
			}
		}
	}
		

}
