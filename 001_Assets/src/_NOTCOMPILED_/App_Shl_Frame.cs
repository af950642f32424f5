/*
 * Draws the top-level shell: five tab buttons along the top and the panel for the current tab.
 * buttonMode holds the last tab hit (0 play, 1 tutorial, 2 options, 3 upgrade, 4 quit).
 * buttonModeToggle holds whether its panel is open. Hitting the same tab flips the toggle, while
 * hitting another tab switches and opens it. Each frame clears to white, draws the frame art,
 * handles the tabs, runs the open panel and draws the mouse pointer last. DoFrame returns false;
 * quitting is reported through the quit reference.
 */
using UnityEngine;

public class App_Shl_Frame
{
}

class ShellFrame2
{
    protected int buttonMode;
    /// <summary>
    /// True when the current tab's panel is open. With mode 1 and this false, the splash image is
    /// shown.
    /// </summary>
    protected bool buttonModeToggle;

    protected ShellButton playButton;
    protected ShellButton tutorialButton;
    protected ShellButton optionsButton;
    protected ShellButton upgradeButton;
    protected ShellButton quitButton;

    protected ShellContext_Play shellContext_Play;
    protected ShellContext_Tutorial shellContext_Tutorial;
    protected ShellContext_Quit shellContext_Quit;

    protected GameOptions options;
    protected OptionsDlg optionsFrame;

    protected MousePointer mousePointer;

    // ShellFrame stuff
    public ShellFrame2() { _ShellFrame();}
    public void Restart() { _Restart();}

    public bool DoFrame(ref bool quit) { return _DoFrame(ref quit);}

    //***********************************************************

    public void _ShellFrame()
    {
        playButton = new ShellButton(0);
        playButton.normalTexture = G.A.button_Play;
        playButton.overTexture = G.A.button_PlayOver;
        playButton.downTexture = G.A.button_PlayDown;
        playButton.x = 0;
        playButton.y = 8;

        tutorialButton = new ShellButton(1);
        tutorialButton.normalTexture = G.A.button_Tutorial;
        tutorialButton.overTexture = G.A.button_TutorialOver;
        tutorialButton.downTexture = G.A.button_TutorialDown;
        tutorialButton.x = 110;
        tutorialButton.y = 8;

        optionsButton = new ShellButton(2);
        optionsButton.normalTexture = G.A.button_Options;
        optionsButton.overTexture = G.A.button_OptionsOver;
        optionsButton.downTexture = G.A.button_OptionsDown;
        optionsButton.x = 220;
        optionsButton.y = 8;

        upgradeButton = new ShellButton(3);
        upgradeButton.normalTexture = G.A.button_Upgrade;
        upgradeButton.overTexture = G.A.button_UpgradeOver;
        upgradeButton.downTexture = G.A.button_UpgradeDown;
        upgradeButton.x = 330;
        upgradeButton.y = 8;

        quitButton = new ShellButton(4);
        quitButton.normalTexture = G.A.button_Quit;
        quitButton.overTexture = G.A.button_QuitOver;
        quitButton.downTexture = G.A.button_QuitDown;
        quitButton.x = 530;
        quitButton.y = 8;

        // All five names are non-empty, so the play panel builds with allSlotsFull true.
        string[] names = new string[5] {"Sally", "Ferdinand", "Lee", "Jose", "Carl"};
        shellContext_Play = new ShellContext_Play(names);
        shellContext_Tutorial = new ShellContext_Tutorial();
        shellContext_Quit = new ShellContext_Quit();

        options = new GameOptions();
        optionsFrame = TAWindowBase.optionsDlg;

        mousePointer = new MousePointer();
    }

    protected void _Restart()
    {
        // Starts on the tutorial tab with its panel closed, which shows the splash image.
        buttonMode = 1;
        buttonModeToggle = false;
        shellContext_Tutorial.Restart();
    }

    //***********************************************************

    protected bool _DoFrame(ref bool quit)
    {
        TAG.OnSolidScreen(Color.white);

        int x = (Screen.width-640)/2;
        int y = (Screen.height-480)/2;

        // && binds tighter than ||. The full frame is drawn only for the splash or the open quit
        // panel, and the top strip in every other case.
        if (buttonMode == 1 && !buttonModeToggle || buttonMode == 4 && buttonModeToggle) TAG.OnTexture(x, y, G.A.shellFrame);
        else TAG.OnTexture(x, y, G.A.shellFrameTopOnly);

        // A panel's Restart runs only on the frame its tab is hit. The options and upgrade tabs
        // also restart the tutorial panel.
        if (ProcessButton(playButton, 0)) shellContext_Play.Restart();
        if (ProcessButton(tutorialButton, 1)) shellContext_Tutorial.Restart();
        if (ProcessButton(optionsButton, 2)) shellContext_Tutorial.Restart();
        if (ProcessButton(upgradeButton, 3)) shellContext_Tutorial.Restart();
        if (ProcessButton(quitButton, 4)) shellContext_Quit.Restart();

        // Process player dictated buttonMode != -1 stuff here
        if (buttonMode == 0 && buttonModeToggle) {
            string name = "";
            // Any choice above -1 closes the play panel by flipping the toggle. The name written
            // back is discarded here.
            int index = shellContext_Play.DoFrame(ref name);
            if (index > -1) {
                buttonModeToggle = !buttonModeToggle;
            }
        }

        if (buttonMode == 1) {
            if (buttonModeToggle) {
                shellContext_Tutorial.DoFrame(ref quit);
            } else {
                // Get One World Attack
                int xSize = 500;
                // Keeps the 586:434 art ratio. 500*434/586 truncates to 370.
                int ySize = (int)(xSize * 434.0f/586.0f);
                int xx = (Screen.width-xSize)/2;
                // Centered on screen and pushed 20 pixels down.
                int yy = (Screen.height-ySize)/2 + 20;

                Texture2D t = G.A.splashTimezAttack;
                if (G.gameVersion == G.GameVersionEnum2.FREE) t = G.A.splashTimezAttackFree;
                // The two ratios scale the 586x434 art region against the texture's real size. For
                // example, a 1024x512 texture gives about 0.572 and 0.848.
                TAG.OnTexture(xx, yy, xSize, ySize, 0.0f, 0.0f, 586.0f/(float)t.width, 434.0f/(float)t.height, t, 1.0f, Color.white);
            }
        }

        if (buttonMode == 4 && buttonModeToggle) {
            shellContext_Quit.DoFrame(ref quit);
        }

        mousePointer.DoFrame();

        return false;
    }

    /// <summary>
    /// Applies the toggle-or-switch rule and returns true only on a hit. The caller then restarts
    /// the matching panel.
    /// </summary>
    protected bool ProcessButton(ShellButton button, int modeForThisButton)
    {
        if (button.DoFrame()) {
            if (buttonMode == modeForThisButton) {
                buttonModeToggle = !buttonModeToggle;
            } else {
                buttonMode = modeForThisButton;
                buttonModeToggle = true;
            }
            return true;
        }
        return false;
    }
}
