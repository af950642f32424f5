using System;
using System.Runtime.InteropServices;

using System.Collections;

using UnityEngine;

public class GB : MonoBehaviour
{

 public static bool debugBuild;                                      

 public static bool installBuild;                                    

 public static bool beta;

 public static bool cellBeta;

 public static bool callHome;

 public static bool controlFPS;

 public static bool testHardware;

 public enum GameVersionEnum {FULL, PILOT, FREE, DEV, ASSEMBLY, online};

 public enum CodeLocEnum {nWINDOW};

 public static GameVersionEnum gameVersion;

 public static bool skipShell;

 public static string startWorld;

 public static int GBCurrentBasket;

 public static bool online;

 public static bool updateFile;


 public static bool enableSkipping;   // set this true if you want to skip from inside a timeser/binder rather than heading back to shell

 public static bool pingHome;  // should the game make initial contact when it starts?
 public static bool currentTimeserWasSkippedTo; // always true for online version


 public static bool ND;

 public static float prevRealTime;  



 /// <summary>
 /// Inside GB this field hides UnityEngine.Time, so a bare Time.time reads this game clock, and
 /// Unity's clock must be written out in full. It advances only while neither ShellFrame nor
 /// ShellTop is active.
 /// </summary>
 public static TATime Time;         



 static GameObject debugTextGameObject;


 static int        numDebugStrings;


 static string[]   debugStrings;


 public static int sdebugIdx;



 public enum GameModeEnum {GM_UNKNOWN,   GM_SHELL,    GM_RUNNING_FWD, GM_RUNNING_BCK,  GM_WALKING,
                           GM_JUMPING,   GM_COLLECTING,  GM_STANDING, GM_QUITTING_CREDITS
 };
 public static GameModeEnum gameMode;

 public static GameObject scratchWrapper;

 // These are used by Cutscene1_script and Cutscene3_script
 // and PlayerDeath_script.
 //  Note that in PlayerDeath_script, the player's position
 // and rotation are updated continuously up until the
 // OgreSlashCutaway_script's first frame.  These variables
 // then are only used in the Cell Block C initial cutscene.
 public static Vector3 retracePosition;
 public static Quaternion retraceRotation;


 public Material torchCoverMaterial;

 public GameObject explosionPrefab;
 /// <summary>
 /// Static copy of the inspector field explosionPrefab, set in Awake, for static callers.
 /// </summary>
 public static GameObject explosionPrefab_s;




 public static bool noUpdate;

 // If this isn't here, the height is to .00025753 on a 1920x1200 9:5 monitor
 public static Vector3  shellFontScale = new Vector3( 0.023499999f, 0.023499999f, 0.023499999f );
 public static int      buttonW = 100;
 public static int      buttonH = 30;
 public static GameObject gameBrain;
 public static GB gameBrainScript;

 public enum GameModeMusicEnum { NONE, SHELL, WALKING, COLLECTING, BOSSBATTLE, FINALBOSSPREP, FINALBOSSBATTLE };
 public static GameModeMusicEnum CurrentGameModeMusic;

 public static GameObject ASObject1;
 public static GameObject ASObject2;

 public static GameObject ASObjectM1;
 public static GameObject ASObjectM2;
 public static GameObject ASObjectM3;
 public static GameObject ASObjectM4;
 public static GameObject ASObjectM5;

 public static GameObject ASObjectL1;
 public static GameObject ASObjectL2;
 public static GameObject ASObjectL3;

 // console prints
 public static int pseudoUniqueID;

 protected int screenCaptureMode;   // attempt two at catching the keyboard sequence left_shift-c-p,
                                    // since Input.GetKey( "p" ) stops returning true after the first press.

 protected int radeon7500Mode;
 protected float radeon7500StartTime;   // to determine if current F3 press follows the previous one within 0.25 secs
 protected float radeon7500Factor; // what it is at:  1 -> _Radeon7500Factor in shader should be 1.  0 -> normal

 protected float onlineMessageFileSaveStartTime;    // so we can wait some secs before exiting after saving the message file (used only in debug builds)

 /// <summary>
 /// While this is true, Update closes the shell and raises the abort window every frame, and the
 /// hardware test is skipped.
 /// </summary>
 public static bool writeAccessAbort;
 public static string writeAccessAbortString;

 public static bool performHardwareTest;
 public static int performIntroSplash;
 public static int performExitSplash;
 public static bool performShell;
 public static bool performInGameLoop;

 public static AudioClip escapeSound_s;

 public static bool escPressedThisFrame;
 public static bool deletePressedThisFrame;
 public static bool returnPressedThisFrame;
 public static bool spacePressedThisFrame;

 public static bool preShellHintState;

 public static int exitSplashHasBeenRaisedNFrames;

 public static bool p1;
 public static bool p2;
 public static bool p3;
 public static bool d1;
 public static bool d2;
 public static bool d3;
 public static bool d4;
 public static bool d5;
 public static bool m1;
 public static bool m2;
 public static bool m3;
 public static bool m4;
 public static bool m5;
 public static bool l1;
 public static bool l2;
 public static bool l3;
 public static bool l4;
 public static bool l5;

 public static float fpsTotal;
 public static float fpsMin;
 public static float fpsMax;
 public static float framesTotal;
 public static float fpsCellStart;
 public static float fpsDungeonFall;
 public static string resolutionAtDungeonFall;

 public static int lowestIncompleteTimeserForWindowsBetaUpload;

 [DllImport( "HProfiler", EntryPoint = "HProfile_VRAMInMB" )]
 private static extern float HProfile_VRAMInMB();

 [DllImport( "HProfiler", EntryPoint = "HProfile_CPUSpeedInGHz" )]
 private static extern float HProfile_CPUSpeedInGHz();

 [DllImport( "HProfiler", EntryPoint = "HProfile_MachineName" )]
 private static extern string HProfile_MachineName();

 [DllImport( "HProfiler", EntryPoint = "HProfile_MachineModel" )]
 private static extern string HProfile_MachineModel();

 [DllImport( "HProfiler", EntryPoint = "HProfile_MachineArch" )]
 private static extern string HProfile_MachineArch();

 [DllImport( "HProfiler", EntryPoint = "HProfile_NumCPUs" )]
 private static extern int HProfile_NumCPUs();

 [DllImport( "HProfiler", EntryPoint = "HProfile_MemoryInGB" )]
 private static extern float HProfile_MemoryInGB();

 [DllImport( "HProfiler", EntryPoint = "HProfile_OS" )]
 private static extern string HProfile_OS();


 /// <summary>
 /// Each object is found by exact name among active objects in the current scene and kept across
 /// level loads. A missing object is only logged.
 /// </summary>
 public static void LoadExtraASObjects()
 {
  /*
   * This routine is designed to put a bunch of audio sources into the scene and
   * keep them there because a bunch of the in-game sound volumes are too low and
   * it will therefore take me some time to fix that and so the flickering because
   * of the looping is too annoying during development work.
   */
  ASObject1 = GameObject.Find( "ASObject_.5Rolloff" );
  if( ASObject1 == null )
     SSDebug( "ASObject1 == null" );
  DontDestroyOnLoad( ASObject1 );

  ASObject2 = GameObject.Find( "ASObject_1Rolloff" );
  if( ASObject2 == null )
     SSDebug( "ASObject2 == null" );
  DontDestroyOnLoad( ASObject2 );

  // machine namespace
  ASObjectM1 = GameObject.Find( "ASObject_.5Rolloff_Machine1" );
  if( ASObjectM1 == null )
     SSDebug( "ASObjectM1 == null" );
  DontDestroyOnLoad( ASObjectM1 );

  ASObjectM2 = GameObject.Find( "ASObject_Machine2" );
  if( ASObjectM2 == null )
     SSDebug( "ASObjectM2 == null" );
  DontDestroyOnLoad( ASObjectM2 );

  ASObjectM3 = GameObject.Find( "ASObject_Machine3" );
  if( ASObjectM3 == null )
     SSDebug( "ASObjectM3 == null" );
  DontDestroyOnLoad( ASObjectM3 );

  ASObjectM4 = GameObject.Find( "ASObject_.5Rolloff_Machine4" );
  if( ASObjectM4 == null )
     SSDebug( "ASObjectM4 == null" );
  DontDestroyOnLoad( ASObjectM4 );

  ASObjectM5 = GameObject.Find( "ASObject_.25Rolloff_Machine5" );
  if( ASObjectM5 == null )
     SSDebug( "ASObjectM5 == null" );
  DontDestroyOnLoad( ASObjectM5 );

  // lava namespace
  ASObjectL1 = GameObject.Find( "ASObject_Lava1" );
  if( ASObjectL1 == null )
     SSDebug( "ASObjectL1 == null" );
  DontDestroyOnLoad( ASObjectL1 );

  ASObjectL2 = GameObject.Find( "ASObject_.5Rolloff_Lava2" );
  if( ASObjectL2 == null )
     SSDebug( "ASObjectL2 == null" );
  DontDestroyOnLoad( ASObjectL2 );

  ASObjectL3 = GameObject.Find( "ASObject_.5Rolloff_Lava3" );
  if( ASObjectL3 == null )
     SSDebug( "ASObjectL3 == null" );
  DontDestroyOnLoad( ASObjectL3 );
 }


 public void Awake()
 {
  //  Prepare the string arrays used to display debug text to the screen.
  // This is for both debug and non-debug builds.
  debugTextGameObject = GameObject.Find( "DebugText" );
  debugTextGameObject.transform.localPosition  = new Vector3( 0.0f, 0.0f, 900.0f );
  // Offsets are laid out for a 480-line screen and scaled by screen height. E.g. 1200 lines gives
  // a factor of 2.5 and an offset of (150, 1000).
  debugTextGameObject.guiText.pixelOffset = new Vector2( 60.0f, 400.0f ) * (Screen.height / 480.0f);
  debugTextGameObject.guiText.text = "";
  debugStrings = new string[numDebugStrings];
  for(int i=0; i<debugStrings.Length; i++)
     debugStrings[i] = "";
  SDebugClear();

  noUpdate = true;
  Time = new TATime();
  // The game clock starts at Unity's current time and from then on advances only in Update.
  Time.time = UnityEngine.Time.time;

  TAWindowBase.SynchronousAwake();

  ShellControl_script.SynchronousAwake();  // must happen before LowerShell 

  writeAccessAbort = false;  // handled later below

  FileIO_script.SynchronousAwake();
  ScoreControl_script.SynchronousAwake();

  // A ping mode of 1 on file turns pinging on, and any other value leaves it off.
  pingHome = FileIO_script.GetPingModeOnFile() == 1 ? true : false;

  FileIO_script.GetCurrentOptions().aspect = GameResolutions_script.IsMonitorWidescreen() ? 1 : 0;
  // Forces resolution index 0 fullscreen only when FileIO_script created its directories during
  // this start.
  if( FileIO_script.createdDirectories )
     Screen.SetResolution( GameResolutions_script.GetResolution( 0, FileIO_script.IsWidescreen() ).width,
                           GameResolutions_script.GetResolution( 0, FileIO_script.IsWidescreen() ).height, true );
  Screen.fullScreen = true;

  ShellControl_script.ResetShellTransform();

  // re-write them late in initialization
  FileIO_script.GetCurrentOptions().resX = Screen.width;
  FileIO_script.GetCurrentOptions().resY = Screen.height;
  // Stored as 0 for fullscreen and 1 for windowed.
  FileIO_script.GetCurrentOptions().window = Screen.fullScreen ? 0 : 1;

  // Recomputed because the resolution may have changed above.
  debugTextGameObject.guiText.pixelOffset = new Vector2( 60.0f, 400.0f ) * (Screen.height / 480.0f);

  gameBrain = gameObject;
  gameBrainScript = (GB)gameObject.GetComponent(typeof(GB));
  Application.DontDestroyOnLoad( gameObject );
  Application.DontDestroyOnLoad( GameObject.Find("DebugText") );
  Application.DontDestroyOnLoad( GameObject.Find("TAWinPrototypes") );
  Application.DontDestroyOnLoad( GameObject.Find("Jukebox") );

  gameMode = GameModeEnum.GM_UNKNOWN;

  if( !debugBuild )
     Screen.showCursor = false;


  ShellWindows_script.SynchronizedAwake();


  escapeSound_s = WA.S.escapeAsset;

  // The start sequence runs hardware test, then intro splash, then shell. These flags hold its
  // state, and Update advances them.
  performHardwareTest = true;
  performIntroSplash = 0;
  performExitSplash = 0;
  performShell = false;
  performInGameLoop = false;

  // Sometimes this is FALSE because an internet/parm window is open
  // Different from InitiateShell, which lowers parm windows
  ShellControl_script.LowerShell( false, true );

  currentTimeserWasSkippedTo = true;

  LoadExtraASObjects();

  Shader.SetGlobalFloat("_BossShadowFactor", 1.0f);

  Shader.SetGlobalFloat("_Radeon7500Factor", 0.0f);  // not necessary, as it defaults to zero, but I like to see it spelled out

  exitSplashHasBeenRaisedNFrames = 0;

  // Debug builds with skipShell go straight into the first saved game, so SavedGamesFinalText
  // needs at least one entry.
  if( debugBuild && skipShell )
  {
    performHardwareTest = false;
    performIntroSplash = 0;
    performExitSplash = 0;
    performShell = false;
    performInGameLoop = true;
    string homeName = ShellControl_script.SavedGamesFinalText[0].guiText.text;
    ShellControl_script.SelectedGameText.guiText.text = homeName;
    ShellControl_script.BeginHomeGame( ShellControl_script.SelectedGameText.guiText.text );
    ShellControl_script.TerminateShell( true );
  }


  explosionPrefab_s = explosionPrefab;


  AudioListener.volume = 1.0f;


  // catch screen captures
  screenCaptureMode = 0;

  // catch Radeon 7500 shadows bug fix key sequence
  radeon7500Mode = 0;
  radeon7500StartTime = 0.0f;
  radeon7500Factor = 0.0f;

  // Reads the game clock field set above, not Unity's clock.
  onlineMessageFileSaveStartTime = Time.time;
 }



 public void Update()
 {
  /*
   * Update the time.  Unless we are in the shell, which has
   * its own timing.
   * invariant:  if ShellFrame active, so is ShellTop
   */
  if( !ShellControl_script.ShellFrame.active && !ShellControl_script.ShellTop.active )
     Time.time += UnityEngine.Time.deltaTime;

  // fix latent bug where sometimes these get out of sync
  if( !ShellControl_script.ShellFrame.active && !ShellControl_script.ShellTop.active )
     ShellControl_script.ShellBase.active = false;

  ShellControl_script.ShellBase.transform.localPosition = new Vector3( 0, 0, -50 );

  // Cleared every frame before being set, so each flag is true only on the frame of the key press.
  // F1 also counts as Escape.
  escPressedThisFrame   = false;
  deletePressedThisFrame = false;
  returnPressedThisFrame = false;
  spacePressedThisFrame  = false;

  if( Input.GetKeyDown("escape") )
     escPressedThisFrame = true;

  if( Input.GetKeyDown("f1") )   // a temporary hack to easy running in the editor
     escPressedThisFrame = true;

  if( Input.GetKeyDown("space") )
     spacePressedThisFrame = true;

  if( Input.GetKeyDown("delete") )
     deletePressedThisFrame = true;

  if( Input.GetKeyDown("return") )
     returnPressedThisFrame = true;

  if( writeAccessAbort )
  {
     ShellControl_script.TerminateShell( true );
     TAWindowBase.RaiseWriteAccessAbort( writeAccessAbortString );
  }

  // 0 means idle, 1 means raise on this frame, and 2 means raised and waiting. Setting 2 straight
  // after raising makes RaiseIntroSplash run only once. When the splash is no longer active the
  // shell opens, under a cover when online and with the tutorial otherwise.
  if( performIntroSplash > 0 )
  {
     if( performIntroSplash == 1 )
     {
        TAWindowBase.RaiseIntroSplash();
        CurrentGameModeMusic = GameModeMusicEnum.SHELL;
     }
     performIntroSplash = 2;
     if( !TAWindowBase.isActiveIntroSplash )
     {
        performIntroSplash = 0;
        performShell = true;
        if( GB.online )
           ShellControl_script.RaiseShellCover();
        else
        {
           ShellControl_script.InitiateShell( true );
           ShellControl_script.RaiseTutorial();
        }
     }
  }

  if( performExitSplash > 0 )
  {
     if( performExitSplash == 1 )
        TAWindowBase.RaiseExitSplash();
     performExitSplash = 2;
     // Keys close the exit splash at once, but a mouse click counts only from the third frame, so
     // the click that led here does not also quit.
     exitSplashHasBeenRaisedNFrames++; // so we don't terminate from the mouse click that opened ShellTilt2JoystickDlg
     if( !TAWindowBase.isActiveExitSplash || escPressedThisFrame || spacePressedThisFrame || returnPressedThisFrame ||
         (Input.GetMouseButtonDown(0) && exitSplashHasBeenRaisedNFrames > 2)  )
     {
        performExitSplash = 0;
        Application.Quit();
     }
  }

  // The intro splash can be skipped by key or click only after the hardware test has finished.
  if( performIntroSplash > 0 && !performHardwareTest )
  {
     if( escPressedThisFrame || spacePressedThisFrame || returnPressedThisFrame ||
         Input.GetMouseButtonDown(0)                                               )
     {
        audio.clip = WA.S.buttonPress3Asset;
        if( audio.isPlaying )
           audio.Stop();
        audio.Play();
        TAWindowBase.LowerIntroSplash();
        performIntroSplash = 0;
        performShell = true;
        if( GB.online )
           ShellControl_script.RaiseShellCover();
        else
        {
           ShellControl_script.InitiateShell( true );
           ShellControl_script.RaiseTutorial();
        }
     }
  }

  // While the test runs, this re-applies the same 640x480 panel and texts every frame. Once
  // HardwareTest_script reports done, the intro splash is queued.
  if( performHardwareTest && !writeAccessAbort )   // if wrote to some place we can't with full write-access, no sense running hardware test
  {
     if( testHardware )
     {
        ShellControl_script.ShellHardwareTest.active = true;
        GameObject s          = ShellControl_script.Shell;
        Vector3    shellPos   = s.transform.position;
        Rect       frameDim   = new Rect( -shellPos.x, -s.transform.position.y, 640, 480 );
        GUIT( ShellControl_script.ShellHardwareTest ).pixelInset = frameDim;
        ShellControl_script.ShellHardwareTestText1.active      = true;
        ShellControl_script.ShellHardwareTestText2.active      = true;
        ShellControl_script.ShellHardwareTestText1.guiText.text = "Testing Hardware Performance...";
        ShellControl_script.ShellHardwareTestText2.guiText.text = "(about 30 seconds)";
        ShellControl_script.ShellHardwareTestText1.guiText.pixelOffset = new Vector2( 320.0f, 240.0f );
        ShellControl_script.ShellHardwareTestText2.guiText.pixelOffset = new Vector2( 320.0f, 205.0f );
     }
     if( HardwareTest_script.doneWithHardwareTest )
     {
        performHardwareTest = false;
        ShellControl_script.ShellHardwareTest.active = false;
        ShellControl_script.ShellHardwareTestText1.active = false;
        ShellControl_script.ShellHardwareTestText2.active = false;
        performIntroSplash = 1;
     }
  }

  // Follow the main camera each frame so we can attach the shell to it and then it will work in 3D
  if( Camera.main )
  {
     transform.position = Camera.main.transform.position;
     transform.rotation = Camera.main.transform.rotation;
  }

  // execute OS Fullscreen Toggle?
  if( Input.GetKeyDown("tab") && (Input.GetKey("left cmd") || Input.GetKey("right cmd")) )
  {
     OptionsSlider_script.ForceWindowMode( false );
  }

  if( Input.GetKeyDown("g") && FileIO_script.GameInPlay() )
  {
     GameFPSCounter_script.ToggleFPSDisplay();
  }

  // If game is in play (not in shell), check to see if Escape key pressed.
  if( performShell || performInGameLoop )
  {
     if( escPressedThisFrame && !TAWindowBase.isActiveCheckpoint )  // first or subclass (must be in this order)
     {
        audio.clip = escapeSound_s;
        if( audio.isPlaying )
           audio.Stop();
        audio.Play();

        if( FileIO_script.GameInPlay() )
        {
           if( ShellControl_script.ShellTop.active )
           {   // Exit shell, bring back game
               ShellControl_script.TerminateShell( false );
               ToggleHints( preShellHintState );
               // noUpdate is false while playing and true while the shell is up.
               noUpdate = false;

               if ( GB.ND )
                 GB.SSDebug( "15" );
           }
           else
           {
               TAWindowBase.LowerAdjustBrightness( false );

               // Saved before the hints are hidden, so closing the shell with Escape restores what
               // the player had.
               preShellHintState = TAWindowBase.isActiveHintsDlg;
               ToggleHints( false );

               ShellControl_script.InitiateShell( false );
               noUpdate = true;
           }
        }
     }
  }

  if( Input.GetKeyDown("h") )
  {
     ToggleHints();
     audio.clip = SndC.C.hint;
     audio.volume = 1;
     audio.Play();
  }

  if( debugBuild )
  {
     // Set the debug text
     debugTextGameObject.guiText.text = "";
     for( int i=0; i<debugStrings.Length; i++)
        debugTextGameObject.guiText.text += debugStrings[i] + "\n";
  }

  /* screenshots available to all */
  if( Input.GetKey( "left shift" ) )
  {
     // Counts P presses while left shift is held. The third press uploads a screenshot once; the
     // count then moves past 3, so further presses do nothing until shift is released and the
     // count resets.
     if( Input.GetKeyDown( "p" ) ) screenCaptureMode++;
     if( screenCaptureMode == 3 )
     {
        InternetIO_script.UploadScreenShot();
        screenCaptureMode++;
        audio.clip = escapeSound_s;
        audio.volume = 1.0f;
        audio.loop = false;
        audio.Play();
     }
  }
  else
  {
     screenCaptureMode = 0;
  }

  /* close the KeepResDlg if it has been more than 11 secs */
  if( TAWindowBase.keepResDialog != null && UnityEngine.Time.time - KeepResDlg.startTime >= 11.0f )
    TAWindowBase.LowerKeepRes( false );  // not in play


  /*
   * Check for Radeon 7500 fix keys:
   *   a quick sequence of f3 presses toggles the shadow fix on and off.
   * Implemented by Shader.SetGlobalFloat("_Radeon7500Factor", Radeon7500Factor).
   */
  if( Input.GetKeyDown( "f3" ) )
  {
     // Uses the game clock. A press within 0.25 s of the previous one counts up, and a slower
     // press resets the count to 0. The third quick press reaches 2 and toggles, and each further
     // quick press toggles again.
     if( Time.time - radeon7500StartTime < 0.25f )
        radeon7500Mode++;
     else
        radeon7500Mode = 0;
     radeon7500StartTime = Time.time;
     // decode radeon7500Mode, set radeon7500Factor
     if( radeon7500Mode >= 2 )
     {
        // The factor is only ever 0 or 1, and 0.5 just separates the two.
        if( radeon7500Factor < 0.5f )
          radeon7500Factor = 1.0f;
        else
          radeon7500Factor = 0.0f;
        if( Application.loadedLevelName == "Cell" )  // if we are in the cell, turn steam on or off appropriately
        {
           // Steam is shown only while the fix is off.
           if( radeon7500Factor < 0.5f )
              GB_Cell_script.steam_s.active = true;
           else
              GB_Cell_script.steam_s.active = false;
        }
        Shader.SetGlobalFloat("_Radeon7500Factor", radeon7500Factor);
     }
  }
 }  // end of Update()

 public void LateUpdate()
 {
  // fix latent bug where sometimes these get out of sync
  if( !ShellControl_script.ShellFrame.active && !ShellControl_script.ShellTop.active )
     ShellControl_script.ShellBase.active = false;

  // limit frame rate to about 60
  float screenFreq = 60f;
  float targetTime = 1f / screenFreq;
  float elaps = UnityEngine.Time.realtimeSinceStartup - prevRealTime;
  if ( elaps < targetTime )
  {
    // Sleeps out the rest of a 1/60 s frame. Example: 10 ms since the last frame leaves 6.67 ms,
    // truncated to 6 ms, so the cap sits slightly above 60. prevRealTime is taken after the sleep,
    // so the next measurement starts from here.
    System.Threading.Thread.Sleep( ( int ) ( 1000f * (targetTime - elaps) ) );
  }
  prevRealTime = UnityEngine.Time.realtimeSinceStartup;
 }

 /// <summary>
 /// While left shift and C are held, the graphics device name is drawn five times, 12 px apart, in
 /// white, black, red, green and blue.
 /// </summary>
 public void OnGUI()
 {
     if( Input.GetKey( "left shift" ) && Input.GetKey( "c" ) )
     {
         GUIStyle labelStyle = new GUIStyle();
         labelStyle.normal.textColor = Color.white;
         Rect labelPosition = new Rect( 100, 100, 640, 100 );
         GUI.Label( labelPosition, SystemInfo.graphicsDeviceName, labelStyle );
         labelStyle.normal.textColor = Color.black;
         Rect labelPosition2 = new Rect( 100, 100 + 12, 640, 100 );
         GUI.Label( labelPosition2, SystemInfo.graphicsDeviceName, labelStyle );
         labelStyle.normal.textColor = Color.red;
         Rect labelPosition3 = new Rect( 100, 100 + 24, 640, 100 );
         GUI.Label( labelPosition3, SystemInfo.graphicsDeviceName, labelStyle );
         labelStyle.normal.textColor = Color.green;
         Rect labelPosition4 = new Rect( 100, 100 + 36, 640, 100 );
         GUI.Label( labelPosition4, SystemInfo.graphicsDeviceName, labelStyle );
         labelStyle.normal.textColor = Color.blue;
         Rect labelPosition5 = new Rect( 100, 100 + 48, 640, 100 );
         GUI.Label( labelPosition5, SystemInfo.graphicsDeviceName, labelStyle );
     }
 }


 /// <summary>
 /// Every level load lowers the pickup, boss and health HUD frames.
 /// </summary>
 public void OnLevelWasLoaded( int level )
 {
  GameHUD_Pickups.lowerPickupFrame = true;
  GameHUD_Boss.lowerFrame = true;
  GameHUD_Health.lowerFrame = true;
 }


 /*General Functinos available to ALL scripts*/

 public static void Debug( string s )
 {
  Debug( s, 0 );
 }

 public static void Debug( string s, int idx )
 {
  if ( !debugBuild )
    return;

  // Out-of-range indexes are silently ignored, which also covers an empty debugStrings array.
  if( idx < 0 || idx >= debugStrings.Length )
     return;

  debugStrings[idx] = s;
 }

 public static void SDebugClear()
 {
   sdebugIdx = 0;
 }

 /// <summary>
 /// Unlike SSDebug, this never wraps. sdebugIdx advances even in non-debug builds, because the
 /// increment happens before Debug returns.
 /// </summary>
 public static void SDebug( string s )
 {
   Debug( s, sdebugIdx++ );
 }

 /// <summary>
 /// idx is ignored, and the text always goes to the next scrolling line.
 /// </summary>
 public static void SSDebug( string s, int idx )
 {
   SSDebug( s );
 }

 public static void SSDebug( string s )
 {
   if ( sdebugIdx >= 20 )
   {
     for ( int i=0; i<19 && i + 1 < debugStrings.Length; i++ )
       debugStrings[i] = debugStrings[i + 1];
     sdebugIdx = 19;
   }
   Debug( s, sdebugIdx++ );
 }

 // uses variables computed in LeafShooter_script and Player gameObject to get
 // current gameMode.  need it, because a bunch of stuff has to happen at boss time,
 // but not until player reaches the safe place.
 public static GameModeEnum GetGameMode()
 {
  // Checks run in priority order and the first match wins. GM_UNKNOWN, GM_WALKING and
  // GM_COLLECTING are never returned here.
  if( gameMode == GameModeEnum.GM_QUITTING_CREDITS )  // prevents opening shell while quitting
     return GameModeEnum.GM_QUITTING_CREDITS;
  if( ShellControl_script.ShellAndMouse && ShellControl_script.ShellAndMouse.active )
     return GameModeEnum.GM_SHELL;
  if( WalkScratch_script.isRunningForward )
     return GameModeEnum.GM_RUNNING_FWD;
  if( WalkScratch_script.isRunningBackward )
     return GameModeEnum.GM_RUNNING_BCK;
  if( WalkScratch_script.jumpState != WalkScratch_script.JumpStateEnum.NOT ) // for now, not interruptible for checkpoint
     return GameModeEnum.GM_JUMPING;
  return GameModeEnum.GM_STANDING;
 }

 // might be nice to write severity levels 1-7 into errors.txt file so it
 // can be read and parsed for specific levels by equal severity.
 // only write to file when we are not online
 public static void Err( int severity, string message )
 {
    // Severity 3 with message "x" is written as "3: x". Nothing is written when online.
    if( GB.online )
       return;
    FileIO_script.ErrOut( severity.ToString() + ": " + message );
 }

 public static GUITexture GUIT( GameObject obj )
 {
     // Returns null when obj has no GUITexture.
     return (GUITexture)obj.GetComponent( typeof(GUITexture) );
 }

 public static void QuitGameShowCredits()
 {
    FileIO_script.CloseGame( FileIO_script.GameInPlay() );
    // The exit splash itself is raised by Update, which then quits on a key press or when the
    // splash closes.
    performExitSplash = 1;
    CurrentGameModeMusic = GameModeMusicEnum.SHELL;
    ShellControl_script.EnableGamePlayScripts( false );
    ShellControl_script.Button_Restart.active = false;
    ShellControl_script.Button_Home2.active = false;
    ShellControl_script.Button_ReallyQuit.active = false;
    ShellControl_script.ShellBase.active = true;
    // Centres a full-screen rect on the 640x480 layout, e.g. 1920x1200 gives (-640, -360, 1920,
    // 1200).
    GUIT( ShellControl_script.ShellBase ).pixelInset = new Rect( -(Screen.width - 640) / 2, -(Screen.height - 480) / 2,
                                                                Screen.width, Screen.height );
    Application.LoadLevel( LevelControl_script.nameNull );
    ShellControl_script.TerminateShell( false );
 }

 public static void ToggleHints()
 {
    ToggleHints( !TAWindowBase.isActiveHintsDlg );
 }

 public static void ToggleHints( bool value )
 {
    if( value )
       TAWindowBase.RaiseHintsDlg();
    else
       TAWindowBase.LowerHintsDlg();
 }

 public static bool ExpiredVersion()
 {
   if( FileIO_script.IsExpirationDatePassed() )
     return true;
   return false;
 }


 /*
  * Coroutine for proccessing AND fileIO in one big swipe, to be employed using Unity co-routine
  * system.  It takes a url (to the PHP file), a www object, and a particular OnlineGameIO object.
  * OnlineGameIO.RawDataFromServer is called when the transaction is done, which handles conversion
  * of the data.
  */
 public static IEnumerator UploadOnlineRequest( string url, WWWForm form, OnlineGameIO onlineGameIO )
 {
   // Yields until the request finishes. ready is set here only on the error path; on success,
   // w.data goes to RawDataFromServer.
   WWW w = new WWW( url, form );
   while( !w.isDone )
      yield return w;
   if ( w.error != null )
   {
     onlineGameIO.error = string.Copy( w.error );
     onlineGameIO.ready = true;
   }
   else
     onlineGameIO.RawDataFromServer( w.data );
   yield return w;
 }


 // projects P onto the line through P1 and P2
 protected static Vector3 GetPointOnLine( Vector3 P, Vector3 P1, Vector3 P2 )
 {
  Vector3 dir = P2 - P1;
  dir.Normalize();
  // t is the signed distance from P1 along the line and is negative when P lies behind P1. If P1
  // equals P2, Normalize leaves dir at zero and P1 is returned.
  float t = Vector3.Dot( dir, P - P1 );
  return P1 + dir * t;
 }


 /// <summary>
 /// Intersects the line p1 + mu*(p2 - p1) with the sphere of centre sc and radius r by solving
 /// a*mu^2 + b*mu + c = 0, where c works out to |p1 - sc|^2 - r^2. mu 0 is p1 and mu 1 is p2, and
 /// with a positive, mu1 is never below mu2. Example: p1 (0,0,0), p2 (10,0,0), sc (5,0,0), r 2
 /// gives a 100, b -100, c 21, d 1600, so mu1 is 0.7 and mu2 is 0.3, the points at x 7 and x 3.
 /// </summary>
 protected static bool RaySphere( Vector3 p1, Vector3 p2, Vector3 sc, float r, out float mu1, out float mu2 )
 {
  float a, b, c, d;
  Vector3 dp = Vector3.zero;
  dp.x = p2.x - p1.x;
  dp.y = p2.y - p1.y;
  dp.z = p2.z - p1.z;
  a = dp.x * dp.x + dp.y * dp.y + dp.z * dp.z;
  b = 2.0f * (dp.x * (p1.x - sc.x) + dp.y * (p1.y - sc.y) + dp.z * (p1.z - sc.z));
  c = sc.x * sc.x + sc.y * sc.y + sc.z * sc.z;
  c += p1.x * p1.x + p1.y * p1.y + p1.z * p1.z;
  c -= 2.0f * (sc.x * p1.x + sc.y * p1.y + sc.z * p1.z);
  c -= r * r;
  d = b * b - 4.0f * a * c;
  // Reports a miss when the squared segment length is under 0.01 (length under 0.1) or the line
  // passes outside the sphere. Both outputs are then 0.
  if( Mathf.Abs( a ) < 0.01f || d < 0.0f )
  {
     mu1 = 0.0f;
     mu2 = 0.0f;
     return false;   // miss
  }
  mu1 = (-b + Mathf.Sqrt( d )) / (2.0f * a);
  mu2 = (-b - Mathf.Sqrt( d )) / (2.0f * a);
  return true;
 }


 /// <summary>
 /// Picks a point on segment P1-P2. Normally this is the point nearest P, clamped to the segment
 /// ends. If that point lies within radius of P, it is instead a point exactly radius away along
 /// the segment, on the side LD favours. Example: P1 (0,0,0), P2 (10,0,0), P (5,1,0), radius 2: the
 /// nearest point (5,0,0) is only 1 away, so the sphere crossings near x 6.73 and x 3.27 are tried,
 /// and an LD along +x picks x 6.73.
 /// </summary>
 public static Vector3 FindBestBossLocation( Vector3 P, Vector3 LD, Vector3 P1, Vector3 P2, float radius )
 {
   Vector3 PP1, q, q1, q2, pp1q, pp2q;
   float u1, u2;
   int numS;
   PP1 = GetPointOnLine( P, P1, P2 );
   q  = PP1;

   // Ratio of distances along the segment, made negative below when PP1 lies behind P1. Values at
   // or below 0 clamp to P1, and values at or above 1 clamp to P2. E.g. PP1 at x -2 on a 0-10
   // segment gives -0.2.
   float relativeLinePosition = (PP1 - P1).magnitude/(P2 - P1).magnitude; // 0-1
   if ( Vector3.Dot((PP1 - P1), (P2 - P1)) < 0.0f )
     relativeLinePosition = -relativeLinePosition;

   if ( relativeLinePosition <= 0.0f )
     q = P1;
   if ( relativeLinePosition >= 1.0f )
     q = P2;
   if ( (q - P).sqrMagnitude >= radius * radius )
     return q;

   // q is within radius of P, find point on PP1->P2 or PP1->P1, depending on which closer to LD (last C dir)
   if ( !RaySphere( P1, P2, P, radius, out u1, out u2 ) )
     SSDebug( "RaySphere outside of ogre line" );
   // When RaySphere misses, u1 and u2 are both 0, so both range tests below pass and the result is
   // P1.
   q1   = Vector3.zero;
   q2   = Vector3.zero;
   numS = 0; // number of intersections on the ogre line
   // Only crossings with a parameter in 0..1 lie on the segment. q1 always holds the first one
   // found and q2 the second.
   if ( u1 >= 0 && u1 <= 1 )
   {
     numS++;
     q1 = P1 + u1 * (P2 - P1);
   }
   if ( u2 >= 0 && u2 <= 1 )
   {
     numS++;
     if ( numS == 1 )
       q1 = P1 + u2 * (P2 - P1);
     else
       q2 = P1 + u2 * (P2 - P1);
   }
   if ( numS == 0 )
     SSDebug( "numS == 0" );  // NaN?

   // No crossing on the segment happens when both ends lie inside the sphere. The clamped nearest
   // point is then returned as is.
   if ( numS == 0 )  // nowhere to go
     return q;

   q = q1;

   if ( numS > 1 )
   {
     Vector3 LL = LD;
     pp1q = q1 - P;
     pp2q = q2 - P;
     pp1q.Normalize();
     pp2q.Normalize();
     // The crossing whose direction from P lines up better with LD wins, and a tie keeps q1. LD is
     // not normalised, which does not change which dot product is larger.
     if ( Vector3.Dot(LL, pp2q) > Vector3.Dot(LL, pp1q) )
       q = q2;
   }

   return q;
 }

 public void OnApplicationQuit()
 {
     FileIO_script.CloseGame();
     Screen.fullScreen = false;
 }
}
