/*
 * Slides open one of three double doors at a time. The static Open records which door moves and
 * how far. Update moves that door's leaves apart each frame until the distance reaches maxDist,
 * then clears doorIdx. The door references are static and filled in Awake, so Open has an effect
 * only after an instance has woken and while one is updating.
 */
using UnityEngine;

//-------------------------------------------------------------------------------------

public class Door_Machine_script : MonoBehaviour
{
	public	AudioClip			doorClip = null;
	
	protected static GameObject		door1Lft;
	protected static GameObject		door1Rgt;
	
	protected static GameObject		door2Lft;
	protected static GameObject		door2Rgt;
	
	protected static GameObject		door3Lft;
	protected static GameObject		door3Rgt;
	
	protected static GameObject[] doorRgt;
	protected static GameObject[] doorLft;
	protected static Vector3[] doorMoveVector;
	
	protected static float			finalMoveDist = 0;
	protected static float			maxDist;

	
	public	static bool[]			doorOpened;
	
	/// <summary>
	/// -1 means no door is moving; Open must get 0, 1 or 2 to match the three-element arrays.
	/// </summary>
	protected static int			doorIdx=-1;
	
	//-------------------------------------------------------------------------
	
	public	Door_Machine_script()
	{
	}
	
	// the three double doors, each a left and a right leaf sliding apart along the line between them
	public void Awake()
	{
		door1Lft = GameObject.Find("door1Lft");
		door1Rgt = GameObject.Find("door1Rgt");
		door2Lft = GameObject.Find("door2Lft");
		door2Rgt = GameObject.Find("door2Rgt");
		door3Lft = GameObject.Find("door3Lft");
		door3Rgt = GameObject.Find("door3Rgt");
		
		doorLft = new GameObject[] { door1Lft, door2Lft, door3Lft };
		doorRgt = new GameObject[] { door1Rgt, door2Rgt, door3Rgt };
		doorMoveVector = new Vector3[3];
		for (int i=0; i<3; i++)
		{
			if (doorLft[i]!=null && doorRgt[i]!=null)
				doorMoveVector[i] = (doorRgt[i].transform.localPosition - doorLft[i].transform.localPosition).normalized;
		}
		
		doorOpened = new bool[3];
		doorIdx = -1;
	}
	
	public	static void	Open( int _doorIdx )
	{
		Open(_doorIdx, 6.0f);
	}
	
	/// <summary>
	/// A second call while a door is still moving switches to the new door and restarts the
	/// distance count, and the earlier door stops where it is.
	/// </summary>
	public	static void	Open( int _doorIdx, float _maxDist )
	{
		doorIdx = _doorIdx;
		finalMoveDist = 0;
		maxDist = _maxDist;
	}
	
	public void Update()
	{
		if (GB.noUpdate)
			return;
		
		WalkScratch_script.restrictMovementIdx = -1;
		if (doorIdx>-1 && doorLft[doorIdx]!=null && doorRgt[doorIdx]!=null)
		{
			// The sound plays only on a door's first opening; doorOpened then stays true, so a
			// later reopening is silent.
			if (doorLft[doorIdx].audio.isPlaying == false && doorOpened[doorIdx]==false)
			{
				doorLft[doorIdx].audio.clip = SndM.M.doorOpen1 ;
				doorLft[doorIdx].audio.loop = false ;
				doorLft[doorIdx].audio.Play();
			}
			doorOpened[doorIdx] = true;
			float rate = 4; //in units/second
			
			if (doorIdx==2)
				rate = 1.75f;
			
			// At 4 units/s the default 6 units take 1.5 s, and door index 2 at 1.75 units/s takes
			// about 3.4 s. Each leaf travels the full distance, so the gap grows by twice maxDist.
			float moveDist = rate *Time.deltaTime;
			finalMoveDist += moveDist;
			if (finalMoveDist>=maxDist)
				finalMoveDist = maxDist;
			
			doorLft[doorIdx].transform.localPosition -= doorMoveVector[doorIdx]*moveDist;
			doorRgt[doorIdx].transform.localPosition += doorMoveVector[doorIdx]*moveDist;
			
			if (finalMoveDist>=maxDist)
			{
				doorIdx=-1;
			}
		}
		
	}
	
}
