/*
 * Spins the child named Fan about its local Y axis and bobs the whole object up and down around
 * the position it had in Awake.
 */
using System;
using UnityEngine;

//-------------------------------------------------------------------------------------

public class Chopper_Machine_script : MonoBehaviour
{
	protected	GameObject	fan;
	protected	Vector3		originalPos;
	protected	float			phase;
	
	public	Chopper_Machine_script()
	{
	}
	
	public void Awake()
	{
		originalPos = base.gameObject.transform.position;
		fan = gameObject.transform.FindChild("Fan").gameObject;
		if (fan==null)
			GB.SSDebug("fan null");
		
		// A random phase in 0..1 shifts each instance's bob within the shared 10-second cycle.
		phase = UnityEngine.Random.value;
	}
	
	public void Update()
	{
		float freq = 720f;
		// 720 degrees per second, two turns a second, scaled by frame time so the speed does not
		// depend on frame rate.
		fan.transform.localRotation *= Quaternion.Euler(0, -freq * Time.deltaTime, 0);
		
		
		float dist = 0.25f;
		float period2 = 10;
		float frac2 = Time.time/period2;
		frac2 = frac2 - Mathf.Floor(frac2);
		
		// Amplitude 0.25. At Time.time 12.5 with phase 0, frac2 is 0.25, the sine is 1, and the
		// object sits 0.25 above its start.
		Vector3 disp = new Vector3(0, Mathf.Sin( (frac2+phase) * 2 * Mathf.PI)*dist, 0);
		
		
		base.gameObject.transform.position = originalPos + disp;
	}

}
