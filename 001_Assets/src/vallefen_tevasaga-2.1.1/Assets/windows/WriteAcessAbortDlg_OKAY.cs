/*
 * The write-access dialog's OKAY button: its mouse-up calls Application.Quit.
 */
using UnityEngine;

public class WriteAcessAbortDlg_OKAY : ButtonWindow
{
    public WriteAcessAbortDlg_OKAY(int x, int y): base(x, y, GB.buttonW, GB.buttonH, "WriteAcessAbortDlg_OKAY Button")
    {   
        normalTex = WA.S.button_OkayAsset;
        overTex = WA.S.button_OkayOverAsset;
        downTex = WA.S.button_OkayDownAsset;
        soundOver = WA.S.overMainMenuLoop1Asset;
        soundDown = WA.S.buttonPress1Asset;
        
        // shows the normal texture before any hover or press.
        guiTexture.texture = normalTex;        
    }
    
    protected override bool HandleMouseUp(EventData eventData)
    {
        Application.Quit();
        
        return true;
    }
}
