/*
 * Okay button with the standard button size, Okay textures and sounds; releasing the mouse calls
 * only TAWindowBase.LowerUseAdmin.
 */
using UnityEngine;

public class UseAdminDlg_OKAY : ButtonWindow {
	public UseAdminDlg_OKAY(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "UseAdminDlg_OKAY Button") {
		normalTex = WA.S.button_OkayAsset;
		overTex = WA.S.button_OkayOverAsset;
		downTex = WA.S.button_OkayDownAsset;
		
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}
	
	protected override bool HandleMouseUp(EventData eventData) {
		TAWindowBase.LowerUseAdmin();
		
		return true;
	}
}
