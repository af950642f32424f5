/*
 * Builds a dialog offering a lower screen resolution, with Yes and No buttons and a pointer
 * sprite. It acts on the answer that a child passes in through InformParent during the next draw.
 */
using UnityEngine;

public class FrameRateAdjustDlg : TextureWindow {

  /// <summary>
  /// Pending answer: 0 means none, 1 drops to the lowest resolution, and 2 keeps the current one;
  /// any other positive value also lowers the dialog.
  /// </summary>
  protected int   parentAction;

  public FrameRateAdjustDlg(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
    
    guiTexture.texture = WA.S.messageFrame2Asset;

    // ---
    TextWindow   child1 = new TextWindow("FrameRateAdjustDlg Text");
    AddChild( child1 );
    child1.SetPos(-1, 120, TextWindow.TAWindowAnchorPoint.CENTER);
    string  str = "Timez Attack may play better\n" +
                  "with a lower screen resolution.\n\n" +
                  "Do you want to fix it now?";
    child1.SetText(str, TextWindow.TAWindowFontType.ARIAL_NARROWBOLD32BLACK);

    // ---
    int           yPos = 65;
    // Button centres sit 75 pixels either side of the middle; with w = 400, they are at 125 and
    // 275.
    int           x1 = w / 2 - 75;
    int           x2 = w / 2 + 75;

    ButtonWindow yes = new FrameRateAdjustDlg_YES(x1 - (GB.buttonW / 2), yPos - GB.buttonH / 2);
    AddChild(yes);

    ButtonWindow no = new FrameRateAdjustDlg_NO(x2 - (GB.buttonW / 2), yPos - GB.buttonH / 2);
    AddChild(no);

    // ---
		FrameRateAdjustDlg_MOUSE mouse = new FrameRateAdjustDlg_MOUSE(0, 0, 20, 20, "FrameRateAdjustDlg Mouse");
		AddChild( mouse );
		mouse.AddZ( 1f );

  }

  protected override bool HandleDraw(EventData eventData) {
    
    if (parentAction > 0) {
      switch (parentAction) {
      case 1:
        OptionsSlider_script.ForceLowestResolution();
        break;
      case 2:
        break;
      }
    	
      ShellControl_script.LowerFrameRateAdjustDlg();
    }
    
    parentAction = 0;
    
    return true;
  }

  public override void InformParent(int data) {
    parentAction = data;
  }
}
