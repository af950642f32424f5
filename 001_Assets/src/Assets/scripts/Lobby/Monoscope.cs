/*
 * Types out, flashes or counts down text on the attached GUIText through a small state machine.
 * Show, Countdown and Flash messages store their attachment and switch the state. Each state reads
 * the stored parameters on entry, runs for the time it sets, then clears the text and returns to
 * Idling.
 */
using UnityEngine;

public class TextParams {
	public	string		message;
	public	Color		textCol;
	public	int			indent;
	public	float		displayTime;
	
	/// <summary>
	/// The defaults are cyan text, no indent and four seconds on screen.
	/// </summary>
	public	TextParams( string newMsg ) { Init( newMsg, Color.cyan, 0, 4 ); }
	public	TextParams( string newMsg, Color newCol ) { Init( newMsg, newCol, 0, 4 ); }
	public	TextParams( string newMsg, Color newCol, int newIndent, float newDispTime ) { Init( newMsg, newCol, newIndent, newDispTime ); }
	public	void	Init( string newMsg, Color newCol, int newIndent, float newDispTime ) {
		message = newMsg;
		textCol = newCol;
		indent = newIndent;
		displayTime = newDispTime;
	}
	
	// Indentation
	public string	whitespace {
		// Lines are counted by finding each newline, so "a\nb\nc" gives 3. Only a single-line
		// message gets a prefix: a newline padded to indent characters in total. Indent 3 gives a
		// newline and two spaces, while 0 or 1 gives the newline alone.
		get {
			int		o, count;
			o = 1;
			
			count = message.IndexOf( "\n" );
			while ( count != -1 ) {
				o++;
				count = message.IndexOf( "\n", count + 1 );
			}
			
			if ( o == 1 )
				return "\n".PadRight( indent );
			
			return "";
		}
	}
}

public class CountdownParams {
	public	int		count;
	public	Color	textCol;
	public	float	timeStep;
	
	/// <summary>
	/// The defaults are cyan and one second per number.
	/// </summary>
	public	CountdownParams( int newCount ) { Init( newCount, Color.cyan, 1 ); }
	public	CountdownParams( int newCount, Color newCol, float newTimeStep ) { Init( newCount, newCol, newTimeStep ); }
	private	void	Init( int newCount, Color newCol, float newTimeStep ) {
		count = newCount;
		textCol = newCol;
		timeStep = newTimeStep;
	}
}

public class Monoscope : MonoBehaviour, MessageExchanger {
	
	public	int				displayCharWidth;
	public	float			timeBetweenChars;
	public	Color			textCol;
	public	float			flashOnTime;
	public	float			flashOffTime;
	
	private GUIText			gui;
	private	TextParams		displayText;
	private	CountdownParams	cd;
	private	int				lengthSoFar, totalLength;
	private	float			lastCharTime;
	private	string			whitespace;
	private	bool			flashOn;
	private	float			lastFlashTime;
	private	int				count;
	private	float			lastCountTime;
	
	public	StateController	state;
	public	StateController	mailbox {
		get { return state; }
	}

	//// INIT ////
	private void Start() {
		// Set up state system
		state = new StateController( this, "Idling" );
		
		// Set GUI layer, and colour
		gui = (GUIText) gameObject.GetComponent( "GUIText" );
		// This sets the starting colour. Showing, Flashing and CountingDown replace it on entry
		// with the colour their parameters carry.
		gui.material.color = textCol;
	}

	
	//// LOOP ////
	private void Update() { state.Update(); }
	
	//// RESPONSES ////
	
	[Receives( new string[] { "Show" } )]
	public void HandleShowMessage( Message msg ) {
		// Set text, flag to start showing
		displayText = (TextParams) msg.attachment;
		// Only the state is switched here. Showing reads displayText when it enters, so the
		// attachment must be a TextParams or the cast throws.
		state.state = "Showing";
	}
	
	[Receives( new string[] { "Countdown" } )]
	public void HandleCountdownMessage( Message msg ) {
		// Set text, flag to start showing
		cd = (CountdownParams) msg.attachment;
		state.state = "CountingDown";
	}
	
	[Receives( new string[] { "Flash" } )]
	public void HandleFlashMessage( Message msg ) {
		// Set text, flag to start showing
		displayText = (TextParams) msg.attachment;
		state.state = "Flashing";
	}
	
	//// STATES ////
	
	[StateAction]
	public void Idling( StateController state ) {
	}
	
	[StateAction]
	public void Showing( StateController state ) {
		// Entry
		if ( state.entering ) {
			lengthSoFar = 0;
			totalLength = displayText.message.Length;
			gui.material.color = displayText.textCol;
			whitespace = displayText.whitespace;
			// Zero lets the first character appear on the first frame once Time.time is past
			// timeBetweenChars.
			lastCharTime = 0;
			state.timeFrame = displayText.displayTime;
		}
		
		// Show next character if visible chars < message length
		if ( Time.time > lastCharTime + timeBetweenChars  &&  lengthSoFar < totalLength ) {
			lengthSoFar++;
			gui.text = whitespace + displayText.message.Substring( 0, lengthSoFar );
			lastCharTime = Time.time;
		}
		
		// All done
		if ( !state.withinTime ) {
			gui.text = "";
			state.state = "Idling";
		}
	}
	
	[StateAction]
	public void Flashing( StateController state ) {
		// Entry
		if ( state.entering ) {
			gui.material.color = displayText.textCol;
			whitespace = displayText.whitespace;
			state.timeFrame = displayText.displayTime;
			
			lastFlashTime = 0;
			// Starting hidden with lastFlashTime at 0 turns the text on at the first frame past
			// flashOffTime. After that it alternates, visible for flashOnTime and blank for
			// flashOffTime.
			flashOn = false;
		}
		
		// Monoflash
		if ( !flashOn  &&  Time.time > lastFlashTime + flashOffTime ) {
			lastFlashTime = Time.time;
			flashOn = true;
			gui.text = whitespace + displayText.message;
		} else if ( flashOn  && Time.time > lastFlashTime + flashOnTime ) {
			lastFlashTime = Time.time;
			flashOn = false;
			gui.text = "";
		}
		
		// All done
		if ( !state.withinTime ) {
			gui.text = "";
			state.state = "Idling";
		}
	}
	
	[StateAction]
	public void CountingDown( StateController state ) {
		// Entry
		if ( state.entering ) {
			count = cd.count;
			gui.material.color = cd.textCol;
			lastCountTime = 0;
			// This uses a fixed prefix of a newline and 14 spaces instead of the indent rule used
			// for messages.
			whitespace = "\n".PadRight( 15 );
			// The countdown lasts one step per number: count 5 at 1 s shows 5, 4, 3, 2 and 1 a
			// second apart, then clears after 5 s.
			state.timeFrame = cd.timeStep*cd.count;
		}
		
		// Show next count
		if ( Time.time > lastCountTime + cd.timeStep  &&  count > 0 ) {
			gui.text = whitespace + count;
			count--;
			lastCountTime = Time.time;
		}
		
		// All done
		if ( !state.withinTime ) {
			gui.text = "";
			state.state = "Idling";
		}
	}
}
