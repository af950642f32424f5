/*
 * Shows an image, a text message and an OK button. The result and the quit reference are both set
 * to true on the frame OK is hit.
 */
using UnityEngine;

public class App_Shl_Context_Tutorial
{
}

class ShellContext_Tutorial
{
    protected ShellButton okayButton;

    public ShellContext_Tutorial() { _ShellContext_Tutorial();}
    public void Restart() { _Restart();}
    public bool DoFrame(ref bool quit) { return _DoFrame(ref quit);}

    //***********************************************************

    protected void _ShellContext_Tutorial()
    {
        okayButton = new ShellButton();
        okayButton.normalTexture = G.A.button_Okay;
        okayButton.overTexture = G.A.button_OkayOver;
        okayButton.downTexture = G.A.button_OkayDown;
    }

    protected void _Restart()
    {
        okayButton.Restart();
    }

    //***********************************************************

    protected bool _DoFrame(ref bool quit)
    {
        int xx = (Screen.width-640)/2;
        int yy = (Screen.height-480)/2;

        // Centers the image on the layout center (320,240), raised 50 pixels.
        TAG.OnTexture(xx + 320 - G.A.robot256x192.width/2, yy + 240 - G.A.robot256x192.height/2 -50, G.A.robot256x192);

        // x is the real screen center, while y is a fixed 340 with no layout offset.
        FontManager.DrawText("The Tutorial Video is online.\nClick 'OK' to launch it in a browser.", Screen.width/2, 340,
            24, 0,
            Color.black, 1.0f);

        // The button is centered horizontally in layout space at y=370 and placed again each
        // frame.
        okayButton.x = 320 - okayButton.w/2;
        okayButton.y = 370;
        bool okayHit = okayButton.DoFrame();

        quit = okayHit;
        return okayHit;
    }
}
