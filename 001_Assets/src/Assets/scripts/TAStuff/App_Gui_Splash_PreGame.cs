/*
 * Plays two texture splashes in turn on a white screen, each 5.25 s long at fixed sizes, with the
 * second texture chosen by game version. mode and the Restart then DoFrame contract work as in the
 * post-game sequence, with mode 0 reported as finished.
 */
using UnityEngine;

public class App_Gui_Splash_PreGame
{
	public App_Gui_Splash_PreGame ()
	{
	}
}
internal class PreGameSplash
{
	protected int mode;
	protected TextureSplash textureSplashDorveRix;
	protected TextureSplash textureSplashTimezAttack;
	
	public PreGameSplash()
	{
		mode = 0;
		textureSplashDorveRix = new TextureSplash(G.A.splashDorveRix,
			512, 256,
			0.5f, 0.75f, 3.0f, 0.75f, 0.25f);
		if(G.gameVersion == G.GameVersionEnum2.FREE)
		{
			textureSplashTimezAttack = new TextureSplash(G.A.splashTimezAttackFree,
				586, 434,
				0.5f, 0.75f, 3.0f, 0.75f, 0.25f);
		}
		else
		{
			textureSplashTimezAttack = new TextureSplash(G.A.splashTimezAttack,
				586, 434,
				0.5f, 0.75f, 3.0f, 0.75f, 0.25f);
		}
	}
	
	public void Restart()
	{
		textureSplashDorveRix.Restart();
		mode = 1;
	}
	
	public bool DoFrame()
	{
		TAG.OnSolidScreen(Color.white);
		if(mode == 0)
		{
			return true;
		}
		
		// Makes only one of the two play at a time, therefore with a delay!
		if((mode == 1) && textureSplashDorveRix.DoFrame())
		{
			textureSplashTimezAttack.Restart();
			mode = 2;
		}
		
		// Finite time for this one
		if((mode == 2) && textureSplashTimezAttack.DoFrame())
		{
			mode = 0;
		}
		
		// This checks TAInput.AnyInput rather than AnyInputDown, and any true result ends the
		// sequence.
		if(TAInput.AnyInput())
		{
			mode = 0;
		}
		
		
		return false;
	}
}
