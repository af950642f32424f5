/*
 * Runs the lobby scene each frame. Awake flags a boot-level load when no BootGameObject exists,
 * and Update then loads it and returns at once. Otherwise the first Update calls DoFirstFrame,
 * which places the player, starts a circling camera around the teleporter with player controls
 * off, and builds the triggers and LobbySupervisor that later frames test. Each Update steps
 * player and camera, blends the finished cinematic camera back, picks the short camera and next
 * level from triggers, and updates the supervisor.
 */
using UnityEngine;

class Lobby : MonoBehaviour
{
  public GameObject   scratchStartLocation;
  public GameObject   sceneRoot;
  public GameObject   levelRoot;
  public GameObject   teleporter;
  
  public GameObject   triggerGOToNextRoom;
  
  public GameObject[] shortCameraTriggerGOs;
  public GameObject[] cinematicCameraLocators;
  
  public LobbySupervisorParams lobby;
  
  //---------------------------------------------------------
  //---------------------------------------------------------
  protected bool                          firstFrame;
  protected bool                          loadBoot;
  protected Teleporter                    teleporterScript;

  protected float   playerScale;
  
  protected TACinematicCamera_Base cinematicCamera = null;
  protected float startCameraMergeTime;
  
  protected Trigger[] shortCameraTriggers;
  protected Trigger   triggerToNextRoom;
  
  protected LobbySupervisor lSuper;

  //---------------------------------------------------------
  //---------------------------------------------------------
  public void Awake()
  {
      loadBoot = false;
      
      // Load boot level if this is the 
      // first time in this level.
      if(GameObject.Find("BootGameObject") == null)
      {
          // Only EDITOR_VIEW is replaced, with LOBBY; any other start world already set is kept.
          if(G.startWorld == G.GameWorldsEnum.EDITOR_VIEW)
            G.startWorld = G.GameWorldsEnum.LOBBY;
          
          loadBoot = true;;
      }
  }

  public void Start()
  {
    firstFrame = true;
  }

  public void Update()
  {
    if(loadBoot)
    {
        Application.LoadLevel("V2_Boot");
        loadBoot = false;
        // Returning skips everything below, which relies on DoFirstFrame having built the triggers
        // and supervisor.
        return;
    }
    
    
    if(firstFrame == true)
    {
      DoFirstFrame();
    }

    if(App_Top_Root.callDoFrame)
    {
      int radialDirection;
      
      // The radial direction returned by the player's step feeds the camera's step, so the player
      // has to go first.
      radialDirection = G.player.DoFrame();
      G.cam.DoFrame(G.player, radialDirection);
    }

    if(cinematicCamera != null)
    {
        if(cinematicCamera.Finished() == false)
        {
          cinematicCamera.DoFrame();
          
        }
        else 
        {
          
          // -1 is the value set in DoFirstFrame to mean the merge has not begun, so the first
          // finished frame stores the start time.
          if(startCameraMergeTime == -1.0f)
              startCameraMergeTime = Time.time;
          
          // Move the camera to the current one.
          cinematicCamera.SetPosition(Vector3.Lerp(cinematicCamera.GetPosition(), G.cam.GetPosition(), 0.1f));
          // Each frame closes 10% of the remaining gap to the game camera, so after n frames 0.9^n
          // of it is left, about 0.04 after 30 frames.
          cinematicCamera.SetRotation(Quaternion.Slerp(cinematicCamera.GetRotation(), G.cam.GetRotation(), 0.1f));
          
          // Not exactly frame-rate independent, but close enough.
          if(Time.time - startCameraMergeTime > 0.5f)
          {
              // Setting null after 0.5 s ends the merge and stops this block, and the controls
              // turned off in DoFirstFrame come back on.
              cinematicCamera.Destroy();
              cinematicCamera = null;
              
              // Enable rotation and translation.
              G.player.mouseRotationEnabled = true;
              G.player.mouseTranslationEnabled = true;
              G.player.throwingEnabled = true;
              G.player.jumpingEnabled = true;
          }
        }
    }
    
    bool inShortCamTrigger = false;
    for(int i = 0; i < shortCameraTriggers.Length; i++)
    {
      if(shortCameraTriggers[i].IsScratchInTrigger(G.player))
      {
        inShortCamTrigger = true;
      }
    }
    
    // On while the player is inside any short-camera trigger and off otherwise; one of the two
    // calls runs every frame.
    if(inShortCamTrigger)
    {
      G.cam.StartShortCam();
    }
    else
    {
      G.cam.StopShortCam();
    }
    
    
    // Handle trigger moving to next stage.
    if(triggerToNextRoom.IsScratchInTrigger(G.player))
    {
        // Below 7 from RFC.GetNumTimesers gives WHACKAMOLE, 7 to 9 gives DIGDUG, and 10 or more
        // gives STOMACH; for example, 8 passes the first check but not the second.
        G.GameWorldsEnum nextLevel = G.GameWorldsEnum.WHACKAMOLE;
        
        if(RFC.GetNumTimesers() >= 7)
          nextLevel = G.GameWorldsEnum.DIGDUG;
        
        if(RFC.GetNumTimesers() >= 10)
          nextLevel = G.GameWorldsEnum.STOMACH;
        
        TALevel.LoadLevel(nextLevel);
    }
    
    // Tell the lobby to update itself.
    lSuper.Update();
  }

  //---------------------------------------------------------
  //---------------------------------------------------------
  protected void DoFirstFrame()
  {
    G.player.Enable();
    G.player.SetPosition(scratchStartLocation.transform.position);
    G.player.SetRotation(scratchStartLocation.transform.rotation);

    teleporterScript = (Teleporter) teleporter.GetComponent(typeof(Teleporter));
    
    TAUtils.AddColliders(sceneRoot.transform);

    firstFrame = false;
    
    // Do the cinematic camera.
    Vector3 teleporterPos = teleporter.transform.position;
    cinematicCamera = new TACinematicCamera_Circular
    {
        center = new Vector3(teleporterPos.x, 16.98851f, teleporterPos.z),
        lookAt = teleporterPos + new Vector3(0.0f, 4.2f, 0.0f),
        radius = 13.5f,
        startAngle = 180.0f,
        totalAngle = 90.0f,
        dY = -10.0f,
    };
    
    cinematicCamera.duration = 3.0f;
    cinematicCamera.Start();
    // Resets the merge marker so the blend timer starts only once this cinematic finishes.
    startCameraMergeTime = -1.0f;
    
    // Disable rotation and translation.
    G.player.mouseRotationEnabled = false;
    G.player.mouseTranslationEnabled = false;
    G.player.throwingEnabled = false;
    G.player.jumpingEnabled = false;
    
    // Set up the scripted temporary cameras.
    shortCameraTriggers = new Trigger[shortCameraTriggerGOs.Length];
    for(int i = 0; i < shortCameraTriggerGOs.Length; i++)
    {
      shortCameraTriggers[i] = new Trigger(shortCameraTriggerGOs[i]);
    }
    
    // Trigger for next room.
    triggerToNextRoom = new Trigger(triggerGOToNextRoom);
    
    // Do the lobby supervisor crazy scripting.
    lSuper = new LobbySupervisor(lobby);
  }
}
