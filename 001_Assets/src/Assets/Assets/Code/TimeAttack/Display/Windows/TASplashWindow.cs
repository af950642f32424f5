/*
 * Plays an intro on a white background inside HandleDraw, with mode stepping through timed phases.
 * It first shows the logo: 0.5 s blank, 0.75 s fade in, 3 s hold, 0.75 s fade out. It then swaps
 * the child texture for the title or free-version splash, re-centers it and runs the same phases.
 * An unexpired offline pilot build shows a DemoDaysDlg in place of the 3 s hold. Last it lowers
 * itself and sets mode to -1.
 */
using UnityEngine;
using System.Xml.Serialization;

public class TASplashWindow
{
	
	
}

//*:-=================================================================================
///*:- class IntroSplashWindow
///*:-=================================================================================
public class IntroSplashWindow : TextureWindow
{
	protected float				startTime;
	
	protected TextureWindow		child;
	
	protected DemoDaysDlg		demoDaysDlg;
	protected bool				demoDaysDlgDisplayed;
	
	/// <summary>
	/// Current phase, 0 to 10. The blocks are separate ifs, so a phase that ends can let the next
	/// start in the same frame.
	/// </summary>
	protected int				mode;
	protected float				timeSpan;
			
	public IntroSplashWindow( int x, int y, int w, int h, string name ) : base( x, y, w, h, name )
	{
		startTime = Time.time;
		
		guiTexture.texture = WA.S.solidColorWhiteAsset;
		
		int childWid = WA.S.splashDorveRixAsset.width;
		int childHgt = WA.S.splashDorveRixAsset.height;
		
		child = new TextureWindow( ( Screen.width - childWid ) / 2, ( Screen.height - childHgt ) / 2, childWid, childHgt, "Splash (Intro)" );
		AddChild( child );
		child.guiTexture.texture = WA.S.splashDorveRixAsset;
		child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
		
		mode = 0;
		startTime = Time.time;
	}
	
	//*:-----------------------------
	///*:- HandleDraw
	///*:-----------------------------
	protected override bool HandleDraw( Window.EventData eventData )
	{
		// screen is black
		
		// company logo splash
		if( mode == 0 )
		{
			// Each timed phase sets its own length before comparing elapsed time against it.
			timeSpan = 0.5f;
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
			if( Time.time - startTime >= timeSpan )
			{
				startTime = Time.time;
				mode++;
			}
		}

		if( mode == 1 )
		{
			timeSpan = 0.75f;
			// Ramps alpha from 0 to a peak of 0.5; at 0.375 s colorVal is 0.5 and alpha 0.25.
			float colorVal = ( Time.time - startTime ) / timeSpan;

			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, colorVal * 0.5f );
			if( Time.time - startTime >= timeSpan )
			{
				startTime = Time.time;
				mode++;
			}
		}
		
		if( mode == 2 )
		{
			timeSpan = 3.0f;
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
			if( Time.time - startTime >= timeSpan )
			{
				startTime = Time.time;
				mode++;
			}
		}
		
		if( mode == 3 )
		{
			timeSpan = 0.75f;
			float colorVal = ( Time.time - startTime ) / timeSpan;

			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f * ( 1.0f - colorVal ) );
			if( Time.time - startTime >= timeSpan )
			{
				startTime = Time.time;
				mode++;
			}
		}
		
		// game title splash
		if( mode == 4 )
		{
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );

			child.guiTexture.texture = WA.S.splashTimezAttackAsset;
			
			string versionString = "FULL";
			// The free splash is used for FREE builds and for PILOT builds whose version has
			// expired; every other case keeps the full title splash.
			if( GB.gameVersion == GB.GameVersionEnum.FREE || ( GB.gameVersion == GB.GameVersionEnum.PILOT && GB.ExpiredVersion() == true ) )
			{
				child.guiTexture.texture = WA.S.splashFreeAsset;
				
				versionString = "FREE";
				if( GB.gameVersion == GB.GameVersionEnum.FREE )
				{
					versionString = "GB_GameVersionEnum_FREE";
				}
				if( GB.gameVersion == GB.GameVersionEnum.PILOT )
				{
					versionString = "GB_GameVersionEnum_PILOT";
				}
			}
			
			// Sends the chosen version string as debug info only when the online game ID equals
			// this value.
			if( FileIO_script.onlineGameID == "EXAMPLE_ONLINE_GAME_ID" )
			{
				FileIO_script.UploadDebugInfo( new string[1] { "finalFreedomCheck" }, new string[1] { versionString } );
			}
			
			int childWid = WA.S.splashTimezAttackAsset.width;
			int childHgt = WA.S.splashTimezAttackAsset.height;
			
			// Re-centers and resizes the child to the new texture, since the title image can
			// differ in size from the logo.
			child.X = ( Screen.width - childWid ) / 2;
			child.Y = ( Screen.height - childHgt ) / 2;
			child.W = childWid;
			child.H = childHgt;
			child.PropogateResize();
			
			// Advances without resetting startTime, so mode 5's 0.5 s wait counts from the end of
			// mode 3.
			mode++;
		}

		if( mode == 5 )
		{
			timeSpan = 0.5f;
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
			if( Time.time - startTime >= timeSpan )
			{
				startTime = Time.time;
				mode++;
			}
		}

		if( mode == 6 )
		{
			timeSpan = 0.75f;
			float colorVal = ( Time.time - startTime ) / timeSpan;

			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, colorVal * 0.5f );
			if( Time.time - startTime >= timeSpan )
			{
				demoDaysDlgDisplayed = false;
				// The dialog appears only for an unexpired pilot build that is not online.
				if( GB.gameVersion == GB.GameVersionEnum.PILOT && GB.ExpiredVersion() == false && GB.online == false )
				{
					demoDaysDlgDisplayed = true;
					
					int demoDaysDlgWid = 250;
					int demoDaysDlgHgt = 230;
					demoDaysDlg = new DemoDaysDlg( ( Screen.width - demoDaysDlgWid ) / 2,
												   ( Screen.height - demoDaysDlgHgt ) / 2, 
												   demoDaysDlgWid,
												   demoDaysDlgHgt,
												   "Demo Days Dlg" );
					AddChild( demoDaysDlg );
					// Raises the dialog's depth relative to the splash child.
					demoDaysDlg.AddZ( 1.0f );
				}
				
				startTime = Time.time;
				mode++;
			}
		}

		if( mode == 7 )
		{
			if( demoDaysDlgDisplayed == true )
			{
				// wait until the demo days dialog is dismissed
				if( DemoDaysDlg.okayClicked == true )
				{
					demoDaysDlg.Disable( true );
					
					startTime = Time.time;
					mode++;
				}
			}
			else
			{
				timeSpan = 3.0f;
				child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
				
				if( Time.time - startTime >= timeSpan )
				{
					startTime = Time.time;
					mode++;
				}
			}
		}

		if( mode == 8 )
		{
			timeSpan = 0.75f;
			float colorVal = ( Time.time - startTime ) / timeSpan;

			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f * ( 1.0f - colorVal ) );
			if( Time.time - startTime >= timeSpan )
			{
				startTime = Time.time;
				mode++;
			}
		}
		
		if( mode == 9 )
		{
			timeSpan = 0.5f;
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
			if( Time.time - startTime >= timeSpan )
			{
				startTime = Time.time;
				mode++;
			}
		}

		if( mode == 10 )
		{
			TAWindowBase.LowerIntroSplash();
			
			// -1 matches no block, so nothing runs after the splash is lowered.
			mode = -1; // never do anything again!
		}
		
		return( true ); // let children draw after
	}
}
