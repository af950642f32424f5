using UnityEngine;

/// <summary>
/// Used to flicker/fade in/show/fade out a texture.
/// </summary>
class PregameSplashTexture
{
	/// <summary>
	/// 0 fade in, 1 hold, 2 fade out, 3 done. Once done, every call returns 1.
	/// </summary>
	protected int		mode;				// fade in, show, fade out, done
	protected float		startTime;			// when we started
	protected int		outerWid;
	protected int		outerHgt;
	protected int		innerWid;
	protected int		innerHgt;
	protected Texture2D	texture;

	/// <summary>
	/// Init
	/// </summary>
	public PregameSplashTexture(int _outerWid, int _outerHgt, int _innerWid, int _innerHgt, Texture2D _texture)
	{
		outerWid				= _outerWid;
		outerHgt				= _outerHgt;
		innerWid				= _innerWid;
		innerHgt				= _innerHgt;
		texture					= _texture;

		mode					= 0;
		// Fade-in is timed from construction, not from the first DoFrame.
		startTime				= Time.time;
	}

	/// <summary>
	/// Fades in, shows and fades out the texture
	/// </summary>
	/// <param name="hangTime"> how long the texture stays fully shown, in seconds </param>	
	/// <returns>
	/// 1 when done, 0 otherwise </returns>	
	public int DoFrame(float hangTime)
	{
		Color allWhite				= new Color(1.0f, 1.0f, 1.0f);
		LM_HUDManager.DoSolidScreen(allWhite);

		if (mode == 0)
		{
			// A 0.75 s fade: 0.375 s after the start gives alpha 0.5. The clamp makes the == 1.0f
			// test below exact.
			float fadeIn			= (Time.time - startTime) / 0.75f;
			if (fadeIn < 0.0f)
				fadeIn				= 0.0f;
			if (fadeIn > 1.0f)
				fadeIn				= 1.0f;
			DrawTexture(fadeIn);

			if (fadeIn == 1.0f)
			{
				startTime			= Time.time;
				mode++;
			}
		}
		else
		if (mode == 1)
		{
			DrawTexture(1.0f);

			// With hangTime 1 the whole splash takes about 0.75 + 1 + 0.75 = 2.5 s.
			if ((Time.time - startTime) > hangTime)
			{
				startTime			= Time.time;
				mode++;
			}
		}
		else
		if (mode == 2)
		{
			float fadeOut			= (Time.time - startTime) / 0.75f;
			if (fadeOut < 0.0f)
				fadeOut				= 0.0f;
			if (fadeOut > 1.0f)
				fadeOut				= 1.0f;
			DrawTexture(1.0f - fadeOut);

			if (fadeOut == 1.0f)
			{
				mode++;
			}
		}
		else
		if (mode == 3)
		{
			// done
			return 1;
		}
		return 0;
	}

	protected void DrawTexture(float alpha)
	{
		// Draws innerWid x innerHgt pixels centred on screen. t and s map only that fraction of
		// the outer-sized texture, for example 640/1024 = 0.625 by 480/512 = 0.9375.
		float x						= innerWid;
		float y						= innerHgt;
		float sx					= (Screen.width  - x) / 2.0f;
		float sy					= (Screen.height - y) / 2.0f;
		float u						= 0.0f;
		float v						= 0.0f;
		float t						= (float)innerWid / (float)outerWid;
		float s						= (float)innerHgt / (float)outerHgt;

		LM_HUDManager.DoTexture(sx, sy, x, y, u, v, t, s, texture, alpha, Color.white);
	}
}
