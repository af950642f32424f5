/*
 * Moves a goo shot in a straight line from a start point to a stop point at 50 units per second.
 * When it arrives, it hides itself and marks WalkScratch_script as blasted, with a flat hit
 * direction.
 */
using UnityEngine;

public class Goo_script : MonoBehaviour {
	
	public static float rate = 50.0f;
	
	public static bool gooActive;
	
	public static Vector3 start, dirNormalized;
	public static float len, currDist;
	
	public static GameObject gooObj;

	// Use this for initialization
	public void Awake () {
		gooObj = GameObject.Find("Goo").gameObject;
		if (gooObj == null) GB.SDebug("gooObj null");
		gooObj.active = false;
		gooActive = false;
		
	}
	
	/// <summary>
	/// Stores the path and shows the goo at its start. A 25-unit shot arrives after 0.5 s.
	/// </summary>
	public static void Fire(Vector3 _start, Vector3 _stop)
	{
		start = _start;
		Vector3 diff = (_stop - start);
		len = diff.magnitude;
		dirNormalized = diff.normalized;
		
		currDist = 0;
		
		gooObj.active = true;
		gooActive = true;
		
		gooObj.transform.position = start;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if (!gooActive) return;
	
		currDist += Time.deltaTime * rate;
		
		transform.position = start + dirNormalized * currDist;
		
		// The hit direction has y zeroed, so only its horizontal part is kept.
		if (currDist >= len)
		{
			gooActive = false;
			gameObject.active = false;
			
			WalkScratch_script.blasted = true;
			WalkScratch_script.hitVec = dirNormalized;
			
			WalkScratch_script.hitVec.y = 0;
		}
	}

}
