/*
 * Builds the HUD frames (pickup counter, boss bars, health bar), each placed at the bottom of the
 * screen. Other code drives a frame through its public static fields, and HandleDraw clamps those
 * fields every frame before using them. Each frame keeps a wYOffset from its resting position. Its
 * HandleResize turns that offset into X/Y, and PropogateResize is called after every offset or
 * bar-width change so the new layout is applied. With the static lower flag clear, the offset
 * shrinks toward 0 at 50 px per second. With the flag set, it grows, and once it reaches the start
 * value TAWindowBase.LowerGameHUD is called with index 0, 1 or 2.
 */
using UnityEngine;

public class TAHUD
{
	public TAHUD()
	{		
	}
}

public class GameHUD : TextureWindow
{
	public GameHUD(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
	}

}

public class GameHUD_Pickups : GameHUD
{
	/// <summary>
	/// Written from outside; HandleDraw clamps both counts to 0..timeser and keeps numThrown at or
	/// below numPickedUp.
	/// </summary>
	public static int numPickedUp;
	public static int numThrown;
	public static bool lowerPickupFrame;
	/// <summary>
	/// A static copy of the instance's timeser, so the static AllPickupUp can compare against it.
	/// </summary>
	public static int s_timeser;
	
	protected int dotWidth = 20;
	
	/// <summary>
	/// These record the counts last rendered, so the dot textures are rebuilt only when a count
	/// changes.
	/// </summary>
	protected int numPickedUpMarked;
	protected int numThrownMarked;
	protected float wYOffset;
	protected int timeser;
	protected TextureWindow[] childDots;

	public GameHUD_Pickups(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		SetZ(-10.0f);
		
		guiTexture.texture = WA.S.pickupsCounterAsset;
		PropogateResize();
		
		numPickedUp = 0;
		numThrown = 0;
		
		numPickedUpMarked = 0;
		numThrownMarked = 0;
		
		lowerPickupFrame = false;
		// Starts 20 px away from rest, so the frame slides into place during the first draws.
		wYOffset = 20.0f;
		
		//Figure out the timeser we're on
		timeser = LevelControl_script.GetTimeser();
		s_timeser = timeser;
		
		//Procedurally generate child dots
		childDots = new TextureWindow[timeser];
		// Centres the row of dots on the frame. For example, a 300 px texture with timeser 5 gives
		// (300-100)/2 = 100, so the dots sit at x = 100, 120, 140, 160 and 180.
		int xPadding = (guiTexture.texture.width - (timeser*dotWidth))/2;
		for(int i=0; i<timeser; i++)
		{
			int dotX = xPadding + i*dotWidth;
			childDots[i] = new TextureWindow(dotX, 0, dotWidth, dotWidth, "Pickup Dot");
			AddChild(childDots[i]);
			childDots[i].guiTexture.texture = WA.S.pickupDotBlackAsset;
		}
	}
	
	public static bool AllPickupUp()
	{
		// Because HandleDraw caps numPickedUp at timeser, this becomes true once that cap is
		// reached.
		return s_timeser == numPickedUp;
	}
	
	protected override bool HandleResize(EventData eventData)
	{
		W = guiTexture.texture.width;
		H = guiTexture.texture.height;
		
		// The frame is centred horizontally; Y is the resting position Screen.height - H shifted
		// by the current offset.
		X = (Screen.width - W) / 2;
		Y = Screen.height - H + (int)wYOffset;
		
		return base.HandleResize(eventData);
	}
	
	protected override bool HandleDraw(EventData eventData)
	{
		//Make sure that we're within range
		if(numPickedUp > timeser) numPickedUp = timeser;
		if(numThrown > timeser) numThrown = timeser;
		
		if(numPickedUp < 0) numPickedUp = 0;
		if(numThrown < 0) numThrown = 0;
		
		// Range clamping runs first, then this line. For example, picked 3 and thrown 5 with
		// timeser 4 becomes thrown 3.
		if(numThrown > numPickedUp) numThrown = numPickedUp;
		
		if( (numPickedUp != numPickedUpMarked) || (numThrown != numThrownMarked) )
		{
			int i;
			
			for(i=0; i<childDots.Length; i++)
			{
				// Each dot is reset to black, then overwritten in order, so green beats blue. With
				// 4 picked and 2 thrown, dots 0-1 are green, dots 2-3 are blue and the rest are
				// black.
				childDots[i].guiTexture.texture = WA.S.pickupDotBlackAsset;
				if(i<numPickedUp) childDots[i].guiTexture.texture = WA.S.pickupDotBlueAsset;
				if(i<numThrown) childDots[i].guiTexture.texture = WA.S.pickupDotGreenAsset;
			}

			numPickedUpMarked = numPickedUp;
			numThrownMarked = numThrown;
		}
		
		if(lowerPickupFrame)
		{
			// The frame moves at 50 px per second. Once the offset reaches 20, LowerGameHUD(0) is
			// called on every draw for as long as this window keeps drawing.
			wYOffset = wYOffset + Time.deltaTime * 50.0f;
			PropogateResize();
			
			if(wYOffset >= 20.0f)
			{
				TAWindowBase.LowerGameHUD(0);
			}
		}
		else
		{
			if(wYOffset > 0.0f)
			{
				// The offset can overshoot below zero in one step; the next check snaps it to
				// exactly 0.
				wYOffset = wYOffset - Time.deltaTime * 50.0f;
				PropogateResize();	
			}

			if(wYOffset < 0.0f)
			{
				wYOffset = 0.0f;
				PropogateResize();
			}
		}

		return true;
	}
}

public class GameHUD_Boss : GameHUD
{
	public static bool lowerFrame;
	public static float percentageRight;
	public static float percentageWrong;
	
	protected float wYOffset;
	protected TextureWindow rightBar;
	protected TextureWindow wrongBar;

	public GameHUD_Boss(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		SetZ(-10.0f);
		
		guiTexture.texture = WA.S.bossFrameAsset;
		PropogateResize();
		
		lowerFrame = false;
		// The boss frame starts 35 px from rest and uses 35 as its lowering threshold.
		wYOffset = 35.0f;
		
		int ph = guiTexture.texture.height;
		// The full bar widths, 224 and 164, are the same constants HandleDraw scales by the
		// percentages.
		rightBar = new TextureWindow(8, ph-13, 224, 6, "Right Bar");
		wrongBar = new TextureWindow(38, ph-31, 164, 6, "Wrong Bar");
		
		AddChild(rightBar);
		AddChild(wrongBar);
		
		rightBar.guiTexture.texture = WA.S.healthBarRedAsset;
		wrongBar.guiTexture.texture = WA.S.healthBarYellowAsset;
		
		percentageRight = 1.0f;
		percentageWrong = 1.0f;
	}
	
	protected override bool HandleResize(EventData eventData)
	{
		W = guiTexture.texture.width;
		H = guiTexture.texture.height;

		X = (Screen.width - W) / 2;
		Y = Screen.height - H + (int)wYOffset;
		
		return base.HandleResize(eventData);
	}


	protected override bool HandleDraw(EventData eventData)
	{
		if(percentageRight<0.0f) percentageRight = 0.0f;
		if(percentageRight>1.0f) percentageRight = 1.0f;

		if(percentageWrong<0.0f) percentageWrong = 0.0f;
		if(percentageWrong>1.0f) percentageWrong = 1.0f;

		// For example, percentageRight 0.5 gives a width of 112. A resize is triggered only when
		// the width actually changes.
		int w = (int)(224.0f*percentageRight);
		if(rightBar.W != w)
		{
			rightBar.W = w;
			PropogateResize();
		}
				
		w = (int)(164.0f*percentageWrong);
		if(wrongBar.W != w)
		{
			wrongBar.W = w;
			PropogateResize();
		}

		if(lowerFrame)
		{
			wYOffset = wYOffset + Time.deltaTime * 50.0f;
			PropogateResize();
			
			if(wYOffset >= 35.0f)
			{
				// Index 1 identifies the boss frame to LowerGameHUD.
				TAWindowBase.LowerGameHUD(1);
			}
		}
		else
		{
			if(wYOffset > 0.0f)
			{
				wYOffset = wYOffset - Time.deltaTime * 50.0f;
				PropogateResize();	
			}
	
			if(wYOffset < 0.0f)
			{
				wYOffset = 0.0f;
				PropogateResize();
			}
		}
		
		return true;
	}
}

public class GameHUD_Health : GameHUD
{
    public static bool lowerFrame;
    public static float percentageHealth;
	public static int whichColor;
	public static bool blink;
	
	protected float wYOffset;
	protected TextureWindow healthBar;
	protected Texture2D currentBar;
	
	public GameHUD_Health(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		SetZ(-10.0f);
		
		guiTexture.texture = WA.S.healthFrameAsset;
		PropogateResize();
		
		lowerFrame = false;
		wYOffset = 50.0f;
		
		int ph = guiTexture.texture.height;
		healthBar = new TextureWindow(11, ph-13, 164, 6, "Health Bar");
		
		AddChild(healthBar);
		
		currentBar = WA.S.healthBarGreenAsset;
		
		percentageHealth = 1.0f;
		whichColor = 0;
		blink = false;
	}
	
	protected override bool HandleResize(EventData eventData)
	{
		W = guiTexture.texture.width;
		H = guiTexture.texture.height;

		// The health frame is pinned 201 px from the right screen edge instead of being centred.
		X = Screen.width - (201); //Overides the default X
		Y = Screen.height - H + (int)wYOffset;
		
		return base.HandleResize(eventData);
	}
	
	
	protected override bool HandleDraw(EventData eventData)
	{
		if(percentageHealth<0.0f) percentageHealth = 0.0f;
		if(percentageHealth>1.0f) percentageHealth = 1.0f;
		
		whichColor = 0;
		blink = false;
		// Colour bands: above 2/3 green (0), at or below 2/3 yellow (1), at or below 1/3 red (2).
		// At or below 0.1 the bar also blinks. For example, 0.5 gives yellow with no blink.
		if(percentageHealth <= 2.0f/3) whichColor = 1;
		if(percentageHealth <= 1.0f/3) whichColor = 2;
		if(percentageHealth <= 0.1f) blink = true;
		
		if(whichColor == 0 && currentBar != WA.S.healthBarGreenAsset) currentBar = WA.S.healthBarGreenAsset;
		if(whichColor == 1 && currentBar != WA.S.healthBarYellowAsset) currentBar = WA.S.healthBarYellowAsset;
		if(whichColor == 2 && currentBar != WA.S.healthBarRedAsset) currentBar = WA.S.healthBarRedAsset;
		
		// The texture is reassigned every frame, which undoes the blink's empty texture from the
		// previous frame.
		healthBar.guiTexture.texture = currentBar;
		
		const float constantTime = 50.0f;
		// The bar does not jump to its target width. It moves toward it by deltaTime*50 pixels
		// each frame, truncated but never less than 1. At 60 fps that is 0.83, so it moves 1 px
		// per frame.
		int w = (int)(164.0f*percentageHealth);
		if(healthBar.W != w) 
		{
			float timeScalar = (Time.deltaTime * constantTime);
			int intTimeScalar = (int)timeScalar;
			if(intTimeScalar < 1) intTimeScalar = 1;
			if(healthBar.W < w) //Growing the bar
			{
				healthBar.W = healthBar.W + intTimeScalar;
			}
			else //Shrinking the bar
			{
				healthBar.W = healthBar.W - intTimeScalar;
			}
			
			PropogateResize();
		}
		
		//Do the blinking
		if(blink)
		{
			// Time.time*4 counts quarter seconds. Every third count, the bar shows the empty
			// texture, so it is hidden one quarter second out of three.
			int timeFactored = (int)(Time.time*4.0);
			if(timeFactored % 3 == 0) healthBar.guiTexture.texture = WA.S.emptyGUITextureAsset;
		}
		
		if(lowerFrame)
		{
			wYOffset = wYOffset + Time.deltaTime * 50.0f;
			PropogateResize();
			
			if(wYOffset >= 50.0f)
			{
				// Index 2 identifies the health frame; its threshold is 50, matching its start
				// offset.
				TAWindowBase.LowerGameHUD(2);
			}
		}
		else
		{
			if(wYOffset > 0.0f)
			{
				wYOffset = wYOffset - Time.deltaTime * 50.0f;
				PropogateResize();	
			}
	
			if(wYOffset < 0.0f)
			{
				wYOffset = 0.0f;
				PropogateResize();
			}
		}
		
		return true;
	}
}
