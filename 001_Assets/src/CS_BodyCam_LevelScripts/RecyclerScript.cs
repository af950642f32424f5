/*
 * Runs the recycler level: it jumps to the boot scene when started without a BootGameObject and
 * sets up on the first Update. Each frame after that, it advances player and camera when
 * App_Top_Root.callDoFrame is set, turns the short camera on while the player is inside any listed
 * trigger, and updates the RecyclerSupervisor.
 */
using UnityEngine;


class Recycler : MonoBehaviour {
	
	public GameObject scratchStartLocation;
	
	public GameObject sceneRoot;
	public GameObject levelRoot;

	public GameObject[] shortCameraTriggerGOs;
	public RecyclerSupervisorParams recycler;

	protected bool firstFrame = false;
	protected bool loadBoot = false;
	
	protected Trigger [] shortCameraTriggers;	
	
	protected RecyclerSupervisor rSuper;
  	
	public void Awake(){
		loadBoot = false;
		if(GameObject.Find ("BootGameObject") == null){
			if(G.startWorld == G.GameWorldsEnum.EDITOR_VIEW)
				G.startWorld = G.GameWorldsEnum.RECYCLER;
			loadBoot = true;
		}
	}  								
	
	public void Start() {
		firstFrame = true;
	}
	
	public void Update() {
		
		//////////////////////////////////////////////////////////////////
		// this just makes sure the game gets loaded if we start directly in this level
		if(loadBoot){
			Application.LoadLevel("V2_Boot");
			loadBoot = false;
			// Returning skips the code below, which needs the triggers and supervisor that
			// DoFirstFrame has not built yet.
			return;
		}
		//////////////////////////////////////////////////////////////////
		
		
		
		if (firstFrame)
			DoFirstFrame();	
		
		if (App_Top_Root.callDoFrame) {
			Scratch player = G.player;
			int flinch = player.DoFrame();
		 	G.cam.DoFrame(player, flinch);
		}
		
		bool shortCamera = false;
		// One trigger containing the player is enough; otherwise the short camera is stopped.
		for(int i = 0; i < shortCameraTriggers.Length; i++){
			if(shortCameraTriggers[i].IsScratchInTrigger(G.player)){
				shortCamera = true;
			}
		}
		if(shortCamera)
			G.cam.StartShortCam();
		else
			G.cam.StopShortCam();
		
		rSuper.Update();
		
	}
	
	protected void DoFirstFrame(){
		TAUtils.AddColliders(sceneRoot.transform);
		
		G.player.Enable();
		G.player.SetPosition(scratchStartLocation.transform.position);
		G.player.SetRotation(scratchStartLocation.transform.rotation);
		shortCameraTriggers = new Trigger[shortCameraTriggerGOs.Length];
		for(int i = 0; i < shortCameraTriggerGOs.Length; i++){
			shortCameraTriggers[i] = new Trigger(shortCameraTriggerGOs[i]);
		}	
		
		// Built after every Awake has run, because its constructor reads each GateTrigger's state,
		// which that trigger creates in Awake.
		rSuper = new RecyclerSupervisor(recycler);
		
		firstFrame = false;
	}

}
