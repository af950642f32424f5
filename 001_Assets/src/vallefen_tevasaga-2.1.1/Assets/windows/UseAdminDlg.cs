using UnityEngine;

// the students may not make games themselves (FileIO_script.CanStudentsCreateGames):
// mode 0 add a class, 1 rename a class, 2 new game
public class UseAdminDlg : TextureWindow
{
    protected TextWindow child1;
    
    public UseAdminDlg(int x, int y, int w, int h, string name, int mode): base(x, y, w, h, name, 100.0f)
    {
        GB.noUpdate = true;
        modal = true;
        
        // the background       
        guiTexture.texture = WA.S.messageFrame2Asset;
        
        // add the text       
        child1 = new TextWindow("TAUseAdminDlg Text");
        AddChild(child1);
        child1.SetPos(-1, 110, TextWindow.TAWindowAnchorPoint.CENTER);
        string longString = "Please use the Admin tool\n";
        switch (mode)
        {
        case 0: longString += "to add a class."; break;
        case 1: longString += "to rename a class."; break;
        case 2: longString += "to make a new game."; break;
        }
        child1.SetText(longString, TextWindow.TAWindowFontType.ARIAL_NARROWBOLD16BLACK); 
        
        // ok button       
        ButtonWindow b = new UseAdminDlg_OKAY(w / 2 - GB.buttonW / 2, 25);
        AddChild(b);
    }
    
    protected override bool HandleDraw(EventData eventData)
    {   
        return true;
    }
}
