/*
 * Shows a modal dialog that asks whether to keep a new screen size and counts down 10 seconds from
 * its construction. Each draw rewrites the two text lines with the seconds left. When the
 * countdown runs out, or on No or the n key, the dialog calls
 * OptionsSlider_script.ForcePreviousResolution and then TAWindowBase.LowerKeepRes. Yes or the y
 * key only calls LowerKeepRes, so the new size stays. A pointer window is added only while
 * FileIO_script.GameInPlay() is true.
 */
using UnityEngine;

public class TAKeepResDlg
{
	public TAKeepResDlg()
	{		
	}
}

//Is the actual child that holds the graphic and text of the window
public class KeepResDlg : TextureWindow
{
	/// <summary>
	/// Static, so it is reset by each new dialog; the countdown is measured from it.
	/// </summary>
	public static float startTime;
	protected TextWindow child1;
	protected TextWindow child2;

	public KeepResDlg(int x, int y, int w, int h, string name) : base(x, y, w, h, name, 100.0f)
	{
		modal = true;
		startTime = Time.time;
		
		guiTexture.texture = WA.S.messageFrame2Asset;
		
		child1 = new TextWindow("KeepResDlg Text");
		child2 = new TextWindow("KeepResDlg Text");
		
		AddChild(child1);
		AddChild(child2);
		
		child1.SetPos(-1, 140, TextWindow.TAWindowAnchorPoint.CENTER);
		child2.SetPos(-1, 110, TextWindow.TAWindowAnchorPoint.CENTER);
		
		SetTextWithTime();
		
		int buttonY = 65;
		// The two buttons are centred 75 px to the left and right of the dialog's middle, 65 px up
		// from its origin.
		int buttonXLeft = w/2 - 75;
		int buttonXRight = w/2 + 75;
		
		ButtonWindow yes = new KeepResDlg_YES(buttonXLeft-GB.buttonW/2, buttonY-GB.buttonH/2);
		ButtonWindow no = new KeepResDlg_NO(buttonXRight-GB.buttonW/2, buttonY-GB.buttonH/2);
		
		AddChild(yes);
		AddChild(no);
		
		if(FileIO_script.GameInPlay())
		{
			KeepResDlg_MOUSE mouse = new KeepResDlg_MOUSE(0, 0, 20, 20, "KeepResDlg_MOUSE Mouse");
			AddChild(mouse);
			mouse.AddZ(1.0f);
		}
	}
	
	protected int SetTextWithTime()
	{
		// Whole seconds elapsed are truncated before subtracting. For example, 3.4 s elapsed gives
		// 10-3 = 7.
		int timeLeft = 10-(int)(Time.time-startTime);
		
		string text;
		string text2;
		text = "Keep this new screen size?";
		
		text2 = "(The old size will return in " + timeLeft;
		// Uses the singular "second" at 1 or below and the plural otherwise.
		text2 += (timeLeft <= 1) ? " second)" : " seconds)";

		child1.SetText(text,  TextWindow.TAWindowFontType.ARIAL_NARROWBOLD24BLACK);
		child2.SetText(text2,  TextWindow.TAWindowFontType.ARIAL_NARROWBOLD16BLACK);
		
		return timeLeft;
	}
	
	protected override bool HandleDraw(EventData eventData)
	{
		int timeLeft = SetTextWithTime();
		
		// Reached once a full 10 seconds have passed. The old resolution is restored before the
		// dialog is lowered.
		if(timeLeft < 1)
		{
			OptionsSlider_script.ForcePreviousResolution();
			TAWindowBase.LowerKeepRes();
		}
		
		return true;
	}
}

public class KeepResDlg_YES : ButtonWindow
{
	public KeepResDlg_YES(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "KeepResDlg_YES Button")
	{
		normalTex = WA.S.button_YesAsset;
		overTex = WA.S.button_YesOverAsset;
		downTex = WA.S.button_YesDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}

    protected override bool HandleMouseUp(EventData eventData)
    {
        TAWindowBase.LowerKeepRes();
        return true;
    }

	protected override bool HandleKeyAscii(EventData eventData)
	{
		// Only "y" is consumed; the method returns false for any other key.
		if(eventData.key == "y")
		{
			TAWindowBase.LowerKeepRes();
		}
		
		return eventData.key == "y";
	}
}

public class KeepResDlg_NO : ButtonWindow
{
	public KeepResDlg_NO(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "KeepResDlg_NO Button")
	{
		normalTex = WA.S.button_NoAsset;
		overTex = WA.S.button_NoOverAsset;
		downTex = WA.S.button_NoDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}

    protected override bool HandleMouseUp(EventData eventData)
    {
        OptionsSlider_script.ForcePreviousResolution();
        TAWindowBase.LowerKeepRes();
    
        return true;
	}
	
	protected override bool HandleKeyAscii(EventData eventData)
	{
		// "n" does the same as clicking No.
		if(eventData.key == "n")
		{
			OptionsSlider_script.ForcePreviousResolution();
			TAWindowBase.LowerKeepRes();
		}
		
		return true;
	}
}

public class KeepResDlg_MOUSE : TextureWindow
{
	public KeepResDlg_MOUSE(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		guiTexture.texture = WA.S.mousePointerAsset;
	}

    protected override bool HandleDraw(EventData eventData)
    {
        X = (int)eventData.pos.x - parent.wX;
        Y = (int)eventData.pos.y - parent.wY;
        wX = X + parent.wX;
        wY = Y + parent.wY;
        // The pointer image is offset by (-5, -15) from the event position, and the window's
        // position is kept relative to its parent.
        guiTexture.pixelInset = new Rect(eventData.pos.x - 5, eventData.pos.y - 15, W, H);
		return true;
	}
}
