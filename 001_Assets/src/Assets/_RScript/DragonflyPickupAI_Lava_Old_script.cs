using UnityEngine;

/// <summary>
/// Dragonfly pickup with no Update of its own. It records its start state on enable and provides
/// the contact tests, and a CharacterController hit on ScratchWrapper marks the bundle picked up.
/// </summary>
public class DragonflyPickupAI_Lava_Old_script : MonoBehaviour
{
	//required external script instance variables
	public GameObject dragonflyWrapper; //enclosing gameObject
	public GameObject dragonflyObj; //geometry child object
	public static GameObject scratchWrapper; //scratch gameObject
	public Vector3 startLoc;
	public PickupBundle_Lava_script parentScript;
	public GameObject[] dragonflyBeacon;
	
	//core movement script instance variables
	protected CharacterController controller;
	protected Animation animationComp;
	protected Vector3 moveDirection = Vector3.zero;
	
	
	protected float currRotationPerSecond;
	protected float startTurnTime;
	
	
	protected float startAITime;
	protected float startStuntTime;
	protected float hitTime; //for immobilization after hit
	protected bool hitSomething;
	
	protected Vector3 velocity;
	protected float angularVelocity;
	protected float phase;
	protected bool initiallyStuck;
	
	protected bool firstFrame;
	
	
	
	public void Awake ()
	{
		dragonflyWrapper = gameObject;
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		// Needs a child named exactly "DragonFlyForUnity". If it is missing, FindChild returns
		// null and Awake throws here.
		dragonflyObj = transform.FindChild("DragonFlyForUnity").gameObject;
		animationComp = (Animation) dragonflyObj.GetComponent(typeof(Animation));
		// Static, so every instance shares the one found by the last Awake. GameObject.Find only
		// sees active objects.
		scratchWrapper = GameObject.Find("ScratchWrapper");
		
		
		
		//first load the beacons and check for null
		dragonflyBeacon = new GameObject[3];
		for (int i=0; i<3; i++)
		{
			dragonflyBeacon[i] = GameObject.Find("DragonflyBeacon" + i.ToString());
			if (dragonflyBeacon[i] == null)
				GB.SSDebug("dragonflyBeacon[" + i.ToString() + "] == null");
		}
		
		
		
		
		velocity = new Vector3(0f,0f,0f);
		// A random start angle within one full sine period, so separate dragonflies do not move in
		// step.
		phase = 2f * Mathf.PI * Random.value; //0-6.2832 is right for one full period
		
		
		
		
		//the battle room trigger volume control script requires the parent script be located in the inherited gameObject
		//hypothetically you could pass this around, but this is a better way for now
		parentScript = ((PickupBundle_Lava_script) transform.parent.gameObject.GetComponent(typeof(PickupBundle_Lava_script)) ); //this is the master pickup controller script running on a parent transform
	}

	
	
	/// <summary>
	/// Resets all per-run timers and flags each time the object is re-enabled, and takes the
	/// current position as the new start location.
	/// </summary>
	public void OnEnable ()
	{
		startLoc = transform.position;
		
		startAITime = Time.time;
		currRotationPerSecond = 0f;
		startTurnTime = 0f;
		startStuntTime = 0f;
		hitTime = 0f;
		
		startAITime = Time.time;
		hitSomething = false;
		firstFrame = true;
		velocity = new Vector3(0f,0f,0f);
		angularVelocity = 0f;
		initiallyStuck = true;
		
	}

	
	
	
	
	protected float XInp ()
	{
		return Random.Range(-1f, 1f);
	}
	
	
	
	
	

	public bool CheckForDragonFlyScratchCollision ()
	{//collider check
		
		
		// The test sphere sits one unit ahead of the dragonfly along its own forward axis.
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
	/// The sphere is tested against an upright cylinder, first by vertical overlap and then by
	/// horizontal distance, so the rims are treated as square. Example: with the cylinder centre at
	/// y=0 and height 4, its top is at 2. A sphere at y=3 with r1=1.2 reaches down to 1.8, so it
	/// passes the y test.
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
	/// Fires only while this object's CharacterController is moving into something. The collider
	/// name must match exactly.
	/// </summary>
	private void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if (hit.collider.name == "ScratchWrapper")
			parentScript.pickedUp = true;
	}

	
}
