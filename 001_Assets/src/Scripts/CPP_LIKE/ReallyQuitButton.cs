/*
 * Supplies a quit-confirmation button that reports to the ShellFrame it was given.
 */
using UnityEngine;

public class ReallyQuitButton : ButtonWindow {
  private ShellFrame    shellFrameParent;
  
  public ReallyQuitButton(int x, int y, ShellFrame _parent) : base(x, y, GB.buttonW, GB.buttonH, "Really Quit Button") {
    shellFrameParent = _parent;
    normalTex    = WA.S.button_ReallyQuitAsset;         
    overTex      = WA.S.button_ReallyQuitOverAsset;     
    downTex      = WA.S.button_ReallyQuitDownAsset;     

    soundOver    = WA.S.overMainMenuLoop1Asset;
    soundDown    = WA.S.buttonPress1Asset;

    guiTexture.texture = normalTex;
  }

  protected override bool HandleMouseDown(EventData eventData) {
    
    // Calls ChildCallback(7, 1) on the frame when the button is pressed, not when it is released,
    // and before the base button handling runs.
    shellFrameParent.ChildCallback(7, 1);
    base.HandleMouseDown(eventData);

    return true;
  }
}
