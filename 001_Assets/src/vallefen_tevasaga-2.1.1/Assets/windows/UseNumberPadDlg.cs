/*
 * Builds a modal tip dialog from a background texture, a text block, a number pad picture and an
 * OK button. The button's mouse-up queues action 43, which disables the dialog that TAWindowBase
 * holds and sets GB.noUpdate false. While a game is in play, the dialog also adds a pointer window
 * that follows the mouse.
 */
using UnityEngine;

public class UseNumberPadDlg : TextureWindow
{
    protected float startTime;  
    protected TextWindow child1;
    protected TextureWindow padGraphic;
    
    public UseNumberPadDlg(int x, int y, int w, int h, string name): base(x, y, w, h, name, 100.0f)
    {
        // Case 42 in TAWindowBase sets the same flag after construction, so the flag is set even
        // if the dialog is built some other way.
        GB.noUpdate = true;
        modal = true;
        startTime = Time.time;
        
        // the background       
        guiTexture.texture = WA.S.messageFrame2Asset;
        
        // add the text       
        child1 = new TextWindow("TAUseNumberPadDlg Text");
        AddChild(child1);
        child1.SetPos(90, 85, TextWindow.TAWindowAnchorPoint.CENTER);
        string longString = "Tip:\nUse the number pad\nfor the best gameplay.";        
        child1.SetText(longString, TextWindow.TAWindowFontType.ARIAL_NARROWBOLD16BLACK); 
       
        // image
        padGraphic = new TextureWindow(170, 21, 128, 128, "Number Pad Graphic");
        AddChild(padGraphic);
        padGraphic.guiTexture.texture = WA.S.numberPadGraphicAsset;
        padGraphic.AddZ(1.0f);
        
        // ok button       
        ButtonWindow b = new UseNumberPadDlg_OKAY(90 - GB.buttonW / 2, 30);
        AddChild(b);
        
        if (FileIO_script.GameInPlay())
        {
            UseNumberPadDlg_MOUSE mouse = new UseNumberPadDlg_MOUSE(0, 0, 20, 20, "UseNumberPadDlg_MOUSE Mouse");        
            AddChild(mouse);
            mouse.AddZ(2.0f);
        }
    }
    
    protected override bool HandleDraw(EventData eventData)
    {   
        return true;
    }
}
