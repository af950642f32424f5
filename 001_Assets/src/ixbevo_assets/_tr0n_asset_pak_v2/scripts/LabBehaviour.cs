using UnityEngine;


/// <summary>
/// Bobs the canister up and down around its origin. Discharge switches on the discharge particles,
/// aims them, and fades the colour over dischargeTime before destroying the object one second after
/// the fade completes. Explode jumps straight to the faded colour and switches on the explosion
/// particles.
/// </summary>
public class CanisterBehaviour : MonoBehaviour
{
	public LabSupervisor supervisor;
	public float bobDistance;
	public float bobFreq;
	public float dischargeTime;
	public float explosionTime;
	public bool disch = false;
	public bool exp = false;
	
	Vector3 origin;
	ParticleEmitter dischargeEffect, expEffect;
	Color startCol, fadeCol;
	float birthTime;
	GameObject dischargeGO;
	bool dischStarted = false, expStarted = false;
	float startTime;
	
	public void Discharge(Vector3 direction)
	{
		dischargeEffect.emit = true;
		disch = true;
		dischargeGO.transform.rotation = Quaternion.LookRotation (direction);
	}
	
	public void Explode()
	{
		renderer.material.color = fadeCol;
		expEffect.emit = true;
	}
	
	void Update()
	{
		// The bob is a sine of amplitude bobDistance with period 1/bobFreq; bobFreq = 0.5 gives a
		// 2-second cycle.
		transform.position = origin + Vector3.up * (bobDistance * Mathf.Sin (2 * Mathf.PI * bobFreq * (Time.time - birthTime)));
		if (disch)
		{
			if (!dischStarted)
			{
				dischStarted = true;
				startTime = Time.time;
			}
			// t counts from the first frame after Discharge, and once it reaches 1 the fade stays
			// at fadeCol.
			float t = (Time.time - startTime) / dischargeTime;
			renderer.material.color = Color.Lerp (startCol, fadeCol, t); 
			if (t >= 1)
			{
				Destroy (gameObject, 1);
			}
		}
	}
}
