using UnityEngine;

public class DropResDlg_MOUSE : TextureWindow {

  public DropResDlg_MOUSE(int x, int y, int w, int h, string name) 
    : base(x, y, w, h, name) {

    guiTexture.texture = WA.S.mousePointerAsset;

  }

  /// <summary>
  /// Follows the pointer each draw: X, Y hold the offset from the parent, and wX, wY match the
  /// pointer.
  /// </summary>
  protected override bool HandleDraw(EventData eventData) {
    X = (int) eventData.pos.x - parent.wX;  // Make sure our unsafe dlg X, Y
    Y = (int) eventData.pos.y - parent.wY;  // are correct before moving box.
    wX = X + parent.wX;
    wY = Y + parent.wY;

    // Sprite is offset 5 px left and 15 px down from the pointer.
    guiTexture.pixelInset = new Rect(eventData.pos.x - 5f, eventData.pos.y - 15f, W, H);
    return true;
  }

}
