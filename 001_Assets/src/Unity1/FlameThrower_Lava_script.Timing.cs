using UnityEngine;
using System.Collections;

public partial class FlameThrower_Lava_script : MonoBehaviour
{
	// the vent blasts for secondsOn and rests for secondsOff; it starts at rest, its first blast
	// secondsOff + offset seconds from now
	public void Initialize(int _idx, float _secondsOn, float _secondsOff, float _offset)
	{
		idx = _idx;
		secondsOn = _secondsOn;
		secondsOff = _secondsOff;
		offset = _offset;
		
		// For example, with offset 1 and secondsOff 3, the vent rests from now + 1 and first
		// blasts at now + 4.
		startOffTime = Time.time + offset;
		startOnTime = startOffTime + secondsOff;
		// No flame while at rest.
		particleEmitter.minEmission = 0.0f;
		particleEmitter.maxEmission = 0.0f;
		
		// the looping flame sound that GB_Final_Lava_script hangs under the vent
		audioSource = (AudioSource)GetComponentInChildren(typeof(AudioSource));
		
		// a vent can be initialized twice: it keeps its one light
		if (ventLightObj == null)
		{
			// Created only on the first Initialize.
			ventLightObj = new GameObject("VentLight" + idx);
			ventLight = (Light)ventLightObj.AddComponent(typeof(Light));
			ventLightObj.transform.parent = transform;
			ventLightObj.transform.localPosition = Vector3.zero;
		}
		// The colour is kept for blasts. At rest the light is black and off.
		ventLightColor = new Color(1.0f, 0.5f, 0.1f, 1.0f);
		ventLight.type = LightType.Point;
		ventLight.range = 15.0f;
		ventLight.renderMode = LightRenderMode.ForceVertex;
		ventLight.color = Color.black;
		ventLight.enabled = false;
	}
}
