/*
 * This drives a spider pickup through a CharacterController. Each frame it picks a turn rate from
 * a timed state: wander, stare at ScratchWrapper while farther than 20 units from it, or head
 * toward it after 20 seconds. It then sets the animation and walk sound, steers off walls and
 * moves. It reports back only through the parent PickupBundle_Machine_script's relaunchPickup and
 * pickedUp flags.
 */
using UnityEngine;

public class SpiderAI_Machine_script : MonoBehaviour
{
	public GameObject spiderWrapper;
	public GameObject spiderObj;
	public static GameObject scratchWrapper;
	public Vector3 startLoc;
	public PickupBundle_Machine_script parentScript;
	
	protected CharacterController controller;
	protected Animation animationComp;
	protected Vector3 moveDirection;
	protected float currRotationPerSecond;
	protected float startTurnTime;
	protected float startAITime;
	protected float nextWalkTime;
	protected float nextPauseTime;
	protected float hitTime;
	protected bool paused;
	protected bool staring;
	protected bool hitSomething;
	protected bool firstFrame;
	
	
	public void Start() {
		spiderWrapper = gameObject;
		// Each failed lookup logs through GB.SSDebug and ends Start early, leaving the later
		// fields null.
		if(spiderWrapper == null) { GB.SSDebug("spiderWrapper == null"); return; }
		
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		
		Transform spiderTransform = transform.FindChild("SpiderforUnity");
		if(spiderTransform == null) { GB.SSDebug("spiderTransform == null"); return; }
		spiderObj = spiderTransform.gameObject;
		
		animationComp = (Animation)spiderObj.GetComponent(typeof(Animation));
		if(animationComp == null) { GB.SSDebug("animationComp == null"); return; }
		
		scratchWrapper = GameObject.Find("ScratchWrapper");
		parentScript = (PickupBundle_Machine_script)transform.parent.gameObject.GetComponent(typeof(PickupBundle_Machine_script));
	}
	
	/// <summary>
	/// This runs on every enable, so a relaunched spider gets a fresh start point and fresh 1, 20
	/// and 60 second clocks.
	/// </summary>
	public void OnEnable() {
		startLoc = transform.position;
		startAITime = Time.time;
		
		currRotationPerSecond = 0;
		startTurnTime = 0;
		nextWalkTime = 0;
		nextPauseTime = 0;
		hitTime = 0;
		paused = false;
		staring = false;
		
		startAITime = Time.time;
		
		hitSomething = false;
		
		firstFrame = true;
	}
	
	public void Update() {
		if(!spiderObj.active) { return; }
		
		if(firstFrame) {
			animationComp.Play("walk");
			animationComp.wrapMode = WrapMode.Loop;
			
			firstFrame = false;
		}
		
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		
		//-- check if stuck, relaunch if needed
		if(Time.time - startAITime > 1) {
			// startLoc is set only on enable, so this fires when the spider has stayed within
			// about 0.03 units of its start point for over a second.
			if((transform.position - startLoc).sqrMagnitude < 0.001f) {
				parentScript.relaunchPickup = true;
			}
		}
		
		//-- check if way overtime, relaunch if needed
		if(Time.time - startAITime > 60) {
			parentScript.relaunchPickup = true;
		} else if(Time.time - startAITime > 20) {
			//-- find and go to crutch
			paused = false;
			staring = false;
			Vector3 vectorToCrutch = scratchWrapper.transform.position - spiderWrapper.transform.position;
			float angleToCrutch = Vector3.Angle(forward, vectorToCrutch);
			Vector3 cross = Vector3.Cross(forward, vectorToCrutch);
			// Vector3.Angle is unsigned, so the sign of the cross product's y picks the turn side.
			if(cross.y < 0.0f) { angleToCrutch = -angleToCrutch; }
			// The angle is recomputed every frame, so the turn slows as the spider lines up with
			// ScratchWrapper.
			currRotationPerSecond = angleToCrutch * 2;
			startTurnTime = Time.time;
		} else {
			// Once set, staring stays on until the 20-second mark: the spider stays paused and
			// turns toward ScratchWrapper at half the angle per second.
			if(staring || (scratchWrapper.transform.position - spiderWrapper.transform.position).sqrMagnitude > 400) {
				paused = true;
				staring = true;
				Vector3 vectorToCrutch = scratchWrapper.transform.position - spiderWrapper.transform.position;
				float angleToCrutch = Vector3.Angle(forward, vectorToCrutch);
				Vector3 cross = Vector3.Cross(forward, vectorToCrutch);
				if(cross.y < 0.0f) { angleToCrutch = -angleToCrutch; }
				currRotationPerSecond = angleToCrutch / 2;
				startTurnTime = Time.time;
			} else {
				//-- wander
				if(!staring && Time.time > nextWalkTime) {
					paused = false;
					// Integer Random.Range excludes its maximum, so the spider walks for 1 to 5
					// seconds, then pauses for 1 to 5 seconds, turning at up to 20 degrees per
					// second.
					nextPauseTime = Time.time + 1 + Random.Range(0, 5);
					nextWalkTime = nextPauseTime + 1 + Random.Range(0, 5);
					float rot = Random.Range(-10f, 10f);
					currRotationPerSecond = rot * 2;
					startTurnTime = Time.time;
				} else if(!staring && Time.time > nextPauseTime) {
					paused = true;
				}
			}
		}
		
		//-- set audio and animation for paused or not, play correct audio clip
		if(paused) {
			audio.volume = 0.0f;
			// A random idle clip starts only when nothing is playing or walk is still on;
			// WrapMode.Once lets it end so that another one gets picked.
			if(!animationComp.isPlaying || animationComp.IsPlaying("walk")) {
				switch(Random.Range(0, 3)) {
					case 0: animationComp.CrossFade("stand"); break;
					case 1: animationComp.CrossFade("look"); break;
					case 2: animationComp.CrossFade("standback"); break;
					default: animationComp.CrossFade("stand"); break;
				}
				animationComp.wrapMode = WrapMode.Once;
			}
		} else {
			audio.clip = SndM.M.spiderWalk;
			audio.loop = true;
			audio.volume = 0.5f;
			if(!audio.isPlaying) { audio.Play(); }
			
			if(!animationComp.IsPlaying("walk")) {
				animationComp.CrossFade("walk");
				animationComp.wrapMode = WrapMode.Loop;
			}
		}
		
		//-- adjust forward movement, gravity, and move direction
		moveDirection = Vector3.zero;
		
		// A turn lasts at most 2 seconds unless wall hits keep renewing startTurnTime.
		if(Time.time - startTurnTime > 2 && !hitSomething) {
			currRotationPerSecond = 0.0f;
		}
		
		const float spiderSpeed = 3.0f;
		
		if(hitSomething) {
			currRotationPerSecond = 45 * (Random.value < 0.5f ? 1 : -1);
			startTurnTime = Time.time;
		} else {
			//-- if straight ahead when not hitting something, check again, don't want to bump into corners
			if(currRotationPerSecond == 0.0f) {
				RaycastHit hit;
				// This check only runs when heading straight. A 4-unit ray cast from half a unit
				// up looks for a wall, and the turn rate becomes half the angle between the
				// heading and its reflection off the wall normal. ScratchWrapper is not steered
				// around.
				if(Physics.Raycast(transform.position + (Vector3.up * 0.5f), forward, out hit, 4.0f)) {
					Vector3 reflect = Vector3.Reflect(forward, hit.normal);
					float angle = Vector3.Angle(forward, reflect);
					Vector3 cross = Vector3.Cross(forward, reflect);
					if(cross.y < 0.0f) { angle = -angle; }
					if(hit.collider.name != "ScratchWrapper") {
						currRotationPerSecond = angle / 2;
						startTurnTime = Time.time;
					}
				}
			}
		}
		
		//-- only rotate if not paused, or if staring, always rotate at staring time
		if(!paused || staring) {
			// Staring spiders keep rotating even while paused.
			transform.localRotation *= Quaternion.AngleAxis(currRotationPerSecond * Time.smoothDeltaTime, Vector3.up);
		}
		
		if(!paused) {
			float speed = spiderSpeed;
			moveDirection += transform.TransformDirection(Vector3.forward) * Time.deltaTime * speed;
		}
		
		// A fixed downward step each frame keeps the controller grounded; it does not build up
		// into falling speed.
		moveDirection.y -= Time.deltaTime * 10;
		
		//-- move, check hit, and check stuck
		hitSomething = false;
		
		CollisionFlags flags = controller.Move(moveDirection);
		// A side collision counts as a hit only while going straight, and the next frame then
		// starts a 45-degree-per-second turn in a random direction.
		if(currRotationPerSecond == 0.0f && ((flags & CollisionFlags.Sides) > 0)) {
			hitSomething = true;
		}
		
		Vector3 moveDirectionXZ = moveDirection;
		moveDirectionXZ.y = 0;
		// Being blocked while moving forward, with no turn and zero controller velocity, means the
		// spider is stuck, so the parent is asked to relaunch it.
		if(hitSomething && moveDirectionXZ.sqrMagnitude > 0.01f && currRotationPerSecond == 0.0f && controller.velocity == Vector3.zero) {
			parentScript.relaunchPickup = true;
		}
		
		//-- picked up?
		if((transform.position - scratchWrapper.transform.position).sqrMagnitude <= 4.2f) {
			parentScript.pickedUp = true;
		}
	}

	public void OnControllerColliderHit(ControllerColliderHit hit) {
		if(hit.collider.name == "ScratchWrapper") {
			parentScript.pickedUp = true;
		}
	}
}
