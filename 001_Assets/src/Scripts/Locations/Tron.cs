using UnityEngine;

class Tron : MonoBehaviour {
	
	public GameObject scratchStartLocation;
	
	public GameObject sceneRoot;
	public GameObject levelRoot;
	public GameObject nextRoomTriggerGO;
	public GameObject[] shortCameraTriggerGOs;
	
	public TronSupervisorParams tron;
	public NewTronSupervisorParams newTron;
	public TransitionControllerParams trans;
	public ArenaParams arena;
	public ScratchTronManagerParams scratchManager;
	
	protected bool firstFrame;
	protected bool loadBoot;
	protected bool triedAllFacts;
	
	protected Trigger[] shortCameraTriggers;
	protected Trigger nextRoomTrigger;
	
	protected FactSplitCard fact;
	protected int factID;
	
	private NewTronSupervisor nSuper;
	private TransitionController tCtrl;

	public void Awake() {
		//If the boot game object hasn't been loaded
		loadBoot = false;
		// When the scene is opened without the boot object, the level to start is recorded and the
		// boot scene loads on the first Update.
		if (GameObject.Find("BootGameObject") == null ) {
			if (G.startWorld == G.GameWorldsEnum.EDITOR_VIEW) {
				
				G.startWorld = G.GameWorldsEnum.TRON;
				
			}

			loadBoot = true;
		}
	}

	public void Start() {
		//Don't do anything in this game loop, tell future game loops to initialize this level
		//Start is for initialization that relies on Awake being called for every object
		firstFrame = true;
	}

	public void Update() {
		// This is checked before DoFirstFrame, so nothing in this level initialises on a frame
		// that loads the boot scene.
		if (loadBoot) {
			Application.LoadLevel("V2_Boot");
			loadBoot = false;
			return;
		}
		
		// This must run before the trigger loop below, which needs the triggers DoFirstFrame
		// creates.
		if (firstFrame) DoFirstFrame();

		int doFrameResult;
		//check this in case the user wants
		//to call doframe themselves seperately
		if(App_Top_Root.callDoFrame){
			//Game loop for this particular levels,
			//separate from the default scratch
			doFrameResult = G.player.DoFrame();
			G.cam.DoFrame(G.player, doFrameResult);
		}
		
		//Check for short camera triggers
		bool stopCamera = false;
		// The short camera stays on while the player is inside any one of these triggers.
		for (int i = 0; i < shortCameraTriggers.Length; i++) {
			if ( shortCameraTriggers[i].IsScratchInTrigger(G.player)) {
				stopCamera = true;
			}
		}
		
		if (stopCamera) {
			G.cam.StartShortCam();
		} else {
			G.cam.StopShortCam();
		}
		
		//check to see if there are facts left
		if (!triedAllFacts && RFC.GetNumLeftInRoom() <= 0) triedAllFacts = true;
		
		//Check to see if we've missed too many facts
		if (RFC.GetNumMissed() >= 13) { 
			RFC.FailedSession_Missed13();
		}
		
		if (triedAllFacts && nextRoomTrigger.IsScratchInTrigger(G.player)) {
			RFC.FinishedThisRoom(G.GameWorldsEnum.LAB);
		}
		
		
		// Pressing "n" starts a new fact card, replacing any current one.
		if (!triedAllFacts && TAInput.GetKeyDown("n")) {
			int p, q;
			
			factID = RFC.GetNextFact(out p, out q);
			fact = new FactSplitCard(p, q);
			fact.SetIsActive(true);
						
		}
		
		//if we're in fact measurement mode
		if (!triedAllFacts && fact !=null && fact.GetIsActive()) {
		
			// The card sits 6 up and 10 ahead in the player's local space, turned 180° to face
			// them.
			fact.GetFactTransform().localPosition = G.player.GetTransform().TransformPoint(new Vector3(0, 6, 10));
			fact.GetFactTransform().localRotation = G.player.GetRotation() * Quaternion.Euler(0, 180, 0);
			fact.GetFactTransform().localScale = new Vector3(1,1,1);
			
			fact.GetAnswerTransform().localPosition = G.player.GetPosition() + new Vector3(0, 3.6f, 0);
			fact.GetAnswerTransform().localRotation = G.player.GetRotation() * Quaternion.Euler(0, 180, 0);
			fact.GetAnswerTransform().localScale = new Vector3(0.5f,0.5f,0.5f);
			
			bool endFact = false;
			int result = fact.DoFrame();
			        
	        // Result codes: 1 correct, 2 wrong, 4 timed out with the answer shown. 3, 5 and 6 end
	        // the card, and only 5 and 6 record a result.
	        if(result == 1){
	        	fact.DisplayCorrectAnswerGreen(0.0f);
	        }
	        
	        if(result == 2){
	        	fact.DisplayWrongAnswerRed(1.0f);
	        }			
	        
	        
            if(result == 3){
				endFact = true;
			}
			
			//we timed out
			if(result == 4){
				fact.DisplayCorrectAnswerGreen(1.0f,true);
			}
			
			//we timed out
			if(result == 5){
				RFC.SetFactResult(factID,false);
				endFact = true;
			}
			
			//we won
			if(result == 6){
				RFC.SetFactResult(factID,true);
				endFact = true;
			}	

			if (endFact) {
				fact.SetIsActive(false);
			}	
			
		
		} //end if !triedAllFacts and fact is active
		
		// These run after the player and camera have moved this frame.
		nSuper.Update();
		nSuper.LateUpdate();
		tCtrl.Update();
	}

	//This function is called the first frame the level is running,
	//Used for initializing all the scripts that a level uses

	
	protected void DoFirstFrame() {
		TAUtils.AddColliders(sceneRoot.transform);
		
		//Move all the scripted objects to their starting location
		G.player.Enable();
		G.player.SetPosition(scratchStartLocation.transform.position);
		G.player.SetRotation(scratchStartLocation.transform.rotation);
		
		//Create the short camera Triggers
		shortCameraTriggers = new Trigger[shortCameraTriggerGOs.Length];
		for (int i = 0; i < shortCameraTriggerGOs.Length; i++) {
			shortCameraTriggers[i] = new Trigger( shortCameraTriggerGOs[i] );
		}	
		
		nextRoomTrigger = new Trigger(nextRoomTriggerGO);
		
		firstFrame = false;
		
		nSuper = new NewTronSupervisor( newTron, arena, scratchManager );
		
		// The reticle is parented 10 units in front of the camera and locks onto targets supplied
		// by the supervisor.
		GameObject cross = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Items/Reticle")); 
		cross.transform.parent = G.cam.GetTransform();
		cross.transform.localPosition = new Vector3(0, 0, 10);
		cross.transform.Rotate(0, 270, 0);
		Reticle reticle = (Reticle) cross.GetComponent("Reticle");
		reticle.lockMode = true;
		reticle.targetObjects = nSuper;
		
		tCtrl = new TransitionController(trans);
	}
	
	
}
