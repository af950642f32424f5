/*
 * Plays a stone-bounce sound when a falling block hits something, and marks the block as landed
 * once a hit happens low enough. GB_Cell_script adds this component to each stair and floor block
 * it drops. For the stairs it waits until the previous block's collided flag is true before it
 * releases the next one. Each block plays at most one sound per 0.2 s, counted from Awake.
 */
using UnityEngine;

using System;
using System.Xml.Serialization;

public class BlockCollision_Cell_script : MonoBehaviour {
	
	/***************************************************************************
	 * static class instance variables
	 **************************************************************************/
	
	/***************************************************************************
	 * instance variables
	 **************************************************************************/	
	
	public float startTime;
	/// <summary>
	/// Becomes true only on a hit at y &lt;= 5 and is never cleared here.
	/// </summary>
	public bool collided;
	
	/***************************************************************************
	 * constructors/destructors
	 **************************************************************************/
	
	public BlockCollision_Cell_script() {
	}	

	/***************************************************************************
	 * instance methods
	 **************************************************************************/		
	
	// Use this for initialization
	public void Awake() {
		// Starting the clock at Awake keeps any hit in the first 0.2 s after the component is
		// added silent.
		startTime = Time.time;
		collided = false; // prevents too many blocks from dropping simultaneously from the top
	}
	
	// called when object collision starts
	public void OnCollisionEnter(Collision collisionInfo) {
		
		// Range with int arguments excludes the upper bound, so rand is 0 to 9 and each of the ten
		// cases below can be chosen.
		int rand = UnityEngine.Random.Range(0, 10);
		AudioClip audioClip = WA.S.stoneBounce1Asset;
		// attempt to parallel code for futureSoundManager structure
		switch(rand) {
		case 0:
			audioClip = WA.S.stoneBounce1Asset;
			break;
		case 1:
			audioClip = WA.S.stoneBounce2Asset;
			break;
		case 2:
			audioClip = WA.S.stoneBounce3Asset;
			break;
		case 3:
			audioClip = WA.S.stoneBounce4Asset;
			break;
		case 4:
			audioClip = WA.S.stoneBounce5Asset;
			break;
		case 5:
			audioClip = WA.S.stoneBounce6Asset;
			break;
		case 6:
			audioClip = WA.S.stoneBounce7Asset;
			break;
		case 7:
			audioClip = WA.S.stoneBounce8Asset;
			break;
		case 8:
			audioClip = WA.S.stoneBounce9Asset;
			break;
		case 9:
			audioClip = WA.S.stoneBounce10Asset;
			break;		
		}
		
		// Example: hits at 0.1 s and 0.25 s after Awake; the first is silent and the second plays,
		// moving startTime to 0.25.
		if(Time.time - startTime > 0.2f) {
			// The sound plays at the first contact point, at full volume.
			AudioSource.PlayClipAtPoint(audioClip, collisionInfo.contacts[0].point, 1);
			startTime = Time.time;			
		}
		
		if(transform.position.y <= 5.0f) {
			collided = true; // turn on dropping onto stairs
		}
	}	
	
	/***************************************************************************
	 * class methods
	 **************************************************************************/
	
	
}
