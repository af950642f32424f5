/*
 * Supplies the Yes button of the resolution-drop dialog, with its own textures and sounds.
 */
using UnityEngine;

public class DropResDlg_YES : ButtonWindow {

  public DropResDlg_YES(int x, int y) 
    : base(x, y, GB.buttonW, GB.buttonH, "DropResDlg_YES Button") {

    normalTex    = WA.S.button_YesAsset;
    overTex      = WA.S.button_YesOverAsset;
    downTex      = WA.S.button_YesDownAsset;

    soundOver    = WA.S.overMainMenuLoop1Asset;
    soundDown    = WA.S.buttonPress1Asset;

    guiTexture.texture = normalTex;

  }

  protected override bool HandleMouseUp(EventData eventData) {

    TAWindowBase.LowerDropRes();
    // Lowers the dialog first, then forces the lowest resolution, and only after that calls
    // RaiseKeepRes and RedrawHints, in that order.
    OptionsSlider_script.ForceLowestResolution();
    TAWindowBase.RaiseKeepRes();
    
    TAWindowBase.RedrawHints();

    return true;
  }

}
