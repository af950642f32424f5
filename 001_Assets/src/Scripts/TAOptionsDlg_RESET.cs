/*
 * Reset button with the standard button size, Reset textures and sounds; releasing the mouse calls
 * only OptionsSlider_script.Reset.
 */
using UnityEngine;

public class OptionsDlg_RESET : ButtonWindow {
	public OptionsDlg_RESET(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "OptionsDlg_RESET Button") {
		normalTex = WA.S.button_ResetAsset;
		overTex = WA.S.button_ResetOverAsset;
		downTex = WA.S.button_ResetDownAsset;
		
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}
	
	protected override bool HandleMouseUp(EventData eventData) {
		OptionsSlider_script.Reset();
		
		return true;
	}
}
