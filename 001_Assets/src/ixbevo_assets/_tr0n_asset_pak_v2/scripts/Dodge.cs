/*
 * Drives a room frame by frame. If no boot object exists, it first loads the boot scene. On the
 * first frame it places the player, builds the camera and next-room triggers, creates the lift and
 * gun supervisors, and attaches a reticle to the main camera. Every later frame it advances the
 * player and camera, switches the short camera on or off, tracks fact cards and their results,
 * checks the fail and finish conditions, and then updates the lift and gun supervisor.
 */
using UnityEngine;

class Dodge : MonoBehaviour
{
	public GameObject scratchStartLocation, sceneRoot, levelRoot, nextRoomTriggerGO;
	public GameObject[] shortCameraTriggerGOs; 
	public LiftControllerParams lift;
	public GunSupervisorParams gunSupervisor;

	/// <summary>
	/// triedAllFacts latches true once the room has no facts left, and it stays true from then on.
	/// </summary>
	protected bool firstFrame, loadBoot, triedAllFacts; 
	protected Trigger[] shortCameraTriggers;
	protected Trigger nextRoomTrigger;

	/// <summary>
	/// fact is null until the first "n" press, and each press replaces it with a new card.
	/// </summary>
	protected FactSplitCard fact;
	protected int factID;

	protected LiftController liftControl;
	protected GunSupervisor gSuper;
	protected GameObject reticle;
	
	public void Awake()
	{
		loadBoot = false;
		// When no object named BootGameObject exists, an EDITOR_VIEW start world is changed to
		// DODGEBALL and the boot scene is queued for the first Update.
		if (GameObject.Find ("BootGameObject") == null)
		{	
			if (G.startWorld == G.GameWorldsEnum.EDITOR_VIEW)
			{
				G.startWorld = G.GameWorldsEnum.DODGEBALL;
			}
			loadBoot = true;
		}
	}
	
	public void Start()
	{
		firstFrame = true;
	}
	
	public void Update()
	{
		if (loadBoot)
		{
			Application.LoadLevel ("V2_Boot");
			loadBoot = false;
			// Returning here skips the rest of the frame, which would otherwise use triggers and
			// controllers that DoFirstFrame has not created yet.
			return;
		}

		if (firstFrame)
		{
			DoFirstFrame();
		}
		
		// tron player
		int event1 = -1;
		if (App_Top_Root.callDoFrame)
		{
			event1 = G.player.DoFrame();
			G.cam.DoFrame(G.player, event1);
		}

		// shortcam
		bool isInShortCamera = false;
		// The short camera stays on while the player is inside any one of these triggers.
		for (int i = 0; i < shortCameraTriggers.Length; i++)
		{
			if (shortCameraTriggers[i].IsScratchInTrigger (G.player))
			{
				isInShortCamera = true;
			}
		}

		if (isInShortCamera)
		{
			G.cam.StartShortCam();
		}
		else
		{
			G.cam.StopShortCam();
		}

        if (!triedAllFacts && RFC.GetNumLeftInRoom() <= 0)
        {
            triedAllFacts = true;
        }
		
		// There is no latch here, so the failure call repeats every frame while 13 or more facts
		// are missed.
		if (RFC.GetNumMissed () >= 13)
		{
			RFC.FailedSession_Missed13 ();
		}

        // Finishing the room needs both conditions: no facts left, and the player standing in the
        // next-room trigger.
        if (triedAllFacts && nextRoomTrigger.IsScratchInTrigger(G.player))
        {
			RFC.FinishedThisRoom(G.GameWorldsEnum.TRON);
        }
		
		if (TAInput.GetKeyDown ("b"))
		{
			// Pressing "b" adds a bonus at a point 4 units up and 10 ahead in the player's local
			// space, passing a second point 2 units above the player.
			TABonus.AddBonus (0, 10, G.player.GetTransform ().TransformPoint (new Vector3 (0, 4, 10)), G.player.GetPosition () + new Vector3 (0, 2, 0));
		}
		
		if (!triedAllFacts &&TAInput.GetKeyDown ("n"))
		{
			int f1, f2;
			factID = RFC.GetNextFact (out f1, out f2);
			fact = new FactSplitCard (f1, f2);
			fact.SetIsActive (true);
		}
		
		if (!triedAllFacts && fact != null && fact.GetIsActive ())
		{
			// The card sits 6 units up and 10 ahead of the player, turned 180° about Y to face
			// them. The answer goes 3.6 units above the player at half scale.
			fact.GetFactTransform ().localPosition = G.player.GetTransform ().TransformPoint (new Vector3 (0f, 6f, 10f));
			fact.GetFactTransform ().localRotation = G.player.GetRotation () * Quaternion.Euler (0f, 180f, 0);
			fact.GetFactTransform ().localScale = new Vector3 (1, 1, 1);
			
			fact.GetAnswerTransform ().localPosition = G.player.GetPosition () + new Vector3 (0f, 3.6f, 0f);
			fact.GetAnswerTransform ().localRotation = G.player.GetRotation () * Quaternion.Euler (0f, 180f, 0);
			fact.GetAnswerTransform ().localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		
			bool isFactDone = false;
			// DoFrame returns a CardState value as an int. Only WRONG_DONE_DELAY (false) and
			// CORRECT_DONE (true) record a result, while FINISHED only deactivates the card.
			int k = fact.DoFrame ();
			if (k == (int)FactSplitCard.CardState.STATE_CORRECT)
			{
				fact.DisplayCorrectAnswerGreen (0);
			}
			if (k == (int)FactSplitCard.CardState.STATE_WRONG)
			{
				fact.DisplayWrongAnswerRed (1);
			}
			if (k == (int)FactSplitCard.CardState.STATE_FINISHED)
			{
				isFactDone = true;
			}
			if (k == (int)FactSplitCard.CardState.STATE_CORRECT_DONE_DELAY)
			{
				fact.DisplayCorrectAnswerGreen (1, true);
			}

			if (k == (int)FactSplitCard.CardState.STATE_WRONG_DONE_DELAY)
			{
				isFactDone = true;
				RFC.SetFactResult (factID, false);
			}
			if (k == (int)FactSplitCard.CardState.STATE_CORRECT_DONE)
			{
				isFactDone = true;
				RFC.SetFactResult (factID, true);
			}
			
			if (isFactDone)
			{
				fact.SetIsActive (false);
			}
		}
		// lift controller
		liftControl.Update();
		gSuper.Update();
	}
	
	/////////////////////////////////////////////////////////////////////////////////
	// protected member functions
	
	protected void DoFirstFrame()
	{
		TAUtils.AddColliders (sceneRoot.transform);
		G.player.Enable();
		G.player.SetPosition(scratchStartLocation.transform.position);
		G.player.SetRotation(scratchStartLocation.transform.rotation);

		shortCameraTriggers = new Trigger[shortCameraTriggerGOs.Length];
		for (int i = 0; i < shortCameraTriggerGOs.Length; i++)
		{
			shortCameraTriggers[i] = new Trigger(shortCameraTriggerGOs[i]);
		}

		nextRoomTrigger = new Trigger(nextRoomTriggerGO);

		firstFrame = false;
	
		liftControl = new LiftController(lift);
		gSuper = new GunSupervisor(gunSupervisor, liftControl);
		// liftControl must exist before gSuper, because the gun supervisor is built with it, and
		// the reticle then takes gSuper as its target source.
		reticle = (GameObject) Instantiate(Resources.Load("Prefabs/Items/Reticle"));

		reticle.transform.parent = Camera.main.transform;
		// The reticle is parented to the main camera and placed 5 units in front of it, in lock
		// mode with a range of 20.
		reticle.transform.localPosition = new Vector3 (0, 0, 5);
		reticle.transform.Rotate (0, 270, 0);
		Reticle r = (Reticle) reticle.GetComponent ("Reticle");
		r.lockMode = true;
		r.alwaysVisible = false;
		r.maxRange = 20f;
		r.targetObjects = gSuper;
	}
}
