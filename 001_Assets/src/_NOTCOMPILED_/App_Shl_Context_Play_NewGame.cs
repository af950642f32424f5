/*
 * Runs a name box with three modes: idle, typing and done. A click in idle mode starts typing only
 * when a slot is free. ShellStringInput then collects keys until it reports finished. A non-empty
 * name moves to done and returns 1 for that single frame, while an empty one falls back to idle.
 * Any click on the box returns 0 in every mode, and otherwise -1. Restart clears the text and
 * returns to idle.
 */
using UnityEngine;

public class App_Shl_Context_Play_NewGame
{
}

partial class ShellContext_Play_NewGame
{
    protected ShellStringInput shellStringInput;
    protected Rect rect;

    protected int texX, texY, texW, texH;
    protected int mode; // 0 idle, 1 entering new name, 2 done

    public ShellContext_Play_NewGame(int x, int y) { _ShellContext_Play_NewGame(x, y);}
    public void Restart() { _Restart();}
    public int DoFrame(bool allSlotsFull) { return _DoFrame(allSlotsFull);}

    //***********************************************************

    public string GetValidName()
    {
        // Returns the raw typed text. It is only sure to be non-empty after DoFrame has returned
        // 1.
        return shellStringInput.text;
    }

    protected void _Restart()
    {
        mode = 0;
        shellStringInput.Restart();
    }

    //***********************************************************

    protected int _DoFrame(bool allSlotsFull)
    {
        int rC = -1;

        if (rect.Contains(TAInput.GUIMousePosition())) {
            int x = (int)rect.x;
            int y = (int)rect.y;
            int w = (int)rect.width;
            int h = (int)rect.height;
            Color c = new Color(0.0f, 1.0f, 1.0f, 1.0f);
            TAG.OnSolidColor(x, y, w, h, c);
            if (TAInput.GetMouseButtonDown2(0)) {
                // Reported on every click, even while typing or done. The caller uses it to close
                // its other panels.
                rC = 0;
                if (mode == 0) {
                    if (!allSlotsFull) {
                        mode = 1;
                    }
                }
            }
        }

        TAG.OnTexture(texX, texY, texW, texH, G.A.newGameNameFrame);

        // _x is the box's horizontal middle and _x2 sits 10 pixels inside its left edge. _x3 and
        // _y2 place the hint line below the box.
        int _x = (int)(rect.x + rect.width/2.0f);
        int _x2 = (int)(rect.x + 10.0f);
        int _y = (int)(rect.y + rect.height-7.0f);
        int _x3 = (int)(rect.x - 15.0f);
        int _y2 = (int)(rect.y + 80.0f);

        if (mode == 0) {
            FontManager.DrawText("Enter Name", _x, _y,
                1, 0,
                Color.white, 1.0f);
        } else if (mode == 1) {
            // Display cursor
            bool isDone = shellStringInput.DoFrame();
            if (isDone) {
                if (shellStringInput.text != "") {
                    // Mode moves to 2 right away, so 1 is returned in exactly one frame.
                    rC = 1;
                    mode = 2;
                } else {
                    mode = 0; // User was just brushing next to the return key
                }
            }
            FontManager.DrawText(shellStringInput.displayableText, _x2, _y,
                1, 1,
                Color.white, 1.0f);
            FontManager.DrawText("PRESS 'ENTER' OR 'TAB' WHEN FINISHED", _x3, _y2,
                1, 1,
                Color.white, 1.0f);
        } else {
            // Done mode shows the final text without the blinking cursor.
            FontManager.DrawText(shellStringInput.text, _x, _y,
                1, 0,
                Color.white, 1.0f);
        }

        return rC;
    }
}
