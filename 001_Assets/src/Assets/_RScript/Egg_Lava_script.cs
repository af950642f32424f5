using UnityEngine;

public class Egg_Lava_script : MonoBehaviour
{
	public static float rotationRate; //allow this to be modified externally
	
	public void Awake ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Spin decays by 360 deg/s every second down to a floor of 45 deg/s. Raising it from
		// outside gives a brief fast spin.
		rotationRate -= (Time.deltaTime * 360f);
		if (rotationRate < 45f) rotationRate = 45f;
		transform.localRotation *= Quaternion.AngleAxis(rotationRate * Time.deltaTime, Vector3.up);
	}
	
	
	
	
	/// <summary>
	/// Any trigger entry restores health to 0.99 and hides the egg with its children.
	/// </summary>
	public void OnTriggerEnter ()
	{
		
		AudioSource.PlayClipAtPoint(SndC.C.pickup, transform.position);
		
		GameHUD_Health.percentageHealth = 0.99f;
			
		gameObject.SetActiveRecursively(false);
	}
	
	
}
