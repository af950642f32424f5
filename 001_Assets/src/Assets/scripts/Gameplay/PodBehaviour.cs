/*
 * Animates a pod with three leaves through a StateController. The manager calls ExpectSeed to open
 * it, AcceptSeed to drop a seed in, after which the pod rebounds, closes and reports Incubating,
 * and ReleaseChomper to reopen it and close it back to Idling. The leaves are slerped between
 * their rotations captured at Start and a fully open rotation, using a 0-to-1 fraction passed to
 * Open.
 */
using UnityEngine;

public class PodBehaviour : MonoBehaviour, MessageExchanger {

	public PodManager manager;
	public int index;
	
	public float dropTime;
	public float openTime;
	public float closeTime;
	
	public float openEase;
	public float closeEase;
	
	public float chomperOpenTime;
	public float chomperOpenEase;
	public float releaseDelay;
	
	public float catchReboundTime;
	public float catchReboundDistance;

	public float leafOpenAngle;

	private GameObject seed;
	private StateController state;
	private Transform[] leaves;
	private Quaternion[] leafOrigRot;
	private Quaternion[] leafFullOpen;

	private Vector3 origin;
	private Vector3 seedStartPos;
	private float seedRotDir;
	
	public StateController mailbox { get {return state;} }
	
	void Start () {
		state = new StateController((MessageExchanger)this,"Idling");
		
		leaves = new Transform[3];
		// These paths must match the rig's joint names. If a joint is missing, Find returns null
		// and reading its rotation below throws.
		leaves[0] = transform.Find("PodReferenceNew:Root_jnt/PodReferenceNew:leaf1_base_jnt");
		leaves[1] = transform.Find("PodReferenceNew:Root_jnt/PodReferenceNew:leaf2_base_jnt");
		leaves[2] = transform.Find("PodReferenceNew:Root_jnt/PodReferenceNew:leaf3_base_jnt");
		
		leafOrigRot = new Quaternion[3];
		leafOrigRot[0] = leaves[0].rotation;
		leafOrigRot[1] = leaves[1].rotation;
		leafOrigRot[2] = leaves[2].rotation;
		
		leafFullOpen = new Quaternion[3];
		// Fully open is each leaf's starting rotation turned by -leafOpenAngle about its local z
		// axis.
		leafFullOpen[0] = leaves[0].rotation * Quaternion.Euler(0,0,-leafOpenAngle);
		leafFullOpen[1] = leaves[1].rotation * Quaternion.Euler(0,0,-leafOpenAngle);
		leafFullOpen[2] = leaves[2].rotation * Quaternion.Euler(0,0,-leafOpenAngle);
		
		// The rest position that the catch rebound returns to.
		origin = transform.position;
	}
	
	public void ExpectSeed() {
		state.state = "ExpectingSeed";
	}
	
	public void AcceptSeed(GameObject newSeed) {
		seed = newSeed;
		state.state = "AcceptingSeed";
	}
	
	public void ReleaseChomper() {
		state.state = "OpeningForChomper";
	}
	
	

	/// <summary>
	/// 0 is closed and 1 is fully open. Quaternion.Slerp clamps t, so values outside that range
	/// hold at the ends.
	/// </summary>
	void Open(float t) {
		for(int i = 0; i<leaves.Length; i++) {
			leaves[i].rotation = Quaternion.Slerp(leafOrigRot[i],leafFullOpen[i], t);
		}
	}
	
	float CubicInterp(float a, float b, float c1, float c2, float t) {
		//Use Bernstein form, for easier control of the shape
		float u = 1-t;
		return u*u*u*a + 3*t*u*u*c1 + 3*t*t*u*c2 + t*t*t*b;
	}
	
	float Easing(float ease, float t) {
		return CubicInterp(0,1,0.33f-0.33f*ease, 0.66f+0.33f*ease, t);
	}
	
	
	
	void Update () {
		state.Update();
	}
	

	//////////////////
	// State methods
	//////////////////
	
	[StateAction]
	public void Idling(StateController state) {
		
	}
	
	[StateAction]
	public void ExpectingSeed(StateController state) {
		if(state.entering) {
			state.timeFrame = openTime;
		}
		Open(Easing(openEase,state.progress));
		if(!state.withinTime) {
			Open(1);
			state.state = "WaitingForSeed";
		}
	}
	
	[StateAction]
	public void WaitingForSeed(StateController state) {
		//just a bit of wobble
		Open(1-state.time*0.1f);
	}
	
	[StateAction]
	public void AcceptingSeed(StateController state) {
		if(state.entering) {
			seedStartPos = seed.transform.position;
			seedRotDir = Mathf.Sign(Random.value-0.5f);
			state.timeFrame = dropTime;
		}
		//drop from inital height into the pod
		seed.transform.position = Vector3.Lerp(seedStartPos, transform.position, state.progress*state.progress);
		//Rotation, so mouth appears on the correct side
		seed.transform.rotation = Quaternion.Euler(180+90*seedRotDir*state.progress,0,0);
		
		if(!state.withinTime) {
			Destroy(seed);
			state.state = "Catching";
		}
	}
	
	[StateAction]
	public void Catching(StateController state) {
		if(state.entering) {
			state.timeFrame = catchReboundTime;
		}
		//go back then come forward
		//-X^2+2X
		float t = 1-((2*state.progress-1)*(2*state.progress-1));
		
		transform.position = Vector3.Lerp(origin, origin+Vector3.up*-catchReboundDistance, t);
		
		if(!state.withinTime) {
			state.state = "Closing";
		}
	}
	
	[StateAction]
	public void Closing(StateController state) {
		if(state.entering) {
			state.timeFrame = closeTime;	
		}
		// Closes from fully open to 0.2 open, and Tightening then eases it from 0.2 to shut over a
		// fixed 0.25 seconds.
		Open(1-Easing(closeEase,state.progress)*0.8f);
		if(!state.withinTime) {
			Open(0.2f);
			state.state = "Tightening";
		}
	}
	
	[StateAction]
	public void Tightening (StateController state) {
		if(state.entering) {
			state.timeFrame = 0.25f;
		}
		//tighten
		Open(0.2f-Easing(closeEase,state.progress)*0.2f);
		if(!state.withinTime) {
			state.state = "Incubating";
		}
	}
	
	[StateAction]
	public void Incubating(StateController state) {
		if(state.entering) {
			// Reports to the manager once, on entry, and then waits here until ReleaseChomper is
			// called.
			manager.Incubate(index);
		}
	}
	
	[StateAction]
	public void OpeningForChomper(StateController state) {
		if(state.entering) {
			state.timeFrame = chomperOpenTime;
		}
		// Opens linearly, without easing. The pod then holds open for releaseDelay and closes
		// fully with closeEase before returning to Idling.
		Open(state.progress);
		if(!state.withinTime) {
			state.state = "ReleasingChomper";
		}
	}
	[StateAction]
	public void ReleasingChomper(StateController state) {
		//just a few seconds
		if(state.entering) {
			state.timeFrame = releaseDelay;
		}
		if(!state.withinTime) state.state = "ClosingAfterRelease";
	}
	[StateAction]
	public void ClosingAfterRelease(StateController state) {
		if(state.entering) {
			state.timeFrame = closeTime;
		}
		Open(1-Easing(closeEase,state.progress));
		if(!state.withinTime) {
			state.state = "Idling";
		}
	}
}
