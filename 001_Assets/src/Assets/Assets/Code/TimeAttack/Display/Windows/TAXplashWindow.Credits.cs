/*
 * Fills the post-game splash's credits with seven pages, each an ordered list of lines that pair a
 * flag, a text and a height. Each call builds a fresh array and replaces the old one whole.
 */
using UnityEngine;

//*:-=================================================================================
///*:- class ExitSplashWindow
///*:-=================================================================================
public partial class ExitSplashWindow : TextureWindow
{
	//*:-----------------------------
	///*:- ConstructCredits
	///*:-----------------------------
	// the credits pages of the post game splash (Credits1Splash .. Credits7Splash); a line's height is
	// counted up from the bottom of the 640x480 frame, the top of the text at that height
	protected void ConstructCredits()
	{
		// Seven slots, one per page, and each index from 0 to 6 is filled below, so no page is
		// left null.
		credits = new CreditsPage[7];
		
		// In C# the size in brackets must equal the number of lines listed, or the code does not
		// compile; keep both in step when adding or dropping a line.
		credits[0] = new CreditsPage( new CreditsPageLine[2] {
			new CreditsPageLine( false, "Created by", 300 ),
			new CreditsPageLine( true, "Peter Holloway", 220 ) } );
		
		// Two-line pages put the heading at 300 and the name at 220, 80 units lower, so the pair
		// sits near the middle of the frame.
		credits[1] = new CreditsPage( new CreditsPageLine[2] {
			new CreditsPageLine( false, "Engineered by", 300 ),
			new CreditsPageLine( true, "Martin Crane", 220 ) } );
		
		// Six lines step down from 410 to 60, with a gap of 50 inside each pair and 100 between
		// pairs.
		credits[2] = new CreditsPage( new CreditsPageLine[6] {
			new CreditsPageLine( false, "Art Director", 410 ),
			new CreditsPageLine( true, "Owen Brandt", 360 ),
			new CreditsPageLine( false, "Lead Artist", 260 ),
			new CreditsPageLine( true, "Lucas Brandt", 210 ),
			new CreditsPageLine( false, "3D Artist", 110 ),
			new CreditsPageLine( true, "Adam Porter", 60 ) } );
		
		// Gaps of 80, 70 and 70 take this page from 340 down to 120.
		credits[3] = new CreditsPage( new CreditsPageLine[4] {
			new CreditsPageLine( false, "Music", 340 ),
			new CreditsPageLine( true, "Harbor Tone, Inc.", 260 ),
			new CreditsPageLine( true, "&", 190 ),
			new CreditsPageLine( true, "Simon T. Fairley", 120 ) } );
		
		// The fullest page, seven lines, runs from 430 down to 70, the lowest height of any page.
		credits[4] = new CreditsPage( new CreditsPageLine[7] {
			new CreditsPageLine( false, "Sound", 430 ),
			new CreditsPageLine( true, "Nora Pike", 380 ),
			new CreditsPageLine( false, "Character Artist", 300 ),
			new CreditsPageLine( true, "Owen Whitfield", 250 ),
			new CreditsPageLine( false, "Artists", 170 ),
			new CreditsPageLine( true, "Felix Whitfield", 120 ),
			new CreditsPageLine( true, "Victor Lang", 70 ) } );
		
		// Same spacing as the art page: a gap of 50 inside each pair, 80 between pairs.
		credits[5] = new CreditsPage( new CreditsPageLine[6] {
			new CreditsPageLine( false, "Technical Director", 390 ),
			new CreditsPageLine( true, "Henry Holloway", 340 ),
			new CreditsPageLine( false, "Educational Consultant", 260 ),
			new CreditsPageLine( true, "Carl Holloway", 210 ),
			new CreditsPageLine( false, "Attorney", 130 ),
			new CreditsPageLine( true, "Dean Marsh", 80 ) } );
		
		// The heading sits 90 above the first name, then the lines step down by 50 each to 100.
		credits[6] = new CreditsPage( new CreditsPageLine[6] {
			new CreditsPageLine( false, "Gameplay Support  &  Special Thanks", 390 ),
			new CreditsPageLine( true, "Eva", 300 ),
			new CreditsPageLine( true, "Rose", 250 ),
			new CreditsPageLine( true, "Colin", 200 ),
			new CreditsPageLine( false, "&", 150 ),
			new CreditsPageLine( true, "Tessa", 100 ) } );
	}
}
