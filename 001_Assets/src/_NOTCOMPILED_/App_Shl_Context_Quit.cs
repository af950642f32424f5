/*
 * Shows a confirm-quit button over a red background in the middle of the 640x480 layout. The
 * button's position is set once in layout coordinates. The background adds the screen-centering
 * offset each frame. On the frame the button reports a hit, both the result and the quit reference
 * are set to true.
 */
using UnityEngine;

public class App_Shl_Context_Quit
{
}

class ShellContext_Quit
{
    protected ShellButton reallyQuitButton;

    protected int wB;
    protected int hB;

    public ShellContext_Quit() { _ShellContext_Quit();}
    public void Restart() { _Restart();}
    public bool DoFrame(ref bool quit) { return _DoFrame(ref quit);}

    //***********************************************************

    protected void _ShellContext_Quit()
    {
        reallyQuitButton = new ShellButton();
        reallyQuitButton.normalTexture = G.A.button_ReallyQuit;
        reallyQuitButton.overTexture = G.A.button_ReallyQuitOver;
        reallyQuitButton.downTexture = G.A.button_ReallyQuitDown;

        wB = 130;
        hB = 65;
        // Centers the 130x65 area in the layout: (255,207). The button then lands at (268,227).
        int x = (640-wB)/2;
        int y = (480-hB)/2;
        int bX = 13;
        int bY = 20;
        reallyQuitButton.x = x + bX;
        reallyQuitButton.y = y + bY;
    }

    protected void _Restart()
    {
        reallyQuitButton.Restart();
    }

    //***********************************************************

    protected bool _DoFrame(ref bool quit)
    {
        // Offsets are added only for the background texture. The button keeps its layout-space
        // position.
        int xx = (Screen.width-640)/2;
        int yy = (Screen.height-480)/2;
        int x = (640-wB)/2;
        int y = (480-hB)/2;

        x += xx;
        y += yy;
        TAG.OnTexture(x, y, wB, hB, G.A.singleButtonRedBackground);
        bool quitHit = reallyQuitButton.DoFrame();
        quit = quitHit;
        return quitHit;
    }
}
