/*
 * Shows a chosen name in a frame with a Go button. SetValue stores the name and an int, and
 * GetData returns that int. DoFrame reports true when Go is clicked. It also reports true when
 * Return is pressed, but only if Return has been seen released since Restart.
 */
using UnityEngine;

public class App_Shl_Context_SelectedGo
{
}

class ShellContext_SelectedGo
{
    protected ShellButton goButton;
    protected int X, Y;
    protected string value;
    protected int data;

    /// <summary>
    /// Latch that turns true once Return is seen up. Restart clears it.
    /// </summary>
    protected bool enterNotPressed;

    public ShellContext_SelectedGo() { _ShellContext_SelectedGo();}
    public void Restart(int x, int y) { _Restart(x, y);}
    public void SetValue(string _value, int _data) { value = _value; data = _data;}
    public int GetData() { return data;}

    // Returns true if go is pressed
    public bool DoFrame() { return _DoFrame();}

    //***********************************************************

    protected void _ShellContext_SelectedGo()
    {
        goButton = new ShellButton();
        goButton.normalTexture = G.A.button_GO;
        goButton.overTexture = G.A.button_GOOver;
        goButton.downTexture = G.A.button_GODown;
    }

    protected void _Restart(int x, int y)
    {
        this.X = x;
        this.Y = y;
        goButton.Restart();
        enterNotPressed = false;
    }

    //***********************************************************

    protected bool _DoFrame()
    {
        int xx = (Screen.width-640)/2;
        int yy = (Screen.height-480)/2;

        int x = xx + X;
        // Y counts from the layout's bottom edge to the panel's bottom. On a 640x480 screen with
        // Y=130, the panel top is 480-130-140=210.
        int y = Screen.height-yy-Y - 140;

        // The offsets are subtracted back out to give the button layout coordinates. In that
        // example the button sits at (422,309).
        goButton.x = (x+82)-xx;
        goButton.y = (y+99)-yy;
        bool goHit = goButton.DoFrame();
        TAG.OnTexture(x, y, 270, 140, G.A.selectedGameFrame);

        int _x = x+135;
        int _y = y + 77;
        FontManager.DrawText(value, _x, _y,
            1, 0,
            Color.white, 1.0f);

        // The release check runs after the press check. Return fires in a frame after the one
        // where it was first seen up, so a Return already held at Restart does not count.
        if (TAInput.GetKey("return")) {
            if (enterNotPressed) goHit = true;
        }
        if (!TAInput.GetKey("return")) {
            enterNotPressed = true;
        }

        return goHit;
    }
}
