/*
 * RedFrameDlg draws a red frame with a small close button at its top right and reports true when
 * that button or Escape is hit. Three dialogs build on it. They hide Restart and DoFrame with
 * their own methods and call base.DoFrame themselves. SelectDeleteDlg and ReallyDeleteDlg return 0
 * for closed, 1 for select, 2 for delete and -1 for nothing. They carry a selectedIdx that the
 * caller sets and reads back. MemorySlotMsg shows one line of text until closed or for five
 * seconds.
 */
using UnityEngine;

public class App_Shl_Misc_MemSlotMsg
{
}

class RedFrameDlg
{
    protected int x, y;
    protected ShellButton xButton;

    public RedFrameDlg() { _RedFrameDlg();}
    public RedFrameDlg(int _x, int _y) { _RedFrameDlg(_x, _y);}
    public void Restart() { _Restart();}
    public bool DoFrame() { return _DoFrame();}

    //***********************************************************

    protected void _RedFrameDlg()
    {
        // The parameterless form centers the frame on the screen. MemorySlotMsg is built this way.
        int x = Screen.width/2 - G.A.redMessageFrame.width/2;
        int y = Screen.height/2 - G.A.redMessageFrame.height/2;
        _RedFrameDlg(x, y);
    }

    protected void _RedFrameDlg(int _x, int _y)
    {
        x = _x;
        y = _y;

        xButton = new ShellButton();
        xButton.normalTexture = G.A.button_X;
        xButton.overTexture = G.A.button_XOver;
        xButton.downTexture = G.A.button_XDown;
        xButton.w = 16;
        xButton.h = 16;
        // The close button is placed in raw screen coordinates, like the frame.
        xButton.use640x480 = false;
    }

    protected void _Restart()
    {
    }

    protected bool _DoFrame()
    {
        bool ret = false;
        // Escape is checked before drawing, so the frame and button are still drawn in the frame
        // that closes.
        if (TAInput.GetEscapeDown()) ret = true;

        TAG.OnTexture(x, y, G.A.redMessageFrame);
        // The 16-pixel button sits 7 pixels in from the frame's right edge and 5 below its top.
        xButton.x = x + G.A.redMessageFrame.width - 16 - 7;
        xButton.y = y + 5;
        bool retB = xButton.DoFrame();
        if (retB) ret = true;

        return ret;
    }
}

class SelectDeleteDlg : RedFrameDlg
{
    public int selectedIdx;
    protected ShellButton selectButton;
    protected ShellButton deleteButton;

    public SelectDeleteDlg(int x, int y) : base(x, y) { _SelectDeleteDlg(x, y);}
    public void Restart() { _Restart();}
    public int DoFrame() { return _DoFrame();}

    //***********************************************************

    protected void _SelectDeleteDlg(int x, int y)
    {
        selectButton = new ShellButton();
        selectButton.normalTexture = G.A.button_Select;
        selectButton.overTexture = G.A.button_SelectOver;
        selectButton.downTexture = G.A.button_SelectDown;
        selectButton.use640x480 = false;
        // Select sits near the first quarter of the frame width and Delete near the third quarter.
        // Both are vertically centered in the frame.
        selectButton.x = x + 1 * G.A.redMessageFrame.width/4 - selectButton.w/2 + 20;
        selectButton.y = y + 1 * G.A.redMessageFrame.height/2  - selectButton.h/2 + 1;

        deleteButton = new ShellButton();
        deleteButton.normalTexture = G.A.button_Delete;
        deleteButton.overTexture = G.A.button_DeleteOver;
        deleteButton.downTexture = G.A.button_DeleteDown;
        deleteButton.use640x480 = false;
        deleteButton.x = x + 3 * G.A.redMessageFrame.width/4 - selectButton.w/2 - 10;
        // Delete is offset with Select's width and height.
        deleteButton.y = y + 1 * G.A.redMessageFrame.height/2  - selectButton.h/2 + 1;
    }

    protected void _Restart()
    {
        selectButton.Restart();
        deleteButton.Restart();
        selectedIdx = 0;
    }

    protected int _DoFrame()
    {
        // When closing fires, Select and Delete are neither handled nor drawn in that frame.
        if (base.DoFrame()) return 0;
        bool resS = selectButton.DoFrame();
        bool resD = deleteButton.DoFrame();
        // If both buttons report a hit, Select wins.
        if (resS) return 1;
        if (resD) return 2;

        return -1;
    }
}

class ReallyDeleteDlg : RedFrameDlg
{
    /// <summary>
    /// Set by the caller when the dialog opens and read back after a confirm. Restart sets it to 0.
    /// </summary>
    public int selectedIdx;
    protected ShellButton deleteButton;

    public ReallyDeleteDlg(int x, int y) : base(x, y) { _ReallyDeleteDlg(x, y);}
    public void Restart() { _Restart();}
    public int DoFrame() { return _DoFrame();}

    //***********************************************************

    protected void _ReallyDeleteDlg(int x, int y)
    {
        deleteButton = new ShellButton();
        deleteButton.normalTexture = G.A.button_Delete2;
        deleteButton.overTexture = G.A.button_Delete2Over;
        deleteButton.downTexture = G.A.button_Delete2Down;
        deleteButton.use640x480 = false;
        deleteButton.x = x + G.A.redMessageFrame.width/2 - deleteButton.w/2 + 5;
        deleteButton.y = y + G.A.redMessageFrame.height/2  - deleteButton.h/2 + 2;
    }

    protected void _Restart()
    {
        deleteButton.Restart();
        selectedIdx = 0;
    }

    protected int _DoFrame()
    {
        // Same close-first order as SelectDeleteDlg. Only 0, 2 or -1 can come back.
        if (base.DoFrame()) return 0;
        bool resD = deleteButton.DoFrame();
        if (resD) return 2;

        return -1;
    }
}

class MemorySlotMsg : RedFrameDlg
{
    public bool show;
    /// <summary>
    /// Time.time at the last Restart. The message hides five seconds after it.
    /// </summary>
    protected float startTime;
    protected string msg;

    public MemorySlotMsg(string _msg) { _MemorySlotMsg(_msg);}
    public void Restart() { _Restart();}
    public void DoFrame() { _DoFrame();}

    //***********************************************************

    protected void _MemorySlotMsg(string _msg)
    {
        msg = _msg;
        show = false;
    }

    protected void _Restart()
    {
        // Restart both shows the message and restarts its timer, so showing it again extends the
        // time.
        startTime = Time.time;
        show = true;
    }

    protected void _DoFrame()
    {
        if (!show) return;

        // The text is still drawn in the frame the message closes.
        if (base.DoFrame()) show = false;
        // For example, a Restart at 12.0 s hides the message on the first frame at or after 17.0
        // s.
        if ((Time.time - startTime) >= 5.0f) show = false;
        // The text is anchored at the frame's horizontal middle, 40 pixels below its top.
        int x = this.x + G.A.redMessageFrame.width/2;
        int y = this.y + 40;
        FontManager.DrawText(msg, x, y,
            1, 0,
            Color.white, 1.0f);
    }
}
