/*
 * Floats the object above its start point with a sine bob and spins it. It looks up the object
 * tagged ScratchCharacterController until one is found, and reports its id to the supervisor on
 * every frame that object is within triggerDistance.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
	public float		levitationHeight = 2;
	public float		bobbingDistance = 1;
	public float		bobbingSpeed = 0.1f;
	public Vector3		rotationSpeed;
	public float		triggerDistance = 1;

	public PowerUpSupervisor supervisor;
	public int id;
	public float scratchDistance;
	
	Vector3		origin;
	public Transform scratch;

	void Start()
	{
		origin = transform.position;
	}

	void Update()
	{
		if (scratch == null)
		{
			GameObject scratchObj = GameObject.FindWithTag("ScratchCharacterController");
			if (scratchObj != null)
			{
				scratch = scratchObj.transform;
			}
		}
		// The sine argument is bobbingSpeed cycles per second, so 0.1 gives one bob every 10 s.
		// The height ranges over levitationHeight plus or minus bobbingDistance.
		transform.position = origin + Vector3.up * (levitationHeight + Mathf.Sin(bobbingSpeed * 2*Mathf.PI * Time.time) * bobbingDistance);
		transform.Rotate(Vector3.Scale(rotationSpeed * Time.deltaTime, new Vector3(1, Mathf.Sin(Time.time), 1)));
		// This fires on every frame while in range. PowerUpSupervisor.PowerUpTriggered destroys
		// this object on the first call.
		if ((supervisor != null) && (scratch != null) && Vector3.Distance(transform.position, scratch.position) < triggerDistance)
		{
			supervisor.PowerUpTriggered(id);
		}
	} 

	
};
