using UnityEngine;

// A button of the shell, drawn and hit-tested in the frame's own pass (TAG coordinates: pixels from the top left).
// x, y are inside the centred 640x480 shell unless use640x480 is off, then on the screen; w, h come from the normal
// texture unless they are set.
public class ShellButton
{
    public int x, y, w, h;
    public Texture2D normalTexture;
    public Texture2D overTexture;
    public Texture2D downTexture;
    public bool use640x480;

    // The button's place in its row (ShellFrame2 numbers its buttons by the mode they select)
    protected int index;

    // A click counts only once the mouse button has been seen up since Restart, so that the click that
    // brought the button up does not press it too.
    protected bool mouseNotPressed;

    public ShellButton() { _ShellButton(-1);}
    public ShellButton(int _index) { _ShellButton(_index);}
    public void Restart() { _Restart();}

    // Returns true on the frame the button is clicked
    public bool DoFrame() { return _DoFrame();}

    //***********************************************************

    protected void _ShellButton(int _index)
    {
        index = _index;
        use640x480 = true;
        mouseNotPressed = true;
    }

    protected void _Restart()
    {
        w = normalTexture.width;
        h = normalTexture.height;
        mouseNotPressed = false;
    }

    //***********************************************************

    protected bool _DoFrame()
    {
        if (w == 0) w = normalTexture.width;
        if (h == 0) h = normalTexture.height;

        int xx = 0;
        int yy = 0;
        if (use640x480) {
            xx = (Screen.width-640)/2;
            yy = (Screen.height-480)/2;
        }

        Rect rect = new Rect(xx + x, yy + y, w, h);
        Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        bool over = rect.Contains(mouse);

        bool hit = false;
        if (over && Input.GetMouseButtonDown(0) && mouseNotPressed) hit = true;
        if (!Input.GetMouseButton(0)) mouseNotPressed = true;

        Texture2D t = normalTexture;
        if (over) {
            t = overTexture;
            if (Input.GetMouseButton(0)) t = downTexture;
        }
        TAG.OnTexture(xx + x, yy + y, w, h, t);

        return hit;
    }
}
