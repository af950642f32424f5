/*
 * Spins the Outer child one way and the Inner child the other way each frame until BeginFade is
 * called. After that it stops spinning and lerps both materials from their starting colour toward
 * blankColor over fadeTime seconds.
 */
using UnityEngine;

public class MagnetRotate : MonoBehaviour
{	
	public float	speed;
	public float	fadeTime;

	Transform	outer;
	Transform 	inner;

	float		fadeStartTime;
	bool		fading;
	Color		startColor;
	Color		blankColor;
	Color		clearWhite;

	public void BeginFade()
	{
		fadeStartTime = Time.time;
		fading = true;
	}

	// Use this for initialization
	void Start()
	{
		outer = transform.Find("Outer");
		inner = transform.Find("Inner");
		startColor = outer.renderer.material.color;
		blankColor = startColor * clearWhite;

	}
	
	// Update is called once per frame
	void Update()
	{
		if (!fading)
		{
			outer.Rotate(Vector3.up * speed);
			inner.Rotate(Vector3.up * -speed);
		}
		else
		{
			// Color.Lerp clamps its parameter, so once fadeTime has passed the colour stays at
			// blankColor.
			Color c = Color.Lerp(startColor, blankColor, (Time.time-fadeStartTime)/fadeTime);
			inner.renderer.material.color = c;
			outer.renderer.material.color = c;
		
		}

	}
}
