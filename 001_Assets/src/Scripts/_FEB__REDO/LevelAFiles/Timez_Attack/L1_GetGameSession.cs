using UnityEngine;

/// <summary>
/// A small class used to download the current game session
/// </summary>
class L1_GetGameSession
{
	protected L1_GameSession gameSession;					// the result we are after

	/// <summary>
	/// Do our best to get the game session
	/// </summary>
	public L1_GetGameSession()
	{
		_L1_GetGameSession();
	}

	/// <summary>
	/// Restarts the step
	/// </summary>
	public void Restart()
	{
		_Restart();
	}

	/// <summary>
	/// Tries to do our thing
	/// </summary>
	/// <returns> 1 when the session is ready </returns>	
	public int DoFrame()
	{
		return _DoFrame();
	}

	/// <summary>
	/// downloads the game session
	/// </summary>
	/// <returns> a session to manipulate </returns>	
	public L1_GameSession GetGameSession()
	{
		return gameSession;
	}

	/// <summary>
	/// Building L1_GameSession only fills in defaults; nothing is read or fetched here.
	/// </summary>
	protected void _L1_GetGameSession()
	{
		gameSession					= new L1_GameSession();
	}

	protected void _Restart()
	{
	}

	/// <summary>
	/// Always reports ready, so a caller never waits more than one frame.
	/// </summary>
	protected int _DoFrame()
	{
		return 1;
	}
}
