// Description: GameModule allows for clean restarts of internal state without
// having to relaunch the application. ie soft restart.
using UnityEngine;

class L1_TimezAttack
{
  private int mode;
  private L1_PregameSplash pregameSplash;
  private L1_PostgameSplash postgameSplash;
  private L1_GetGameSession getGameSession;
  private L1_RunGameSession runGameSession;


  // --- ctor / dtor ---
  public L1_TimezAttack()
  {
    _L1_TimezAttack();
  }

  // --- public methods ---
  public int DoFrame()
  {
    return _DoFrame();
  }

  public int DoPostRenderFrame()
  {
    return _DoPostRenderFrame();
  }

  // --- protected methods ---
  protected void _L1_TimezAttack()
  {
    // The static managers are reset before the first splash is created, so constructing this
    // object restarts all shared download, HUD, asset and font state.
    LM_ErrorManager.Restart();
    LM_DownloadManager.Restart();
    LM_SetManager.Restart();
    LM_HUDManager.Restart();
    LM_AssetShelf.Restart();
    LM_FontManager.Restart();

    mode= 0;
    pregameSplash= new L1_PregameSplash();
  }

  protected int _DoFrame()
  {
    // The managers tick every frame whatever the mode; without LM_DownloadManager.DoFrame, no
    // asset request would advance.
    LM_ErrorManager.DoFrame();
    LM_SetManager.DoFrame();
    LM_DownloadManager.DoFrame();

    if(mode==1)
    {
      int status= getGameSession.DoFrame();
      if(status==1)
      {
        mode= 2;
        runGameSession= new L1_RunGameSession(getGameSession.GetGameSession());
      }
    }
    else if(mode==2)
    {
      runGameSession.DoFrame();
    }

    return 0;
  }

  /// <summary>
  /// The splash runs in the post-render step; a positive status moves to mode 3, while -1 leaves
  /// mode at 0.
  /// </summary>
  protected int _DoPostRenderFrame()
  {
    if(mode==0)
    {
      int status= pregameSplash.DoFrame();
      if(status>0)
      {
        mode= 3;
      }
    }
    else if(mode==3)
    {
      // Mode 3 paints a solid colour and calls Application.Quit on every post-render frame.
      Color solidColor= new Color(0.6f,0.5f,0.7f);
      LM_HUDManager.DoSolidScreen(solidColor);
      Application.Quit();
    }

    return 0;
  }

} // end class L1_TimezAttack
