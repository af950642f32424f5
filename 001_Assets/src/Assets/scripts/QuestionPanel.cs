/*
 * Sways the object around its start position on three independent sine waves scaled by
 * motionDistance. It also yaws the object back and forth by up to leanAngle, in time with the x
 * wave.
 */
using UnityEngine;

public class QuestionPanel : MonoBehaviour
{
	public Vector3	motionDistance;
	public Vector3	speed;
	public float leanAngle;
	Vector3	origin;
	Quaternion origRotation;
	
	void Start()
	{
		origin = transform.position;
		origRotation = transform.rotation;
	}
	void Update()
	{
		float t = Time.time;
		Vector3 motion;
		Vector3 sinPart = new Vector3  ( Mathf.Sin(t*speed.x), 
										Mathf.Sin(t*speed.y), 
										Mathf.Sin(t*speed.z));
							
		motion = Vector3.Scale(sinPart, motionDistance);
		transform.position = origin + motion;

		// Cosine is a quarter cycle ahead of sine, so the lean peaks as the x motion passes
		// through the origin.
		transform.rotation = origRotation * Quaternion.AngleAxis(Mathf.Cos(t*speed.x)*-leanAngle, new Vector3(0,1,0));
	}
};
