using UnityEngine;

[System.Serializable]
public class LobbySupervisorParams {
	public	float		startDelay;
	
	public	float		scratchAppearTime;
	public	float		scratchAppearEase;
	
	public	float		firstMessageDelay;
	
	public	Transporter		beam;
	public	float			beamFadeTime;
	
	public	Monoscope				textDisplay;
	public	Camera					factScope;
	public	Vector3					scopeFactOffset;
	
	public	int		startCondition;
	
	public	float	startMessageTime;
	
	public	float	errorMessageTime;
	
	public	Transform	helperStartLoc;
	public	Transform	helperFormLoc;
	public	float		helperLaunchDelay;
	public	Vector3		helperBonusOffset;
}

/// <summary>
/// Plays the lobby sequence as a chain of states, starting in WaitingToStart. The player stays at
/// scale and alpha 0 until ScratchAppearing eases them in.
/// </summary>
public class LobbySupervisor : MessageExchanger {
	private	LobbySupervisorParams	p;
	private	MessageRelay			relay;
	private	StateController			state;
	
	private	float				beamStartValue;
	private	HelperBehaviour		helper;
	private	int					factID;
	private	FactSplitCard		fact;
	
	//// INITIALISATION ////
	
	public	LobbySupervisor( LobbySupervisorParams pm ) {
		// Create relay
		relay = new MessageRelay();
		
		// Store
		p = pm;
		
		// Turn off GUI layer on Camera
		G.cam.DisableGUILayer();
		
		// Create state system
		state = new StateController( this, "WaitingToStart", relay );
		state.StartJournaling( "Supervisor" );
		
		// Link text display to state system
		p.textDisplay.state.relay = relay;
		
		// Disable Scratch
		G.player.SetScale( 0 );
		G.player.SetAlpha( 0 );
	}
	
	// State system API
	public 	StateController 	mailbox {
		get { return state; }
	}
	
	//// UTILITY FUNCTIONS ////
	
	private	float	CubicInterp( float a, float b, float c1, float c2, float t ) {
		float	c;
		c = 1f - t;
		
		// One-dimensional cubic Bezier. t=0 returns a and t=1 returns b.
		return c*c*c*a + 3f*t*c*c*c1 + 3f*t*t*c*c2 + t*t*t*b;
	}
	
	private	float	Easing( float ease, float t ) {
		// ease 0 puts the controls at 0.33 and 0.66, and ease 1 at 0 and 0.99. Both reach 1 at
		// t=1, and at t=0.5 both give about 0.496. Only the shape near the ends differs.
		return CubicInterp( 0, 1, 0.33f - 0.33f*ease, 0.66f + 0.33f*ease, t );
	}
	
	//// LOOP ////
	
	public	void	Update() {
		// Update relay
		relay.Update();
		
		// Update state
		state.Update();
	}
	
	[StateAction]
	public void WaitingToStart( StateController state ) {
		// Entry
		if ( state.entering ) {
			state.timeFrame = p.startDelay;
		}
		
		// Check for state expire and switch
		if ( !state.withinTime ) { state.state = "ScratchAppearing"; }
	}
	
	[StateAction]
	public void ScratchAppearing( StateController state ) {
		// Entry
		if ( state.entering ) {
			state.timeFrame = p.scratchAppearTime;
		}
		
		// Ease Scratch in
		float	val;
		val = Easing( p.scratchAppearEase, state.progress );
		G.player.SetScale( val );
		G.player.SetAlpha( val );
		
		// Exit
		if ( !state.withinTime ) { state.state = "FadingBeam"; }
	}
	
	[StateAction]
	public void FadingBeam( StateController state ) {
		// Entry
		if ( state.entering ) {
			state.timeFrame = p.beamFadeTime;
			// Captured on entry so the fade starts from whatever brightness the beam had.
			beamStartValue = p.beam.brightness;
		}
		
		// Fade beam
		p.beam.brightness = Mathf.Lerp( beamStartValue, 0, state.progress );
		
		// Exit
		if ( !state.withinTime ) {
			p.beam.showing = false;
			state.state = "Choosing";
		}
	}
	
	[StateAction]
	public void Choosing( StateController state ) {
		// Entry
		if ( state.entering ) {
			state.timeFrame = p.firstMessageDelay;
		}
		
		// Exit
		if ( !state.withinTime ) {
			// Any startCondition other than 0 or 1 leaves the supervisor in Choosing.
			switch ( p.startCondition ) {
				case 0:
					state.state = "StartMessage";
					break;
				case 1:
					state.state = "ErrorMessage";
					break;
			}
		}
	}
	
	[StateAction]
	public void StartMessage( StateController state ) {
		// Entry
		if ( state.entering ) {
			state.timeFrame = p.startMessageTime;
			
			TextParams	tp;
			tp = new TextParams( "Authentication\ntrial\ncommencing...", Color.cyan, 0, p.startMessageTime );
			state.SendMessage( p.textDisplay, "Show", tp, 0 );
		}
		
		// Exit
		if ( !state.withinTime ) { state.state = "StartCountdown"; }
	}
	
	[StateAction]
	public void StartCountdown( StateController state ) {
		// Entry
		if ( state.entering ) {
			// Matches the countdown's length: 5 steps of 1 s.
			state.timeFrame = 5;
			
			CountdownParams		cdp;
			cdp = new CountdownParams( 5, Color.cyan, 1 );
			state.SendMessage( p.textDisplay, "Countdown", cdp, 0 );
		}
		
		// Exit
		if ( !state.withinTime ) { state.state = "RaisingDoor"; }
	}
	
	[StateAction]
	public void RaisingDoor( StateController state ) {
	}
	
	[StateAction]
	public void ErrorMessage( StateController state ) {
		// Entry
		if ( state.entering ) {
			state.timeFrame = p.errorMessageTime;
			
			TextParams	tp;
			tp = new TextParams( "Errors detected", Color.red, 3, p.startMessageTime );
			state.SendMessage( p.textDisplay, "Flash", tp, 0 );
		}
		
		// Exit
		if ( !state.withinTime ) { state.state = "RecalibrationMessage"; }
	}
	
	[StateAction]
	public void RecalibrationMessage( StateController state ) {
		// Entry
		if ( state.entering ) {
			state.timeFrame = p.startMessageTime;
			
			TextParams	tp;
			tp = new TextParams( "Commencing\nrecalibration", Color.cyan, 0, p.startMessageTime );
			state.SendMessage( p.textDisplay, "Show", tp, 0 );
		}
		
		// Exit
		if ( !state.withinTime ) {
			state.state = "SummoningHelper";
		}
	}
	
	[StateAction]
	public void SummoningHelper( StateController state ) {
		// Entry
		if ( state.entering ) {
			// Create helper
			GameObject		gob;
			// The relay is set right after Instantiate, before the helper's Start builds its
			// StateController with it.
			gob = (GameObject) Object.Instantiate( Resources.Load( "Prefabs/Items/Helper" ), p.helperStartLoc.position, p.helperStartLoc.rotation );
			helper = (HelperBehaviour) gob.GetComponent( "HelperBehaviour" );
			
			// Helper is linked to the same StateSystem as this supervisor via the relay - use it to wire the helper up
			helper.relay = relay;
			
			// Set timeout for this state
			state.timeFrame = p.helperLaunchDelay;
		}
		
		// Exit
		if ( !state.withinTime ) { state.state = "LaunchingHelper"; }
	}
	
	[StateAction]
	public void LaunchingHelper( StateController state ) {
		// Entry
		if ( state.entering ) {
			// Send message to helper to move towards the next thing
			state.SendMessage( helper, "MoveTo", p.helperFormLoc.position, 0 );
		}
		
		// Exit if we've arrived
		if ( state.ReceivingReply( "MoveTo" ) ) { state.state = "AskAnimation"; }
	}
	
	[StateAction]
	public void AskAnimation( StateController state ) {
		// Entry
		if ( state.entering ) {
			// Tell helper to Ask
			state.SendMessage( helper, "Ask" );
		}
		
		// Exit if they've finished asking
		if ( state.ReceivingReply( "Ask" ) ) { state.state = "AskingQuestion"; }
	}
	
	[StateAction]
	public void AskingQuestion( StateController state ) {
		// Entry
		if ( state.entering ) {
			// Get fact
			int		f1, f2;
			factID = RFC.GetNextFact( out f1, out f2 );
			fact = new FactSplitCard( f1, f2 );
			
			// Position, rotation and scale
			Transform		scratchTr, answerTr;
			scratchTr = this.fact.GetFactTransform();
			scratchTr.position = p.factScope.transform.TransformPoint( p.scopeFactOffset );
			// Looking along the scope camera's negative forward axis turns the card to face that
			// camera.
			scratchTr.rotation = Quaternion.LookRotation( -p.factScope.transform.forward, p.factScope.transform.up );
			scratchTr.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
				
			answerTr = this.fact.GetAnswerTransform();
			// Places the answer 1.2 units below the card along the card's own up axis.
			answerTr.position = scratchTr.position - scratchTr.up*1.2f;
			answerTr.rotation = scratchTr.rotation;
			answerTr.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
		}
		
		// Loop
		int	r;
		// Only codes 5 and 6 record a result. A timeout (3) goes to WrongAnswer without recording
		// one.
		r = fact.DoFrame();
		switch ( r ) {
			case 1:
				// Right answer looking at Player
				fact.DisplayCorrectAnswerGreen( 0.5f );
				break;
			case 2:
				// Wrong answer looking at Player
				fact.DisplayWrongAnswerRed( 1 );
				break;
			case 3:
				// Timeouts looking at Player
				fact.Destroy();
				state.state = "WrongAnswer";
				break;
			case 4:
				// Player looked at right answer in time - show perfect
				fact.DisplayCorrectAnswerGreen( 1, true );
				break;
			case 5:
				// Player looked at wrong answer in time
				RFC.SetFactResult( factID, false );
				fact.Destroy();
				state.state = "WrongAnswer";
				break;
			case 6:
				// Player looked at correct answer in time
				RFC.SetFactResult( factID, true );
				// The card is destroyed before leaving, and the next AskingQuestion entry deals a
				// new fact.
				fact.Destroy();
				
				int		bonusType, bonusAmount;
				Vector3	whereFrom;
				Vector3	whereTo;
				
				bonusType = 0;
				bonusAmount = 10;
				whereFrom = helper.transform.position + p.helperBonusOffset;
				whereTo = G.player.GetPosition() + new Vector3( 0, 2, 0 );
				TABonus.AddBonus( bonusType, bonusAmount, whereFrom, whereTo );
				
				state.state = "RightAnswer";
				break;
		}
	}
		
	[StateAction]
	public void RightAnswer( StateController state ) {
		// Entry
		if ( state.entering ) {
			// Tell helper to recoil
			state.SendMessage( helper, "Recoil" );
		}
		
		// Exit if they've finished recoiling
		if ( state.ReceivingReply( "Recoil" ) ) { state.state = "AskAnimation"; }
	}
	
	[StateAction]
	public void WrongAnswer( StateController state ) {
		// Entry
		if ( state.entering ) {
			// Tell helper to shake head
			state.SendMessage( helper, "ShakeHead" );
		}
		
		// Exit if they've finished shaking head
		if ( state.ReceivingReply( "ShakeHead" ) ) { state.state = "AskAnimation"; }
	}
	
	
}
