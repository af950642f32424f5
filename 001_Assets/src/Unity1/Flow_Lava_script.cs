/*
 * Scrolls the main texture downward at rate, and once, after a random delay, plays the first child
 * AudioSource.
 */
using UnityEngine;

public class Flow_Lava_script : MonoBehaviour
{
	public float rate;
	
	protected bool startedAudio;
	
	public void Awake()
	{
		startedAudio = false;
	}
	
	public void Update()
	{
		// Random.value is drawn anew each frame; after 10 seconds the check always passes.
		if (!startedAudio && (Time.time > (Random.value * 10.0f)))
		{
			AudioSource audioSource = (AudioSource) gameObject.GetComponentInChildren(typeof(AudioSource));
			
			if (audioSource != null)
			{
				audioSource.Play();
			}
			
			startedAudio = true;
		}
		
		if (GB.noUpdate) {
			return;
		}
		
		Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
		Vector2 scale = renderer.material.GetTextureScale("_MainTex");
		offset.y -= Time.deltaTime * rate;
		// Wrapping by 1 keeps the offset from growing without bound.
		if (offset.y < 0.0f) {
			offset.y += 1.0f;
		}
		renderer.material.SetTextureOffset("_MainTex", offset);
		renderer.material.SetTextureScale("_MainTex", scale);
	}
}
