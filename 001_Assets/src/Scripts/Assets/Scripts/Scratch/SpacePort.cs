/*
 * Runs the spaceport scene. If no boot object exists when the scene wakes, the next Update loads
 * the boot level instead. Otherwise the first Update adds colliders, places the player, builds the
 * short-camera triggers and creates the PortSupervisor. Every frame after that drives the player
 * and camera, toggles the short camera, and advances the supervisor.
 */
using UnityEngine;

internal class SpacePort : MonoBehaviour 
{
	public GameObject scratchStartLocation;
	public GameObject sceneRoot;
	public GameObject levelRoot;
	
	public GameObject[] shortCameraTriggerGOs;
	
	public PortSupervisorParams spacePort;
	public Vector3[] flightPath;
	
	protected bool firstFrame;
	protected bool loadBoot;
	
	protected Trigger[] shortCameraTriggers;
	
	public PortSupervisor pSuper;
	
	public void Awake()
	{
		loadBoot = false;
		if (GameObject.Find("BootGameObject") == null)
		{
			// An editor start is redirected to the ENDGAME world before the boot level loads.
			if (G.startWorld == G.GameWorldsEnum.EDITOR_VIEW) 
				G.startWorld = G.GameWorldsEnum.ENDGAME;
			loadBoot = true;
		}
	}
	
	// Use this for initialization
	public void Start () 
	{
		firstFrame = true;
		G.cam.EnableSkybox();
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if (loadBoot)
		{
			Application.LoadLevel("V2_Boot");
			loadBoot = false;
			// Returning here skips all scene setup on the frame the level load is requested.
			return;
		}
		
		if (firstFrame)
		{
			DoFirstFrame();
		}
		
		if (App_Top_Root.callDoFrame) 
		{
			int changed = G.player.DoFrame();
			G.cam.DoFrame(G.player, changed);
		}

		// The short camera is on whenever the player is inside any trigger and off otherwise.
		bool inShortTrigger = false;
		for (int j=0; j < shortCameraTriggers.Length; j++)
		{
			if (shortCameraTriggers[j].IsScratchInTrigger(G.player)) {
				inShortTrigger = true;
			}
		}
		if (inShortTrigger) {
			G.cam.StartShortCam();
		} else {
			G.cam.StopShortCam();
		}
		
		pSuper.Update();
	}
	
	protected void DoFirstFrame() 
	{
		TAUtils.AddColliders(sceneRoot.transform);
		
		G.player.Enable();
		G.player.SetPosition(scratchStartLocation.transform.position);
		G.player.SetRotation(scratchStartLocation.transform.rotation);
		
		shortCameraTriggers = new Trigger[shortCameraTriggerGOs.Length];
		for (int j = 0; j < shortCameraTriggerGOs.Length; j++) 
		{
			shortCameraTriggers[j] = new Trigger(shortCameraTriggerGOs[j]);
		}
		
		firstFrame = false;
		
		// Created last in DoFirstFrame, which runs earlier in the same Update that first calls
		// pSuper.Update.
		pSuper = new PortSupervisor(spacePort, flightPath);
	}
	
	private void OnDrawGizmosSelected()
	{
		BSpline.GizmoDraw(transform, flightPath, 50);
	}
}
