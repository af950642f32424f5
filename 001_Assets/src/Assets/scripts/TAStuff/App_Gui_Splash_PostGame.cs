/*
 * Plays the post-game sequence on a white screen: two texture splashes, then seven credit pages,
 * each restarted as the previous one finishes. mode is the stage, 1 to 9, with 0 meaning idle or
 * done; Restart enters stage 1, and DoFrame is called every frame until it returns true. Any input
 * down skips to the end. At full length the sequence takes 2 × 5.25 + 7 × 2.5 = 28 seconds.
 */
using UnityEngine;

public class App_Gui_Splash_PostGame
{
	public App_Gui_Splash_PostGame ()
	{
	}
}
internal class PostGameSplash
{
	protected int mode;
	protected TextureSplash textureScratchSeeYouSoon;
	protected TextureSplash textureSplashDorveRix;
	protected Credits1Splash credits1Splash;
	protected Credits2Splash credits2Splash;
	protected Credits3Splash credits3Splash;
	protected Credits4Splash credits4Splash;
	protected Credits5Splash credits5Splash;
	protected Credits6Splash credits6Splash;
	protected Credits7Splash credits7Splash;
	
	public PostGameSplash()
	{
		mode = 0;
		// Both texture splashes use the texture's own size, with timings that sum to 5.25 s.
		textureScratchSeeYouSoon = new TextureSplash(G.A.splashScratchSeeYouSoon,
			G.A.splashScratchSeeYouSoon.width, G.A.splashScratchSeeYouSoon.height,
			0.5f, 0.75f, 3.0f, 0.75f, 0.25f);
		textureSplashDorveRix = new TextureSplash(G.A.splashDorveRix,
			G.A.splashDorveRix.width, G.A.splashDorveRix.height,
			0.5f, 0.75f, 3.0f, 0.75f, 0.25f);
		credits1Splash = new Credits1Splash();
		credits2Splash = new Credits2Splash();
		credits3Splash = new Credits3Splash();
		credits4Splash = new Credits4Splash();
		credits5Splash = new Credits5Splash();
		credits6Splash = new Credits6Splash();
		credits7Splash = new Credits7Splash();
	}
	
	public void Restart()
	{
		textureScratchSeeYouSoon.Restart();
		mode = 1;
	}
	
	public bool DoFrame()
	{
		TAG.OnSolidScreen(Color.white);
		// Returns true only on a frame that begins in mode 0: before any Restart, or on the frame
		// after the sequence ends or is skipped, since the frame that sets mode 0 still returns
		// false.
		if(mode == 0)
		{
			return true;
		}
		
		// Stages are checked in order with mode updated in between, so a stage that finishes
		// restarts the next and draws its first frame in the same call.
		if((mode == 1) && textureScratchSeeYouSoon.DoFrame())
		{
			textureSplashDorveRix.Restart();
			mode = 2;
		}
		
		if((mode == 2) && textureSplashDorveRix.DoFrame())
		{
			credits1Splash.Restart();
			mode = 3;
		}
		
		if((mode == 3) && credits1Splash.DoFrame())
		{
			credits2Splash.Restart();
			mode = 4;
		}
		
		if((mode == 4) && credits2Splash.DoFrame())
		{
			credits3Splash.Restart();
			mode = 5;
		}
		
		if((mode == 5) && credits3Splash.DoFrame())
		{
			credits4Splash.Restart();
			mode = 6;
		}
		
		if((mode == 6) && credits4Splash.DoFrame())
		{
			credits5Splash.Restart();
			mode = 7;
		}
		
		if((mode == 7) && credits5Splash.DoFrame())
		{
			credits6Splash.Restart();
			mode = 8;
		}
		
		if((mode == 8) && credits6Splash.DoFrame())
		{
			credits7Splash.Restart();
			mode = 9;
		}
		
		if((mode == 9) && credits7Splash.DoFrame())
		{
			mode = 0;
		}
		
		// Checked after drawing, so the skipping frame is still drawn before the sequence ends.
		if(TAInput.AnyInputDown())
		{
			mode = 0;
		}
		
		
		return false;
	}
}
/// <summary>
/// Base for the credit pages: 0.25 s fades around 1.5 s of display plus a 0.5 s trailing wait, 2.5
/// s in all. DoDraw sets x to the horizontal centre and y to 100 below the top of a centred
/// 480-pixel band; e.g. a 768-high screen gives y = 144 + 100 = 244.
/// </summary>
internal class CreditsSplash:Splash
{
	protected int x;
	protected int y;
	
	public CreditsSplash()
	:base(0.00f, 0.25f, 1.5f, 0.25f, 0.5f) {}
	
	protected override void DoDraw(float p)
	{
		x = Screen.width/2;
		y = (Screen.height - 480)/2 + 100;
	}
}
internal class Credits1Splash:CreditsSplash
{
	public Credits1Splash()
	{
	}
	
	protected override void DoDraw(float p)
	{
		// x and y are then set again here to the same values the base call already set.
		base.DoDraw(p);
		x = Screen.width/2;
		y = (Screen.height - 480)/2 + 100;
		
		FontManager.DrawText("Created by", x, y + 1*80, 32, 0, Color.black, p);
		FontManager.DrawText("Peter Holloway", x, y + 2*80, 48, 0, Color.black, p);
	}
}
internal class Credits2Splash:CreditsSplash
{
	public Credits2Splash()
	{
	}
	
	protected override void DoDraw(float p)
	{
		base.DoDraw(p);
		x = Screen.width/2;
		y = (Screen.height - 480)/2 + 100;
		
		FontManager.DrawText("Engineered by", x, y + 1*80, 32, 0, Color.black, p);
		FontManager.DrawText("Martin Crane", x, y + 2*80, 48, 0, Color.black, p);
	}
}
internal class Credits3Splash:CreditsSplash
{
	public Credits3Splash()
	{
	}
	
	protected override void DoDraw(float p)
	{
		// Relies on base.DoDraw for x and y. The 0*150 terms add nothing, so each line sits at y
		// plus its literal offset, with each heading line followed by a name line.
		base.DoDraw(p);
		// Artists!
		FontManager.DrawText("Art Director", x, y - 30 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Owen Brandt", x, y + 20 + 0*150, 48, 0, Color.black, p);
		
		FontManager.DrawText("Lead Artist", x, y + 120 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Lucas Brandt", x, y + 170 + 0*150, 48, 0, Color.black, p);
		
		FontManager.DrawText("3D Artist", x, y + 270 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Adam Porter", x, y + 320 + 0*150, 48, 0, Color.black, p);
	}
}
internal class Credits4Splash:CreditsSplash
{
	public Credits4Splash()
	{
	}
	
	protected override void DoDraw(float p)
	{
		// A heading is followed by three lines below it, at offsets from the y set by the base
		// call.
		base.DoDraw(p);
		// Sound!
		FontManager.DrawText("Music", x, y + 40 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Harbor Tone, Inc.", x, y + 120 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("&", x, y + 190 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Simon T. Fairley", x, y + 260 + 0*150, 48, 0, Color.black, p);
	}
}
internal class Credits5Splash:CreditsSplash
{
	public Credits5Splash()
	{
	}
	
	protected override void DoDraw(float p)
	{
		// Three heading-and-name groups are stacked at fixed offsets from y; the last heading has
		// two name lines.
		base.DoDraw(p);
		FontManager.DrawText("Sound", x, y - 50 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Nora Pike", x, y + 0 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Character Artist", x, y + 80 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Owen Whitfield", x, y + 130 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Artists", x, y + 210 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Felix Whitfield", x, y + 260 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Victor Lang", x, y + 310 + 0*150, 48, 0, Color.black, p);
	}
}
internal class Credits6Splash:CreditsSplash
{
	public Credits6Splash()
	{
	}
	
	protected override void DoDraw(float p)
	{
		// Three heading-and-name groups at 80 to 130 pixel steps from y.
		base.DoDraw(p);
		FontManager.DrawText("Technical Director", x, y - 10 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Henry Holloway", x, y + 40 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Educational Consultant", x, y + 120 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Carl Holloway", x, y + 170 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Attorney", x, y + 250 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Dean Marsh", x, y + 300 + 0*150, 48, 0, Color.black, p);
	}
}
internal class Credits7Splash:CreditsSplash
{
	public Credits7Splash()
	{
	}
	
	protected override void DoDraw(float p)
	{
		// Five lines follow the heading: the first 90 pixels down, then 50-pixel steps.
		base.DoDraw(p);
		FontManager.DrawText("Gameplay Support  &  Special Thanks", x, y - 10 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Eva", x, y + 80 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Rose", x, y + 130 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("Colin", x, y + 180 + 0*150, 48, 0, Color.black, p);
		FontManager.DrawText("&", x, y + 230 + 0*150, 32, 0, Color.black, p);
		FontManager.DrawText("Tessa", x, y + 280 + 0*150, 48, 0, Color.black, p);
	}
}
