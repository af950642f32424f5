/*
 * Runs one game room in which the player reaches an exit after trying every fact card. Awake
 * checks for the boot object, and if it is absent the first Update loads the boot scene and does
 * nothing else. Otherwise the first Update calls DoFirstFrame, which places the player, sets the
 * camera mask, builds the cockroach and power-up supervisors and the reticle that targets them,
 * and wraps the trigger objects. Each later frame steps the player and camera, switches the short
 * camera, checks the miss and remaining-fact counts, updates both supervisors and drives the
 * active fact card.
 */
using UnityEngine;

class Dig : MonoBehaviour {
	
	public GameObject scratchStartLocation, sceneRoot, levelRoot;
	public GameObject nextRoomTriggerGO;
	public GameObject[] shortCameraTriggerGOs;
	public CockroachSupervisorParams cockroach;
	public PowerUpSupervisorParams powerUp;
	
	protected bool firstFrame;
	protected bool loadBoot;
	protected bool triedAllFacts;
	
	protected Trigger[] shortCameraTriggers;
	protected Trigger nextRoomTrigger;
	
	protected FactSplitCard fact;
	protected int factID;
	
	private CockroachSupervisor cSuper;
	private PowerUpSupervisor pSuper;
	
	public void Awake (){
		// if we were called from the main menu:
		loadBoot = false;
		// No "BootGameObject" means the scene was opened on its own; an EDITOR_VIEW start world
		// becomes DIGDUG and the boot scene is loaded on the first Update.
		if ( GameObject.Find ( "BootGameObject" ) == null ) {
			if ( G.startWorld == G.GameWorldsEnum.EDITOR_VIEW ) {
				G.startWorld = G.GameWorldsEnum.DIGDUG;
			}
			loadBoot = true;
		}
	}
	
	public void Start (){
		firstFrame = true;
		triedAllFacts = false;
	}
	
	public void Update () {
		if ( loadBoot ) {
			// Returning here keeps the rest of Update from running this frame, and clearing the
			// flag stops the load from being requested twice.
			Application.LoadLevel ( "V2_Boot" );
			loadBoot = false;
			return;
		}
		
		// run first-frame code if needed:
		if ( firstFrame ) {
			// This must come before the trigger loop and the supervisor updates below, since
			// DoFirstFrame is what creates shortCameraTriggers, cSuper and pSuper.
			DoFirstFrame ();
		}
		if ( App_Top_Root.callDoFrame ) {
			int retVal = G.player.DoFrame ();
			G.cam.DoFrame ( G.player, retVal );
		}
		
		bool shortCam = false;
		// The short camera is on for a frame if the player is inside any one of the triggers and
		// is switched off in any other frame.
		for ( int i = 0; i < shortCameraTriggers.Length; i++ ) {
			if ( shortCameraTriggers [ i ].IsScratchInTrigger ( G.player ) ) {
				shortCam = true;
			}
		}
		if ( shortCam ) {
			G.cam.StartShortCam ();
		} else {
			G.cam.StopShortCam ();
		}
		
		
		// fail the person after a few mistakes
		if ( ! triedAllFacts ) {
			// Once set, triedAllFacts stays true; only Start clears it.
			if ( RFC.GetNumLeftInRoom () <= 0 ) {
				triedAllFacts = true;
			}
		}
		
		// This call repeats on every frame while the miss count stays at 13 or more, not just
		// once.
		if ( RFC.GetNumMissed () >= 13 ) {
			RFC.FailedSession_Missed13 ();
		}


		// if we're done with the tasks and haven't moved from the end spot, go the next stage
		if ( triedAllFacts ) {
			if ( nextRoomTrigger.IsScratchInTrigger ( G.player ) ) {
				RFC.FinishedThisRoom ( G.GameWorldsEnum.STOMACH );
			}
		}


		cSuper.Update ();
		pSuper.Update ();
		
		// test bonus
		if ( TAInput.GetKeyDown ( "b" ) ) {
			TABonus.AddBonus ( 0, 10, G.player.GetTransform ().TransformPoint ( new Vector3 ( 0, 4, 20 ) ), G.player.GetPosition () + new Vector3 ( 0, 2, 0 ) );
		}
		
		
		
		// Pressing "n" draws the next fact and replaces any card already shown; factID is kept so
		// the result can be reported later.
		if ( ! triedAllFacts && TAInput.GetKeyDown ( "n" ) ) {
			factID = RFC.GetNextFact ( out int a, out int b );
			
			fact = new FactSplitCard ( a, b );

			fact.SetIsActive ( true );
		}
		
		
		if ( ! triedAllFacts && fact != null && fact.GetIsActive () ) {
			// Every frame the card is moved to a point 10 ahead of and 6 above the player in the
			// player's space and turned 180 degrees to face back; the answer sits 3.6 above the
			// player at half scale.
			fact.GetFactTransform().localPosition = G.player.GetTransform ().TransformPoint ( new Vector3 ( 0, 6, 10 ) );
			fact.GetFactTransform().localRotation = G.player.GetRotation () * Quaternion.Euler ( 0, 180, 0 );
			fact.GetFactTransform().localScale = new Vector3 ( 1, 1, 1 );
			fact.GetAnswerTransform().localPosition = G.player.GetPosition () + new Vector3 ( 0, 3.6f, 0 );
			fact.GetAnswerTransform().localRotation = G.player.GetRotation () * Quaternion.Euler ( 0, 180, 0 );
			fact.GetAnswerTransform().localScale = new Vector3 ( 0.5f, 0.5f, 0.5f );
			bool factShouldBeDestroyed = false;
			// Codes 1 and 4 show the correct answer, 2 shows the wrong one, and 3, 5 and 6 end the
			// card, with 5 recording the fact as false and 6 as true.
			int factRes = fact.DoFrame ();
			if ( factRes == 1 ) {
				fact.DisplayCorrectAnswerGreen ( 0 );
			}
			if ( factRes == 2 ) {
				fact.DisplayWrongAnswerRed ( 1 );
			}
			if ( factRes == 3 ) {
				factShouldBeDestroyed = true;
			}
			if ( factRes == 4 ) {
				fact.DisplayCorrectAnswerGreen ( 1, true );
			}
			if ( factRes == 5 ) {
				factShouldBeDestroyed = true;
				RFC.SetFactResult ( factID, false );
			}
			if ( factRes == 6 ) {
				factShouldBeDestroyed = true;
				RFC.SetFactResult ( factID, true );
			}
			if ( factShouldBeDestroyed ) {
				fact.SetIsActive ( false );
			}
		}
	}
	
	protected void DoFirstFrame (){
		TAUtils.AddColliders ( sceneRoot.transform );
		G.player.Enable ();
		G.player.SetPosition ( scratchStartLocation.transform.position );
		G.player.SetRotation ( scratchStartLocation.transform.rotation );
		G.player.throwingEnabled = false;
		
		G.cam.ResetLayerMask ();
		G.cam.AddToLayerMask ( G.COCKROACH_LAYER );

		// The supervisor is built before the reticle because the reticle takes it as its target
		// list, and the power-up supervisor is given it as well.
		cSuper = new CockroachSupervisor ( cockroach );

		GameObject r = ( GameObject ) Instantiate ( Resources.Load ( "Prefabs/Items/Reticle" ) );
		r.transform.parent = G.cam.GetTransform ();
		r.transform.localPosition = new Vector3 ( 0, 0, 5 );
		r.transform.Rotate ( 0, 270, 0 );
		Reticle ret = ( Reticle ) r.GetComponent ( "Reticle" );
		ret.lockMode = true;
		ret.targetObjects = cSuper;
		ret.maxRange = 50;

		pSuper = new PowerUpSupervisor ( powerUp, cSuper );
		
		shortCameraTriggers = new Trigger [ shortCameraTriggerGOs.Length ];
		for ( int i = 0; i < shortCameraTriggerGOs.Length; i++ ) {
			shortCameraTriggers [ i ] = new Trigger ( shortCameraTriggerGOs [ i ] );
		}
		nextRoomTrigger = new Trigger ( nextRoomTriggerGO );

		// do not redo first frame
		firstFrame = false;
	}
}
