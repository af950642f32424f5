/*
 * Cycles a fire vent between an on phase of secondsOn and an off phase of secondsOff: Update
 * switches particle emission and audio, and starts coroutines that fade a vent light in or out.
 * While this vent emits and its idx matches the current trigger, it sets
 * WalkScratch_script.inFireVent, which LateUpdate clears each frame.
 */
using UnityEngine;
using System.Collections;

public partial class FlameThrower_Lava_script : MonoBehaviour
{
	protected int idx;

	protected float secondsOn;
	protected float secondsOff;
	protected float offset;
	
	protected float startOnTime;
	protected float startOffTime;
	
	protected AudioSource audioSource;
	
	protected Color[] tunnelColorsOrig;
	protected Color[] tunnelColorsNew;
	protected Mesh tunnelMesh;
	
	protected GameObject ventLightObj;
	protected Light ventLight;
	protected Color ventLightColor;
	/// <summary>
	/// Statics shared by all instances; Update copies minEmission and maxEmission into the emitter
	/// at each on phase.
	/// </summary>
	public static int minEmissionCap = 100;
	public static int maxEmissionCap = 200;
	public static int minEmission = 100;
	public static int maxEmission = 200;

	
	/// <summary>
	/// Forwards the defaults 3, 1 and 0 to the four-argument overload.
	/// </summary>
	public void Initialize(int _idx)
	{
		Initialize(_idx, 3, 1, 0);
	}
	
		
	public IEnumerator TurnOnVentLight()
	{
		float startTime = Time.time;
		ventLight.enabled = true;
		while(true) {
			// Fades the light from black to ventLightColor over 0.185 s, one step per frame.
			float progress = (Time.time - startTime)/0.185f;
			if (progress < 0.0f) {
				progress = 0.0f;
			}
			if (progress > 1.0f) {
				progress = 1.0f;
			}
			
			ventLight.color = Color.Lerp(Color.black, ventLightColor, progress);
			
			if (progress >= 1.0f) {
				break;
			}
			
			yield return 0;
		}
	}
	
	public IEnumerator TurnOffVentLight()
	{
		float startTime = Time.time;
		while(true) {
			float progress = (Time.time - startTime)/0.25f;
			if (progress < 0.0f) {
				progress = 0.0f;
			}
			if (progress > 1.0f) {
				progress = 1.0f;
			}
			
			ventLight.color = Color.Lerp(ventLightColor, Color.black, progress);
			
			if (progress >= 1.0f) {
				break;
			}
			
			yield return 0;
		}
		// The light is disabled only after the fade reaches black.
		ventLight.enabled = false;
	}

	public void Update ()
	{
		// Each switch pushes the other timestamp ahead; with secondsOn 3 and secondsOff 1,
		// emission turns on at t, off at t+3 and on again at t+4.
		if (Time.time - startOffTime > secondsOff)
		{
			particleEmitter.minEmission = minEmission;
			particleEmitter.maxEmission = maxEmission;
			startOnTime = Time.time;
			startOffTime = Time.time + secondsOn;
			if (!audioSource.isPlaying)
			{
				audioSource.Play();
			}
			StartCoroutine("TurnOnVentLight");
		}
		if (Time.time - startOnTime > secondsOn)
		{
			particleEmitter.minEmission = 0.0f;
			particleEmitter.maxEmission = 0.0f;
			startOffTime = Time.time;
			startOnTime = Time.time + secondsOff;
			audioSource.Stop();
			StartCoroutine("TurnOffVentLight");
		}
		
		if (TriggerTest_Lava_script.whichTrigger_FireBlast == idx)
		{
			// A nonzero minEmission means the on phase.
			if (particleEmitter.minEmission > 0.0f)
			{
				WalkScratch_script.inFireVent = true;
			}
		}
	}
	
	public void LateUpdate()
	{
		WalkScratch_script.inFireVent = false;
	}
}
