/*
 * Runs the lab room each frame. If the boot object is absent, it only sends play through the boot
 * level. Otherwise the first frame sets up the player, the triggers, the supervisor, the lift and
 * the reticle. After that, each frame steps the player and camera, switches the short camera,
 * tracks fact progress, drives an active fact card and lets the player leave once every fact has
 * been tried.
 */
using UnityEngine;

class Lab : MonoBehaviour {
	
	public	GameObject				scratchStartLocation;
	public	GameObject				sceneRoot;
	public	GameObject				levelRoot;
	public	GameObject				nextRoomTriggerGO;
	public	GameObject[]			shortCameraTriggerGOs;
	public	LabLiftParams			liftParams;
	public	LabSupervisorParams		lab;
	
	
	protected	bool		firstFrame	= false;
	protected	bool		loadBoot	= false;
	protected	bool		triedAllFacts	= false;
	protected	Trigger[]			shortCameraTriggers;
	protected	Trigger				nextRoomTrigger;
	protected	FactSplitCard		fact;
	protected	int					factID;
	protected	LabLift				lift;
	protected	LabSupervisor		lSuper;
	
	
	
	public void Awake() {
		loadBoot = false;
		// Without the boot object, an editor-view start world is changed to LAB, and the boot
		// level is queued for the first Update.
		if ( GameObject.Find( "BootGameObject" ) == null ) {
			if ( G.startWorld == G.GameWorldsEnum.EDITOR_VIEW ) {
				G.startWorld = G.GameWorldsEnum.LAB;
			}
			loadBoot = true;
		}
	}
	
	public	void Start() {
		firstFrame = true;
	}
	
	public	void Update() {
		int		i;
		// This returns before DoFirstFrame, so nothing in the lab is set up in the frame that
		// leaves for the boot level.
		if ( loadBoot ) {
			Application.LoadLevel( "V2_Boot" );
			loadBoot = false;
			return;
		}
		if ( firstFrame )
			DoFirstFrame();
		
		if ( App_Top_Root.callDoFrame ) {
			i = G.player.DoFrame();
			G.cam.DoFrame( G.player, i );
		}
		
			bool		shortCamTrigger	= false;
			// If any one trigger holds the player, the short camera starts. It is stopped on every
			// frame where none do.
			for ( int j=0; j<shortCameraTriggers.Length; j++ )
				if ( shortCameraTriggers[j].IsScratchInTrigger( G.player ) )
					shortCamTrigger = true;
			if ( shortCamTrigger )
				G.cam.StartShortCam();
			else
				G.cam.StopShortCam();


			if ( !triedAllFacts  &&  RFC.GetNumLeftInRoom() <= 0 )
				triedAllFacts = true;
			
			// This is checked every frame, so the fail call repeats for as long as the missed
			// count stays at 13 or more.
			if ( RFC.GetNumMissed() >= 13 )
				RFC.FailedSession_Missed13();
			
			
			// Leaving needs every fact tried first. Standing in the trigger before then does
			// nothing.
			if ( triedAllFacts  &&  nextRoomTrigger.IsScratchInTrigger( G.player ) )
				RFC.FinishedThisRoom( G.GameWorldsEnum.RECYCLER );
		
			// fact
			if ( !triedAllFacts  &&  TAInput.GetKeyDown( "n" ) ) {
				int		f1, f2;
				factID = RFC.GetNextFact( out f1, out f2 );
				fact = new FactSplitCard( f1, f2 );
				fact.SetIsActive( true );
			}
		
			if ( !triedAllFacts  &&  fact != null  &&  fact.GetIsActive() ) {
				Transform		scratchTr;
				bool			quitFactLoop;
				
				// position/rotation
				scratchTr = this.fact.GetFactTransform();
				// TransformPoint gives the point 6 up and 10 ahead in the player's frame. The
				// extra half-turn about Y turns the card and the answer to face back toward the
				// player.
				scratchTr.localPosition = G.player.GetTransform().TransformPoint( new Vector3( 0, 6, 10 ) );
				fact.GetFactTransform().localRotation = G.player.GetRotation() * Quaternion.Euler( 0, 180, 0 );
				
				fact.GetFactTransform().localScale = new Vector3( 1, 1, 1 );
				
				fact.GetAnswerTransform().localPosition = G.player.GetPosition() + new Vector3( 0, 3.6f, 0 );
				fact.GetAnswerTransform().localRotation = G.player.GetRotation() * Quaternion.Euler( 0, 180, 0 );
				
				fact.GetAnswerTransform().localScale = new Vector3( 0.5f, 0.5f, 0.5f );
				
				
				quitFactLoop = false;
				// Codes 1, 2 and 4 only show feedback. Code 3 ends the card without a result, 5
				// records false and 6 records true.
				i = fact.DoFrame();
				if ( i == 1 )
					fact.DisplayCorrectAnswerGreen( 0 );
				if ( i == 2 )
					fact.DisplayWrongAnswerRed( 1 );
				if ( i == 3 )
					quitFactLoop = true;
				if ( i == 4 )
					fact.DisplayCorrectAnswerGreen( 1, true );
				if ( i == 5 ) {
					quitFactLoop = true;
					RFC.SetFactResult( factID, false );
				}
				if ( i == 6 ) {
					quitFactLoop = true;
					RFC.SetFactResult( factID, true );
				}
				
				if ( quitFactLoop )
					fact.SetIsActive( false );
			}
			
			
			// DoFrame
			lift.Update();
			
			lSuper.Update();
	}
	
	
	
	
	
	
	protected	void DoFirstFrame() {
		TAUtils.AddColliders( sceneRoot.transform );
		G.player.Enable();
		G.player.SetPosition( scratchStartLocation.transform.position );
		G.player.SetRotation( scratchStartLocation.transform.rotation );
		
		
		
		shortCameraTriggers = new Trigger[shortCameraTriggerGOs.Length];
		for ( int c=0; c<shortCameraTriggerGOs.Length; c++ )
			shortCameraTriggers[c] = new Trigger( shortCameraTriggerGOs[c] );
		
		nextRoomTrigger = new Trigger( nextRoomTriggerGO );
		
		
		firstFrame = false;
		
		
		// The supervisor is made first because the lift takes it, and the reticle below targets it
		// too.
		lSuper = new LabSupervisor( lab );
		lift = new LabLift( liftParams, lSuper );
		
		
		GameObject		gob = (GameObject) Instantiate( Resources.Load( "Prefabs/Items/Reticle" ) );
		gob.transform.parent = Camera.main.transform;
		gob.transform.localPosition = new Vector3( 0, 0, 15 );
		gob.transform.Rotate( 0, 270, 0 );
		
		Reticle		ret;
		ret = (Reticle) gob.GetComponent( "Reticle" );
		ret.lockMode = true;
		ret.alwaysVisible = false;
		ret.maxRange = 20f;
		ret.targetObjects = lSuper;
	}
	
}
