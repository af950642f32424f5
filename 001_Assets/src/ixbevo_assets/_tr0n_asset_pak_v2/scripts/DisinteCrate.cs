/*
 * Once Remove is called or `start` is set, fades the material's alpha to zero over fadeTime
 * seconds and then destroys the GameObject.
 */
using UnityEngine;

public class DisinteCrate : MonoBehaviour
{
	public float fadeTime;
	public bool start;
	
	Color startCol, fadeCol;
	bool started = false;
	float startTime;
	
	public void Remove()
	{
		start = true;
	}
	
	void Update()
	{
		if (start)
		{
			if (!started)
			{
				started = true;
				startTime = Time.time;
				// The start colour is captured on the first active frame, so the fade begins from
				// whatever colour the material has at that moment.
				startCol = renderer.material.color;
				fadeCol = new Color (startCol.r, startCol.g, startCol.b, 0f);
			}
			float t = (Time.time - startTime) / fadeTime;
			renderer.material.color = Color.Lerp (startCol, fadeCol, t);
			if (t >= 1)
			{
				Destroy (gameObject);
			}
		}
	}
}
