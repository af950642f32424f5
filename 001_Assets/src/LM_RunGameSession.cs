/*
 * Holds the game session handed over when play begins; Restart does nothing, and DoFrame returns 0
 * without touching the session.
 */
using UnityEngine;

class L1_RunGameSession
{
  protected L1_GameSession gameSession;


  // --- ctor / dtor ---
  public L1_RunGameSession(L1_GameSession _gameSession)
  {
    _L1_RunGameSession(_gameSession);
  }

  // --- public methods ---
  public void Restart()
  {
    _Restart();
  }

  public int DoFrame()
  {
    return _DoFrame();
  }
 

  // --- protected methods ---
  protected void _L1_RunGameSession(L1_GameSession _gameSession)
  {
    gameSession= _gameSession;
  }

  protected void _Restart()
  {

  }

  protected int _DoFrame()
  {
    return 0;
  }

} // end L1_RunGameSession
