using UnityEngine;

/// <summary>
/// When inited, does the postgame splash.
/// </summary>
public class L1_PostgameSplash
{
	/// <summary>
	/// Init
	/// </summary>
	public L1_PostgameSplash()
	{
		_L1_PostgameSplash();
	}

	/// <summary>
	/// continue the splash
	/// </summary>
	/// <returns> 1 when done </returns>	
	public int DoFrame()
	{
		return _DoFrame();
	}

	protected void _L1_PostgameSplash()
	{
	}

	/// <summary>
	/// Reports done at once, so the splash ends in one frame.
	/// </summary>
	protected int _DoFrame()
	{
		return 1;
	}
}
