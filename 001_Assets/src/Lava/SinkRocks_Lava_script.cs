/*
 * Moves a rock between a low and a high height. Initialize takes the current height as the low
 * point, sets the high point 2 units above and places the rock. With alwaysMoving off, the rock
 * sinks while WalkScratch_script.hitColliderName equals its name and rises after that stops. With
 * it on, the rock cycles by itself and carries scratchWrapper up while rising.
 */
using UnityEngine;

//-------------------------------------------------------------------------------------

public class SinkRocks_Lava_script : MonoBehaviour
{
	public	AudioClip			doorClip = null;
	
	public	bool			sinking = false;
	public	float			loHgt, hiHgt, sinkRate;
	
	public	bool			alwaysMoving = false;
	public	float			phase = 0.0f;
	
	public	SinkRocks_Lava_script()
	{
	}
	
	public void Initialize( bool _alwaysMoving, float _phase )
	{
		Initialize( _alwaysMoving, _phase, 0.5f );
	}
	public void Initialize( bool _alwaysMoving, float _phase, float _sinkRate )
	{
		alwaysMoving = _alwaysMoving;
		phase = _phase;
		sinkRate = _sinkRate;
		
		
		loHgt = transform.position.y;
		hiHgt = loHgt + 2;

		Vector3 moveVector = transform.position;
		moveVector.y = hiHgt;
		
		if (alwaysMoving)
			moveVector.y = Mathf.Lerp( loHgt, hiHgt, phase);
		
		transform.position = moveVector;
		
		sinking = false;
		
	}
	
	public void Update()
	{
		if (GB.noUpdate)
			return;
		
		if (WalkScratch_script.hitColliderName == name && alwaysMoving==false)
		{
			sinking = true;
		}
		
		Vector3 moveVector = transform.position;
		if (sinking)
		{
			// With the default sinkRate of 0.5, the 2-unit trip takes 4 s each way.
			moveVector.y -= sinkRate * Time.deltaTime;
			if (moveVector.y<loHgt)
				moveVector.y = loHgt;
			
			if (moveVector.y <= loHgt)
				sinking = false;
		}
		else
		{
			Vector3 oldMoveVector = moveVector;
			moveVector.y += sinkRate * Time.deltaTime;
			if (moveVector.y>hiHgt)
				moveVector.y = hiHgt;
			
			if (moveVector.y >= hiHgt && alwaysMoving)
				sinking = true;
			
			if (WalkScratch_script.hitColliderName == name && alwaysMoving)
			{
				// Only rising motion is passed on to scratchWrapper; while the rock sinks, the
				// wrapper is not moved here.
				Vector3 diff = moveVector-oldMoveVector;
				WalkScratch_script.scratchWrapper.transform.position += diff ;
			}
		}
		
		transform.position = moveVector;
	}
}
