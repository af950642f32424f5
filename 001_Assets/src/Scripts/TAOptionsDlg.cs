/*
 * Builds the options dialog as a 640x480 frame holding a dimming background, a resolution picker,
 * five sliders, Apply and Reset buttons and, when allowed, a skipping button. Sliders report back
 * through InformParent; the brightness slider sends 1 on press and 0 on release. HandleDraw then
 * eases the background alpha toward 0 or 1 each frame so the scene shows through while brightness
 * is adjusted. The skipping sub-dialog is opened by AddSkippingDlg and closed later: the static
 * RemoveSkippingDlg only sets a flag, and the next HandleDraw disables the sub-dialog.
 */
using UnityEngine;

public class OptionsDlg : TextureWindow {
	protected TextureWindow background;
	private OptionsSlider windowSlider;
	private OptionsSlider aspectSlider;
	private OptionsSlider cameraSlider;
	private OptionsSlider soundSlider;
	private OptionsSlider brightnessSlider;
	
	/// <summary>
	/// Static so that RemoveSkippingDlg can work without an instance; it refers to the sub-dialog
	/// added by the most recent AddSkippingDlg call.
	/// </summary>
	protected static SkippingDlg skippingDlg;
	protected static bool removeSkippingDlg;
	
	/// <summary>
	/// The target of the background fade; true fades the background toward alpha 0 and false fades
	/// it back toward alpha 1.
	/// </summary>
	bool transparentBackground = false;

	public OptionsDlg(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		// set all slider positionings to eliminate unwanted roundoffs going to saved options
		OptionsSlider_script.RaiseOptionsSliders();
		
		guiTexture.texture = WA.S.optionsFrameAsset;
		
		transparentBackground = false;
		
		// Covers the whole 640x480 dialog, sits half a unit off the dialog's z, and is tinted grey
		// in HandleDraw.
		background = new TextureWindow(0, 0, 640, 480);
		background.guiTexture.texture = WA.S.solidColorWhiteAsset;
		AddChild(background);
		background.SetZ(z - 0.5f);
		
		int resolutionW = 220;
		int resolutionH = 242;
		// Centres the picker horizontally: (640 - 220) / 2 = 210.
		int resolutionX = (640 - resolutionW) / 2;
		int resolutionY = 123;
		
		ResolutionsDlgArea resolutionDlgArea = new ResolutionsDlgArea(resolutionX, resolutionY, resolutionW, resolutionH, "ResolutionsDlgArea");
		AddChild(resolutionDlgArea);
		
		int windowSliderX = 70;
		int windowSliderY = 230;
		int windowSliderW = 124;
		int windowSliderH = 50;
		int windowSliderOriginX = 18;
		int windowSliderOriginY = 5;
		int windowSliderLen = 79;
		// Non-continuous sliders snap to one end or the other on release, so they store only 0 or
		// 1; the ID tells OptionsSlider which option it edits.
		bool windowSliderContinuous = false;
		int windowSliderID = 1;
		
		windowSlider = new OptionsSlider(windowSliderX, windowSliderY, windowSliderW, windowSliderH, "Slider_Window", windowSliderOriginX, windowSliderOriginY, windowSliderLen, windowSliderContinuous, windowSliderID);
		AddChild(windowSlider);
		
		int aspectSliderX = 245;
		int aspectSliderY = 230;
		int aspectSliderW = 164;
		int aspectSliderH = 50;
		int aspectSliderOriginX = 20;
		int aspectSliderOriginY = 5;
		int aspectSliderLen = 102;
		bool aspectSliderContinuous = false;
		int aspectSliderID = 2;
		
		aspectSlider = new OptionsSlider(aspectSliderX, aspectSliderY, aspectSliderW, aspectSliderH, "Slider_Aspect", aspectSliderOriginX, aspectSliderOriginY, aspectSliderLen, aspectSliderContinuous, aspectSliderID);
		AddChild(aspectSlider);
		
		
		int cameraSliderX = 442;
		int cameraSliderY = 230;
		int cameraSliderW = 130;
		int cameraSliderH = 50;
		int cameraSliderOriginX = 11;
		int cameraSliderOriginY = 5;
		int cameraSliderLen = 101;
		bool cameraSliderContinuous = false;
		int cameraSliderID = 3;
		
		cameraSlider = new OptionsSlider(cameraSliderX, cameraSliderY, cameraSliderW, cameraSliderH, "Slider_Camera", cameraSliderOriginX, cameraSliderOriginY, cameraSliderLen, cameraSliderContinuous, cameraSliderID);
		AddChild(cameraSlider);
		
		int soundSliderX = 103;
		int soundSliderY = 115;
		int soundSliderW = 176;
		int soundSliderH = 57;
		int soundSliderOriginX = 7;
		int soundSliderOriginY = 10;
		int soundSliderLen = 146;
		// Continuous sliders keep any knob position, so volume and brightness are stored as
		// fractions from 0 to 1.
		bool soundSliderContinuous = true;
		int soundSliderID = 4;
		
		soundSlider = new OptionsSlider(soundSliderX, soundSliderY, soundSliderW, soundSliderH, "Slider_Sound", soundSliderOriginX, soundSliderOriginY, soundSliderLen, soundSliderContinuous, soundSliderID);
		AddChild(soundSlider);
		
		int brightnessSliderX = 366;
		int brightnessSliderY = 115;
		int brightnessSliderW = 179;
		int brightnessSliderH = 57;
		int brightnessSliderOriginX = 9;
		int brightnessSliderOriginY = 10;
		int brightnessSliderLen = 149;
		bool brightnessSliderContinuous = true;
		int brightnessSliderID = 5;
		
		brightnessSlider = new OptionsSlider(brightnessSliderX, brightnessSliderY, brightnessSliderW, brightnessSliderH, "Slider_Brightness", brightnessSliderOriginX, brightnessSliderOriginY, brightnessSliderLen, brightnessSliderContinuous, brightnessSliderID);
		AddChild(brightnessSlider);
		
		OptionsDlg_APPLY applyWindow = new OptionsDlg_APPLY(200, 40);
		AddChild(applyWindow);
		
		OptionsDlg_RESET resetWindow = new OptionsDlg_RESET(350, 40);
		AddChild(resetWindow);
		
		// The skipping button is added only when skipping is enabled in GB and school mode is off.
		if (GB.enableSkipping && !ShellControl_script.IsSchoolMode()) {
			OptionsDlg_SKIPPING skippingWindow = new OptionsDlg_SKIPPING(550, 20);
			AddChild(skippingWindow);
		}
		
		// The statics outlive earlier dialog instances, so they are cleared here to drop any
		// sub-dialog or pending removal left from a previous dialog.
		skippingDlg = null;
		removeSkippingDlg = false;
	}
	
	/// <summary>
	/// Re-reads every option from FileIO_script's current options and moves each knob to match, for
	/// example after the options have changed outside the sliders.
	/// </summary>
	public void SetSlidersToCurrentOptions() {
		windowSlider.SetSliderToCurrentOptions();
		aspectSlider.SetSliderToCurrentOptions();
		cameraSlider.SetSliderToCurrentOptions();
		
		soundSlider.SetSliderToCurrentOptions();
		brightnessSlider.SetSliderToCurrentOptions();
	}
	
	/// <summary>
	/// Any value other than 1, including 0 from the slider release, sets the background fade back
	/// toward opaque.
	/// </summary>
	public override void InformParent(int data) {
	    //  message from slider handle awakened for 5th slider (brightness), true means start transition of background
		transparentBackground = (data == 1);
	}
	
	protected override bool HandleDraw(EventData eventData) {
		float c = background.guiTexture.color.a;
		float a = 1f;
		if (transparentBackground) {
			a = 0f;
		}
		// This is exponential easing with t = deltaTime * 3. At 60 fps t is about 0.05, so each
		// frame alpha moves about 5% of the remaining distance to the target.
		float b = Mathf.Lerp(c, a, Time.deltaTime * 3f);
		
		background.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, b);
		// The removal is done here, during the draw pass, rather than inside RemoveSkippingDlg;
		// the flag is cleared first so the sub-dialog is disabled only once.
		if (removeSkippingDlg && (skippingDlg != null)) {
			removeSkippingDlg = false;
			skippingDlg.Disable(true);
		}
		
		return true;
	}
	
	protected override bool HandleResize(EventData eventData) {
		// Keeps the 640x480 dialog centred on screen; on a 1024x768 screen this gives X = 192 and
		// Y = 144.
		X = (Screen.width - 640) / 2;
		Y = (Screen.height - 480) / 2;
		
		return base.HandleResize(eventData);
	}
	
	public void AddSkippingDlg() {
		int skippingDlgW = 300;
		int skippingDlgH = 230;
		
		// Centres the 300x230 sub-dialog at (170, 125) inside the dialog and overwrites the static
		// reference, so a second call leaves only the newest sub-dialog reachable for removal.
		skippingDlg = new SkippingDlg((640 - skippingDlgW) / 2, (480 - skippingDlgH) / 2, skippingDlgW, skippingDlgH, "SkippingDlg dlg");
		AddChild(skippingDlg);
	}
	
	public static void RemoveSkippingDlg() {
		removeSkippingDlg = true;
	}
}
