/*
 * Loops a drawbridge through a 6-second cycle: 1.5 s lowering from closedAngle to openAngle, 1.5 s
 * held open, 1.5 s raising, 1.5 s held closed. A sound plays once at the start of each moving
 * phase from this instance's own copy of an audio object. MotionFunction eases the motion.
 */
using System;
using UnityEngine;

//-------------------------------------------------------------------------------------

public class Drawbridge_Machine_script : MonoBehaviour
{
	public	Vector3		openAngle, closedAngle;
	
	public	int			idx;
	
	protected	bool			playedAudio=false;
	protected	GameObject	thisAudioSource;
	
	public	Drawbridge_Machine_script()
	{
	}
	
	public void Awake()
	{
		thisAudioSource = (GameObject)UnityEngine.Object.Instantiate(GB.ASObjectM4);		
	}
	
	public void Update()
	{
		float period = 6;
		float frac = Time.time/period;
		// Only the fractional part of the cycle is kept; all bridges use the same clock with no
		// per-instance offset, so they move in step.
		frac -=(int)frac;
		
		if (frac<0.25f)
		{
			if (playedAudio == false)
			{
				thisAudioSource.transform.position = base.transform.position;
				thisAudioSource.audio.clip = SndM.M.drawbridgeDown;
				thisAudioSource.audio.Play();
				playedAudio = true;
			}
			
			float fract = frac*4;
			base.transform.localRotation = Quaternion.Euler( Vector3.Lerp(closedAngle, openAngle, ComputePositionPercentage(fract) ) );
		}
		
		if (frac>=0.25f && frac<0.5f)
		{
			base.transform.localRotation = Quaternion.Euler(openAngle);
			// Clearing the flag during a hold phase lets the next moving phase play its sound
			// once.
			playedAudio = false;
		}
		
		if (frac>=0.5f && frac<0.75f)
		{
			if (playedAudio == false)
			{
				thisAudioSource.transform.position = base.transform.position;
				thisAudioSource.audio.clip = SndM.M.drawbridgeUp;
				thisAudioSource.audio.Play();
				playedAudio = true;
			}
			
			float fract = (frac-0.5f)*4;
			// Feeding 1-fract runs the lowering curve backwards, so the bridge rises along the
			// same eased path.
			base.transform.localRotation = Quaternion.Euler( Vector3.Lerp(closedAngle, openAngle, ComputePositionPercentage(1-fract) ) );
		}
		
		if (frac>=0.75f)
		{
			base.transform.localRotation = Quaternion.Euler(closedAngle);
			playedAudio = false;
		}
		
	}
	
	//=======================================================
	
	public	static float ComputePositionPercentage( float f )
	{
		return MotionFunction( f );
	}
	
	/// <summary>
	/// Eases in and out with two parabolas, clamping input to 0..1. Inputs 0.25, 0.5 and 0.75 give
	/// 0.125, 0.5 and 0.875, and the two halves meet at 0.5 with equal slope 2.
	/// </summary>
	protected static float MotionFunction( float x )
	{
		if (x<0.5f)
		{
			x *= 2;
			if (x<0) x=0;
			if (x>1) x=1;
			return x*x/2.0f;
		}
		else
		{
			x = (x-0.5f)*2;
			if (x<0) x=0;
			if (x>1) x=1;
			
			return (1.0f-(1-x)*(1-x))/2.0f + 0.5f;
		}
	}
}
