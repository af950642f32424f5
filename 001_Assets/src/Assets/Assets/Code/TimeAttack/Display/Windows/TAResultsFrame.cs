/*
 * Two full-screen overlays, each driven frame by frame from HandleDraw. RestartDiedCover fades to
 * black, clears the shell, score and HUD windows, reloads the basket level and then fades back
 * out. ResultsFrame fades in a results panel and reveals, one every half second, the numbers
 * marked right and then wrong in ScoreControl_script.gotRight. It then shows a message picked by
 * the right count, fades out, and hands off to the repeat splash or the winner frame. Both set
 * GB.noUpdate true while they run; RestartDiedCover clears it at its end, ResultsFrame only when
 * the final battle was won.
 */
using UnityEngine;
using System;

public class TAResultsFrame
{
	
	
}

//*:-=================================================================================
///*:- class RestartDiedCover
//*:- Black that appears used when restarting after you lost a level
//*:-=================================================================================
public class RestartDiedCover : TextureWindow
{
	/// <summary>
	/// Set at construction and set again when the level load starts, so the second phase is timed
	/// from the load.
	/// </summary>
	protected float			startTime;
	protected float			fadeToBlackTime;
	protected TextWindow	childDiedText;
	protected bool			startedLoad = false; // this is here because, in the case where this is used in 
		// timeAttack, the actual level loading code will call Update() at least one
		// more time, but the fadeToBlack stuff should stop, so we should let this
		// code handle the loading....
			
	public RestartDiedCover( int x, int y, int w, int h, string name, bool _died, float _fadeToBlackTime ) : base( x, y, w, h, name, 500.0f )
	{
		fadeToBlackTime		= _fadeToBlackTime;
		
		startTime = Time.time;
		
		guiTexture.texture = WA.S.solidColorBlackAsset;
		// Starts fully transparent; HandleDraw raises alpha toward 1 over fadeToBlackTime.
		guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.0f );
		
		// The "TRY AGAIN!" text exists only when _died is true; later code checks it for null.
		if( _died == true )
		{
			childDiedText = new TextWindow( "Died Text" );
			AddChild( childDiedText );
			childDiedText.SetPos( -1, Screen.height / 2, TextWindow.TAWindowAnchorPoint.CENTER );
			childDiedText.SetText( "TRY AGAIN!", TextWindow.TAWindowFontType.TA_FULLSIZE );
		}
	}
	
	//*:-----------------------------
	///*:- HandleDraw
	///*:-----------------------------
	protected override bool HandleDraw( Window.EventData eventData )
	{	
		float elapsedTime = Time.time - startTime;
		if( startedLoad == false )
		{
			// Set on every fade frame, so game updates stay stopped until the last step of the
			// second phase clears the flag.
			GB.noUpdate = true;
		
			// A fadeToBlackTime of 0 or less never passes this test, so the load starts on the
			// first draw.
			if( elapsedTime < fadeToBlackTime )
			{
				startedLoad = false;
				
				// Linear ramp: with fadeToBlackTime 2 and 1 s elapsed, alpha is 0.5.
				float colorVal = elapsedTime / fadeToBlackTime;
				guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, colorVal );
			}
			else
			{
				guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
				
				ShellControl_script.TerminateShell( false );
				
				// remove app's score window
				ScoreControl_script.EndFact();
				ScoreControl_script.EndMiniBossBattle();
				ScoreControl_script.EndBasketBossBattle();
				ScoreControl_script.EndFinalBossBattle();
				
				TAWindowBase.LowerGameHUD( 0 );
				TAWindowBase.LowerGameHUD( 1 );
				TAWindowBase.LowerGameHUD( 2 );

				ScoreControl_script.Healed(); // remove any possibility to lose health later

				Shader.SetGlobalFloat( "ScratchAlphaFac", 1.0f );
					
				// Set before LoadLevel so any further draw during loading takes the second branch
				// instead of starting the load again.
				startedLoad = true;
				
				Application.LoadLevel( LevelControl_script.GetBasketName() );

				// global sound effect
				GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;
				GB_Machine_script.playedWaaah = false;
				
				// Restarts the clock so the second phase's 1 s and 1.5 s marks count from the
				// load.
				startTime = Time.time;
			}
		}
		else
		{
			// Second phase: hold black until 1 s, fade out between 1 s and 1.5 s, then lower the
			// cover.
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
				// Alpha goes from 0.5 down to 0; at 1.25 s colorVal is 0.5, so alpha is 0.25.
				guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f * ( 1.0f - colorVal ) );
			}
			else
			{
				// Runs on every draw past 1.5 s for as long as this window keeps drawing.
				TAWindowBase.LowerRestartDied();
				GB.noUpdate = false;
				
				if( GB.ND ) GB.SSDebug( "9" );
			}
		}
		
		return( true ); // let children draw after
	}
};

//*:-=================================================================================
///*:- class ResultsFrame
//*:- Black that appears used when starting the next level
//*:-=================================================================================
public class ResultsFrame : TextureWindow
{
	protected float			startTime;
	
	protected TextWindow	message;
	protected TextWindow[]	numbersRight;
	protected TextWindow[]	numbersWrong;
	
	/// <summary>
	/// Sequence step: 0 fade in, 1 start, 2 list right, 3 list wrong, 4 message, 5 hold, 6 fade
	/// out, 7 hand off, 8 wait 5 s, 9 idle.
	/// </summary>
	protected int			mode;
	
	/// <summary>
	/// Next text slot to fill in the column being listed; reset to 0 before the wrong column
	/// starts.
	/// </summary>
	protected int			childWindowIdx;
	/// <summary>
	/// Scan position in ScoreControl_script.gotRight, shared by modes 2 and 3 and reset between
	/// them.
	/// </summary>
	protected int			gotRightListIdx;
	
	protected int			numRight;
	
	/// <summary>
	/// Indexed by the number of right answers (0 to 11); a count of 12 picks one of the last four
	/// at random.
	/// </summary>
	protected string[]	resultsMessage = new string[16] {	"Uh-Oh",	"Ooops!",		"More practice.",	"Try again",		// 0, 1, 2, 3
													 		"Keep practicing!", 	"Hang in there!",	"Keep on trying!",	"Good job!",		// 4, 5, 6, 7
													 		"Doing great!",		"A couple more!", "Almost there!",	"Oh, SO CLOSE!!",	// 8, 9, 10, 11
													 		"WAY TO GO!!",		"YOU'RE AMAZING!!",	"CONGRATULATIONS!",	"YOU DID IT!!"		// 12, 13, 14, 15
	};
			
	public ResultsFrame( int x, int y, int w, int h, string name ) : base( x, y, w, h, name )
	{
		startTime = Time.time;
		
		guiTexture.texture = WA.S.resultsPanelAsset;

		message = new TextWindow( "Message" );
		AddChild( message );
		message.SetPos( -1, 418, TextWindow.TAWindowAnchorPoint.CENTER );
		message.SetText( "", TextWindow.TAWindowFontType.TA_FULLSIZE );
		
		numbersRight = new TextWindow[12];
		numbersWrong = new TextWindow[12];

		for( int i = 0; i < 12; i++ )
		{
			numbersRight[i] = new TextWindow( "NumberRight" + i.ToString() );
			numbersWrong[i] = new TextWindow( "NumberWrong" + i.ToString() );
			
			AddChild( numbersRight[i] );
			AddChild( numbersWrong[i] );
			
			// Two columns of six. Entries 0 to 5 sit at x 203, and 6 to 11 sit 60 further right. y
			// steps down 45 from 295, so entry 7 lands at (263, 250).
			numbersRight[i].SetPos( 203 + ( i <= 5 ? 0 : 60 ), 295 - ( ( i % 6 ) * 45 ), TextWindow.TAWindowAnchorPoint.CENTER );
			numbersWrong[i].SetPos( 378 + ( i <= 5 ? 0 : 60 ), 295 - ( ( i % 6 ) * 45 ), TextWindow.TAWindowAnchorPoint.CENTER );
			
			numbersRight[i].SetText( "", TextWindow.TAWindowFontType.TAWHITE_FULLSIZE );
			numbersWrong[i].SetText( "", TextWindow.TAWindowFontType.TAWHITE_FULLSIZE );
		}
		
		Color curColor = guiTexture.color;
		curColor.a = 0.0f;
		guiTexture.color = curColor;
		
		mode = 0;
		
		// Stops game updates for the whole sequence; only the won branch in mode 7 sets this back
		// to false here.
		GB.noUpdate = true;
		
		AudioSource.PlayClipAtPoint( SndC.C.resultsPanelFade, Camera.main.transform.position );
	}
	
	//*:-----------------------------
	///*:- HandleDraw
	///*:-----------------------------
	protected override bool HandleDraw( Window.EventData eventData )
	{
		// The mode blocks are separate ifs, not else-ifs, so a block that advances mode can let
		// the next block run in the same frame.
		if( mode == 0 )
		{
			Color curColor = guiTexture.color;
			// Alpha rises by 2 per second, so the fade-in takes about 0.5 s.
			curColor.a += Time.deltaTime * 2.0f;
			if( curColor.a > 1.0f )
			{
				curColor.a = 1.0f;
				mode = 1;
			}
			guiTexture.color = curColor;
			
			// Cleared on every fade-in frame so the count starts from zero when listing begins.
			numRight = 0;
		}
		
		if( mode == 1 && ( Time.time - startTime ) > 0.0f )
		{
			mode = 2;
			childWindowIdx = 0;
			gotRightListIdx = 0;
			
			startTime = Time.time;
		}
		
		if( mode == 2 && ( Time.time - startTime ) > 0.5f )
		{
			int gotRightNum = 0;
			while( gotRightListIdx < 12 )
			{
				// The post-increment makes gotRightNum the 1-based number. If gotRight[0] is 0 and
				// gotRight[1] is 1, the scan stops with index 2 and shows "2".
				if( ScoreControl_script.gotRight[gotRightListIdx++] == 1 )
				{
					numRight++;
					gotRightNum = gotRightListIdx;
					break;
				}
			}
			
			// A 1-based number is never 0, so 0 means the scan reached the end of the 12 entries
			// without a match.
			if( gotRightNum == 0 )
			{
				mode = 3;
				childWindowIdx = 0;
				gotRightListIdx = 0;
				
				startTime = Time.time - 1.0f;
			}
			else
			{
				numbersRight[childWindowIdx++].SetText( gotRightNum.ToString(), TextWindow.TAWindowFontType.TAWHITE_FULLSIZE );
			
				AudioSource.PlayClipAtPoint( SndC.C.resultsPassedOff1, Camera.main.transform.position );
			}
	
			// Restarts the 0.5 s gap before the next reveal.
			startTime = Time.time;
		}
		
		if( mode == 3 && ( Time.time - startTime ) > 0.5f )
		{
			int gotWrongNum = 0;
			while( gotRightListIdx < 12 )
			{
				if( ScoreControl_script.gotRight[gotRightListIdx++] == 0 )
				{
					// Same 1-based numbering as the right column, matching entries equal to 0.
					gotWrongNum = gotRightListIdx;
					break;
				}
			}
			
			if( gotWrongNum == 0 )
			{
				mode = 4;
				
				startTime = Time.time;
			}
			else
			{
				numbersWrong[childWindowIdx++].SetText( gotWrongNum.ToString(), TextWindow.TAWindowFontType.TAWHITE_FULLSIZE );
				
				AudioSource.PlayClipAtPoint( SndC.C.resultsPractice1, Camera.main.transform.position );
			}
	
			startTime = Time.time;
		}
		
		if( mode == 4 && ( Time.time - startTime ) > 0.5f )
		{
			int msgIndex = numRight;
			// Random.Range with int bounds excludes the maximum, so 12 right becomes index 12 to
			// 15. Seven right shows "Good job!".
			if( msgIndex == 12 ) msgIndex = 12 + UnityEngine.Random.Range( 0, 4 );
			if( msgIndex < 0 ) msgIndex = 0;
			if( msgIndex > 15 ) msgIndex = 15;

			message.SetText( resultsMessage[msgIndex], TextWindow.TAWindowFontType.TA_FULLSIZE );
			
			startTime = Time.time;
			mode++;
			
			if( ScoreControl_script.DidWeWinFinalBattle() == false )
			{
				AudioSource.PlayClipAtPoint( SndC.C.keepPracticing1, Camera.main.transform.position );
			}
			else
			{
				AudioSource.PlayClipAtPoint( SndC.C.mediaApplause, Camera.main.transform.position );
			}
	
		}
		
		// Holds the finished panel for 4 s.
		if( mode == 5 && ( Time.time - startTime ) > 4.0f )
		{
			mode++;
			
			AudioSource.PlayClipAtPoint( SndC.C.resultsPanelFade, Camera.main.transform.position );
		}
		
		if( mode == 6 )
		{
			Color curColor = guiTexture.color;
			// Fades out at the same rate of 2 per second, and the loop below fades every text
			// child to the same alpha.
			curColor.a -= Time.deltaTime * 2.0f;
			if( curColor.a < 0.0f )
			{
				curColor.a = 0.0f;
				mode = 7;
			}
			guiTexture.color = curColor;

			message.guiText.material.color = new Color( 0.5f, 0.5f, 0.5f, curColor.a );
		
			for( int j = 0; j < 12; j++ )
			{
				numbersRight[j].guiText.material.color = new Color( 0.5f, 0.5f, 0.5f, curColor.a );
				numbersWrong[j].guiText.material.color = new Color( 0.5f, 0.5f, 0.5f, curColor.a );
			}
		}
		
		if( mode == 7 )
		{
			// On a loss the repeat splash takes over and GB.noUpdate stays true here.
			TAWindowBase.LowerResultsFrame();
			if( ScoreControl_script.DidWeWinFinalBattle() == false )
			{
				TAWindowBase.RaiseRepeatSplash();
			}
			else
			{
				GB.noUpdate = false;
			}
			
			if( GB.ND ) GB.SSDebug( "7" );
			
			startTime = Time.time;
			mode++;
			
			// check if all time assignments were completed, and if so, raise the winner screen too
			if( FileIO_script.AreAllTimesersCompleted() == true )
			{
				TAWindowBase.RaiseWinnerFrame();
			}
		}
		
		// Mode 9 matches no block, so later draws do nothing.
		if( mode == 8 && ( Time.time - startTime ) > 5.0f )
		{
			mode++;
		}
		
		
		return( true ); // let children draw after
	}
}
