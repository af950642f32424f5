/*
 * Fades to black after a lost attempt, then moves GB.scratchWrapper back to the stored retrace
 * position and rotation instead of loading a level. It then fades out and lowers itself, with each
 * step chosen by mode inside HandleDraw. While fading in it dims the shader global
 * _ScratchAlphaFac and resets it to 1 once the screen is black. GB.noUpdate is held true until the
 * final step.
 */
using UnityEngine;

public class TARetraceDiedCover
{
	
}


//*:-=================================================================================
///*:- class RetraceDiedCover
//*:- Black that appears used when restarting after you lost a level
//*:-=================================================================================
public class RetraceDiedCover : TextureWindow
{
	protected float			startTime;
	protected float			fadeToBlackTime;
	protected TextWindow	childDiedText;
	
	/// <summary>
	/// 0 fade to black, 1 hold and fade out, 2 finished and idle.
	/// </summary>
	protected int			mode;
	
	/// <summary>
	/// Falls by 5 per second, so it reaches 0 after 0.2 s and is clamped there for the rest of the
	/// fade.
	/// </summary>
	protected float			dimmingScratchFac;

			
	public RetraceDiedCover( int x, int y, int w, int h, string name, bool _died, float _fadeToBlackTime ) : base( x, y, w, h, name, 500.0f )
	{
		fadeToBlackTime		= _fadeToBlackTime;
		
		startTime = Time.time;
		
		guiTexture.texture = WA.S.solidColorBlackAsset;
		guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
		
		if( _died == true )
		{
			childDiedText = new TextWindow( "Died Text" );
			AddChild( childDiedText );
			childDiedText.SetPos( -1, Screen.height / 2, TextWindow.TAWindowAnchorPoint.CENTER );
			childDiedText.SetText( "", TextWindow.TAWindowFontType.TA_FULLSIZE );
		}
		
		mode = 0;
		dimmingScratchFac = 1.0f;
	}
	
	//*:-----------------------------
	///*:- HandleDraw
	///*:-----------------------------
	protected override bool HandleDraw( Window.EventData eventData )
	{	
		float elapsedTime = Time.time - startTime;
		
		if( mode == 0 )
		{
			GB.noUpdate = true;
			
			dimmingScratchFac -= Time.deltaTime * 5.0f;
			if( dimmingScratchFac < 0.0f ) dimmingScratchFac = 0.0f;
			
			// A fadeToBlackTime of 0 or less skips the ramp and jumps to black on the first draw.
			if( elapsedTime < fadeToBlackTime )
			{
				float colorVal = elapsedTime / fadeToBlackTime;
				guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, colorVal );
				
				Shader.SetGlobalFloat( "_ScratchAlphaFac", dimmingScratchFac );
			}
			else
			{
				guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
				
				ShellControl_script.TerminateShell( false );
				
				// The move happens only after the screen is fully black.
				GB.scratchWrapper.transform.position = GB.retracePosition;
				GB.scratchWrapper.transform.localRotation = GB.retraceRotation;
				
				startTime = Time.time;
				
				Shader.SetGlobalFloat( "_ScratchAlphaFac", 1.0f );
				
				mode = 1;
			}
		}
		else if( mode == 1 )
		{
			// Timed from the reset in mode 0: black until 1 s, fade from alpha 0.5 to 0 by 1.5 s,
			// then lower.
			if( elapsedTime < 1.0f )
			{
				// show black from before
			}
			else if( elapsedTime >= 1.0f && elapsedTime < 1.5f )
			{
				// remove died Text
				if( childDiedText != null )
				{
					childDiedText.Disable( true );
					childDiedText = null;
				}
				
				float colorVal = ( elapsedTime - 1.0f ) / 0.5f;
				guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f * ( 1.0f - colorVal ) );
			}
			else
			{
				TAWindowBase.LowerRetraceDied();
				GB_Machine_script.playedWaaah = false;
				GB.noUpdate = false;
				
				if( GB.ND ) GB.SSDebug( "8" );
				
				// Mode 2 matches no branch, so the lowering runs only once.
				mode = 2;
			}
		}
		
		return( true ); // let children draw after
	}	
}
