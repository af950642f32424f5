/*
 * Builds a modal dialog with a text that names the current timeser and two buttons whose mouse-up
 * handlers act on it. YES stores the skip for that timeser through FileIO_script and sets
 * GB.currentTimeserWasSkippedTo. Both buttons then take the dialog down through
 * OptionsDlg.RemoveSkippingDlg.
 */
using UnityEngine;

// asks, from inside a timeser, whether to skip it (GB.enableSkipping) rather than marking it on the map in the shell
public class SkippingDlg : TextureWindow {
	protected TextWindow child1;
	
	public SkippingDlg(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		modal = true;
		
		guiTexture.texture = WA.S.messageFrame2Asset;
		
		child1 = new TextWindow("SkippingDlg Text");
		AddChild(child1);
		child1.SetPos(-1, 170, TextWindow.TAWindowAnchorPoint.CENTER);
		// the timeser is read once, when the dialog is built, so with timeser 7 the text reads
		// "Skip the 7s".
		string str = "Skip the " + LevelControl_script.GetTimeser() + "s\n" +
		             "and go on with\n" +
		             "the next number?";
		child1.SetText(str, TextWindow.TAWindowFontType.ARIAL_NARROWBOLD24BLACK);
		
		int yPos = 60;
		// the button centres sit 75 pixels either side of the dialog's middle, so w = 400 gives
		// 125 and 275; half a button's size is taken off each coordinate, so the button is centred
		// on that point.
		int x1 = w / 2 - 75;
		int x2 = w / 2 + 75;
		
		ButtonWindow yes = new SkippingDlg_YES(x1 - GB.buttonW / 2, yPos - GB.buttonH / 2);
		AddChild(yes);
		
		ButtonWindow no = new SkippingDlg_NO(x2 - GB.buttonW / 2, yPos - GB.buttonH / 2);
		AddChild(no);
	}
}

public class SkippingDlg_YES : ButtonWindow {
	public SkippingDlg_YES(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "SkippingDlg_YES Button") {
		normalTex = WA.S.button_YesAsset;
		overTex = WA.S.button_YesOverAsset;
		downTex = WA.S.button_YesDownAsset;
		
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}
	
	/// <summary>
	/// the skip is stored before the dialog is removed.
	/// </summary>
	protected override bool HandleMouseUp(EventData eventData) {
		// the lowest timeser that is neither finished nor skipped comes next
		FileIO_script.SetTimeserStats_Skip(LevelControl_script.GetTimeser(), true);
		GB.currentTimeserWasSkippedTo = true;
		OptionsDlg.RemoveSkippingDlg();
		
		return true;
	}
}

public class SkippingDlg_NO : ButtonWindow {
	public SkippingDlg_NO(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "SkippingDlg_NO Button") {
		normalTex = WA.S.button_NoAsset;
		overTex = WA.S.button_NoOverAsset;
		downTex = WA.S.button_NoDownAsset;
		
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}
	
	/// <summary>
	/// NO leaves the timeser's stats untouched and only takes the dialog down.
	/// </summary>
	protected override bool HandleMouseUp(EventData eventData) {
		OptionsDlg.RemoveSkippingDlg();
		
		return true;
	}
}
