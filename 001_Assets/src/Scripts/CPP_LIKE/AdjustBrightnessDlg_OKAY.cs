/*
 * Supplies the OK button for the brightness dialog, with its own normal, hover and pressed
 * textures and sounds.
 */
using UnityEngine;

public class AdjustBrightnessDlg_OKAY : ButtonWindow {

  public AdjustBrightnessDlg_OKAY(int x, int y) 
    : base(x, y, GB.buttonW, GB.buttonH, "AdjustBrightnessDlg_OKAY Button") {

    normalTex    = WA.S.button_OkayAsset;
    overTex      = WA.S.button_OkayOverAsset;
    downTex      = WA.S.button_OkayDownAsset;

    soundOver    = WA.S.overMainMenuLoop1Asset;
    soundDown    = WA.S.buttonPress1Asset;

    guiTexture.texture = normalTex;

  }

  protected override bool HandleMouseUp(EventData eventData) {

    // A mouse release asks TAWindowBase to lower the brightness dialog.
    TAWindowBase.LowerAdjustBrightness();

    return true;
  }

}
