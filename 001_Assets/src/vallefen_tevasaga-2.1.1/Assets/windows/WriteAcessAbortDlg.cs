using UnityEngine;

// the game could not write to its folder; it cannot go on, so the OKAY button quits
public class WriteAcessAbortDlg : TextureWindow
{
    protected TextWindow child1;
    
    public WriteAcessAbortDlg(int x, int y, int w, int h, string name, string writeDirectory): base(x, y, w, h, name, 100.0f)
    {
        modal = true;
        
        // the background       
        guiTexture.texture = WA.S.messageFrameAsset;
        
        // add the text       
        child1 = new TextWindow("WriteAcessAbortDlg Text");
        AddChild(child1);
        child1.SetPos(-1, 320, TextWindow.TAWindowAnchorPoint.CENTER);
        string longString = "Timez Attack cannot write to\n" + writeDirectory + "\n\nPlease make sure that this folder can be written to,\nthen start Timez Attack again.";
        child1.SetText(longString, TextWindow.TAWindowFontType.ARIAL_NARROWBOLD24BLACK); 
        
        // ok button       
        ButtonWindow b = new WriteAcessAbortDlg_OKAY(w / 2 - GB.buttonW / 2, 100);
        AddChild(b);
        
        UseNumberPadDlg_MOUSE mouse = new UseNumberPadDlg_MOUSE(0, 0, 20, 20, "WriteAcessAbortDlg Mouse");        
        AddChild(mouse);
        mouse.AddZ(1.0f);
    }
    
    protected override bool HandleDraw(EventData eventData)
    {   
        return true;
    }
}
