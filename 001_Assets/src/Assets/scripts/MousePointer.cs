using UnityEngine;

// The shell's mouse pointer, drawn last in the frame's own pass with its tip (the texture's top left) on the mouse.
public class MousePointer
{
    public MousePointer() { }
    public void DoFrame() { _DoFrame();}

    //***********************************************************

    protected void _DoFrame()
    {
        int x = (int)Input.mousePosition.x;
        int y = Screen.height - (int)Input.mousePosition.y;
        TAG.OnTexture(x, y, G.A.mousePointer);
    }
}
