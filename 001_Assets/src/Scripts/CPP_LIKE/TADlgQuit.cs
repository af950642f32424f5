/*
 * Defines quit dialogs as textured windows holding one or three ReallyQuitButton children, each
 * wired to the same ShellFrame.
 */
using UnityEngine;

public class TADlgQuit {}

public class QuitDialog : TextureWindow {
  public QuitDialog(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {}
}

// ----------------

public class QuitDialog1Button : QuitDialog {
  public QuitDialog1Button(int x, int y, ShellFrame _parent) : base(x, y, 130, 65, "Quit Window (1 Button)") {
    guiTexture.texture = WA.S.quitBackgroundSmallAsset;
    AddChild(new ReallyQuitButton(13, 15, _parent));
  }
}

// ----------------

public class QuitDialog3Button : QuitDialog {
  public QuitDialog3Button(int x, int y, ShellFrame _parent) : base(x, y, 130, 145, "Quit Window (3 Button)") {
    guiTexture.texture = WA.S.quitBackgroundLargeAsset;
    // The buttons stack at y = 95, 57 and 20, 37 or 38 pixels apart, all at x = 13 so they line up
    // inside the 130-wide window.
    AddChild(new ReallyQuitButton(13, 20 + 75, _parent));
    AddChild(new ReallyQuitButton(13, 20 + 37, _parent));
    AddChild(new ReallyQuitButton(13, 20 + 00, _parent));
  }
}
