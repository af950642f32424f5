/*
 * Builds a modal dialog asking whether to lower the screen resolution. It has Yes and No buttons
 * whose mouse-up handlers act on the answer, and a pointer sprite that appears only while
 * FileIO_script reports a game in play.
 */
using UnityEngine;

public class TADropResDlg {}

public class DropResDlg : TextureWindow {

  protected float         startTime;
  protected TextWindow    child1;

// -----------------------------

  public DropResDlg(int x, int y, int w, int h, string name) 
    : base(x, y, w, h, name, 100f) {

    // Sets the shared GB.noUpdate flag on creation; it is not cleared here.
    GB.noUpdate = true;           
    modal = true;
    startTime = Time.time;

    guiTexture.texture = WA.S.messageFrame2Asset;
    
    // ---
    child1 = new TextWindow("DropResDlg Text");
    AddChild(child1);
    child1.SetPos(-1, 120, TextWindow.TAWindowAnchorPoint.CENTER);
    string  str = "The game will play more smoothly\n" +
                  "if the screen resolution is lower.\n\n" +
                  "Lower resolution now?";
    child1.SetText(
            str, 
            TextWindow.TAWindowFontType.ARIAL_NARROWBOLD32BLACK);
    
    // ---
    int           yPos = 70;
    int           x1 = w / 2 - 75;
    int           x2 = w / 2 + 75;

    // Each button is centred on x1 or x2 and on yPos = 70, so its top-left corner sits half a
    // button width and height back from that point.
    ButtonWindow yes = new DropResDlg_YES(x1 - (GB.buttonW / 2), yPos - GB.buttonH / 2);
    AddChild(yes);

    ButtonWindow no = new DropResDlg_NO(x2 - (GB.buttonW / 2), yPos - GB.buttonH / 2);
    AddChild(no);

    // ---
    if (FileIO_script.GameInPlay()) {
      DropResDlg_MOUSE mouse = new DropResDlg_MOUSE(0, 0, 20, 20, "DropResDlg_MOUSE Mouse");
      AddChild( mouse );
      mouse.AddZ(1f);
    }

  }

  // -----------------------------

  protected override bool HandleDraw(EventData eventData) {

    return true;
  }

}
