using UnityEngine;

/// <summary>
/// Dragonfly pickup that hovers near the beacon of the current battle room and wiggles around a
/// hover point while facing Scratch. It asks the bundle to relaunch once 60 s have passed since
/// startAITime.
/// </summary>
public class DragonflyPickupAI_Lava_script : MonoBehaviour
{
	//required external script instance variables
	public GameObject dragonflyWrapper; //enclosing gameObject
	public GameObject dragonflyObj; //geometry child object
	public static GameObject scratchWrapper; //scratch gameObject
	public PickupBundle_Lava_script parentScript;
	public GameObject[] dragonflyBeacon;
	
	//core movement script instance variables
	protected CharacterController controller;
	protected Animation animationComp;
	
	
	//AI
	protected float startAITime;
	protected float startStuntTime;
	protected int mode;
	
	protected bool hover;
	protected Vector3 hoverTarget;
	protected Vector3 phase;
	protected float amp;
	protected float dAmp;
	protected float turnRate;
	
	protected bool firstFrame;
	
	
	public void Awake ()
	{
		dragonflyWrapper = gameObject;
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		dragonflyObj = transform.FindChild("DragonFlyForUnity").gameObject;
		animationComp = (Animation) dragonflyObj.GetComponent(typeof(Animation));
		scratchWrapper = GameObject.Find("ScratchWrapper");
		
		
		
		//first load the beacons and check for null
		dragonflyBeacon = new GameObject[3];
		// One beacon per battle room, indexed by BattleControl_script.battleRoomIdx. A missing
		// beacon is only logged here, and indexing it in Update would throw.
		for (int i=0; i<3; i++)
		{
			dragonflyBeacon[i] = GameObject.Find("DragonflyBeacon" + i.ToString());
			if (dragonflyBeacon[i] == null)
				GB.SSDebug("dragonflyBeacon[" + i.ToString() + "] == null");
		}
		
		
		
		
		
		//the battle room trigger volume control script requires the parent script be located in the inherited gameObject
		//hypothetically you could pass this around, but this is a better way for now
		parentScript = ((PickupBundle_Lava_script) transform.parent.gameObject.GetComponent(typeof(PickupBundle_Lava_script)) ); //this is the master pickup controller script running on a parent transform
	}


	protected float XI ()
	{
		// Uniform value from 0 to 1. The float Range includes both ends.
		return Random.Range(0f, 1f);
	}
	

	protected float XInp ()
	{
		// Uniform value from -1 to 1.
		return Random.Range(-1f, 1f);
	}
	
	
	
	
	// Update is called once per frame
	public void Update ()
	{
		// While the geometry or controller object is inactive there is no movement, no timers and
		// no pickup check.
		if (!dragonflyObj.active)
			return;
		
		if (!controller.gameObject.active)
			return;
		
		
		
		
		if (firstFrame)
		{//start the fly animation and initialize the timer
			animationComp.Play("flying");
			animationComp.wrapMode = WrapMode.Loop;
			startStuntTime = Time.time;
			
			audio.clip = SndL.L.dragonflyFly;
			audio.loop = true;
			audio.volume = 0.5f;
			// Playing only when the clip is not already playing keeps the loop from restarting.
			if (!audio.isPlaying) audio.Play(); //needed b/c of this: http://answers.unity3d.com/questions/14548/audio-source-play-wont-do-anything.html
			
			
			firstFrame = false;
		}
		
		
		
		
		
		//CHECK TIMERS
		
		if ((Time.time - startAITime) > 60f)
			parentScript.relaunchPickup = true;
		
		//spontaneous stunting
		else if ( (Time.time - startStuntTime) > (Random.value * 5f + 5f) )
		{
			// The int Range excludes its upper bound, so this yields 0 to 2. The stunt threshold
			// is re-rolled every frame between 5 and 10 s, which makes stunts come sooner than a
			// single roll would.
			switch (Random.Range(0,3))
			{
			case 0: animationComp.CrossFade("flip"); break;			
			case 1: animationComp.CrossFade("scratcheye"); break;
			case 2: animationComp.CrossFade("handsup"); break;
			default: animationComp.CrossFade("flip"); break;
			}
			
			animationComp.wrapMode = WrapMode.Loop;
			startStuntTime = Time.time;
		}
		else if ( ( (Time.time - startStuntTime) >= 1.9f) && (!animationComp.IsPlaying("flying")) )
		{
			// 1.9 s after a stunt starts, the flying loop resumes.
			animationComp.CrossFade("flying");
			animationComp.wrapMode = WrapMode.Loop;
		}
		
		
		
		
		//MODE CONTROLS
		Vector3 currTarget = dragonflyBeacon[BattleControl_script.battleRoomIdx].transform.position;
		
		
		
		
		//COLLIDER CHECK
		if ( CheckForDragonFlyScratchCollision() ) 
			parentScript.pickedUp = true;
		
		
		
		//HOVER!
		
		Vector3 targetNormal = hoverTarget - transform.position;
		// Each frame the dragonfly moves a fraction of the remaining gap equal to deltaTime*2. At
		// 60 fps that is about 3.3%, an exponential approach.
		Vector3 wiggleVec = Vector3.Lerp (transform.position, hoverTarget, Time.deltaTime * 2f);
		controller.Move(wiggleVec - transform.position);
		
		// 0.25 is 0.5 squared, so hovering starts within half a unit of the target.
		if (targetNormal.sqrMagnitude < 0.25f)
			hover = true;
		
		if (hover)
		{
			float speed = 360f;
			float phi = Time.time*speed;
			
			
			
			
			// phase is in turns, and times 360 gives degrees. phi adds 360 degrees per second, so
			// each axis runs one sine cycle per second. Example: phase.x = 0.25 starts x at a 90
			// degree offset.
			Vector3 currPhase = (360f * phase) + new Vector3(phi,phi,phi);
			currPhase *= Mathf.Deg2Rad;
			
			Vector3 currTarget2 = hoverTarget + new Vector3(Mathf.Sin(currPhase.x) * amp,
			                                                Mathf.Sin(currPhase.y) * amp,
			                                                Mathf.Sin(currPhase.z) * amp);
			Vector3 wiggleVec2 = Vector3.Lerp (transform.position, currTarget2, Time.deltaTime * 3f);
			controller.Move(wiggleVec2 - transform.position);
			// amp drifts by at most 0.1 units per second. dAmp flips its sign at 0.5 and 0.1, so
			// amp bounces between them.
			amp += dAmp * Time.deltaTime * Random.value * 0.1f;
			
			if (amp >= 0.5f) dAmp = -1f;
			if (amp <= 0.1f) dAmp = 1f;
			
		}
		
		
		
		//Face target, slerp rotation
		
		Vector3 targetManh = scratchWrapper.transform.position - transform.position;
		targetManh.y = 0;
		// Zeroing y means the dragonfly only turns about the vertical axis.
		Quaternion targetRotation = Quaternion.LookRotation(targetManh);
		// turnRate is squared, so its sign has no effect on turn speed.
		transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, Time.deltaTime * 3f * turnRate * turnRate);
		
		
		
		//refind hover target
		if (hover && ( (Random.value * Time.deltaTime) < 0.0002f) )
		{
			// The new target is within ±10 units on x and z around the beacon and 2 to 6 units
			// above it. The per-frame chance is 0.0002/deltaTime. At 60 fps that is about 1.2% a
			// frame, or about 0.72 retargets a second. At 30 fps it is about 0.18 a second.
			hoverTarget = currTarget + new Vector3(XInp() * 10f, 2f + XI() * 4f, XInp() * 10f);
			hover = false;
		}
		
		//refind target if too close
		Vector3 t = scratchWrapper.transform.position - transform.position;
		t.y = 0;
		float tMag = t.sqrMagnitude;
		// 16 is 4 squared, so the dragonfly retargets when Scratch is within 4 units horizontally.
		if (hover && (tMag < 16f) )
		{
			hoverTarget = currTarget + new Vector3(XInp() * 10f, 2f + XI() * 4f, XInp() * 10f);
			hover = false;
		}
		
		
		
	}
	
	
	protected float volumeCoefficient()
	{
		// Volume factor is 1 at the camera and 0 from 70 units out. Example: 35 units gives 0.5.
		return Mathf.Clamp((70f - Mathf.Min(2000f, (Camera.main.transform.position - transform.position).magnitude)) / 70f, 0f, 1f);
	}
	
	
	/// <summary>
	/// The contact sphere, radius 1.2, sits one unit ahead, tested against Scratch's controller
	/// cylinder.
	/// </summary>
	public bool CheckForDragonFlyScratchCollision ()
	{//collider check
		
		
		Vector3 s1 = this.transform.position + transform.TransformDirection(Vector3.forward);
		float r1 = 1.2f; //1.2 gives good offset for flames
		Vector3 s2 = scratchWrapper.transform.position + WalkScratch_script.controller.center; //offset for center of emodied cylinder
		float r2 = WalkScratch_script.controller.radius;
		float g = WalkScratch_script.controller.height;
		
		if (SphereCylinderCollision(s1, r1, s2, g, r2))
			return true;
		
		return false;
	}
	

	public static bool SphereSphereCollision (Vector3 s1, float r1, Vector3 s2, float r2)
	{//sphere on sphere collision 
		float dist = (s1 - s2).magnitude; 
		
		if (dist <= (r1 + r2))
			return true;
		else
			return false;
		
	}

	
	
	/// <summary>
	/// Upright cylinder test with square rims. It rejects on vertical separation first and then
	/// checks horizontal distance against r1+cylRad.
	/// </summary>
	public static bool SphereCylinderCollision(Vector3 s1, float r1, Vector3 cyl, float cylHgt, float cylRad)
	{
		
		// Tests boundary box bounds
		//y
		if (s1.y - r1 > cyl.y + cylHgt/2f)
			return false;
		if (s1.y + r1 < cyl.y - cylHgt/2f)
			return false;

		

		// Conversion of the x & z coord (position of the center of the circle from the cylinder's reference)
		Vector3 v = s1 - cyl;
		v.y = 0f;


		// Horizontal bounds
		float dist  = v.magnitude;	// Distance separating the centers of the two circles/sphere
		if (dist <= r1 + cylRad){// Internal check, Circle can be higher, same or lower than cylinder, but at least located within `
			return true;
		}


		return false;
	}
	
	
	
	/// <summary>
	/// Fires only while this object's own CharacterController is moving. The name must match
	/// exactly.
	/// </summary>
	private void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if (hit.collider.name == "ScratchWrapper")
			parentScript.pickedUp = true;
	}
	
	
}
