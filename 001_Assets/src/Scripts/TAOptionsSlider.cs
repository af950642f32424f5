/*
 * A slider track with a 10x42 knob child whose X runs from sliderOriginX to sliderOriginX +
 * sliderLen. The knob position maps linearly to a fraction from 0 to 1, and sliderID values 1 to 5
 * choose which option it edits. While the mouse is held, HandleDraw follows the cursor; on
 * release, non-continuous sliders snap to an end and the value is stored. Volume and brightness
 * are also applied live on every draw.
 */
using UnityEngine;

public class OptionsSlider : TextureWindow {
	protected TextureWindow child;
	protected bool moving;
	protected int sliderOriginX;
	protected int sliderOriginY;
	protected int sliderLen;
	protected bool continuous;
	
	public int sliderID;
	
	public OptionsSlider(int x, int y, int w, int h, string name, int _sliderOriginX, int _sliderOriginY, int _sliderLen, bool _continuous, int _sliderID) : base(x, y, w, h, name) {
		sliderOriginX = _sliderOriginX;
		sliderOriginY = _sliderOriginY;
		sliderLen = _sliderLen;
		continuous = _continuous;
		sliderID = _sliderID;
		
		child = new TextureWindow(sliderOriginX, sliderOriginY, 10, 42, name + " (slider button)");
		AddChild(child);
		child.guiTexture.texture = WA.S.optionsSliderAsset;
		
		SetSliderToCurrentOptions();
		moving = false;
	}
	
	/// <summary>
	/// Example: the sound slider (origin 7, length 146) with volume 0.5 puts the knob at X = 7 + 73
	/// = 80. Any other ID leaves the fraction at 0.
	/// </summary>
	public void SetSliderToCurrentOptions() {
		float percent = 0f;
		
		switch (sliderID) {
			case 1 :
				percent = FileIO_script.GetCurrentOptions().window;
				break;
			case 2 :
				percent = FileIO_script.GetCurrentOptions().aspect;
				break;
			case 3 :
				percent = FileIO_script.GetCurrentOptions().camera;
				break;
			case 4 :
				percent = FileIO_script.GetCurrentOptions().volume;
				break;
			case 5 :
				percent = FileIO_script.GetCurrentOptions().brightness;
				break;
		}
		
		child.X = (int)(sliderOriginX + sliderLen * percent);
		child.PropogateResize();
	}
	
	protected override bool HandleMouseDown(EventData eventData) {
		moving = true;
		// Only the brightness slider tells the dialog to fade its background while dragging.
		if (sliderID == 5) {
    	    //  start transition of background to transparency
			parent.InformParent(1);
		}
		
		return true;
	}
	
	protected override bool HandleMouseUp(EventData eventData) {
		moving = false;
		audio.clip = WA.S.buttonPress2Asset;
		audio.Play();
		
		if (!continuous) {
			// The threshold uses integer division. For the window slider (origin 18, length 79)
			// the midpoint is 18 + 39 = 57, so X >= 57 snaps to 97 and anything lower snaps to 18.
			child.X = (child.X >= sliderOriginX + sliderLen / 2) ? (sliderOriginX + sliderLen) : sliderOriginX;
			child.PropogateResize();
		}
		
		float percent = (float)(child.X - sliderOriginX) / (float)sliderLen;
		// The window slider's 0/1 goes to a temporary field, which Apply saves; aspect, camera,
		// volume and brightness are written straight into the current options.
		int window = (child.X >= sliderOriginX + sliderLen / 2) ? 1 : 0;
		
		switch (sliderID) {
			case 1 :
				OptionsSlider_script.tempWindow = window;
				break;
			case 2 :
				FileIO_script.GetCurrentOptions().aspect = window;
				break;
			case 3 :
				FileIO_script.GetCurrentOptions().camera = window;
				break;
			case 4 :
				FileIO_script.GetCurrentOptions().volume = percent;
				break;
			case 5 :
				FileIO_script.GetCurrentOptions().brightness = percent;
				break;
		}
		
		if (sliderID == 5) {
    	    //  end transition of background to transparent
			parent.InformParent(0);
		}
		
		return true;
	}
	
	protected override bool HandleDraw(EventData eventData) {
		if (moving) {
			// Clamps the knob to the track, so dragging past either end pins it at the origin or
			// at origin + length.
			int X2 = (int)eventData.pos.x - wX - 14;
			if (X2 < sliderOriginX) X2 = sliderOriginX;
			if (X2 > (sliderOriginX + sliderLen)) X2 = sliderOriginX + sliderLen;
			child.X = X2;
			child.PropogateResize();
		}
		
		float percent = (float)(child.X - sliderOriginX) / (float)sliderLen;
		// The clamp guards against knob positions outside the track, for example ones set from
		// out-of-range stored options.
		if (percent < 0f) percent = 0f;
		if (percent > 1f) percent = 1f;
		
		if (sliderID == 4) {    // volume
			AudioListener.volume = percent;
		}
		
		if (sliderID == 5) {    // lighting
			Color warmGlow = new Color(percent, percent, percent, 1.0f);
			RenderSettings.ambientLight = warmGlow;
			// The ambient light becomes a grey equal to the fraction, and the shader value runs
			// from 0.25 at fraction 0 to 0.75 at fraction 1.
			Shader.SetGlobalFloat("_BrightnessOption", (percent / 2) + 0.25f);
		}
		
		return true;
	}
}
