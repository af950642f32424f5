using UnityEngine;

/// <summary>
/// A 64x16 button whose pressed texture is the same as its normal one; on release it casts its
/// parent to OptionsDlg, so it must be added to one, and opens the skipping sub-dialog.
/// </summary>
public class OptionsDlg_SKIPPING : ButtonWindow {
	public OptionsDlg_SKIPPING(int x, int y) : base(x, y, 64, 16, "OptionsDlg_SKIPPING Button") {
		normalTex = WA.S.button_SkippingAsset;
		overTex = WA.S.button_SkippingOverAsset;
		downTex = WA.S.button_SkippingAsset;
		
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}
	
	protected override bool HandleMouseUp(EventData eventData) {
		((OptionsDlg)parent).AddSkippingDlg();
		
		return true;
	}
}
