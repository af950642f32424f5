/*
 * Keeps the game's window tree in static state: one full-screen root window owns every dialog,
 * splash, cover and HUD. Update, called each frame on this MonoBehaviour, first dispatches events
 * through the root and then runs the integer action codes queued by PostAnAction, creating or
 * disabling windows in posting order. Most Raise methods and every Lower method post a code, while
 * a few raises build their window at once. Arguments for queued creations travel in shared static
 * fields that are read when the action runs. SynchronousAwake must run first, since it builds the
 * root and the action list.
 */
using UnityEngine; 

public class TAWindowBase : MonoBehaviour
{
    /// <summary>
    /// Capacity of actionList. At most 10 actions can wait between two Update passes; PostAnAction
    /// reports the 11th through GB.Err and does not queue it.
    /// </summary>
    private const int maxNumPendingActions = 10;

    // what gets drawn, and therefore gets events first
    protected static TextureWindow          rootWindow;                 // main parent
    
    // reusable windows
    public static IntroSplashWindow         introSplashWindow;          
    public static ExitSplashWindow          exitSplashWindow;
    
    public static TextureWindow             preGameShell = null; 
    public static TextureWindow             inGameShell = null; 

    /// <summary>
    /// Set by RaiseOptionsDlg directly or by case 9 in Update, and cleared by case 10. Every dialog
    /// field below follows the same create-only-if-null rule, so this class keeps at most one
    /// instance of each at a time.
    /// </summary>
    public static OptionsDlg                optionsDlg = null;
    public static FrameRateAdjustDlg        frameRateAdjustDialog = null;   
    public static KeepResDlg                keepResDialog = null;   
    
    public static CheckpointText            checkpointText = null;          
    public static UpgradeDlg                upgradeDlg = null;
    public static WriteAcessAbortDlg        writeAcessAbortDlg = null;
    
    public static HintsDlg                  hintsDlg = null;
    
    public static RestartDiedCover          restartDiedCover = null;
    public static ResultsFrame              resultsFrame = null;
    
    public static RepeatSplashWindow        repeatSplashWindow = null;
    
    public static RecycleFrame              recycleFrame = null;
    
    public static MapFrame                  mapFrame = null;
    
    public static WinnerFrame               winnerFrame = null;
    
    public static RetraceDiedCover          retraceDiedCover = null;
    
    public static DropResDlg                dropResDialog = null;  
    
    public static AdjustBrightnessDlg       adjustBrightnessDialog = null;   
    
    public static UseNumberPadDlg           useNumberPadDialog = null;
    
    public static UseAdminDlg               useAdminDialog = null;       

    // this has to be a static so it stays around
    public static GameHUD[]                 gameHUD;
    /// <summary>
    /// Used only to size gameHUD in SynchronousAwake, so changing it later has no effect until the
    /// next awake. RaiseGameHUD builds windows only for indices 0 to 2, and any index outside
    /// 0..maxNumHUDs-1 throws IndexOutOfRangeException when the array is indexed.
    /// </summary>
    public static int                       maxNumHUDs = 10;
        
    // stuff for managing the action queue
    public static int[]                     actionList;
    /// <summary>
    /// Counts the filled slots at the front of actionList, in posting order. PostAnAction appends
    /// to the list, and Update resets the count to 0 once it has run them all.
    /// </summary>
    public static int                       numPendingActions;
    
    // stuff for SetHudGameValue
    public static int                       gameHUDIdx;
    
    // RestartDiedCover variables
    public static bool                      died;
    /// <summary>
    /// died and fadeToBlackTime are shared by RaiseRestartDied and RaiseRetraceDied and are read
    /// only when case 23 or 35 constructs its cover. If both are raised before the next Update,
    /// both covers get the values from the later call.
    /// </summary>
    public static float                     fadeToBlackTime;
    
    // for CheckpointText
    public static bool showText;
    
    // for hintsDlg
    public static int hintsIdx;
    
    // for use admin dlg
    public static int useAdminDlgMode;
    
    // kluge for optionsDlg
    public static bool changeNoUpdateValue; 
    /// <summary>
    /// changeNoUpdateValue decides whether case 14 (the KeepRes lower) sets GB.noUpdate back to
    /// false, and changeNoUpdateValue2 does the same for case 41 (the brightness lower). The
    /// parameterless lower overloads set them true.
    /// </summary>
    public static bool changeNoUpdateValue2; 
    
    // stuff to see if a dlg is currently open
    public static bool isActiveIntroSplash;
    /// <summary>
    /// Most of these flags are set by their Raise call at posting time, before the window exists,
    /// and are cleared only when the matching lower runs in Update. The hints flag is the
    /// exception: it is set only when case 19 actually creates the dialog.
    /// </summary>
    public static bool isActiveExitSplash;
    public static bool isActivePreGameShell;
    public static bool isActiveInGameShell;
    public static bool isActiveOptionsDlg;
    public static bool isActiveFrameRateAdjust;
    public static bool isActiveKeepRes;
    public static bool isActiveCheckpoint;
    public static bool isActiveUpgradeDlg;
    public static bool isActiveHintsDlg;
    public static bool isActiveRestartDied;
    public static bool isActiveResultsFrame;
    public static bool isActiveRepeatSplash;
    public static bool isActiveRecycleFrame;
    public static bool isActiveMapFrame;
    public static bool isActiveWinnerFrame;
    public static bool isActiveRetraceDied;
    public static bool isActiveDropRes;
    
    // call from awake
    public static void SynchronousAwake()
    {
        // Resets every static to its start state: a new root sized to the current screen, all
        // flags false, all window references null, and empty HUD and action arrays. Until this
        // runs, direct raises fail with a null reference in rootWindow.AddChild, and PostAnAction
        // ignores posts because actionList is null. Windows referenced before a reset are not
        // disabled here.
        rootWindow = new TextureWindow(0, 0, Screen.width, Screen.height, "WindowBase");
        
        isActiveIntroSplash = false;
        isActiveExitSplash = false;
        isActivePreGameShell = false;
        isActiveInGameShell = false;
        isActiveOptionsDlg = false;
        isActiveFrameRateAdjust = false;
        isActiveKeepRes = false;
        isActiveCheckpoint = false;
        isActiveUpgradeDlg = false;
        isActiveHintsDlg = false;
        isActiveRestartDied = false;
        isActiveResultsFrame = false;
        isActiveRepeatSplash = false;
        isActiveRecycleFrame = false;
        isActiveMapFrame = false;
        isActiveWinnerFrame = false;
        isActiveRetraceDied = false;
        isActiveDropRes = false;
        
        introSplashWindow = null;
        exitSplashWindow = null;
        preGameShell = null; 
        inGameShell = null; 
        optionsDlg = null;
        frameRateAdjustDialog = null;   
        keepResDialog = null; 
        checkpointText = null;
        upgradeDlg = null;
        writeAcessAbortDlg = null;
        hintsDlg = null;
        restartDiedCover = null;
        resultsFrame = null;
        repeatSplashWindow = null;        
        recycleFrame = null;
        mapFrame = null;
        winnerFrame = null;
        retraceDiedCover = null;
        dropResDialog = null; 
        adjustBrightnessDialog = null;
        useNumberPadDialog = null;
        useAdminDialog = null;
        
        // Slots start null. RaiseGameHUD fills a slot and case 22 empties it again.
        gameHUD = new GameHUD[maxNumHUDs];     
        
        actionList = new int[maxNumPendingActions];
        numPendingActions = 0;
        
        hintsIdx = 0;
        
        useAdminDlgMode = 0;
        
        changeNoUpdateValue = false;
        changeNoUpdateValue2 = false;
    }
    
    // at the start of a new level, this will get eveything caught up to the resized stuff at the start of the main update
    public static void ForceRootPropogateResize()
    {
        // Pushes the root's current rectangle down to its children without changing the root
        // itself. Unlike ScreenResolutionChanged, it does not re-read Screen.width and
        // Screen.height.
        rootWindow.PropogateResize();
    }
    
    // called when a resize/fullscreen event has happened
    public static void ScreenResolutionChanged()
    {
        // The root sits at the screen origin, so its local (X, Y) and world (wX, wY) coordinates
        // are both reset to 0. Its size is then taken from the new screen and propagated to the
        // children.
        rootWindow.wX = 0;
        rootWindow.X = 0;
        rootWindow.wY = 0;
        rootWindow.Y = 0;
        rootWindow.W = Screen.width;
        rootWindow.H = Screen.height;

        rootWindow.PropogateResize();
    }

    public static void RaiseIntroSplash()
    {
        // Codes are matched by the switch in Update, where case 1 creates this splash. Most lower
        // codes are one above their raise code; 39 redraws the hints, and codes of 100 or more
        // lower a HUD.
        PostAnAction(1);
        isActiveIntroSplash = true;
    }
    public static void LowerIntroSplash()
    {
        // If no splash exists when case 2 runs, it only clears the field and the flag.
        PostAnAction(2);
    }
    
    public static void RaiseExitSplash()
    {
        PostAnAction(3);
        isActiveExitSplash = true;
    }
    public static void LowerExitSplash()
    {
        PostAnAction(4);
    }
    
    public static void RaisePreGameShell()
    {
        PostAnAction(5);
        isActivePreGameShell = true;
    }
    public static void LowerPreGameShell()
    {
        PostAnAction(6);
    }
                    
    public static void RaiseInGameShell()
    {
        PostAnAction(7);
        isActiveInGameShell = true;
    }
    public static void LowerInGameShell()
    {
        PostAnAction(8);
    }
    
    public static void RaiseOptionsDlg()
    {        
        if (optionsDlg == null)
        {
            // Built here rather than through case 9, so the dialog is already a child of the root
            // when this returns. The +1 shifts the centred 640x480 frame by one pixel: at 1024x768
            // this gives x 193, y 145. A repeat raise while the dialog is open only sets the flag
            // and GB.noUpdate again.
            optionsDlg = new OptionsDlg((Screen.width - 640) / 2 + 1, (Screen.height - 480) / 2 + 1, 640, 435, "OptionsDlg");  
            rootWindow.AddChild(optionsDlg);
        }
        isActiveOptionsDlg = true;
        GB.noUpdate = true;
    }
    
    public static void LowerOptionsDlg()
    {        
        // Case 10 disables the dialog and clears optionsDlg and isActiveOptionsDlg. It does not
        // touch the GB.noUpdate value that the raise set.
        PostAnAction(10);
    }
    
    public static void SetSlidersToCurrentOptions()
    {
        // Does nothing unless the dialog is both flagged active and built. For the options dialog,
        // RaiseOptionsDlg sets both together.
        if (isActiveOptionsDlg && optionsDlg != null)
        {
            optionsDlg.SetSlidersToCurrentOptions();
        }
    }

    public static void RaiseFrameRateAdjust()
    {
        PostAnAction(11);
        isActiveFrameRateAdjust = true;
    }
    public static void LowerFrameRateAdjust()
    {
        PostAnAction(12);
    }
    
    public static void RaiseKeepRes()
    {
        PostAnAction(13);
        isActiveKeepRes = true;
    }
    public static void LowerKeepRes()
    {
        // The parameterless form always lets case 14 clear GB.noUpdate. LowerKeepRes(false) closes
        // the dialog but leaves GB.noUpdate as it is.
        changeNoUpdateValue = true;
        PostAnAction(14);
    }
    public static void LowerKeepRes(bool b)
    {
        changeNoUpdateValue = b;
        PostAnAction(14);
    }
    
    public static void RaiseCheckpoint()
    {
        // Defaults to showing the checkpoint text.
        RaiseCheckpoint(true);
    }
    
    public static void RaiseCheckpoint(bool _showText)
    {
        // showText is read only when case 15 constructs CheckpointText. If a checkpoint window
        // already exists, the new value does not reach it.
        showText = _showText;
        PostAnAction(15);
        isActiveCheckpoint = true;
    }
    
    public static void LowerCheckpoint()
    {
        PostAnAction(16);
    }

    public static void RaiseUpgradeDlg()
    {
        PostAnAction(17);
        isActiveUpgradeDlg = true;
    }
    public static void LowerUpgradeDlg()
    {
        PostAnAction(18);
    }
    
    public static void RaiseWriteAccessAbort(string writeDirectory)
    {
        // Built immediately; this class never queues or lowers it. Later calls while it exists
        // keep the first writeDirectory. With no +1 offset, at 800x600 the dialog is placed at
        // (80, 60).
        if (writeAcessAbortDlg == null)
        {
            writeAcessAbortDlg = new WriteAcessAbortDlg((Screen.width - 640) / 2, (Screen.height - 480) / 2, 640, 480, "WriteAcessAbortDlg", writeDirectory);  
            rootWindow.AddChild(writeAcessAbortDlg);
        }
    }
    
    public static void RaiseHintsDlg()
    {
        // Does not set isActiveHintsDlg. Case 19 sets it only if it creates the dialog, and that
        // requires FileIO_script.GameInPlay() to be true when the action runs, not when it was
        // posted.
        PostAnAction(19);
    }
    public static void LowerHintsDlg()
    {
        PostAnAction(20);
    }
    
    public static void RedrawHints()
    {
        // Case 39 calls RedrawHints on the dialog if it exists by then; otherwise it does nothing.
        PostAnAction(39);
    }
    
    public static void SetHints(int idx)
    {
        // hintsIdx is stored even when no dialog is open, so case 19 applies the latest index when
        // it builds HintsDlg. The flag is set only right after case 19 creates hintsDlg, so
        // hintsDlg is non-null here.
        hintsIdx = idx;  
        if (isActiveHintsDlg)
        {
            hintsDlg.SetHints(hintsIdx);
        }
    }

    public static void RaiseRestartDied(bool _died, float _fadeToBlackTime)
    {        
        // Posting before storing the arguments works because they are read only in Update, after
        // this method has returned.
        PostAnAction(23);
        isActiveRestartDied = true;
        died = _died;
        fadeToBlackTime = _fadeToBlackTime;
    }
    public static void LowerRestartDied()
    {
        PostAnAction(24);
    }
    
    public static void RaiseResultsFrame()
    {        
        if (resultsFrame == null)
        {
            // Created here rather than queued, like the options dialog. Using the one-pixel
            // centring, an 800x600 screen gives (81, 61).
            resultsFrame = new ResultsFrame((Screen.width - 640) / 2 + 1, (Screen.height - 480) / 2 + 1, 640, 480, "Results Frame");      
            rootWindow.AddChild(resultsFrame);
        }
        isActiveResultsFrame = true;
        GB.noUpdate = true;
    }
    
    public static void LowerResultsFrame()
    {        
        // Case 26 disables and clears the frame but leaves the GB.noUpdate value set by the raise.
        PostAnAction(26);
    }

    public static void RaiseRepeatSplash()
    {
        PostAnAction(27);
        isActiveRepeatSplash = true;
    }
    public static void LowerRepeatSplash()
    {        
        PostAnAction(28);
    }

    public static void RaiseRecycleFrame()
    {        
        if (recycleFrame == null)
        {
            recycleFrame = new RecycleFrame((Screen.width - 640) / 2 + 1, (Screen.height - 480) / 2 + 1, 640, 480, "Recycle Frame", 5.0f);      
            rootWindow.AddChild(recycleFrame);
        }
        isActiveRecycleFrame = true;
        GB.noUpdate = true;
    }
    
    public static void LowerRecycleFrame()
    {        
        PostAnAction(30);
    }
    
    public static void RaiseMapFrame()
    {        
        if (mapFrame == null)
        {
            mapFrame = new MapFrame((Screen.width - 640) / 2 + 1, (Screen.height - 480) / 2 + 1, 640, 435, "Map Frame");      
            rootWindow.AddChild(mapFrame);
        }
        isActiveMapFrame = true;
        GB.noUpdate = true;
    }
    
    public static void LowerMapFrame()
    {        
        PostAnAction(32);
    }

    public static void RaiseGameHUD(int _gameHUDIdx)
    {
        // Builds the HUD right away instead of through the queue, and only while a game is in play
        // and the slot is empty, so repeat raises do nothing. Indices 0, 1 and 2 select the
        // Pickups, Boss and Health HUD classes, each constructed with a zero rectangle.
        if (gameHUD[_gameHUDIdx] == null && FileIO_script.GameInPlay())
        {
            switch (_gameHUDIdx)
            {
            case 0: gameHUD[_gameHUDIdx] = new GameHUD_Pickups(0, 0, 0, 0, "GameHUD_Pickups"); break;
            case 1: gameHUD[_gameHUDIdx] = new GameHUD_Boss(0, 0, 0, 0, "GameHUD_Boss"); break;
            case 2: gameHUD[_gameHUDIdx] = new GameHUD_Health(0, 0, 0, 0, "GameHUD_Health"); break;
            }
            rootWindow.AddChild(gameHUD[_gameHUDIdx]);
        }
    }
    
    public static void LowerGameHUD(int _gameHUDIdx)
    {
        // Encodes the index as 100 + index; for example, LowerGameHUD(1) posts 101.
        PostAnAction(100 + _gameHUDIdx);
    }
    
    public static void RaiseWinnerFrame()
    {        
        PostAnAction(33);
        isActiveWinnerFrame = true;
    }
    
    public static void LowerWinnerFrame()
    {        
        PostAnAction(34);
    }
    
    public static void RaiseRetraceDied(bool _died, float _fadeToBlackTime)
    {        
        PostAnAction(35);
        isActiveRetraceDied = true;
        died = _died;
        fadeToBlackTime = _fadeToBlackTime;
    }
    public static void LowerRetraceDied()
    {
        PostAnAction(36);
    }
    
    public static void RaiseDropRes()
    {
        PostAnAction(37);
        isActiveDropRes = true;
    }
    public static void LowerDropRes()
    {
        PostAnAction(38);
    }
    
    public static void RaiseAdjustBrightness()
    {
        PostAnAction(40);
    }
    
    public static void LowerAdjustBrightness()
    {
        changeNoUpdateValue2 = true;
        PostAnAction(41);
    }
    public static void LowerAdjustBrightness(bool b)
    {
        changeNoUpdateValue2 = b;
        PostAnAction(41);
    }
    

    public static void RaiseUseNumberPad()
    {
        PostAnAction(42);
    }
    
    public static void LowerUseNumberPad()
    {
        PostAnAction(43);
    }
    
    public static void RaiseUseAdmin(int _useAdminDlgMode)
    {
        // useAdminDlgMode is read only when case 44 constructs UseAdminDlg, so it does not change
        // a dialog that is already open.
        useAdminDlgMode = _useAdminDlgMode;
        PostAnAction(44);
    }
    
    public static void LowerUseAdmin()
    {
        PostAnAction(45);
    }

    
    /// <summary>
    /// Event handlers called during ProcessEvents may post actions, as the number pad dialog's OK
    /// button does. Those actions run later in this same call, so queued creations and disables
    /// happen only after dispatch has returned. Actions posted while the loop runs are appended and
    /// still handled in this pass, because numPendingActions is re-read on every iteration.
    /// </summary>
    public void Update()
    {
        // first, dispatch the root Window
        Window.ProcessEvents(rootWindow);
        
        // next, handle the pending actions on the original thread
        for (int i = 0; i < numPendingActions; i++)
        {
            // a game HUD lower carries its HUD index in the action value
            if (actionList[i] >= 100)
            {
                // gameHUDIdx is shared, but it is set right before the rewritten code 22 is
                // handled in this same iteration, so each HUD lower uses its own index. For
                // example, 102 gives gameHUDIdx 2 and then case 22.
                gameHUDIdx = actionList[i] - 100;
                actionList[i] = 22;
            }
            switch (actionList[i])
            {
            case 1:
                if (introSplashWindow == null)
                {
                    // Full-screen windows take the root's world position and size, so they match
                    // the screen as of the last resize.
                    introSplashWindow = new IntroSplashWindow(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "Intro Splash");  
                    rootWindow.AddChild(introSplashWindow);
                }
            break;
            
            case 2:                
                if (introSplashWindow != null)
                {
                    // Every lower case follows this pattern: disable the window if one exists,
                    // then null the field and clear its flag. A lower with nothing open therefore
                    // only resets state.
                    introSplashWindow.Disable(true);  
                }
                introSplashWindow = null;
                isActiveIntroSplash = false;
            break;

            case 3:
                if (exitSplashWindow == null)
                {
                    exitSplashWindow = new ExitSplashWindow(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "Exit Splash");  
                    rootWindow.AddChild(exitSplashWindow);
                }            
            break;
            
            case 4:                
                if (exitSplashWindow != null)
                {
                    exitSplashWindow.Disable(true);
                }
                exitSplashWindow = null;
                isActiveExitSplash = false;
            break;
            
            case 5:
                // no longer exists
            break;
            
            case 6:                
                if (preGameShell != null)
                {
                    preGameShell.Disable(true);
                }
                preGameShell = null;
                isActivePreGameShell = false;
            break;
            
            case 7:
                // no longer exists
            break;
            
            case 8:                
                if (inGameShell != null)
                {
                    inGameShell.Disable(true);
                }
                inGameShell = null;
                isActiveInGameShell = false;
            break;

            case 9: 
                if (optionsDlg == null)
                {
                    optionsDlg = new OptionsDlg((Screen.width - 640) / 2 + 1, (Screen.height - 480) / 2 + 1, 640, 435, "OptionsDlg");  
                    rootWindow.AddChild(optionsDlg);
                }
            break;
            
            case 10:            
                if (optionsDlg != null)
                {
                    optionsDlg.Disable(true);
                }
                optionsDlg = null;
                isActiveOptionsDlg = false;
            break;

            case 11: 
                if (frameRateAdjustDialog == null)
                {
                    frameRateAdjustDialog = new FrameRateAdjustDlg(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "FrameRateAdjustDlg");  
                    rootWindow.AddChild(frameRateAdjustDialog);
                }
            break;
            
            case 12:            
                if (frameRateAdjustDialog != null)
                {
                    frameRateAdjustDialog.Disable(true);
                }
                frameRateAdjustDialog = null;
                isActiveFrameRateAdjust = false;
            break;

            case 13: 
                if (keepResDialog == null)
                {
                    const int overrideW = -1; // w centered
                    const int overrideH = 100; // h adjust
                    
                    int temp_w = 400;
                    int temp_h = 200;
                    int pos_x = overrideW;
                    
                    // center if overrided
                    if (overrideW == -1)
                    {
                        // With overrideW fixed at -1, this branch always runs and centres the
                        // 400-wide dialog in a 640-wide frame: 320 - 200 = 120.
                        pos_x = (320 - temp_w / 2); // i'm assuming the screen is at least 640x480
                    }
                    
                    // set the position to what it originally was in 640 x 480
                    // then adjust for the case where the screen is bigger
                    int temp_x = ((Screen.width - 640) / 2) + pos_x;
                    // The frame is shifted by half the extra screen size. At 1024x768 the dialog
                    // lands at (192 + 120, 144 + 100) = (312, 244), centred horizontally and 100
                    // rows below the frame top.
                    int temp_y = ((Screen.height - 480) / 2) + overrideH;
                
                    keepResDialog = new KeepResDlg(temp_x, temp_y, temp_w, temp_h, "KeepResDlg");  

                    // GB.noUpdate is set here, so the matching lower uses changeNoUpdateValue to
                    // decide whether to clear it.
                    GB.noUpdate = true;       
                    rootWindow.AddChild(keepResDialog);
                }
            break;
            
            case 14:            
                if (keepResDialog != null)
                {
                    keepResDialog.Disable(true);
                }
                keepResDialog = null;
                isActiveKeepRes = false;
                
                // changeNoUpdateValue is not reset here, so it keeps whatever the last
                // LowerKeepRes call stored.
                if (changeNoUpdateValue)
                {
                    GB.noUpdate = false;
                    if (GB.ND) GB.SSDebug("2");
                }
            break;

            case 15: 
                if (checkpointText == null)
                {
                    // Uses showText as it stands when this action runs.
                    checkpointText = new CheckpointText(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "CheckpointText", showText);  
                    rootWindow.AddChild(checkpointText);
                }
            break;
            
            case 16:            
                if (checkpointText != null)
                {
                    checkpointText.Disable(true);
                }
                checkpointText = null;
                isActiveCheckpoint = false;
            break;

            case 17: 
                if (upgradeDlg == null)
                {
                    const int overrideW = -1; // w centered
                    const int overrideH = -1; // h centered
                    
                    int temp_w = 520; // the width of the dlg
                    int temp_h = 370; // the height of the dlg
                    int pos_x = overrideW;
                    int pos_y = overrideH;
                    
                    // center if overrided
                    if (overrideW == -1)
                    {
                        pos_x = (320 - temp_w / 2); // i'm assuming the screen is at least 640x480 -- this is the notion of the x-pos of dlg
                    }
                    
                    // center if overrided
                    if (overrideH == -1)
                    {
                        pos_y = (240 - temp_h / 2); // i'm assuming the screen is at least 640x480 -- this is the notion of the y-pos of dlg
                    }                    
                    
                    // set the position to what it originally was in 640 x 480
                    // then adjust for the case where the screen is bigger
                    int temp_x = ((Screen.width - 640) / 2) + pos_x;
                    // For 520x370, pos is (320 - 260, 240 - 185) = (60, 55). At 800x600 the dialog
                    // is placed at (80 + 60, 60 + 55) = (140, 115), centred on screen.
                    int temp_y = ((Screen.height - 480) / 2) + pos_y;
                
                    upgradeDlg = new UpgradeDlg(temp_x, temp_y, temp_w, temp_h, "UpgradeDlg");  
                    rootWindow.AddChild(upgradeDlg);
                    // GB.noUpdate is set after AddChild here, and case 18 does not clear it.
                    GB.noUpdate = true;
                }
            break;
            
            case 18:            
                if (upgradeDlg != null)
                {
                    upgradeDlg.Disable(true);
                }
                upgradeDlg = null;
                isActiveUpgradeDlg = false;
            break;
            
            case 19: 
                // Without a game in play when this runs, the request is dropped and
                // isActiveHintsDlg stays false.
                if (hintsDlg == null && FileIO_script.GameInPlay())
                {
                    hintsDlg = new HintsDlg(0, 0, 0, 0, "HintsDlg");
                    // The stored index is applied before the dialog joins the tree, so it starts
                    // with the latest hints.
                    hintsDlg.SetHints(hintsIdx);
                    rootWindow.AddChild(hintsDlg);
                    isActiveHintsDlg = true;
                }
            break;
            
            case 20:            
                if (hintsDlg != null)
                {
                    hintsDlg.Disable(true);
                }
                hintsDlg = null;
                isActiveHintsDlg = false;
            break;
            
            case 39:            
                if (hintsDlg != null)
                {
                    hintsDlg.RedrawHints();
                }
            break;
            
            case 21:
                // This slot was used earlier and had to be removed
            break;
            
            case 22:
                if (gameHUD[gameHUDIdx] != null) gameHUD[gameHUDIdx].Disable(true);
                gameHUD[gameHUDIdx] = null;
            break;
            
            case 23: 
              if (restartDiedCover == null)
                {
                    restartDiedCover = new RestartDiedCover(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "RestartDiedCover", died, fadeToBlackTime);  
                    rootWindow.AddChild(restartDiedCover);
                }
            break;
            
            case 24:            
                if (restartDiedCover != null)
                {
                    restartDiedCover.Disable(true);
                }
                restartDiedCover = null;
                isActiveRestartDied = false;
            break;

            case 25:
                // no nothing -- removed
            break;
            
            case 26:
                if (resultsFrame != null)
                {
                    resultsFrame.Disable(true);
                }
                resultsFrame = null;
                isActiveResultsFrame = false;
            break;

            case 27: 
                if (repeatSplashWindow == null)
                {
                    repeatSplashWindow = new RepeatSplashWindow(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "Repeat Splash");  
                    rootWindow.AddChild(repeatSplashWindow);
                }
            break;
                            
            case 28:
                if (repeatSplashWindow != null)
                {
                    repeatSplashWindow.Disable(true);
                }
                repeatSplashWindow = null;
                isActiveRepeatSplash = false;
            break;
            
            case 29:
                // no nothing -- removed
            break;
            
            case 30:
                if (recycleFrame != null)
                {
                    recycleFrame.Disable(true);
                }
                recycleFrame = null;
                isActiveRecycleFrame = false;
            break;    
            
            case 31:
                // no nothing -- removed
            break;
            
            case 32:
                if (mapFrame != null)
                {
                    mapFrame.Disable(true);
                }
                mapFrame = null;
                isActiveMapFrame = false;
            break;

            case 33: 
                if (winnerFrame == null)
                {
                    winnerFrame = new WinnerFrame(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "Winner Frame");  
                    rootWindow.AddChild(winnerFrame);
                }
            break;
                            
            case 34:
                if (winnerFrame != null)
                {
                    winnerFrame.Disable(true);
                }
                winnerFrame = null;
                isActiveWinnerFrame = false;
            break;        

            case 35: 
                if (retraceDiedCover == null)
                {
                    retraceDiedCover = new RetraceDiedCover(rootWindow.wX, rootWindow.wY, rootWindow.W, rootWindow.H, "RetraceDiedCover", died, fadeToBlackTime);  
                    rootWindow.AddChild(retraceDiedCover);
                }
            break;
            
            case 36:            
                if (retraceDiedCover != null)
                {
                    retraceDiedCover.Disable(true);
                }
                retraceDiedCover = null;
                isActiveRetraceDied = false;
            break;
            
            case 37: 
                if (dropResDialog == null)
                {
                    const int overrideW = -1; // w centered
                    const int overrideH = 100; // h adjust
                    
                    int temp_w = 530;
                    int temp_h = 330;
                    int pos_x = overrideW;
                    
                    // center if overrided
                    if (overrideW == -1)
                    {
                        pos_x = (320 - temp_w / 2); // i'm assuming the screen is at least 640x480
                    }
                    
                    // set the position to what it originally was in 640 x 480
                    // then adjust for the case where the screen is bigger
                    int temp_x = ((Screen.width - 640) / 2) + pos_x;
                    // For a width of 530, pos_x = 320 - 265 = 55. The y position is 100 rows below
                    // the top of the centred 640x480 frame.
                    int temp_y = ((Screen.height - 480) / 2) + overrideH;
                
                    dropResDialog = new DropResDlg(temp_x, temp_y, temp_w, temp_h, "DropResDlg");  

                    GB.noUpdate = true;       
                    rootWindow.AddChild(dropResDialog);
                }
            break;
            
            case 38:            
                if (dropResDialog != null)
                {
                    dropResDialog.Disable(true);
                }
                dropResDialog = null;
                isActiveDropRes = false;
                
                // Case 38 always clears GB.noUpdate; unlike cases 14 and 41, no flag controls it.
                GB.noUpdate = false;       
                if (GB.ND) GB.SSDebug("3");
            break;       

            case 40: 
                if (adjustBrightnessDialog == null) 
                {
                    const int overrideW = -1; // w centered
                    const int overrideH = -1; // h centered
                    
                    int temp_w = 250;
                    int temp_h = 150;
                    int pos_x = overrideW;
                    int pos_y = overrideH;
                    
                    // center if overrided
                    if (overrideW == -1)
                    {
                        pos_x = (320 - temp_w / 2); // i'm assuming the screen is at least 640x480
                    }
                    
                    // center if overrided
                    if (overrideH == -1)
                    {
                        pos_y = (240 - temp_h / 2); // i'm assuming the screen is at least 640x480
                    }                    
                    
                    // set the position to what it originally was in 640 x 480
                    // then adjust for the case where the screen is bigger
                    int temp_x = ((Screen.width - 640) / 2) + pos_x;
                    // For 250x150, pos is (195, 165). At 1024x768 the dialog sits at (387, 309).
                    int temp_y = ((Screen.height - 480) / 2) + pos_y;
                
                    adjustBrightnessDialog = new AdjustBrightnessDlg(temp_x, temp_y, temp_w, temp_h, "AdjustBrightnessDlg");  
                    
                    GB.noUpdate = true;       
                    rootWindow.AddChild(adjustBrightnessDialog);
                }
            break;
            
            case 41:            
                if (adjustBrightnessDialog != null)
                {
                    adjustBrightnessDialog.Disable(true);
                }
                adjustBrightnessDialog = null;             
                if (changeNoUpdateValue2)
                {
                    GB.noUpdate = false;
                    if (GB.ND) GB.SSDebug("4");
                }
            break;
            

            case 42: 
                if (useNumberPadDialog == null)
                {
                    const int overrideW = -1; // w centered
                    const int overrideH = -1; // h centered
                    
                    int temp_w = 320;
                    int temp_h = 170;
                    int pos_x = overrideW;
                    int pos_y = overrideH;
                    
                    // center if overrided
                    if (overrideW == -1)
                    {
                        pos_x = (320 - temp_w / 2); // i'm assuming the screen is at least 640x480
                    }
                    
                    // center if overrided
                    if (overrideH == -1)
                    {
                        pos_y = (240 - temp_h / 2); // i'm assuming the screen is at least 640x480
                    }                    
                    
                    // set the position to what it originally was in 640 x 480
                    // then adjust for the case where the screen is bigger
                    int temp_x = ((Screen.width - 640) / 2) + pos_x;
                    // For 320x170, pos is (160, 155). At 800x600 the dialog sits at (240, 215).
                    int temp_y = ((Screen.height - 480) / 2) + pos_y;
                
                    useNumberPadDialog = new UseNumberPadDlg(temp_x, temp_y, temp_w, temp_h, "UseNumberPadDlg");  
                    
                    // The UseNumberPadDlg constructor already sets GB.noUpdate, so this sets it
                    // again. Case 43 clears it unconditionally.
                    GB.noUpdate = true;       
                    rootWindow.AddChild(useNumberPadDialog);
                }
            break;
            
            case 43:            
                if (useNumberPadDialog != null)
                {
                    useNumberPadDialog.Disable(true);
                }
                useNumberPadDialog = null;             
                GB.noUpdate = false;
                if (GB.ND) GB.SSDebug("5");
            break;


            case 44: 
                if (useAdminDialog == null)
                {
                    const int overrideW = -1; // w centered
                    const int overrideH = -1; // h centered
                    
                    int temp_w = 250;
                    int temp_h = 150;
                    int pos_x = overrideW;
                    int pos_y = overrideH;
                    
                    // center if overrided
                    if (overrideW == -1)
                    {
                        pos_x = (320 - temp_w / 2); // i'm assuming the screen is at least 640x480
                    }
                    
                    // center if overrided
                    if (overrideH == -1)
                    {
                        pos_y = (240 - temp_h / 2); // i'm assuming the screen is at least 640x480
                    }                    
                    
                    // set the position to what it originally was in 640 x 480
                    // then adjust for the case where the screen is bigger
                    int temp_x = ((Screen.width - 640) / 2) + pos_x;
                    int temp_y = ((Screen.height - 480) / 2) + pos_y;
                
                    // Uses the same 250x150 centring as case 40 and passes the useAdminDlgMode
                    // stored by the latest RaiseUseAdmin.
                    useAdminDialog = new UseAdminDlg(temp_x, temp_y, temp_w, temp_h, "UseNumberPadDlg", useAdminDlgMode);  
                    
                    GB.noUpdate = true;       
                    rootWindow.AddChild(useAdminDialog);
                }
            break;
            
            case 45:            
                if (useAdminDialog != null)
                {
                    useAdminDialog.Disable(true);
                }
                useAdminDialog = null;             
                GB.noUpdate = false;
                if (GB.ND) GB.SSDebug("6");
            break;
            
            }
            
            // Clears the slot to 0, a code that no case handles. After the loop, numPendingActions
            // returns to 0, so each posted action runs exactly once.
            actionList[i] = 0;            
        }
        
        // now, all the actions have been resolved
        numPendingActions = 0;
    }
    
    
    public static void PostAnAction(int data)
    {
        // The overflow check comes first. Once 10 actions are waiting, further posts go to GB.Err
        // and are not queued until the next Update empties the list.
        if (numPendingActions >= maxNumPendingActions)
        {
            GB.Err((int)GB.CodeLocEnum.nWINDOW, "action list overflow");
        }
        else
        {
            // Before SynchronousAwake has run, actionList is null and the post is ignored.
            if (actionList != null)
            {
                actionList[numPendingActions++] = data;
            }
        }
    }
}
