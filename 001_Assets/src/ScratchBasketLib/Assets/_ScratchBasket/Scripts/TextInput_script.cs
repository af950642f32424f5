/*
 * Edits the string S from keyboard input each frame. It keeps a cursor and caps the length at 16,
 * or 30 for one version option. Enter or Tab is handed to ShellControl_script. The text is written
 * into its NewGameText with a blinking underscore cursor.
 */
using UnityEngine;

public class TextInput_script : MonoBehaviour {

	private int MaxNameSize = 16;
	private int CursorPos;
	public string S;

	public AudioClip ButtonPress2;
	public AudioClip type2;
	
	/// <summary>
	/// Indexes outside the string return it unchanged.
	/// </summary>
	string RemoveChar(string str, int idx) {
		if( idx<0 || idx>=str.Length ) {
			return str;
		}

		if( idx==0 ) {
			return str.Substring( 1 );
		}
		if( idx==str.Length-1 ) {
			return str.Substring( 0, str.Length-1 );
		}
		return str.Substring( 0, idx ) + str.Substring( idx+1 );
	}

	/// <summary>
	/// An index equal to the length appends at the end.
	/// </summary>
	string InsertChar(string str, int idx, char c) {
		if( idx<0 || idx>str.Length ) {
			return str;
		}

		return str.Substring( 0, idx ) + c + str.Substring( idx );
	}

	public void Start() {
		MaxNameSize = 16;
		if( FileIO_script.GetVersionOptionOnFile()==1 ) {
			MaxNameSize = 30;
		}
		CursorPos = 0;
	}

	public void Update() {
		// Input.inputString holds only the characters typed this frame, and a click sound plays
		// for each one, including backspace and Enter.
		foreach( char c in Input.inputString ) {
			audio.PlayOneShot( type2 );

			// basically collect it here, and display it right away...

			if( c=='\b' ) {
				// it's a backspace
				if( CursorPos>0 ) {
					// The cursor moves first, so the character left of it is deleted: "abc" with
					// the cursor at 3 becomes "ab" with the cursor at 2.
					CursorPos--;
					S = RemoveChar( S, CursorPos );
				}
			} else if( c=='\n' || c=='\t' ) {
				// it's a return

				// make sure it doesn't do two enters in a row on free hit
				GB.returnPressedThisFrame = false;

				ShellControl_script.EnterPressedFromInput();
			} else {
				if( S.Length<MaxNameSize ) {
					S = InsertChar( S, CursorPos, c );
					CursorPos++;
				}
			}
		}

		DisplayText( S, CursorPos );
	}

	private void DisplayText(string str, int cursor) {
		// The trailing space gives the cursor a slot after the last character.
		ShellControl_script.NewGameText.guiText.text = str + " ";

		// Time.time*4 truncated flips parity every 0.25 s, so the cursor shows and hides in
		// quarter-second turns.
		int blink = (int)( Time.time * 4.0 );
		if( blink%2>0 ) {
			return;
		}

		if( cursor<0 ) {
			cursor = 0;
		}
		if( cursor>=ShellControl_script.NewGameText.guiText.text.Length ) {
			cursor = ShellControl_script.NewGameText.guiText.text.Length-1;
		}

		// The underscore replaces the character at the cursor rather than being inserted.
		ShellControl_script.NewGameText.guiText.text = ShellControl_script.NewGameText.guiText.text.Substring( 0, cursor ) + "_" + ShellControl_script.NewGameText.guiText.text.Substring( cursor+1 );
	}

	public void Reset() {
		Reset( "" );
	}
	public void Reset(string initialText) {
		S = initialText;
		// The cursor starts at the end of the initial text.
		CursorPos = S.Length;
	}

	public void OnMouse2Down() {
	}
	public void OnMouseEnter () {
	}
	public void OnMouse2Exit() {
	}
}
