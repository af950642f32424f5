using UnityEngine;

public class App_Gui_GameRetriever
{
	public App_Gui_GameRetriever ()
	{
	}
}
/*
 *
 * This class first starts menu, where the player clicks "Start Game" and we get
 * a game object, or "Quit" and we go back to launch screen.
 *
 */
internal class GameRetriever
{
	protected int mode;
	protected ShellFrame2 shellFrame;
	
	/// <summary>
	/// Initializes a new instance of the 'GameRetriever' class.
	/// </summary>
	public GameRetriever()
	{
		_GameRetriever();
	}
	
	public void Restart()
	{
		_Restart();
	}
	
	/// <summary>
	/// Runs the menu for this frame.
	/// </summary>
	/// <returns>
	/// True when the menu is finished.
	/// </returns>
	public bool DoFrame(ref bool quit)
	{
		return _DoFrame(ref quit);
	}
	
	public GameInstance GetGameInstance()
	{
		return _GetGameInstance();
	}
	
	
	#region Implementation Below
	
	public void _GameRetriever()
	{
		shellFrame = new ShellFrame2();
	}
	
	public void _Restart()
	{
		// Puts the menu back to its start, ready for a new pass.
		mode = 0;
		shellFrame.Restart();
	}
	
	public bool _DoFrame(ref bool quit)
	{
		// Automatically start a game when we begin!
		if(G.online)
		{
			quit = false;
			return true;
		}
		
		// The menu counts as finished exactly when shellFrame sets quit.
		shellFrame.DoFrame(ref quit);
		return quit;
	}
	
	public GameInstance _GetGameInstance()
	{
		if(G.online) {
			return new GameInstance_Dummy();
		}
		return new GameInstance_Dummy();
	}
	#endregion
}
