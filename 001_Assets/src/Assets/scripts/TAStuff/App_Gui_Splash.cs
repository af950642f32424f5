/*
 * Times a splash through five phases measured from Restart: wait, fade in, full display, fade out,
 * wait. DoDraw receives a 0 to 1 level during the visible phases, and TextureSplash draws a
 * centred texture at that level.
 */
using UnityEngine;

public class App_Gui_Splash
{
	public App_Gui_Splash ()
	{
	}
}
internal class TextureSplash:Splash
{
	protected Texture2D texture;
	protected int wid;
	protected int hgt;
	
	public TextureSplash (Texture2D _texture, int _wid, int _hgt, float _preWait, float _fadeIn, float _display, float _fadeOut, float _postWait)
	: base(_preWait, _fadeIn, _display, _fadeOut, _postWait)
	{
		texture = _texture;
		wid = _wid;
		hgt = _hgt;
	}
	
	protected override void DoDraw(float p)
	{
		int posX = (Screen.width - wid)/2;
		int posY = (Screen.height - hgt)/2;
		
		// Integer division centres the rectangle; the two ratios are wid and hgt over the
		// texture's own pixel size.
		TAG.OnTexture(posX, posY, wid, hgt, 0,0, wid/(float)(texture.width), hgt/(float)(texture.height), texture, p, Color.white);
	}
}
internal class Splash
{
	protected float preWaitSeconds;
	protected float fadeInSeconds;
	protected float displaySeconds;
	protected float fadeOutSeconds;
	protected float postWaitSeconds;
	protected float startTime;
	
	
	public Splash(float _preWait, float _fadeIn, float _display, float _fadeOut, float _postWait)
	{
		_Splash(_preWait, _fadeIn, _display, _fadeOut, _postWait);
	}
	
	public void Restart()
	{
		_Restart();
	}
	
	public bool DoFrame()
	{
		return _DoFrame();
	}
	
	protected virtual void DoDraw(float p)
	{
	}
	
	protected void _Splash(float _preWait, float _fadeIn, float _display, float _fadeOut, float _postWait)
	{
		preWaitSeconds = _preWait;
		fadeInSeconds = _fadeIn;
		displaySeconds = _display;
		fadeOutSeconds = _fadeOut;
		postWaitSeconds = _postWait;
	}
	
	protected void _Restart()
	{
		// startTime is set only here, so Restart must precede DoFrame.
		startTime = Time.time;
	}
	
	protected bool _DoFrame()
	{
		bool res = false;
		float diff = (Time.time - startTime);
		
		if(diff < preWaitSeconds)
		{
			// Do nothing
		}
		else if(diff < preWaitSeconds + fadeInSeconds)
		{
			// Example with 0.5, 0.75, 3, 0.75, 0.25: at 0.875 s the level is 0.375 / 0.75 = 0.5,
			// and DoFrame first returns true after 5.25 s.
			float t = diff - preWaitSeconds;
			// A zero-length fade never enters its branch, so this never divides by zero.
			float p = t / fadeInSeconds;
			// Clamp
			if(p < 0.0f) {p = 0.0f;}
			if(p > 1.0f) {p = 1.0f;}
			DoDraw(p);
		}
		else if(diff < preWaitSeconds + fadeInSeconds + displaySeconds)
		{
			DoDraw(1.0f);
		}
		else if(diff < preWaitSeconds + fadeInSeconds + displaySeconds + fadeOutSeconds)
		{
			float t = diff - (preWaitSeconds + fadeInSeconds + displaySeconds);
			float p = t / fadeOutSeconds;
			// Clamp
			if(p < 0.0f) {p = 0.0f;}
			if(p > 1.0f) {p = 1.0f;}
			DoDraw(1.0f-p);
		}
		else if(diff < preWaitSeconds + fadeInSeconds + displaySeconds + fadeOutSeconds + postWaitSeconds)
		{
			// Do nothing
		}
		else
		{
			res = true;
		}
		
		return res;
	}
}
