/*
 * Plays the exit sequence on a white background from HandleDraw, with shell music selected. It
 * shows the exit splash, then the logo, each on the five-step timeline in SpTi1: blank, fade in to
 * alpha 0.5, hold, fade out, blank. Once both are done it enters credit mode and pages through the
 * credits array built by ConstructCredits. Each page gets fresh text windows that fade in, hold
 * and fade out. After the last page it calls TAWindowBase.LowerExitSplash.
 */
using UnityEngine;
using System.Xml.Serialization;

//*:-=================================================================================
///*:- class ExitSplashWindow
///*:-=================================================================================
public partial class ExitSplashWindow : TextureWindow
{
	protected float				startTime;
	
	protected TextureWindow		child;
	
	protected TextWindow		child1;
	protected TextWindow		child2;
	
	/// <summary>
	/// False until both splashes have finished; once true the splash timeline is ignored and the
	/// credits block below runs.
	/// </summary>
	bool						creditMode;
	int							creditIdx;
	/// <summary>
	/// Seconds into the current credit page, accumulated from Time.deltaTime and reset to 0 for
	/// each page.
	/// </summary>
	float						creditTime;
	
	CreditsPage[]				credits;
	TextWindow[]				textChildren;
	
	/// <summary>
	/// Phase ends in seconds from start: blank to 0.5, fade in to 1.25, hold to 4.25, fade out to
	/// 5.0, blank to 5.25.
	/// </summary>
	float[]						SpTi1 = new float[5] { 0.5f, 1.25f, 4.25f, 5.0f, 5.25f };
	/// <summary>
	/// The same timeline shifted by SpTi1[4], giving 5.75, 6.5, 9.5, 10.25 and 10.5 for the logo
	/// pass.
	/// </summary>
	float[]						SpTi2 = new float[5];
	
	
	public ExitSplashWindow( int x, int y, int w, int h, string name ) : base( x, y, w, h, name )
	{
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.SHELL;
		
		startTime = Time.time;
		
		guiTexture.texture = WA.S.solidColorWhiteAsset;
		
		ConstructCredits();
		
		child = new TextureWindow( ( Screen.width - 640 ) / 2, ( Screen.height - 480 ) / 2, 640, 480, "Splash (Exit)" );
		AddChild( child );
		child.guiTexture.texture = WA.S.splashScratchExitAsset;
		child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
		
		child1 = new TextWindow( "Credit Text 1" );
		child2 = new TextWindow( "Credit Text 2" );
		AddChild( child1 );
		AddChild( child2 );
	}
	
	//*:-----------------------------
	///*:- HandleDraw
	///*:-----------------------------
	protected override bool HandleDraw( Window.EventData eventData )
	{
		// screen is black
		
		float elapsedTime = Time.time - startTime;
		
		if( elapsedTime < SpTi1[0] )
		{
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
		}
		else if( elapsedTime >= SpTi1[0] && elapsedTime < SpTi1[1] )
		{
			// At 0.875 s colorVal is 0.5, so alpha is 0.25.
			float colorVal = ( elapsedTime - SpTi1[0] ) / ( SpTi1[1] - SpTi1[0] );

			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, colorVal * 0.5f );
		}
		else if( elapsedTime >= SpTi1[1] && elapsedTime < SpTi1[2] )
		{
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
		}
		else if( elapsedTime >= SpTi1[2] && elapsedTime < SpTi1[3] )
		{
			float colorVal = 1.0f - ( elapsedTime - SpTi1[2] ) / ( SpTi1[3] - SpTi1[2] );

			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f * colorVal );
		}
		else if( elapsedTime >= SpTi1[3] && elapsedTime < SpTi1[4] )
		{
			child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
			
			// company logo splash
			
			child.guiTexture.texture = WA.S.splashDorveRixAsset;
			
			int childWid = WA.S.splashDorveRixAsset.width;
			int childHgt = WA.S.splashDorveRixAsset.height;
			
			child.X = ( Screen.width - childWid ) / 2;
			child.Y = ( Screen.height - childHgt ) / 2;
			child.W = childWid;
			child.H = childHgt;
			child.PropogateResize();
			
			// Filled during the gap between splashes, so the logo timeline is set before the else
			// branch below reads it.
			for( int i = 0; i < 5; i++ ) SpTi2[i] = SpTi1[i] + SpTi1[4];
		}
		else
		{
			// Before SpTi2[0] the method returns early, so the credits block is not reached in
			// that span.
			if( elapsedTime < SpTi2[0] )
			{
				return( true );
			}
			else if( elapsedTime >= SpTi2[0] && elapsedTime < SpTi2[1] )
			{
				float colorVal = ( elapsedTime - SpTi2[0] ) / ( SpTi2[1] - SpTi2[0] );
	
				child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, colorVal * 0.5f );
			}
			else if( elapsedTime >= SpTi2[1] && elapsedTime < SpTi2[2] )
			{
				child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
			}
			else if( elapsedTime >= SpTi2[2] && elapsedTime < SpTi2[3] )
			{
				float colorVal = 1.0f - ( elapsedTime - SpTi2[2] ) / ( SpTi2[3] - SpTi2[2] );
	
				child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f * colorVal );
			}
			else if( elapsedTime >= SpTi2[3] && elapsedTime < SpTi2[4] )
			{
				child.guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
			}
			else if( creditMode == false )
			{
				child.guiTexture.texture = WA.S.solidColorWhiteAsset;
				
				creditMode = true;
				creditIdx = 0;
				creditTime = 0.0f;
				
				child1.SetPos( 0, 0, TextWindow.TAWindowAnchorPoint.CENTER );
				child2.SetPos( 0, 0, TextWindow.TAWindowAnchorPoint.CENTER );
				child1.SetText("", TextWindow.TAWindowFontType.ARIAL_NARROWBOLD32BLACK);
				child2.SetText("", TextWindow.TAWindowFontType.ARIAL_NARROWBOLD48BLACK);
				child1.guiText.material.color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
				child2.guiText.material.color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
			}
		}
		
		if( creditMode == true && creditIdx < credits.Length )
		{
			// creditTime is exactly 0 only right after a reset, so each page's text windows are
			// created once.
			if( creditTime == 0.0f )
			{
				textChildren = new TextWindow[credits[creditIdx].lines.Length];
				for( int i = 0; i < credits[creditIdx].lines.Length; i++ )
				{
					textChildren[i] = new TextWindow( "credits text" );
					AddChild( textChildren[i] );
					// startHgt is an offset from the top of a 480-high area centered on screen.
					// With a screen height of 768 that top is 144, so startHgt 100 lands at y 244.
					textChildren[i].SetPos( -1, (Screen.height - 480) / 2 + credits[creditIdx].lines[i].startHgt, TextWindow.TAWindowAnchorPoint.CENTER );
					textChildren[i].SetText(credits[creditIdx].lines[i].text, credits[creditIdx].lines[i].large == false ? TextWindow.TAWindowFontType.ARIAL_NARROWBOLD32BLACK : TextWindow.TAWindowFontType.ARIAL_NARROWBOLD48BLACK);
				}
			}
			// Page timeline: fade in until 0.5 s, hold to 1.5 s, fade out to 2.0 s, blank to 2.5
			// s, then the next page.
			if( creditTime < 0.5f )
			{
				float colorVal = creditTime / 0.5f;
				for( int i = 0; i < credits[creditIdx].lines.Length; i++ )
				{
					textChildren[i].guiText.material.color = new Color( 0.0f, 0.0f, 0.0f, colorVal );
				}
				creditTime += Time.deltaTime;
			}
			else if( creditTime >= 0.5f && creditTime < 1.5f )
			{
				creditTime += Time.deltaTime;
			}
			else if( creditTime >= 1.5f && creditTime < 2.0f )
			{
				// At 1.75 s alpha is 1 − 0.25 / 0.5 = 0.5.
				float colorVal = 1.0f - ( creditTime - 1.5f ) / ( 0.5f );
				for( int i = 0; i < credits[creditIdx].lines.Length; i++ )
				{
					textChildren[i].guiText.material.color = new Color( 0.0f, 0.0f, 0.0f, colorVal );
				}
				creditTime += Time.deltaTime;
			}
			else if( creditTime >= 2.0f && creditTime < 2.5f )
			{
				for( int i = 0; i < credits[creditIdx].lines.Length; i++ )
				{
					textChildren[i].guiText.material.color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
				}
				creditTime += Time.deltaTime;
			}
			else if( creditTime >= 2.5f )
			{
				creditIdx++;
				creditTime = 0.0f;
			}
		}
		// Once every page has shown, this runs on each later draw for as long as the window keeps
		// drawing.
		if( creditMode == true && creditIdx >= credits.Length )
		{
			TAWindowBase.LowerExitSplash();
		}
		
		return( true ); // let children draw after
	}
}

//*:=============================================================================
public struct CreditsPage
{
	public CreditsPage( CreditsPageLine[] _lines ) { lines = _lines; }
	
	/// <summary>
	/// One entry per text line shown together on a credits page.
	/// </summary>
	public CreditsPageLine[] lines;
}

//*:=============================================================================
public struct CreditsPageLine
{
	public CreditsPageLine( bool _large, string _text, int _startHgt ) { large = _large; text = _text; startHgt = _startHgt; }

	/// <summary>
	/// Chooses the 48 font type when true and the 32 font type when false.
	/// </summary>
	public bool large;
	public string text;
	/// <summary>
	/// Vertical offset of the line from the top of the centered 480-high credits area.
	/// </summary>
	public int startHgt;
}
