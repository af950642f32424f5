using UnityEngine;

/// <summary>
/// Wanders, stares at or heads for ScratchWrapper, and reports through parentScript flags. It never
/// respawns or removes itself.
/// </summary>
public class SnailAI_Dungeon_script : MonoBehaviour {

	public GameObject snailWrapper;
	public GameObject snailObj;
	/// <summary>
	/// Static and shared by all snails. Each Awake overwrites it with the same Find result.
	/// </summary>
	public static GameObject scratchWrapper;
	
	protected CharacterController controller;
	protected Animation animationComp;
	
	protected Vector3 moveDirection;
	
	public Vector3 startLoc;
	
	protected float currRotationPerSecond;
	protected float startTurnTime;
	protected float startAITime;
	
	protected float nextWalkTime;
	protected float nextPauseTime;
	protected float hitTime;
	
	protected bool paused;
	protected bool staring;
	protected bool hitSomething;
	
	public PickupBundle_script parentScript;
	
	
	
	
	
	
	//-------------------------------------

	public void Awake() {
		snailWrapper = this.gameObject;
		controller = (CharacterController)(GetComponent(typeof(CharacterController)));
		snailObj = transform.FindChild("Snail").gameObject;
		animationComp = (Animation)(snailObj.GetComponent(typeof(Animation)));
		scratchWrapper = GameObject.Find("ScratchWrapper");
		// The parent object must carry PickupBundle_script, or parentScript is null and Update
		// throws.
		parentScript = (PickupBundle_script)(transform.parent.gameObject.GetComponent(typeof(PickupBundle_script)));
	}

	
	
	//-------------------------------------

	public void OnEnable () {
		// Runs on every re-enable, so all timers count from the respawn, not from the first spawn.
		startLoc = transform.position;
		startAITime = Time.time;
		
		currRotationPerSecond = 0.0f;
		startTurnTime = 0.0f;
		nextWalkTime = 0.0f;
		nextPauseTime = 0.0f;
		hitTime = 0.0f;
		paused = false;
		staring = false;
		
		startAITime = Time.time;
		
		hitSomething = false;
	}

	
	
	public void Update() {
	
		// While the mesh is off, no AI, movement or gravity runs.
		if (!snailObj.active) return;
	

		Vector3 myForward = transform.TransformDirection(Vector3.forward);
		
	
		
	
		//Relaunch if at least 1.0 sec has passed since this snail lived, and I'm still where I started
		
		if ((Time.time - startAITime > 1.0f) && ((transform.position - startLoc).sqrMagnitude < 0.001f)) {
			// Fires after 1 s if the snail has moved less than about 0.03 units (sqrt 0.001) from
			// its start.
			parentScript.relaunchPickup = true;
		}
		
		//after 60 seconds, kill the snail
		
		if (Time.time - startAITime > 60.0f) {
			parentScript.relaunchPickup = true;
		}
		
		//after 20 seconds, zoom to the scratch
		

		else if (Time.time - startAITime > 20.0f) {
			paused = false;
			staring = false;
			// The sign comes from the cross product's y. The turn rate is angle*2, so a 90 degree
			// angle turns at 180 degrees per second. startTurnTime is reset every frame here, so
			// the 2 s stop never applies.
			Vector3 myToScratchWrapper = scratchWrapper.transform.position - snailWrapper.transform.position;
			float tempAngle = Vector3.Angle(myForward, myToScratchWrapper);
			Vector3 tempAngleVect = Vector3.Cross(myForward, myToScratchWrapper);
			if (tempAngleVect.y < 0.0f) tempAngle = -tempAngle;
		
			currRotationPerSecond = tempAngle * 2.0f;
			startTurnTime = Time.time;
		
		}
		
		//stare at the scratch, if it's far, or keep staring
		
		
		else {

			// 400 is 20 squared, so this starts staring beyond 20 units. Once staring is set, only
			// the 20 s branch or OnEnable clears it.
			if ( ((staring) || ((scratchWrapper.transform.position - snailWrapper.transform.position).sqrMagnitude > 400.0f)) ) {
			
				paused = true;
				staring = true;
				Vector3 myToScratchWrapper = scratchWrapper.transform.position - snailWrapper.transform.position;
				float tempAngle = Vector3.Angle(myForward, myToScratchWrapper);
				Vector3 tempAngleVect = Vector3.Cross(myForward, myToScratchWrapper);
				if (tempAngleVect.y < 0.0f) tempAngle = -tempAngle;
		
				// At half the angle per second, 90 degrees gives 45 degrees per second.
				currRotationPerSecond = tempAngle / 2.0f;
				startTurnTime = Time.time;

			}
		
			//do snail random behavior

			
			else {
			
			
				if (!staring) {
		
					//Start walking, and schedule the next pause and walk
				
					if (Time.time > nextWalkTime) {
					
						paused = false;	
					
						// Random.Range with int arguments excludes the maximum. The pause begins 1
						// to 10 s from now, and the next walk 1 to 5 s after that.
						nextPauseTime = Time.time + 1.0f + Random.Range(0, 10);
						nextWalkTime = nextPauseTime + 1.0f + Random.Range(0, 5);
			
					}

			    	//Pause until the next walk
			    
					else if (Time.time > nextPauseTime) {
						paused = true;
					}
			
				}
				
			}
			
		}
		
		
		
		
		
		
		//Turn on animations
		
		
		if (paused) {
		
			// A new idle is chosen only when nothing plays or walk is playing, so each idle
			// finishes before another starts.
			if ((!animationComp.isPlaying) || (animationComp.IsPlaying("walk"))) {	
				switch(Random.Range(0, 5)) {
			
					case 0:
						animationComp.CrossFade("idle1");
						break;
					case 1:
						animationComp.CrossFade("idle2");
						break;
					case 2:
						animationComp.CrossFade("idle3");
						break;
					case 3:
						animationComp.CrossFade("idle4");
						break;
					case 4:
						animationComp.CrossFade("idle5");
						break;
					default:
						animationComp.CrossFade("idle1");
						break;
				}
				animationComp.wrapMode = WrapMode.Once;
			}
		}
		
		else {
		
			audio.clip = SndD.D.snailWalk;
			audio.loop = true;
			if (!audio.isPlaying) audio.Play();
			
			if (!animationComp.IsPlaying("walk")) {
				animationComp.CrossFade("walk");
				animationComp.wrapMode = WrapMode.Loop;
			}
		}
		
		
		
		
		//Movement time!
		
		
		moveDirection = Vector3.zero; //we'll add xz movement below
		
		//Stop turning after 2 seconds, unless I hit something
		if (Time.time - startTurnTime > 2.0f && !hitSomething) {
			// Over this 2 s window, a rate of angle/2 turns through the full angle.
			currRotationPerSecond = 0.0f;
		}
		

		RaycastHit hit;

		//If I hit a wall, turn sometime
		
		if (hitSomething) {
			// Keeps turning at 45 degrees per second in a random direction and restarts the 2 s
			// window.
			currRotationPerSecond = 45 * (Random.value < 0.5f ? 1 : -1);
			startTurnTime = Time.time;
		}
		
		//If I'm about to hit a wall, turn left or right 0-2 sec
		
		else if ((currRotationPerSecond == 0.0f) && (Physics.Raycast(transform.position + Vector3.up*0.5f, myForward, out hit, 4.0f))) {
			// Turns toward the reflection off the wall, covering the full angle within the 2 s
			// window.
			Vector3 reflectVector = Vector3.Reflect(myForward, hit.normal);
			float tempAngle = Vector3.Angle(myForward, reflectVector);
			Vector3 tempAngleVect = Vector3.Cross(myForward, reflectVector);
			if (tempAngleVect.y < 0.0f) tempAngle = -tempAngle;
			
			// The scratch is never avoided, so the snail can run into it.
			if (hit.collider.name != "ScratchWrapper") {			
				currRotationPerSecond = tempAngle / 2.0f;
				startTurnTime = Time.time;
			}
		
		}
		
		


		//Turn unless I'm stopped, and even then I need be staring at the scratch
		
		if (!paused || staring) transform.localRotation *= Quaternion.AngleAxis(currRotationPerSecond * Time.smoothDeltaTime, Vector3.up);
		
		
		
		//Should I be moving this frame?
		
		if (!paused) {
			// Units per second.
			float speed = 3.0f;
			
			//Move forward
			moveDirection += transform.TransformDirection(Vector3.forward) * Time.deltaTime * speed;
			
		}
		
		
		//Add Gravity
		moveDirection.y -= Time.deltaTime * 10f;
		
		
		//Move the controller - I should handle this since rotation with contollers can cause large numbers of peversely formed collisions
		
		hitSomething = false;
		// Cleared before Move so that only this frame's collision counts.
		CollisionFlags collisionFlags = controller.Move(moveDirection);
		// Side hits count only while not turning, so turning along a wall does not retrigger.
		if ((currRotationPerSecond == 0.0f) && ((collisionFlags & CollisionFlags.Sides) > 0)) {
			hitSomething = true;
			
		}
		
		//This snail needs to be reset, because it just can't move
		
		Vector3 tempMDCopy = moveDirection;
		// Gravity is ignored. The check needs a horizontal step over 0.1 units, which at speed 3
		// means a frame longer than about 1/30 s.
		tempMDCopy.y = 0.0f;
		
		if (hitSomething && tempMDCopy.sqrMagnitude > 0.01f && currRotationPerSecond == 0.0f && controller.velocity == Vector3.zero) {
			parentScript.relaunchPickup = true;
		}

	}
	
	//-------------------------------------
	

	public void LateUpdate() {


		//Be picked up

		if ((transform.position - scratchWrapper.transform.position).sqrMagnitude <= 4.84f) {
			
			//The value here is the square of the controller's radius, which is the distance that equates to the two snail objects touching
			
			parentScript.pickedUp = true;
			
		}
	}

	//-------------------------------------


	public void OnControllerColliderHit(ControllerColliderHit hit) {
        
		// This is a second pickup route alongside the 2.2-unit distance check in LateUpdate.
		if (hit.collider.name == "ScratchWrapper") {
			parentScript.pickedUp = true;
		}
    }


	
}
