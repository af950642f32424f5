/*
 * Apply button: on mouse release it saves and applies the window and resolution options, then
 * lowers the shell. If a game is in play it terminates the shell; otherwise it lowers the options
 * dialog. It raises the keep-resolution prompt when the save reports a resolution change.
 */
using UnityEngine;

public class OptionsDlg_APPLY : ButtonWindow {
	public OptionsDlg_APPLY(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "OptionsDlg_APPLY Button") {
		normalTex = WA.S.button_ApplyAsset;
		overTex = WA.S.button_ApplyOverAsset;
		downTex = WA.S.button_ApplyDownAsset;
		
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}
	
	protected override bool HandleMouseUp(EventData eventData) {
		bool ResChanged = OptionsSlider_script.SaveAndApplyWindowAndResolutionOptions();
		
		ShellControl_script.LowerShell(true, false);
		
		if (FileIO_script.GameInPlay()) {
			ShellControl_script.TerminateShell(false);
		}
		else {
			TAWindowBase.LowerOptionsDlg();
		}
		if (ResChanged) {
			TAWindowBase.RaiseKeepRes();
		}
		
		
		return true;
	}
}
