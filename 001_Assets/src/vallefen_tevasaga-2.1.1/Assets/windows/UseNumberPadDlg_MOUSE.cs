/*
 * Draws the pointer texture at the current event position on each draw, updating its local and
 * world coordinates to match.
 */
using UnityEngine;

public class UseNumberPadDlg_MOUSE : TextureWindow
{
    public UseNumberPadDlg_MOUSE(int x, int y, int w, int h, string name): base(x, y, w, h, name)
    {        
        guiTexture.texture = WA.S.mousePointerAsset;
    }
    
    protected override bool HandleDraw(EventData eventData)
    {
        X = (int)eventData.pos.x - parent.wX;
        Y = (int)eventData.pos.y - parent.wY;
        
        // Adding parent.wX back makes wX equal to the truncated event x, and likewise wY.
        wX = X + parent.wX;
        wY = Y + parent.wY;
                        
        guiTexture.pixelInset = new Rect(eventData.pos.x-5, eventData.pos.y-15, W, H);
        
        return true;
    }
}
