using UnityEngine;

// the hint picture in the top left corner of the screen during play:
// 0 the cell, 1 find the door, 2 collect the pickups, 3 the battle
public class HintsDlg : TextureWindow
{
    protected int hintsIdx;
    
    public HintsDlg(int x, int y, int w, int h, string name): base(x, y, w, h, name)
    {
        hintsIdx = 0;
        guiTexture.texture = WA.S.hintsCellAsset;
    }
    
    public void SetHints(int idx)
    {
        hintsIdx = idx;
        switch (hintsIdx)
        {
        case 0: guiTexture.texture = WA.S.hintsCellAsset; break;
        case 1: guiTexture.texture = WA.S.hintsFindDoorAsset; break;
        case 2: guiTexture.texture = WA.S.hintsCollectAsset; break;
        case 3: guiTexture.texture = WA.S.hintsBattleAsset; break;
        }
        PropogateResize();
    }
    
    // place it again, e.g. after the screen resolution changed
    public void RedrawHints()
    {
        PropogateResize();
    }
    
    protected override bool HandleResize(EventData eventData)
    {
        W = guiTexture.texture.width;
        H = guiTexture.texture.height;
        
        X = 0;
        Y = Screen.height - H;
        
        return base.HandleResize(eventData);
    }
}
