/*
 * Draws the five save-slot names and reports clicks on them. Each slot under the mouse is
 * highlighted. A hover sound plays only on the first hovered frame, tracked by a per-slot counter
 * that drops to 0 when the mouse leaves. A click returns -2 on an empty name and the slot index
 * otherwise.
 */
using UnityEngine;

public class App_Shl_Context_Play_5Names
{
}

partial class ShellContext_Play_5Names
{
    protected string[] fiveNames;
    protected Rect[] fiveRects;
    /// <summary>
    /// Per-slot count of consecutive frames the mouse has been over that slot.
    /// </summary>
    protected int[] fiveStates;

    protected int texX, texY, texW, texH;
    protected int soundID;

    public ShellContext_Play_5Names(string[] _fiveNames) { _ShellContext_Play_5Names(_fiveNames);}
    public void Restart() { _Restart();}

    public string GetName(int idx) { return fiveNames[idx];}

    // Returns -2 if a disallowed slot was hit
    // Returns -1 if nothing was hit
    // Returns >=0 if a memory slot is hit
    public int DoFrame() { return _DoFrame();}

    //***********************************************************

    protected void _Restart()
    {
    }

    //***********************************************************
    // -2 if a disallowed slot was hit
    // -1 if no slot hit
    // slot idx otherwise
    //
    protected int _DoFrame()
    {
        int rC = -1;

        for (int i=0; i<5; i++) {
            if (fiveRects[i].Contains(TAInput.GUIMousePosition())) {
                int x = (int)fiveRects[i].x;
                int y = (int)fiveRects[i].y;
                int w = (int)fiveRects[i].width;
                int h = (int)fiveRects[i].height;
                Color c = new Color(0.0f, 1.0f, 1.0f, 1.0f);
                TAG.OnSolidColor(x, y, w, h, c);

                // If rects overlapped, a later slot's click result would overwrite an earlier one.
                if (TAInput.GetMouseButtonDown2(0)) {
                    if (fiveNames[i] == "") rC = -2;
                    else rC = i;
                }

                fiveStates[i]++;
                // The counter equals 1 only on the frame the mouse enters, so the sound does not
                // repeat while hovering.
                if (fiveStates[i] == 1) TASound.PlayOnce(G.Snd.overButton1Asset);
            } else {
                fiveStates[i] = 0;
            }

            // The name is anchored at the rect's horizontal middle, 7 pixels above its bottom.
            int _x = (int)(fiveRects[i].x + fiveRects[i].width/2.0f);
            int _y = (int)(fiveRects[i].y + fiveRects[i].height-7.0f);
            FontManager.DrawText(fiveNames[i], _x, _y,
                1, 0,
                Color.white, 1.0f);
        }

        // The frame texture is drawn after the highlights and names in every frame.
        TAG.OnTexture(texX, texY, texW, texH, G.A.savedGamesFrame);

        return rC;
    }
}
