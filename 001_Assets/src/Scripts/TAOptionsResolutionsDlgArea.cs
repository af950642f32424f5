/*
 * Hosts the current-resolution display in a 46-pixel strip at the bottom of the area and a
 * resolution list that fills the space above it. Children ask for the list to open (1) or close
 * (2) through InformParent, which only records the request; the next HandleDraw carries it out and
 * clears it. Moving the mouse out of the area also requests a close. childWindow2 is static so
 * that CurrentResolutionDisplay can tell whether the list is open.
 */
using UnityEngine;

public class ResolutionsDlgArea : TextureWindow {
	protected int xParent;
	protected int yParent;
	protected int wParent;
	protected int hParent;
	
	protected CurrentResolutionDisplay childWindow1;
	protected TextureWindow childWindow1a;
	public static ResolutionListDisplay childWindow2;
	
	protected int parentAction;
	
	public ResolutionsDlgArea(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		xParent = x;
		yParent = y;
		wParent = w;
		hParent = h;
		
		int currentResW = w;
		int currentResHt = 46;
		int currentResX = 0;
		// With the 242-pixel height used by the options dialog, the strip starts at y = 196.
		int currentResY = hParent - currentResHt;
		
		int buttonW = currentResW - 16;
		int buttonH = currentResHt - 8;
		int buttonX = currentResX + 8;
		// The button is inset 8 pixels left and right and 4 pixels top and bottom inside the strip
		// frame.
		int buttonY = currentResY + 4;
		
		childWindow1 = new CurrentResolutionDisplay(buttonX, buttonY, buttonW, buttonH, "CurrentResolutionDisplay");
		AddChild(childWindow1);
		childWindow1a = new TextureWindow(currentResX, currentResY, currentResW, currentResHt, "CurrentResolutionTextureFrame");
		AddChild(childWindow1a);
		childWindow1a.guiTexture.texture = WA.S.resolutionFrameAAsset;
		childWindow1a.AddZ(1.0f);
		
		childWindow2 = null;
		parentAction = 0;
	}
	
	protected void RaiseChild2() {
		// Any existing list is disabled first, so at most one list exists. The new list is 196
		// pixels high (242 - 46).
		LowerChild2();
		
		childWindow2 = new ResolutionListDisplay(0, 0, wParent, hParent - 46, "ResolutionListDisplay");
		AddChild(childWindow2);
	}
	
	protected void LowerChild2() {
		if (childWindow2 != null) childWindow2.Disable(true);
		childWindow2 = null;
	}
	
	protected override bool HandleDraw(EventData eventData) {
	    //  message from CurrentResolutionDisplay awakened
		if (parentAction > 0) {
			switch (parentAction) {
				case 1 :
					RaiseChild2();
					break;
				case 2 :
					LowerChild2();
					break;
				default :
					break;
			}
		}
		// Cleared on every draw, so a request is acted on at most once; values other than 1 and 2
		// are dropped.
		parentAction = 0;
		
		return true;
	}

	public override void InformParent(int data) {
		parentAction = data;
	}
	
	protected override bool HandleMouseExit(EventData eventData) {
		InformParent(2);
		return false;
	}
}
