using UnityEngine;

partial class ShellContext_Play_5Names
{
    //***********************************************************
    // The saved games frame sits in the shell frame at (30, 60), above the new game
    // frame (ShellContext_Play puts that at (30, 350)); its five name slots are
    // rows of equal height, top to bottom.
    //
    protected void _ShellContext_Play_5Names(string[] _fiveNames)
    {
        fiveNames = _fiveNames;
        fiveStates = new int[5];

        // Centres a 640 × 480 layout on the screen. For example, 1024 × 768 gives texX 222 and
        // texY 204.
        texX = (Screen.width-640)/2 + 30;
        texY = (Screen.height-480)/2 + 60;
        texW = G.A.savedGamesFrame.width;
        texH = G.A.savedGamesFrame.height;

        fiveRects = new Rect[5];
        for (int i=0; i<5; i++) {
            // Each slot is a fifth of the frame's height.
            fiveRects[i] = new Rect(texX, texY + i*texH/5, texW, texH/5);
        }
    }
}
