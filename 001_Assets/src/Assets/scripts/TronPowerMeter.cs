/*
 * Shows a power level as a scaled, colour-blended "Mercury" child. It also fades that child,
 * together with "Scale" and "Backplate", between alpha targets. Start hides all three, and setting
 * alpha starts a fade that Update carries out over alphaChangeTime.
 */
using UnityEngine;

public class TronPowerMeter : MonoBehaviour
{
	public Color fullColour;
	public Color emptyColour;
	public float alphaChangeTime;
	
	float levelVar;
	float alphaVar;

	float prevAlpha;
	float lastChangeTime;
	bool alphaChange;
	
	Transform mercury;
	Transform scale;
	Transform backplate;
	
	/// <summary>
	/// A level of 0..1 scales Mercury's local y and blends its colour from emptyColour to
	/// fullColour; Start must have found Mercury first.
	/// </summary>
	public float level
	{
		get {return levelVar;}
		set {
			levelVar = value;
			mercury.localScale = new Vector3(1, levelVar, 1);
			mercury.renderer.material.color = Color.Lerp(emptyColour, fullColour, levelVar);
		}
	}
	
	public float alpha
	{
		get {return alphaVar;}
		set {
			// The fade starts from the previous target, not from the alpha shown mid-fade, so a
			// new target set during a fade first jumps to the old target.
			prevAlpha = alphaVar;
			alphaVar = value;
			lastChangeTime = Time.time;
			alphaChange = true;
		}
	}
	
	void Start()
	{
		mercury = transform.Find("Mercury");
		scale = transform.Find("Scale");
		backplate = transform.Find("Backplate");
		
		Color col = mercury.renderer.material.color;
		mercury.renderer.material.color = new Color(col.r, col.g, col.b, 0);
		col = scale.renderer.material.color;
		scale.renderer.material.color = new Color(col.r, col.g, col.b, 0);
		col = backplate.renderer.material.color;
		backplate.renderer.material.color = new Color(col.r, col.g, col.b, 0);
	}
	
	void Update()
	{
		if (alphaChange)
		{
			// Fraction of alphaChangeTime since the last set; e.g. 0.1 s into a 0.4 s fade from 0
			// to 1 gives alpha 0.25.
			float lerp = (Time.time - lastChangeTime) / alphaChangeTime;
			
			if (lerp < 1)
			{
				float lerpa = Mathf.Lerp(prevAlpha, alphaVar, lerp);
				
				Color col = mercury.renderer.material.color;
				mercury.renderer.material.color = new Color(col.r, col.g, col.b, lerpa);
				
				col = scale.renderer.material.color;
				scale.renderer.material.color = new Color(col.r, col.g, col.b, lerpa);
				
				col = backplate.renderer.material.color;
				backplate.renderer.material.color = new Color(col.r, col.g, col.b, lerpa);
			}
			else
			{
				Color col = mercury.renderer.material.color;
				mercury.renderer.material.color = new Color(col.r, col.g, col.b, alphaVar);
				
				col = scale.renderer.material.color;
				scale.renderer.material.color = new Color(col.r, col.g, col.b, alphaVar);
				
				col = backplate.renderer.material.color;
				backplate.renderer.material.color = new Color(col.r, col.g, col.b, alphaVar);
				
				alphaChange = false;
			}
		}
	}
}
