/*
 * Main-menu shell: a frame texture with four menu buttons along its bottom row, plus a separate
 * strip object that shows while the frame is shrunk. Shrinking and expanding only swap which of
 * the two textures is visible by setting alpha, so IsShellFrameShrunk just reads the main
 * texture's alpha. Buttons call ChildCallback, which keeps track of the open dialog and toggles
 * the quit dialog. The strip is not a child window, so HandleResize and AddZ move it by hand along
 * with the frame.
 */
using UnityEngine;

public class ShellFrame : TextureWindow
{
    /// <summary>
    /// ChildCallback only creates a dialog when all four of these fields are null, so it never
    /// opens a second one alongside the first.
    /// </summary>
    private TextureWindow dlgPlay;
    private TextureWindow dlgTutorial;
    private TextureWindow dlgOptions;
    private QuitDialog dlgQuit;
    private GameObject shellTopObj;
    private GUITexture shellTopObjGUITexture;

    #region Constructor

    public ShellFrame(int x, int y, int w, int h) :
        base(x, y, w, h, "Shell Frame")
    {
        guiTexture.texture = WA.S.shellFrameAsset;

        AddChild(new PlayButton((int)(0), (int)(442), this));
        AddChild(new TutorialButton((int)(110), (int)(442), this));
        AddChild(new OptionsButton((int)(220), (int)(442), this));
        AddChild(new QuitButton((int)(530), (int)(442), this));

        shellTopObj = new GameObject();
        shellTopObj.active = true;
        shellTopObj.name = "1TA Window - Shell Frame (short)";
        shellTopObj.transform.position = obj.transform.position;
        shellTopObj.transform.localScale = Vector3.zero;
        shellTopObjGUITexture = (GUITexture)shellTopObj.AddComponent(typeof(GUITexture));
        shellTopObjGUITexture.texture = WA.S.shellFrameTopAsset;
        // Pixel insets count up from the bottom of the screen, so y = Y - 45 with height 45 puts
        // the strip directly under the frame's bottom edge. For Y = 100 the strip spans 55 to 100.
        shellTopObjGUITexture.pixelInset = new Rect(X, Y - 47 + 2, W, 45);

        // Starts expanded, with the main frame shown and the strip hidden.
        ExpandShellFrame();
    }
    #endregion
    #region Methods
    public void ChildCallback(int whichChild, int whatHappened)
    {
        // Any child number below 4 first closes an open dialog, checking in the order play,
        // tutorial, options, quit. Only when none is open does child 3 create the quit dialog.
        if(whichChild < 4)
        {
            if (dlgPlay != null)
            {
                dlgPlay.Disable(true);
                dlgPlay = null;
            }
            else if (dlgTutorial != null)
            {
                dlgTutorial.Disable(true);
                dlgTutorial = null;
            }
            else if (dlgOptions != null)
            {
                dlgOptions.Disable(true);
                dlgOptions = null;
            }
            else if (dlgQuit != null)
            {
                dlgQuit.Disable(true);
                dlgQuit = null;
            }
            else
            {
                switch (whichChild)
                {
                    case 3:
                        dlgQuit = new QuitDialog3Button(252, 150, this);
                        AddChild(dlgQuit);
                        break;
                }
            }
        }

        // Child 7 closes the quit dialog directly and expects that dialog to be open.
        if(whichChild == 7)
        {
            dlgQuit.Disable(true);
            dlgQuit = null;
        }
    }

    protected override bool HandleResize(EventData eventData)
    {
        base.HandleResize(eventData);
        // Requires a parent window. The offset comes from the parent texture's drawn inset rather
        // than its wX and wY, and it replaces the inset the base call has just set.
        int x = (int)parent.guiTexture.pixelInset.xMin;                                                       
        int y = (int)parent.guiTexture.pixelInset.yMin;
        guiTexture.pixelInset = new Rect(X + x, Y + y, W, H);
        shellTopObjGUITexture.pixelInset = new Rect(X + x, Y + y - 47 + 2, W, 45);
        return true;
    }

    public override void AddZ(float newZ)
    {
        base.AddZ(newZ);
        // The strip is not in the children list, so it must be kept at the frame's depth here.
        shellTopObj.transform.position = obj.transform.position;
    }

    public void ExpandShellFrame()
    {
        shellTopObjGUITexture.color = new Color(0, 0, 0, 0);
        guiTexture.color = new Color(.5f, .5f, .5f, .5f);
    }

    public void ShrinkShellFrame()
    {
        guiTexture.color = new Color(0, 0, 0, 0);
        shellTopObjGUITexture.color = new Color(.5f, .5f, .5f, .5f);
    }

    public bool IsShellFrameShrunk()
    {
        // Shrinking sets the main texture's alpha to 0 and expanding sets it to 0.5, so a zero
        // alpha means shrunk.
        return guiTexture.color.a == 0;
    }
    #endregion
}
