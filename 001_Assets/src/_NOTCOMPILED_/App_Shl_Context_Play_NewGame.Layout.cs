using UnityEngine;

partial class ShellContext_Play_NewGame
{
    //***********************************************************
    // The new game frame at (x, y) on the screen; the whole frame is the name box.
    //
    protected void _ShellContext_Play_NewGame(int x, int y)
    {
        texX = x;
        texY = y;
        // The size follows the frame texture, so a bigger texture makes a bigger name box.
        texW = G.A.newGameNameFrame.width;
        texH = G.A.newGameNameFrame.height;
        rect = new Rect(texX, texY, texW, texH);

        shellStringInput = new ShellStringInput();
        mode = 0;
    }
}
