/*
 * Three dragon heads are kept in one static array, indexed 0 to 2. Awake finds each head's scene
 * objects by name and places them at their start poses. Each frame, Update polls the battle
 * trigger flags through CheckDragonHeadTriggers, which calls Open. An opened head then moves its
 * head and lower-jaw card from start to stop over timeToSpendOpening seconds. DropCard can be
 * called from elsewhere to move the card back, switch off the invisible barrier and spawn the
 * mini-boss dragonfly. Open and DropCard each take effect once per index, because of their
 * activated and finished flags.
 */
using UnityEngine;

public class Dragonhead_Lava_script : MonoBehaviour
{
	public AudioClip doorClip;
	
	/// <summary>
	/// Static, so Open and DropCard can work on the array without an instance; entries exist only
	/// after Awake has run.
	/// </summary>
	public static DragonHeadData[] dragonHeadData;
	
	public void Awake ()
	{
		dragonHeadData = new DragonHeadData[3];
		
		for (int i=0; i<3; i++)
		{
			
			// Index 0, 1 and 2 map to the letters A, B and C for geometry names and a, b and c for
			// the start and stop markers; e.g. index 1 finds "DheadHiRezB_c_" and "bHeadstart".
			char dChar = 'A';
			if (i == 1) dChar = 'B';
			if (i == 2) dChar = 'C';
			
			char sChar = 'a';
			if (i == 1) sChar = 'b';
			if (i == 2) sChar = 'c';
			
			dragonHeadData[i].dragonHeadGeometry	= GameObject.Find("DheadHiRez" + dChar + "_c_");
			dragonHeadData[i].dragonHeadStartLoc 	= GameObject.Find(sChar + "Headstart");
			dragonHeadData[i].dragonHeadStopLoc 	= GameObject.Find(sChar + "Headend");
			dragonHeadData[i].cardGeometry 			= GameObject.Find("lowerJaw" + dChar + "_c_");
			dragonHeadData[i].cardStartLoc	 		= GameObject.Find(sChar + "Lowerjawstart");
			dragonHeadData[i].cardStopLoc	 		= GameObject.Find(sChar + "Lowerjawend");
			
			//barriers
			dragonHeadData[i].barrierGeometry 		= GameObject.Find("InvisibleForce" + i.ToString() + "_c_");
			
			//these are the ones that are visible and need moving
			dragonHeadData[i].dragonBarrierGeometry = GameObject.Find("DragonBarrier" + i.ToString() + "_c_");
	
			
			// Open and DropCard share this start time; with 3 seconds, the head opens in 3 s and
			// the card drops in 1.5 s.
			dragonHeadData[i].startTime 		= 0f;
			dragonHeadData[i].timeToSpendOpening = 3f;
			
			dragonHeadData[i].activated 		= false;
			dragonHeadData[i].finished 			= false;
			
			dragonHeadData[i].dropActivated		= false;
			dragonHeadData[i].dropFinished		= false;
			
			
			
			//init states
			dragonHeadData[i].dragonHeadGeometry.transform.position = dragonHeadData[i].dragonHeadStartLoc.transform.position;
			// Head and card begin at their start poses, so the first lerp in Update does not jump.
			dragonHeadData[i].dragonHeadGeometry.transform.rotation = dragonHeadData[i].dragonHeadStartLoc.transform.rotation;
			
			dragonHeadData[i].cardGeometry.transform.position = dragonHeadData[i].cardStartLoc.transform.position;
			dragonHeadData[i].cardGeometry.transform.rotation = dragonHeadData[i].cardStartLoc.transform.rotation;
		

			
			GameObject dlowRez = GameObject.Find("Dheadlowrez" + dChar + "_c_");
			// The low-resolution copy is destroyed only when it is found.
			if (dlowRez != null) Object.Destroy(dlowRez); //delete the low rez copy which was just used for shadows
		}
		
		Object.Destroy(GameObject.Find("delete"));
		
	}

	
	
	
	/// <summary>
	/// The activated flag lets only the first call for an index start the timer and play the sound,
	/// even though the trigger check calls this every frame.
	/// </summary>
	public static void Open (int idx)
	{
		if ((!dragonHeadData[idx].activated) && (!dragonHeadData[idx].finished))
		{
			dragonHeadData[idx].startTime = Time.time;
			dragonHeadData[idx].activated = true;

			AudioSource.PlayClipAtPoint(SndL.L.dragonTeethDoor, Camera.main.transform.position);
		}
	}
	
	
	
	/// <summary>
	/// This is gated by its own pair of flags, so it runs once per index no matter how often it is
	/// called.
	/// </summary>
	public static void DropCard (int idx)
	{
		if ((!dragonHeadData[idx].dropActivated) && (!dragonHeadData[idx].dropFinished))
		{
			dragonHeadData[idx].startTime = Time.time;
			dragonHeadData[idx].dropActivated = true;
			
			//turn off barrier
			dragonHeadData[idx].barrierGeometry.active = false;
			
			
			//spawm dragonfly
			MiniBossAI_Lava_script.battleRoomIdx = idx; 
			// The index is written before PlaceMiniBossDragonFly is called, so the spawn uses this
			// room.
			MiniBossAI_Lava_script.PlaceMiniBossDragonFly();
			
			AudioSource.PlayClipAtPoint(SndL.L.dragonTeethDoor, Camera.main.transform.position);
		}
	}
	

	public void Update ()
	{
		if (GB.noUpdate)
			return;
		
		CheckDragonHeadTriggers();
		
		// Reset to -1 on every frame, before the loops.
		WalkScratch_script.restrictMovementIdx = -1;
		
		
		for (int i=0; i<3; i++)
		{
			if ( (dragonHeadData[i].activated) && (!(dragonHeadData[i].finished)) )
			{
				// This is elapsed time over duration, e.g. 1.5 s into a 3 s opening gives 0.5.
				// Unity's Lerp and Slerp clamp values above 1 to the stop pose.
				float fractionY = ((Time.time - dragonHeadData[i].startTime) / dragonHeadData[i].timeToSpendOpening);
				
				// The height before this frame's move is kept so that the per-frame rise can be
				// measured.
				float heightA = dragonHeadData[i].dragonHeadGeometry.transform.position.y;
				
				
				dragonHeadData[i].dragonHeadGeometry.transform.position = Vector3.Lerp(dragonHeadData[i].dragonHeadStartLoc.transform.position, dragonHeadData[i].dragonHeadStopLoc.transform.position, fractionY);
				dragonHeadData[i].dragonHeadGeometry.transform.rotation = Quaternion.Slerp(dragonHeadData[i].dragonHeadStartLoc.transform.rotation, dragonHeadData[i].dragonHeadStopLoc.transform.rotation, fractionY);
				
				// The visible barrier moves by 1.5 times the head's rise in this frame; a 0.2 rise
				// lifts it 0.3.
				float deltaHeight = dragonHeadData[i].dragonHeadGeometry.transform.position.y - heightA;
				
				//now update the bridging card geometry
				dragonHeadData[i].dragonBarrierGeometry.transform.position = dragonHeadData[i].dragonBarrierGeometry.transform.position + (new Vector3(0, deltaHeight * 3f / 2f, 0));
				
				
				dragonHeadData[i].cardGeometry.transform.position = Vector3.Lerp(dragonHeadData[i].cardStartLoc.transform.position, dragonHeadData[i].cardStopLoc.transform.position, fractionY);
				dragonHeadData[i].cardGeometry.transform.rotation = Quaternion.Slerp(dragonHeadData[i].cardStartLoc.transform.rotation, dragonHeadData[i].cardStopLoc.transform.rotation, fractionY);
				
				
				
				// Once the fraction reaches 1 or more, the head is no longer updated.
				if (fractionY >= 1f)
				{
					dragonHeadData[i].finished = true;
				}
				


			}
		}
		
		
		
		//drop the card
		for (int i=0; i<3; i++)
		{
			if ( (dragonHeadData[i].dropActivated) && (!(dragonHeadData[i].dropFinished)) )
			{
				// Doubled, so the card returns in half the opening time, e.g. 1.5 s into a drop
				// gives 1.
				float fraction = ((Time.time - dragonHeadData[i].startTime) / dragonHeadData[i].timeToSpendOpening) * 2f;
				
				// The order is reversed from the opening, stop to start, so the card goes back to
				// its start pose.
				dragonHeadData[i].cardGeometry.transform.position = Vector3.Lerp(dragonHeadData[i].cardStopLoc.transform.position, dragonHeadData[i].cardStartLoc.transform.position, fraction);
				dragonHeadData[i].cardGeometry.transform.rotation = Quaternion.Slerp(dragonHeadData[i].cardStopLoc.transform.rotation, dragonHeadData[i].cardStartLoc.transform.rotation, fraction);
				
				
				if (fraction >= 1f)
				{
					dragonHeadData[i].dropFinished = true;
				}
				
			}
		}
		
		
		
	}
	
	
	
	/// <summary>
	/// Each BattleA, BattleB or BattleC flag opens head 0, 1 or 2.
	/// </summary>
	protected void CheckDragonHeadTriggers()
	{
		
		if (TriggerTest_Lava_script.inTrigger_BattleA)
			Open(0);
		
		if (TriggerTest_Lava_script.inTrigger_BattleB)
			Open(1);
		
		if (TriggerTest_Lava_script.inTrigger_BattleC)
			Open(2);
		
	}
	
	
	
	
	

}
