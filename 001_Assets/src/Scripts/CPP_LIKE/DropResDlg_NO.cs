/*
 * Supplies the No button of the resolution-drop dialog; releasing the mouse only lowers that
 * dialog through TAWindowBase and leaves the resolution as it is.
 */
using UnityEngine;

public class DropResDlg_NO : ButtonWindow {

  public DropResDlg_NO(int x, int y) 
    : base(x, y, GB.buttonW, GB.buttonH, "DropResDlg_NO Button") {

    normalTex    = WA.S.button_NoAsset;
    overTex      = WA.S.button_NoOverAsset;
    downTex      = WA.S.button_NoDownAsset;

    soundOver    = WA.S.overMainMenuLoop1Asset;
    soundDown    = WA.S.buttonPress1Asset;

    guiTexture.texture = normalTex;

  }

  protected override bool HandleMouseUp(EventData eventData) {

    TAWindowBase.LowerDropRes();

    return true;
  }

}
