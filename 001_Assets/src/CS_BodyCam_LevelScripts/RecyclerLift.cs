/*
 * Raises a lift from liftBottomLoc to liftTopLoc over journeyTime seconds once any collider enters
 * this trigger, moving G.player's transform up by the same vertical step each frame; once
 * finished, it ignores later entries.
 */
using UnityEngine;

public class RecyclerLift : MonoBehaviour 
{
	
	public Transform lift;
	public Transform liftBottomLoc;
	public Transform liftTopLoc;
	
	public float journeyTime;
	
	private float raiseHeight;
	// bool flag for when the lift is moving in Update()
	private bool lifting = false;
	// bool flag for animation finish
	private bool finished = false;
	private bool started = false;
	private float startTime;
	
	void Update()
	{
		if (lifting)
		{
		    if (!started)
			{
		      started = true;
		      startTime = Time.time;
		    }

		    float fracJourney = (Time.time - startTime) / journeyTime;

		    // Vector3.Lerp clamps the fraction, so a frame that overshoots still lands exactly on
		    // liftTopLoc.
		    Vector3 newLiftPos = Vector3.Lerp(liftBottomLoc.position, liftTopLoc.position, fracJourney);

		    float deltaLift = newLiftPos.y - lift.transform.position.y;
			lift.transform.position = newLiftPos;
			G.player.GetTransform().Translate(Vector3.up * deltaLift);
		    if (fracJourney >= 1.0)
			{	
		      	lifting = false;
		      	finished = true;
		    }
		}		
	}
	
	// Use this for initialization
	void Start () {
		
	}	
	
	void OnTriggerEnter(Collider player) 
	{
		lifting = !finished;
	}
}
