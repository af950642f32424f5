/*
 * Runs the game as a chain of stages chosen by mode: 0 builds a CellGame, 1 a MiddleGame and 2 an
 * EndGame, each placed at the end anchor of the stage before it when that stage exists. Restart
 * must run before DoFrame; it resets the loading-screen flags, may add a LoadingScreen, picks the
 * starting mode from G.startWorld and sets firstFrame. On that first DoFrame the stage for the
 * current mode is built and loaded. Later frames tick the live stages through
 * DoFrameWhileCheckingLoadScreen, which holds them back until the loading screen allows it. A
 * returned state of 1 destroys the older stage and a state of 2 advances mode. Every frame ends by
 * ticking scratch and then the camera.
 */
using UnityEngine;

class GameExecutor
{
    /// <summary>
    /// Stage to build on the next firstFrame: 0 cell, 1 middle, 2 end; any other value falls to the
    /// cell case.
    /// </summary>
    protected int mode;
    /// <summary>
    /// When true, the next DoFrame builds the stage for mode instead of ticking the stages.
    /// </summary>
    protected bool firstFrame;

    protected bool showLoadingScreen;
    protected GameInstance gameInstance;
    /// <summary>
    /// Flags shared with the LoadingScreen: readyToLoad, doneLoading and doneWithScreen decide
    /// whether the stages may tick.
    /// </summary>
    protected LoadingScreenComm loadingScreenComm;

    protected CellGame cellGame;
    protected MiddleGame middleGame;
    protected EndGame endGame;

    protected Scratch scratch;
    protected TACamera camera;

    public GameExecutor() { _GameExecutor(); }
    public void Restart(GameInstance _gameInstance) { _Restart(_gameInstance); }
    public void DoFrame() { _DoFrame(); }

    protected void _GameExecutor()
    {
        mode = 0;
        gameInstance = null;

        showLoadingScreen = true;
        firstFrame = false;
        loadingScreenComm = new LoadingScreenComm();

        cellGame = null;
        middleGame = null;
        endGame = null;

        // Scratch and the camera come from globals once, at construction, and are ticked every
        // frame whatever the stages are doing.
        scratch = G.player;
        camera = G.cam;
    }

    protected void _Restart(GameInstance _gameInstance)
    {
        gameInstance = _gameInstance;

        // Cleared so a new loading screen goes through its whole sequence again.
        loadingScreenComm.doneWithScreen = false;
        loadingScreenComm.readyToLoad = false;
        loadingScreenComm.doneLoading = false;

        showLoadingScreen = true;
        // With trimTheFat no screen is added and the stages tick without any gating.
        if(G.trimTheFat) { showLoadingScreen = false; }
        if (showLoadingScreen)
        {
            InGameGUIManager.Add(new LoadingScreen(loadingScreenComm));
        }

        firstFrame = true;

        // Middle stage by default; RELEASE_BUILD and CELL start at the cell stage and ENDGAME at
        // the end stage.
        mode = 1;

        if (G.startWorld == G.GameWorldsEnum.RELEASE_BUILD) { mode = 0; }
        if (G.startWorld == G.GameWorldsEnum.CELL) { mode = 0; }
        if (G.startWorld == G.GameWorldsEnum.ENDGAME) { mode = 2; }
    }

    protected void _DoFrame()
    {
        int state = 0;
        if (firstFrame)
        {
            switch (mode)
            {
                // Default shares case 0, so after the end stage returns 2 and mode becomes 3, a
                // new CellGame is built.
                default:
                case 0:     
                    cellGame = new CellGame(gameInstance, camera, scratch);
                    cellGame.Load(new GameObject().transform);
                    break;
                case 1:

                    middleGame = new MiddleGame(gameInstance, camera, scratch);
                    // The new stage is joined to the previous stage's end anchor, or to an empty
                    // GameObject when there is none.
                    if(cellGame != null) { middleGame.Load(cellGame.GetEndAnchor()); }
                    else { middleGame.Load(new GameObject().transform); }
                    break;
                case 2:
                    endGame = new EndGame(gameInstance, camera, scratch);
                    if (middleGame != null) { endGame.Load(middleGame.GetEndAnchor()); }
                    else { endGame.Load(new GameObject().transform); }
                    break;
            }
            // The frame that builds a stage does not tick it, so state stays 0.
            firstFrame = false;
        }
        else
        {
            state = DoFrameWhileCheckingLoadScreen();
        }

        // State 1 means the newest stage no longer needs the one before it, and only the oldest
        // live pair is trimmed. Example: with cell and middle alive, the cell stage is destroyed.
        if (state == 1)
        {
            if(endGame != null && middleGame != null)
            {
                middleGame.DestroyGameObject();
                middleGame = null;
            }
            if (middleGame != null && cellGame != null)
            {
                cellGame.DestroyGameObject();
                cellGame = null;
            }
        }
        // State 2 moves to the next stage; the loading screen is off from then on, so later stages
        // tick ungated.
        if (state == 2)
        {
            showLoadingScreen = false;
            mode++;
            firstFrame = true;
        }

        // Scratch runs even while the stages are held by the loading screen, and its returned
        // state drives the camera.
        int cameraState = scratch.DoFrame();

        camera.DoFrame(scratch, cameraState);
    }

    /// <summary>
    /// Returns the state of the last live stage in the order cell, middle, end, so the newest
    /// stage's result wins. While the screen is up, it returns 0 until readyToLoad is set; on the
    /// first ready frame it only reloads the stages and sets doneLoading; after that the stages
    /// tick.
    /// </summary>
    protected int DoFrameWhileCheckingLoadScreen()
    {
        int state = 0;
        
        if (showLoadingScreen)
        {
            if(!loadingScreenComm.doneWithScreen)
            {
                if(!loadingScreenComm.readyToLoad) 
                {
                    //we're not done with the loading screen, and we're not done loading,
                    //so don't do frame
                    return state;  
                }
                // Each live stage gets Load a second time here, and the middle stage is placed at
                // the cell stage's end anchor.
                if(!loadingScreenComm.doneLoading) 
                {
                    //Hack to set up start anchors right - for normal use,
                    //these are already loaded
                    Transform prevEndAnchor = new GameObject().transform;
                    if (cellGame != null) { prevEndAnchor = cellGame.GetEndAnchor(); }
                    Transform prevStartAnchor = new GameObject().transform;
                    if (cellGame != null) { prevEndAnchor = cellGame.GetEndAnchor(); }

                    if (cellGame != null) { cellGame.Load(new GameObject().transform); }
                    if (middleGame != null) { middleGame.Load(prevEndAnchor); }
                    if (endGame != null) { endGame.Load(prevStartAnchor); }
                    loadingScreenComm.doneLoading = true;
                }
                else
                {
                    // Each later assignment overwrites state, so only the newest stage's value
                    // survives.
                    if (cellGame != null) { state = cellGame.DoFrame(); }
                    if (middleGame != null) { state = middleGame.DoFrame(); }
                    if (endGame != null) { state = endGame.DoFrame(); }
                }
                return state;
            }
            else
            {
                //we're done with the loading screen, don't limit it

                if (cellGame != null) { state = cellGame.DoFrame(); }
                if (middleGame != null) { state = middleGame.DoFrame(); }
                if (endGame != null) { state = endGame.DoFrame(); }
            }
        }
        else
        {
            //loading screen isnt showing, don't limit it

            if (cellGame != null) { state = cellGame.DoFrame(); }
            if (middleGame != null) { state = middleGame.DoFrame(); }
            if (endGame != null) { state = endGame.DoFrame(); }
        }

        return state;
    }
}
