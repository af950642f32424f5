using UnityEngine;

/////////////////////////////////////////////////
/// PlaceTorchLights_script
///	Creates & places all the torches in a given area
///	
/////////////////////////////////////////////////

public class PlaceTorchLights_script : MonoBehaviour
{	
	// Master torches that will be instantiated for every torch location
	protected static GameObject torchMasterHighLOD;
	protected static GameObject torchMasterLowLOD;
	/////////////////////////////////////////////////

	// Parent transforms that will be used for good hierarchy and organization
	static public GameObject torchParentHighLOD;
	static public GameObject torchParentLowLOD;
	/////////////////////////////////////////////////

	// We might have up to 10 torch wall locations
	static public GameObject[] torchesLo;
	/////////////////////////////////////////////////

	// This is used to turn a flame on/off and update the light
	static public GameObject[] torchLightsHigh;
	static public GameObject[] torchAnimationsHigh;

	/////////////////////////////////////////////////
	
	// This is used to represent a low LOD light
	static public GameObject[] torchLightsLocationsLo;
	static public GameObject[] torchAnimationsLocationsLo;
	/////////////////////////////////////////////////
	
	// Low LOD walls, used when the high LOD torches are turned off
	static public GameObject[] wallLo;

	
	///////////////////////////////////////////////////
	static public void SynchronousAwake()
	{
		torchesLo	= new GameObject[10];
		torchLightsHigh = new GameObject[10];
		torchAnimationsHigh = new GameObject[10];
		
		torchLightsLocationsLo = new GameObject[10];
		torchAnimationsLocationsLo = new GameObject[10];
		
		wallLo = new GameObject[10];

		torchMasterHighLOD	= GameObject.Find( "TorchMasterHighLOD" );
		torchMasterLowLOD	= GameObject.Find( "TorchMasterLowLOD" );
		foreach ( Transform child in torchMasterHighLOD.transform )
			child.gameObject.active = false;
		torchMasterHighLOD.active = false;
		foreach ( Transform child in torchMasterLowLOD.transform )
			child.gameObject.active = false;
		torchMasterLowLOD.active = false;
		
		// Uses given templates to instantiate and place all possible torches
		// This function also creates the parent empty objects we will need to organize
		PlaceTorchLights( true );
		PlaceTorchLights( false );
		
		// We begin with high LOD objects active, so get rid of low LODs right away
		torchParentLowLOD.SetActiveRecursively( false );
	} // SynchronousAwake()
	
	static public void PlaceTorchLights( bool useHighLOD )
	{
		GameObject torchMaster = torchMasterLowLOD;
		if ( useHighLOD )
			torchMaster = torchMasterHighLOD;  // This is the master prefab we use for all torches in HIGH LOD
		
		if ( useHighLOD )
		{
			torchParentHighLOD = new GameObject();
			torchParentHighLOD.name = "torchParentHighLOD";
		}
		
		if ( !useHighLOD )
		{
			torchParentLowLOD = new GameObject();
			torchParentLowLOD.name = "torchParentLowLOD";
		}
		
		// Make sure to query in order, and fill indices accordingly - Since humans make mistakes when naming objects, etc...
		for ( int i = 0; i < 10; i++ )
		{
			GameObject torchLocator = GameObject.Find( "TorchLocator" + i.ToString() );
			if ( torchLocator == null )
				continue;
				
			GameObject article = ( GameObject )GameObject.Instantiate( torchMaster );
			article.name = "TorchMaster(Clone" + i.ToString() + ")";
			article.transform.parent = ( useHighLOD == false ? torchParentLowLOD.transform : torchParentHighLOD.transform );
			article.transform.position = torchLocator.transform.position;
			article.transform.rotation = torchLocator.transform.rotation;
			article.transform.localScale = torchLocator.transform.localScale;
				
			torchesLo[i] = article; // Keep track of low LOD torches
		
			if ( !useHighLOD )
			{
				article.transform.position = article.transform.position + article.transform.TransformDirection( new Vector3( 0, 0, 0.1f ) );
				if ( i == 8 )
					article.transform.position = article.transform.position + article.transform.TransformDirection( new Vector3( 0, 0, 0.1f ) );
			}
#if !UNITY_WEBPLAYER
			/////////////////////////////////////////
			if ( useHighLOD )
			{
				GameObject torchFrame = article.transform.FindChild( "TorchFrame1" ).gameObject;
				torchFrame.AddComponent( typeof( MeshCollider ) );
				GameObject torchHolder = article.transform.FindChild( "TorchHolder" ).gameObject;
				torchHolder.AddComponent( typeof( MeshCollider ) );
			}
			else if ( torchMasterLowLOD.GetComponent( typeof( MeshCollider ) ) == null )
				torchMasterLowLOD.AddComponent( typeof( MeshCollider ) );
			/////////////////////////////////////////
#endif
			
			if ( useHighLOD )
			{
				GameObject torchLight = article.transform.FindChild( "PointLight" ).gameObject;
				CharacterShadow cs = ( CharacterShadow )torchLight.GetComponent( typeof( CharacterShadow ) );
				cs.idx = i;
				torchLightsHigh[i] = torchLight;
				GameObject torchAnimation = article.transform.FindChild( "TorchFlame" ).gameObject;
				torchAnimationsHigh[i] = torchAnimation;
				
				GameObject wall = GameObject.Find( "TorchWall" + i.ToString() + "_c_" );
				wall.layer = 12;
				cs.torchWallMaterial = wall.renderer.material;
			}
			else
			{
				// We will create a replacement PointLight for when high LOD PointLights are turned off
				GameObject torchLightLocation = article.transform.FindChild( "PointLightLocation" ).gameObject;
				torchLightsLocationsLo[i] = torchLightLocation;

				GameObject torchAnimationLocation = article.transform.FindChild( "TorchFlameLocation" ).gameObject;
				torchAnimationsLocationsLo[i] = torchAnimationLocation;
				
				wallLo[i] = GameObject.Find( "TorchWallLOD" + i.ToString() + "_c_" );
				wallLo[i].layer = 12;
			}
		}

	} // PlaceTorchLights()

	static public void SwitchInLowLODLights()
	{
		// Toggle between High and Low LODs by activating/deactivating parent objects
		torchParentHighLOD.SetActiveRecursively( false );

		// Re-parent the HighLOD torch lights on to the LOD candle hierarchy, then move them to the LOD positions
		for ( int i = 0; i < 10; i++ )
		{
			if ( torchLightsHigh[i] == null || torchesLo[i] == null )
				continue;
			torchLightsHigh[i].transform.parent = torchesLo[i].transform;
			torchLightsHigh[i].transform.position = torchLightsLocationsLo[i].transform.position; // Should have zero offsets

			torchAnimationsHigh[i].transform.parent = torchesLo[i].transform;
			torchAnimationsHigh[i].transform.position = torchAnimationsLocationsLo[i].transform.position;
			
			Torch_script ts = ( Torch_script )torchAnimationsHigh[i].GetComponent( typeof( Torch_script ) );
			if ( ts != null )
				ts.startedLightSound = false;

			CharacterShadow cs = ( CharacterShadow )torchLightsHigh[i].GetComponent( typeof( CharacterShadow ) );
			cs.torchWallMaterialLo = wallLo[i].renderer.material;
		}
		
		torchParentLowLOD.SetActiveRecursively( true );
	} // SwitchInLowLODLights()
} // PlaceTorchLights_script


/////////////////////////////////////////////////
/// TextureSlider_script
/// This script moves textures over time
///	
/////////////////////////////////////////////////

public class TextureSlider_script : MonoBehaviour
{
	public float XSpeed;
	public float YSpeed = -0.25f;

	// Update is called once per frame
	public void Update ()
	{
		if ( GB.noUpdate )
			return;
		
		float time = Time.time;
		
		float offsetX = time * this.XSpeed;
		float offsetY = time * this.YSpeed;
		
		offsetX -= Mathf.Floor( offsetX );
		offsetY -= Mathf.Floor( offsetY );

		Vector2 offset = new Vector2( offsetX, offsetY );

		this.renderer.material.SetTextureOffset( "_MainTex", offset );
	}
	
	public void Awake()
	{
		this.renderer.material.SetTextureScale( "_MainTex", new Vector2( 1, 1 ) );
		
	}
}



/////////////////////////////////////////////////
/// TriggerTest_Cell_script
/// This script is responsible for determining when the Scratch cell character ENTERS/LEAVES certain trigger points
/// This is useful for achieving 'volume triggers' to cause sounds or events to occur a long ENTER/LEAVE supplied geometry
///	
/////////////////////////////////////////////////

public class TriggerTest_Cell_script : MonoBehaviour
{
	static public bool inTrigger_SecretDoor  = false;
	static public bool inTrigger_Checkpoint  = false;
	static public bool inTrigger_Growl       = false;
	static public bool inTrigger_UpperFloor  = false;
	static public bool inTrigger_StairBlocks = false;

	public void Awake()
	{
		inTrigger_SecretDoor  = false;
		inTrigger_Checkpoint  = false;
		inTrigger_Growl       = false;
		inTrigger_UpperFloor  = false;
		inTrigger_StairBlocks = false;
	}
	
	///////////////////////////////////////////////////
	public void OnTriggerEnter( Collider other )
	{
		if ( this.name == "Trigger_SecretDoor" && other.name == "ScratchWrapper" )
			inTrigger_SecretDoor = true;

		if ( this.name == "Trigger_Checkpoint" )
			inTrigger_Checkpoint = true;
		
		if ( this.name == "Trigger_Growl" )
			inTrigger_Growl = true;
		
		if ( this.name == "Trigger_UpperFloor" )
			inTrigger_UpperFloor = true;
		
		if ( this.name == "Trigger_StairBlocks" )
			inTrigger_StairBlocks = true;

	}
	
	///////////////////////////////////////////////////
	public void OnTriggerExit()
	{
		if ( this.name == "Trigger_SecretDoor" )
			inTrigger_SecretDoor = false;
		
		if ( this.name == "Trigger_Checkpoint" )
			inTrigger_Checkpoint = false;
		
		if ( this.name == "Trigger_Growl" )
			inTrigger_Growl = false;
		
		if ( this.name == "Trigger_UpperFloor" )
			inTrigger_UpperFloor = false;
		
		if ( this.name == "Trigger_StairBlocks" )
			inTrigger_StairBlocks = false;
	}
} // TriggerTest_Cell_script



/////////////////////////////////////////////////
/// AA_OnPostRender_script
/// This script aps on the post render for the antialising camera so we can see how the display looks with only
///	antialising across the image and no effects
/////////////////////////////////////////////////
public class AA_OnPostRender_script : MonoBehaviour
{
	public void OnPostRender()
	{
		if ( GB.debugBuild == false )
			return;
	}
} // AA_OnPostRender_script



public class AnswerInput_script : MonoBehaviour
{
	///////////////////////////////////////////////////
	static public int targetNumber;
	
	public enum AnswerContextEnum
	{
		AT_CARD = 0,
		AT_OGRE,	
		AT_FINAL_OGRE,
		AT_MACHINE_MINIBOSS,
		AT_ROBOT,
		AT_DRAGON,
		AT_LAVA_MINIBOSS
	};
	
	///////////////////////////////////////////////////
	// Public Static fields
	static public 	AnswerContextEnum answerContext;
	static public 	bool doneWithInput;
	static public 	bool answered;
	static public 	bool missed;
	static public	int numBackspacesAvailable = 0;
	
	// Keeps track of number of times player has used the number pad vs. the top row
	// If they use the number pad more often, they get a pickup
	static public 	int numPressed_TopRow = 0;
	static public 	int numPressed_Pad = 0;
	static public 	bool reportedUseNumberPad = false;
		
	/////////////////////////////////////////////////
	// Defines what the user has already entered in the answer
	protected static int digit1;
	protected static int digit2;
	protected static int digit3;
	
	/////////////////////////////////////////////////
	// Defines how many digits the target answer has
	protected static int numDigitsInAnswer;
	
	/////////////////////////////////////////////////
	// Defines the current digit they are working on
	protected static GameObject currentDigit = null;

	/////////////////////////////////////////////////
	// Determines the offset for a give digit
	static public float[] offsetPercentage =
	{
		0.75f,
		0.0f,
		1.0f / 12.0f,
		2.0f / 12.0f,
		3.0f / 12.0f,
		4.0f / 12.0f,
		5.0f / 12.0f,
		6.0f / 12.0f,
		7.0f / 12.0f,
		8.0f / 12.0f,
		10.0f / 12.0f,
		11.0f / 12.0f
    };

	///////////////////////////////////////////////////
	// Textures assigned via the editor accordingly...
	public  Texture answerBlue;
	public	Texture answerGreen;
	public	Texture answerRed;
	static public Texture s_answerBlue;
	static public Texture s_answerGreen;
	static public Texture s_answerRed;
	
	// Digits for the answer
	static public GameObject answer1 = null;
	static public GameObject answer2 = null;
	static public GameObject answer3 = null;

	///////////////////////////////////////////////////
	public void Awake()
	{
		targetNumber = -1;
		s_answerBlue = answerBlue;
		s_answerGreen = answerGreen;
		s_answerRed = answerRed;
		numBackspacesAvailable = 0;

		// Keeps track of number of times player has used the number pad vs. the top row
		// If they use the number pad more often, they get a pickup
		numPressed_TopRow = 0;
		numPressed_Pad = 0;
		reportedUseNumberPad = false;

		mode = -1;
	}
	
	///////////////////////////////////////////////////
	static public void Initialize ( int _targetNumber, GameObject _answer1, GameObject _answer2, GameObject _answer3, AnswerContextEnum _answerContext )
	{
		targetNumber = _targetNumber;
		answer1 = _answer1;
		answer2 = _answer2;
		answer3 = _answer3;
		answerContext = _answerContext;
		
		// Null out the digits to start
		digit1 = -1;
		digit2 = -1;
		digit3 = -1;
		
		// Figure out how many digits we need to set initially
		if ( targetNumber >= 100 )
		{
			if ( digit3 == -1 )
			{
				currentDigit = answer3;
				numDigitsInAnswer = 3;
			}
			else if ( digit2 == -1 )
			{
				currentDigit = answer2;
				numDigitsInAnswer = 2;
			}
			else if ( digit1 == -1 )
			{
				currentDigit = answer1;
				numDigitsInAnswer = 1;
			}
		}
		else if ( targetNumber >= 10 )
		{
			if ( digit2 == -1 )
			{
				currentDigit = answer2;
				numDigitsInAnswer = 2;
			}
			else if ( digit1 == -1 )
			{
				currentDigit = answer1;
				numDigitsInAnswer = 1;
			}
		}
		else
		{
			if ( digit1 == -1 )
			{
				currentDigit = answer1;
				numDigitsInAnswer = 1;
			}
		}

		answer1.renderer.material.mainTexture = s_answerBlue;
		answer2.renderer.material.mainTexture = s_answerBlue;
		answer3.renderer.material.mainTexture = s_answerBlue;

		////////////////////////////////////////////////////////
		// Clear all the digits
		PlaceDigit( 10, answer1 );
		PlaceDigit( 10, answer2 );
		PlaceDigit( 10, answer3 );
		
		mode = 0;
		doneWithInput = false;
		answered = false;
		missed = false;
		
		numBackspacesAvailable = 1;
		if ( numDigitsInAnswer == 3 )
			numBackspacesAvailable = 3;
			
		firstFrameCursorOn = true;
		firstFrameCursorOff = true;				
	} // Initialize()

	///////////////////////////////////////////////////
	public	AudioClip tmp;
	static public float tmpTime;
	static public int mode;
	public enum AnswerInputEnum { IM_WAITING_FOR_FLASH_TIME_OUT = 1 }; // codes of mode
	static public bool firstFrameCursorOn = false;
	static public bool firstFrameCursorOff = false;
	
	///////////////////////////////////////////////////
	public void Update()
	{
		if ( GB.noUpdate )
			return;
		
		if ( answer1 == null || answer2 == null || answer3 == null )
			return;

		if ( mode == -1 )
		{
			answered = false;
		}
		
		//////////////////////////////////////////////////////////////////////////////////////
		// Entry mode - Allow the player to enter an answer until they decide it is completes
		//              or until they run out of backspaces
		if ( mode == 0 )
		{
			answered = false;
			
			// Setting Blue on only the first digit being entered should give the player some feedback in terms of knowing how many digits the answer is
			answer1.renderer.material.mainTexture = answerBlue;
			answer2.renderer.material.mainTexture = answerBlue;
			answer3.renderer.material.mainTexture = answerBlue;

			// Flash the current digit, and falsify that it is entered into the answer textures below
			int n = ( int )( Time.time * 2 );
			if ( n % 2 > 0 )
			{
				PlaceDigit( 10, currentDigit ); // Cursor
				if ( firstFrameCursorOff == true )
				{
					firstFrameCursorOff = false;
				}
				
				firstFrameCursorOn = true;
			}
			else
			{
				PlaceDigit( 11, currentDigit ); // Empty
				if ( firstFrameCursorOn == true )
				{
					audio.PlayOneShot( SndC.C.cursorPing, 1.0f );
					firstFrameCursorOn = false;
				}
				
				firstFrameCursorOff = true;
			}
			
			///////////////////////////////////
			// Now record, animate and play sounds if player keys in a digit
			int keyInDigit = -1;
			
			// Use new Input.GetKeyDown()
			
			/////////////////////////////////////////////////////
			// Top row			
			if ( Input.GetKeyDown( "1" ) ) { keyInDigit = 1; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "2" ) ) { keyInDigit = 2; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "3" ) ) { keyInDigit = 3; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "4" ) ) { keyInDigit = 4; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "5" ) ) { keyInDigit = 5; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "6" ) ) { keyInDigit = 6; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "7" ) ) { keyInDigit = 7; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "8" ) ) { keyInDigit = 8; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "9" ) ) { keyInDigit = 9; ++numPressed_TopRow; }
			if ( Input.GetKeyDown( "0" ) ) { keyInDigit = 0; ++numPressed_TopRow; }
			
			/////////////////////////////////////////////////////
			// Number pad
			if ( Input.GetKeyDown( "[1]" ) ) { keyInDigit = 1; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[2]" ) ) { keyInDigit = 2; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[3]" ) ) { keyInDigit = 3; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[4]" ) ) { keyInDigit = 4; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[5]" ) ) { keyInDigit = 5; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[6]" ) ) { keyInDigit = 6; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[7]" ) ) { keyInDigit = 7; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[8]" ) ) { keyInDigit = 8; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[9]" ) ) { keyInDigit = 9; ++numPressed_Pad; }
			if ( Input.GetKeyDown( "[0]" ) ) { keyInDigit = 0; ++numPressed_Pad; }
			
			/////////////////////////////////////////////////////
			// Delete
			if ( Input.GetKeyDown( "backspace" ) )
				keyInDigit = 10;
			
			// Now an "Explicit Delete" definition is defined for main Menu input, so allow that to override for consistency
			if ( GB.deletePressedThisFrame )
				keyInDigit = 10;
			
			/////////////////////////////////////////////////////
			// Exit if the player hasn't keyed in some key we are listening for above
			if ( keyInDigit == -1 )
				return;
			
			/////////////////////////////////////////////////////
			// If the player pressed the delete button, hound it and bail
			if ( keyInDigit == 10 )
			{
				// If they've pressed backspace too many times, bail out
				if ( numBackspacesAvailable <= 0  )
					return;
				
				// Player might be in the middle of a 3 digit answer, so just return if they try and delete the answer they are
				// currently entering.  The could press delete mistakenly and have to recover from that.
				if ( currentDigit == answer3 && numDigitsInAnswer == 3 )
					return;

				if ( currentDigit == answer2 && numDigitsInAnswer == 2 )
					return;

				if ( currentDigit == answer1 && numDigitsInAnswer == 1 )
					return;
				
				// If the user pressed the backspace button
				audio.PlayOneShot( SndC.C.backspace );

				PlaceDigit( 10, currentDigit );
				if ( currentDigit == answer2 )
					currentDigit = answer3;
				
				if ( currentDigit == answer1 )
					currentDigit = answer2;
				
				--numBackspacesAvailable;
				
				return;
			}
			
			PlaceDigit( keyInDigit, currentDigit );

			if ( currentDigit == answer3 )
			{
				digit3 = keyInDigit;
				currentDigit = answer2;
				audio.PlayOneShot( SndC.C.hit1 );
			}
			else
			if ( currentDigit == answer2 )
			{
				digit2 = keyInDigit;
				currentDigit = answer1;
				audio.PlayOneShot( SndC.C.hit1 );
			}
			else
			if ( currentDigit == answer1 )
			{
				digit1 = keyInDigit;
				
				audio.PlayOneShot( SndC.C.hit1 );
				
				// Check the answer
				if ( digit3 == -1 ) digit3 = 0;
				if ( digit2 == -1 ) digit2 = 0;
				
				int finalNumber = digit3 * 100 + digit2 * 10 + digit1;
				if ( targetNumber == finalNumber )
				{
					// Gladiator battles play their own sound, so don't do it here
					// Thief battles don't play a sound at all now
					if ( answerContext == AnswerContextEnum.AT_CARD )
						AudioUtils_script.PlayDelayedAtPoint( SndC.C.correctAnswerMinor, Time.time + 0.25f, 0.75f, Camera.main.transform.position );
					
					// Play one of Scratch's happy animations
					WalkScratch_script.stopThinkingYeah = true;

					// See if the player entered the number they had to correctly
					tmpTime = Time.time;
					
					// Move to mode 3, the end of the answer entry
					mode = 3;
					
					// Wait for all animations to be played by EID battle script, and then bail out doneWithInput == true
					answered = true;
					missed = false;
				}
				else
				{
					if ( answerContext != AnswerContextEnum.AT_FINAL_OGRE )
						audio.PlayOneShot( SndC.C.giveAnswer1 );

					// Play one of Scratch sad animations
					if ( answerContext == AnswerContextEnum.AT_CARD )
						WalkScratch_script.sadThinking = true;
					else
						WalkScratch_script.stopThinking = true;
					
					// See if the player entered the number they had to correctly
					tmpTime = Time.time;
					
					// Move to mode 1, which will make the numbers appear red to let the player know they were incorrect
					mode = 1;

					// Report back to user that they entered an incorrect answer ( but hold off firing the EID callback ), so
					// that the animation can be played out fully ( and then fire EID() )
					answered = true;
					missed = true;
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////////
		// Answer entered incorrectly mode - Make the numbers look red for a short time
		if ( mode == 1 )
		{
			if ( answerContext != AnswerContextEnum.AT_FINAL_OGRE )
			{
				answer1.renderer.material.mainTexture = answerRed;
				answer2.renderer.material.mainTexture = answerRed;
				answer3.renderer.material.mainTexture = answerRed;
			}
			
			if ( ( answerContext == AnswerContextEnum.AT_CARD && ( Time.time - tmpTime ) > 1.0f ) ||
			   ( answerContext == AnswerContextEnum.AT_FINAL_OGRE && ( Time.time - tmpTime ) > 1.0f ) ||
			   ( answerContext == AnswerContextEnum.AT_OGRE && ( Time.time - tmpTime ) > 2.0f ) ||
			   ( answerContext == AnswerContextEnum.AT_LAVA_MINIBOSS && ( Time.time - tmpTime ) > 1.0f ) ||
			   ( answerContext == AnswerContextEnum.AT_MACHINE_MINIBOSS && ( Time.time - tmpTime ) > 2.0f ) )
			{
				if ( answerContext == AnswerContextEnum.AT_FINAL_OGRE )
				{
					doneWithInput = true;
					mode = -1;
				}
				else
				{
					// Move to mode 2, the end of the answer entry
					tmpTime = Time.time;
					mode = 2;
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////////
		// Show the correct answer with a Green Flash for a small time
		// This will show the correct number for a short time, and then auto-continue
		if ( mode == 2 )
		{
			answer1.renderer.material.mainTexture = answerGreen;
			answer2.renderer.material.mainTexture = answerGreen;
			answer3.renderer.material.mainTexture = answerGreen;
			PlaceDigits( targetNumber, answer1, answer2, answer3 );

			// After some delay, if they entered the wrong answer, cycle back to the beginning and make them enter a new answer
			if ( Time.time - tmpTime > 1.0f )
			{
				// Retry the original question that the player got wrong
				if ( answerContext == AnswerContextEnum.AT_CARD )
				{
					Initialize( targetNumber, answer1, answer2, answer3, answerContext );
					mode = 0;
				}
				else
				if ( answerContext == AnswerContextEnum.AT_MACHINE_MINIBOSS ||
					answerContext == AnswerContextEnum.AT_LAVA_MINIBOSS || 
					answerContext == AnswerContextEnum.AT_FINAL_OGRE )
				{
					doneWithInput = true;
					mode = -1;
				}
				else
					mode = -1;
			}
		}

		//////////////////////////////////////////////////////////////////////////////////
		// Show the correct answer with a Green Flash for a small time
		// This will show the correct number for a short time, and then auto-continue
		if ( mode == 3 )
		{
			answer1.renderer.material.mainTexture = answerGreen;
			answer2.renderer.material.mainTexture = answerGreen;
			answer3.renderer.material.mainTexture = answerGreen;
			
			//////
			// After sometime, back to normal
			if ( ( Time.time - tmpTime > 2.0f )
				// During gladiator battles in worlds 1 and 2, finish the answer entry sooner
				|| ( Time.time - tmpTime > 0.5f
					&& FileIO_script.GetCurrentWorld() == 2 
					&& ScoreControl_script.battleInProgress 
					&& ScoreControl_script.battleTypeInProgress == (int)ScoreControl_script.BattleTypeInProgress.GLADIATOR ) 
				|| ( FileIO_script.GetCurrentWorld() == 1 
					&& ScoreControl_script.battleInProgress 
					&& ScoreControl_script.battleTypeInProgress == (int)ScoreControl_script.BattleTypeInProgress.GLADIATOR ) )
			{
				doneWithInput = true;
				mode = -1;
			}
		}
	} // Update()
	
	///////////////////////////////////////////////////
	static public void PlaceDigit( int idx, GameObject digit )
	{
		digit.renderer.material.mainTextureScale = new Vector2( 1 / 12.0f, 0.98f );
		digit.renderer.material.mainTextureOffset = new Vector2( offsetPercentage[idx], 0.01f );
	} // PlaceDigit()
	
	///////////////////////////////////////////////////
	static public void PlaceDigits( int number, GameObject digit1, GameObject digit2, GameObject digit3 )
	{
		PlaceDigit( 10, digit1 );
		PlaceDigit( 10, digit2 );
		PlaceDigit( 10, digit3 );
		
		if ( number == 0 )
			return;
		
		bool need3rdPlace = false;
		if ( number >= 100 )
		{
			PlaceDigit( 1, digit3 );
			number -= 100;
			need3rdPlace = true;
		}
		
		int second = number % 10;
		int first = number / 10;
		
		PlaceDigit( second, digit1 );
		
		if ( first > 0 || need3rdPlace )
			PlaceDigit( first, digit2 );
	} // PlaceDigits()
} // AnswerInput_script
