using UnityEngine;

/// <summary>
/// This class contains information regarding a "Matrix Animation" texture: the control box
/// positions, the bound texture, vertex and texture coordinates, alpha range and lifespan
/// of one stage of the animation.
/// 
/// Start position, texture, alphas and lifespan are all set from outside.
/// </summary>
public class MATextureData
{
	/// <summary>
	/// Contains the position of the control box when this texture was initiated.
	/// </summary>
	public Vector3 startCenter;
	
	/// <summary>
	/// Contains the position of the control box when this texture is active.
	/// </summary>
	public Vector3 currCenter;
	
	/// <summary>
	/// The texture bound to the control box when texture is active.
	/// </summary>
	public Texture texture;
	
	/// <summary>
	/// The vertex positions of each rectangle.
	/// </summary>
	public Vector3[] vul, vur, vll, vlr;
	
	/// <summary>
	/// The texture coordinates of each rectangle.
	/// </summary>
	public Vector2[] tul, tur, tll, tlr;
	
	/// <summary>
	/// The alpha to start and end this polygon at.
	/// </summary>
	public float startAlpha, endAlpha;
	
	/// <summary>
	/// How long this texture should be displayed.
	/// </summary>
	public float lifespan;
	
	/// <summary>
	/// The start time of this texture in seconds since start.
	/// </summary>
	protected float startTime;
	
	/// <summary>
	/// Copies made with the second constructor still get their own arrays and start time, so a
	/// copy's lifespan counts from when the copy is built.
	/// </summary>
	public MATextureData()
	{
		_MATextureData();
	}
	
	public MATextureData(MATextureData data)
	{
		_MATextureData(data);
	}
	
	/// <summary>
	/// Performs computation on this frame. Specifically, it computes how far this texture has proceded.
	/// </summary>
	/// <returns>
	/// True if this texture is over, false otherwise.
	/// </returns>
	public bool DoFrame()
	{
		return _DoFrame();
	}
	
	/// <summary>
	/// This returns how far along this displayed texture is.
	/// </summary>
	/// <returns>
	/// 0 at the start, 1 if the effect is over.
	/// </returns>
	public float GetPercentageFinished()
	{
		return _GetPercentageFinished();
	}
	
	////// Implementation below.
	protected void _MATextureData()
	{
		// Every vertex and texture-coordinate array holds exactly three entries. The copy
		// constructor reads indices 0 to 2 of the source.
		vul = new Vector3[3];
		vur = new Vector3[3];
		vll = new Vector3[3];
		vlr = new Vector3[3];
		tul = new Vector2[3];
		tur = new Vector2[3];
		tll = new Vector2[3];
		tlr = new Vector2[3];
		
		// The clock starts at construction, so lifespan counts from when this object is created.
		startTime = Time.time;
	}
	
	protected void _MATextureData(MATextureData data)
	{
		// Fresh arrays are created first, then filled element by element, so the copy and the
		// source never share an array.
		_MATextureData();
		startCenter = data.startCenter;
		currCenter = data.currCenter;
		texture = data.texture;
		for(int i = 0;i < 3;i++)
		{
			vul[i] = data.vul[i];
			vur[i] = data.vur[i];
			vll[i] = data.vll[i];
			vlr[i] = data.vlr[i];
			tul[i] = data.tul[i];
			tur[i] = data.tur[i];
			tll[i] = data.tll[i];
			tlr[i] = data.tlr[i];
		}
		startAlpha = data.startAlpha;
		endAlpha = data.endAlpha;
		lifespan = data.lifespan;
	}
	
	protected float _GetPercentageFinished()
	{
		// Example: with a lifespan of 2 and 0.5 seconds elapsed, this gives 0.25. The result is
		// clamped to the range 0 to 1.
		float percent = (Time.time - startTime) / lifespan;
		if(percent < 0.0f)
		{
			percent = 0.0f;
		}
		else if(percent > 1.0f)
		{
			percent = 1.0f;
		}
		
		return percent;
	}
	
	protected bool _DoFrame()
	{
		float percent = GetPercentageFinished();
		// An exact comparison is enough because the clamp assigns 1.0 once elapsed time reaches
		// the lifespan.
		if(percent == 1.0f)
		{
			return true;
		}
		return false;
	}
}
