/*
 * Full-screen winner overlay: a black backdrop and a centred 640 by 480 medallion fade in
 * together, wait for any key, then fade out and leave the game. The three phases are kept in mode
 * and advance inside HandleDraw, which runs every frame through the DRAW pass of
 * Window.ProcessEvents. GB.noUpdate is set true on construction and cleared when the fade-out
 * finishes. TAWinnerFrame has an empty body.
 */
using UnityEngine;

public class TAWinnerFrame
{
    public TAWinnerFrame()
    {
        
    }
}

public class WinnerFrame : TextureWindow
{
    protected int mode;
    protected float startFadeTime;

    protected TextureWindow medallion;

    #region Constructor

    public WinnerFrame(int x, int y, int w, int h, string name) :
        base(x, y, w, h, name)
    {
        guiTexture.texture = WA.S.solidColorBlackAsset;
        guiTexture.color = new Color(0, 0, 0, 0);

        // Centres the medallion on screen; on a 1024 by 768 screen its corner sits at 192, 144.
        medallion = new TextureWindow((Screen.width - 640) / 2, (Screen.height - 480) / 2, 640, 480, "Medallion Image");
        AddChild(medallion);
        medallion.guiTexture.texture = WA.S.winnerMedallionAsset;
        medallion.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0);

        // Mode 0 fades in, mode 1 waits for a key, mode 2 fades out.
        mode = 0;
        startFadeTime = Time.time;
        GB.noUpdate = true;
        if (WalkScratch_script.animationComp != null)
            WalkScratch_script.animationComp.Stop();
    }

    #endregion
    #region Methods

    protected override bool HandleDraw(EventData eventData)
    {
        if(mode == 0)
        {
            float fractAmount;

            // Alpha ramps from 0 to 0.5 over half a second. For example, 0.25 s after the start
            // the fraction is 0.5 and alpha is 0.25.
            fractAmount = ((Time.time - startFadeTime) / 0.5f);
            if (fractAmount < 0) fractAmount = 0;
            if (fractAmount > 1) fractAmount = 1;
            float a = fractAmount * 0.5f;
            if(a >= 0.5f)
            {
                a = 0.5f;
                mode = 1;
            }
            guiTexture.color = new Color(0, 0, 0, a);
            medallion.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, a);
        }

        // These are separate ifs, so the frame that finishes the fade-in also checks for a key
        // press.
        if(mode == 1)
        {
           if (Input.anyKeyDown)
           {
                // Restarts the clock so the fade-out gets its own half second.
                startFadeTime = Time.time;
                mode = 2;
           }
        }

        if (mode == 2)
        {
            float fractAmount;
            fractAmount = (1 - ((Time.time - startFadeTime) / 0.5f));
            if (fractAmount < 0) fractAmount = 0;
            if (fractAmount > 1) fractAmount = 1;
            float a = fractAmount * 0.5f;

            // The overlay is lowered and the exit runs only once it is fully transparent. Online
            // games go to the credits. Offline games restore the options, close the game, bring
            // back the shell with the tutorial raised, turn off the gameplay scripts and load the
            // empty level.
            if(a <= 0)
            {
                a = 0;
                TAWindowBase.LowerWinnerFrame();
                GB.noUpdate = false;

                if(GB.ND)
                    GB.SSDebug("1");

                if (GB.online)
                {
                    GB.QuitGameShowCredits();
                }
                else
                {
                    FileIO_script.CopyGameOptionsToPreGameOptions();
                    FileIO_script.CloseGame(true);
                    ShellControl_script.InitiateShell(true);
                    ShellControl_script.RaiseTutorial();
                    ShellControl_script.EnableGamePlayScripts(false);
                    Application.LoadLevel(LevelControl_script.nameNull);
                }
            }
            guiTexture.color = new Color(0, 0, 0, a);
            medallion.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, a);

        }


        return true;
    }

    #endregion
}
