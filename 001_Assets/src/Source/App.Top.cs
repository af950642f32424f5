/*
 * Runs the whole application as a state machine held in mode. Modes 0 and 1 show the pre-game
 * splash. Mode 2 runs the game retriever until it yields a game or a quit request. Mode 3 plays
 * the game. Modes 4 and 5 show the post-game splash and then quit. Mode 6 is a pause. Update reads
 * input and steps the running game, while OnPostRender moves through the splash, retrieval and
 * pause states and ticks sound and the in-game GUI.
 */
using UnityEngine;

public class App_Top_Root: MonoBehaviour 
{
    /// <summary>
    /// Public and static, so it gates executor stepping from anywhere; pausing clears it and
    /// resuming or finishing retrieval sets it.
    /// </summary>
    public static bool callDoFrame;

    protected int mode;
    private PreGameSplash preGameSplash;
    private PostGameSplash postGameSplash;
    private GameRetriever gameRetriever;
    private GameExecutor gameExecutor;
    /// <summary>
    /// While paused this becomes true only after escape and F1 are both released, so the same held
    /// press that paused cannot resume at once.
    /// </summary>
    protected bool mode6Silliness;
    /// <summary>
    /// One-shot flag set when retrieval finishes; Update consumes it in mode 3 to start the level.
    /// </summary>
    protected bool loadNewLevel;

    public void Awake()
    {
        // The state machine must outlive level loads, so this object is kept across scenes.
        Application.DontDestroyOnLoad(gameObject);
        callDoFrame = false;

        mode = 0;
        mode6Silliness = false;
        loadNewLevel = false;
    }

    public void Start()
    {
        // Editor-view and release-build starts both begin in the CELL world.
        if (G.startWorld == G.GameWorldsEnum.EDITOR_VIEW)
            G.startWorld = G.GameWorldsEnum.CELL;
        if (G.startWorld == G.GameWorldsEnum.RELEASE_BUILD)
            G.startWorld = G.GameWorldsEnum.CELL;

        FontManager.Init();
        TAError.Init();
        TASound.Init();
        TALevel.Init();
        TABonus.Init();

        preGameSplash = new PreGameSplash();
        postGameSplash = new PostGameSplash();
        gameRetriever = new GameRetriever();

        // Skips the splash by starting retrieval immediately in mode 2.
        if (G.trimTheFat)
        {
             gameRetriever.Restart();
             mode = 2;
        }
    }

    public void Update()
    {
        TAInput.DoFrame();
        TABonus.DoFrame();
        if (mode == 3)
        {
            if (loadNewLevel)
            {
                loadNewLevel = false;

                // For these worlds no GameExecutor is built; RFC.StartRetention is called instead,
                // so gameExecutor keeps its earlier value, or null on the first level.
                if (G.startWorld == G.GameWorldsEnum.ENDGAME || G.startWorld == G.GameWorldsEnum.WHACKAMOLE || G.startWorld == G.GameWorldsEnum.DIGDUG
                    || G.startWorld == G.GameWorldsEnum.STOMACH || G.startWorld == G.GameWorldsEnum.DODGEBALL || G.startWorld == G.GameWorldsEnum.TRON 
                    || G.startWorld == G.GameWorldsEnum.LAB || G.startWorld == G.GameWorldsEnum.RECYCLER || G.startWorld == G.GameWorldsEnum.LOBBY)
                    {
                        RFC.StartRetention(G.highestTimeserPassedOffWithFinalBoss, G.GameWorldsEnum.MACHINE, G.GameWorldsEnum.DUNGEON);
                    }
                else
                {
                    gameExecutor = new GameExecutor();
                    gameExecutor.Restart(gameRetriever.GetGameInstance());
                }
            }

            if (callDoFrame && gameExecutor != null)
                gameExecutor.DoFrame();

            // A timeScale of 0 freezes time-scaled motion until the pause ends.
            if( TAInput.GetKeyDown("escape") || TAInput.GetKeyDown("f1") )
            {
                mode6Silliness = false;
                mode = 6;
                callDoFrame = false;
                Time.timeScale = 0.0f;
            }
        }
    }

    public void OnPostRender()
    {

        // Mode changes fall through inside one call, e.g. mode 0 restarts the splash and the mode
        // 1 block runs its first DoFrame in the same call.
        if (mode == 0)
        {
            preGameSplash.Restart();
            mode = 1;
        }

        if (mode == 1)
        {
            if (preGameSplash.DoFrame())
            {
                gameRetriever.Restart();
                mode = 2;
            }
        }

        if (mode == 2)
        {
            bool quitting = false;
            // DoFrame returns true once retrieval is over; quitting then tells whether to exit
            // instead of playing.
            if (gameRetriever.DoFrame(ref quitting))
            {
                if (quitting)
                    mode = 4;
                else
                {
                    loadNewLevel = true;
                    callDoFrame = true;
                    mode = 3;
                }
            }
        }

        if (mode == 4)
        {
            postGameSplash.Restart();
            mode = 5;
        }
        else if (mode == 5)
        {
            if (postGameSplash.DoFrame())
            {
                mode = 6;
                Application.Quit();
            }
        }

        if (mode == 6)
        {
            if (TAInput.GetKey("escape") || TAInput.GetKey("f1"))
            {
                if (mode6Silliness)
                {
                    mode = 3;
                    callDoFrame = true;
                    Time.timeScale = 1.0f;
                }
            }
            else
            {
                mode6Silliness = true;
            }
        }

        TASound.DoFrame();
        InGameGUIManager.DoFrame();

        if (G.debugging)
        {
            TAError.ShowErrors();

            // Guards the division so a zero or huge smoothDeltaTime never reaches the FPS display.
            if (Time.smoothDeltaTime > 0 && Time.smoothDeltaTime < 100)
            {
                TAError.ShowStats(1.0f / Time.smoothDeltaTime);
            }
            
        }
    }

    public void OnApplicationQuit()
    {
    }

}
