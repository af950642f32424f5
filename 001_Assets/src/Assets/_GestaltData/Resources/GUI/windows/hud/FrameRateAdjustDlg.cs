/*
 * Yes and No buttons that pass the player's choice up to the window containing them through
 * parent.InformParent, with 1 for yes and 2 for no, plus a texture window that draws the pointer
 * image at the mouse position.
 */
using UnityEngine;

public class FrameRateAdjustDlg_YES : ButtonWindow
{
	public FrameRateAdjustDlg_YES(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "FrameRateAdjustDlg_YES Button")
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
        // The button takes no action of its own here; it only passes code 1 to its parent.
        parent.InformParent(1);

		return true;
	}
}

public class FrameRateAdjustDlg_NO : ButtonWindow
{
	public FrameRateAdjustDlg_NO(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "FrameRateAdjustDlg_NO Button")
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
        parent.InformParent(2);
		
		return true;
	}
}

public class FrameRateAdjustDlg_MOUSE : TextureWindow
{
	public FrameRateAdjustDlg_MOUSE(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		guiTexture.texture = WA.S.mousePointerAsset;
	}

    protected override bool HandleDraw(EventData eventData)
    {
        // Local X/Y are taken relative to the parent and then turned back into absolute wX/wY, so
        // both stay consistent with the event's pointer position.
        X = (int)eventData.pos.x - parent.wX;
        Y = (int)eventData.pos.y - parent.wY;
        wX = X + parent.wX;
        wY = Y + parent.wY;
        // The drawn image is offset by (-5, -15) from the pointer position.
        guiTexture.pixelInset = new Rect(eventData.pos.x - 5, eventData.pos.y - 15, W, H);
		return true;
	}
}
