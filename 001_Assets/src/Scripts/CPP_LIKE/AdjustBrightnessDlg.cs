/*
 * Builds a modal message window telling the player where the Brightness slider is. It has an OK
 * button and, only while a game is in play, its own mouse pointer sprite layered above the other
 * children.
 */
using UnityEngine;

public class TAAdjustBrightnessDlg {}

public class AdjustBrightnessDlg : TextureWindow {

  protected float         startTime;
  protected TextWindow    child1;

// -----------------------------

  public AdjustBrightnessDlg(int x, int y, int w, int h, string name) 
    : base(x, y, w, h, name, 100f) {

    // Raises the shared GB.noUpdate flag; nothing in this class lowers it again.
    GB.noUpdate = true;           
    modal = true;
    startTime = Time.time;

    guiTexture.texture = WA.S.messageFrame2Asset;
    
    // ---
    child1 = new TextWindow("AdjustBrightnessDlg Text");
    AddChild(child1);
    child1.SetPos(-1, 70, TextWindow.TAWindowAnchorPoint.CENTER);
    string  str = "If the screen is too dark,\n" +
                  "press 'Esc', click on 'Options', and\n";
            str = str + "adjust the Brightness slider.";
    child1.SetText(
            str, 
            TextWindow.TAWindowFontType.ARIAL_NARROWBOLD16BLACK);
    
    // ---
    int           yPos = 25;

    // Centres the OK button horizontally: with w = 300 and GB.buttonW = 100, its left edge lands
    // at 100.
    ButtonWindow ok = new AdjustBrightnessDlg_OKAY((w / 2) - (GB.buttonW / 2), yPos);
    AddChild(ok);

    // ---
    if (FileIO_script.GameInPlay()) {
      AdjustBrightnessDlg_MOUSE mouse = new AdjustBrightnessDlg_MOUSE(0, 0, 20, 20, "AdjustBrightnessDlg_MOUSE Mouse");
      AddChild( mouse );
      mouse.AddZ(1f);
    }

  }

  // -----------------------------

  protected override bool HandleDraw(EventData eventData) {

    return true;
  }

}
