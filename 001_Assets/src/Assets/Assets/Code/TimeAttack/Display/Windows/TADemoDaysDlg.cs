/*
 * Shows a modal window with the number of demo days left and an OK button. Releasing the mouse on
 * the button only sets the static okayClicked flag, which other code polls; the dialog does not
 * close itself.
 */
using UnityEngine;

//*:-=================================================================================
///*:- class DemoDaysDlg
///*:- tells how many days are left in the demo (FileIO_script.DemoDaysRemaining);
///*:- the intro splash waits for okayClicked
///*:-=================================================================================
public class DemoDaysDlg : TextureWindow
{
	public static bool			okayClicked;
	
	protected TextWindow		child1;
	
	public DemoDaysDlg( int x, int y, int w, int h, string name ) : base( x, y, w, h, name )
	{
		// okayClicked is static, so a click on an earlier dialog would otherwise already count for
		// this one; it stays false until this dialog's button is released.
		okayClicked = false;
		modal = true;
		
		guiTexture.texture = WA.S.messageFrame2Asset;
		
		int daysLeft = FileIO_script.DemoDaysRemaining();
		
		child1 = new TextWindow( "DemoDaysDlg Text" );
		AddChild( child1 );
		child1.SetPos( -1, 180, TextWindow.TAWindowAnchorPoint.CENTER );
		string text = "This demo of\nTimez Attack\nwill end in\n" + daysLeft;
		// Only exactly one day takes the singular: 1 gives "1 day.", while 3 gives "3 days." and 0
		// gives "0 days.".
		text += ( daysLeft == 1 ) ? " day." : " days.";
		child1.SetText( text, TextWindow.TAWindowFontType.ARIAL_NARROWBOLD24BLACK );
		
		// w / 2 - GB.buttonW / 2 centres the button across the dialog's width, 30 pixels up from
		// its y origin.
		ButtonWindow okay = new DemoDaysDlg_OKAY( w / 2 - GB.buttonW / 2, 30 );
		AddChild( okay );
		
		UseNumberPadDlg_MOUSE mouse = new UseNumberPadDlg_MOUSE( 0, 0, 20, 20, "DemoDaysDlg Mouse" );
		AddChild( mouse );
		mouse.AddZ( 1.0f );
	}
}

//*:-=================================================================================
///*:- class DemoDaysDlg_OKAY
///*:-=================================================================================
public class DemoDaysDlg_OKAY : ButtonWindow
{
	public DemoDaysDlg_OKAY( int x, int y ) : base( x, y, GB.buttonW, GB.buttonH, "DemoDaysDlg_OKAY Button" )
	{
		normalTex = WA.S.button_OkayAsset;
		overTex = WA.S.button_OkayOverAsset;
		downTex = WA.S.button_OkayDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}
	
	protected override bool HandleMouseUp( Window.EventData eventData )
	{
		// The flag is the button's only effect; nothing here clears it or removes the dialog.
		DemoDaysDlg.okayClicked = true;
		
		return true;
	}
}
