/*
 * Runs a dodge-and-quiz game on a rotating screen surrounded by guns, driven by an Update that its
 * owner calls every frame. While the LiftController reports raised, a random gun is picked and
 * loaded with a ball, and the screen turns to face that gun. The gun then counts down and fires at
 * scratch unless its barrel is hit first, which opens a fact card on the screen instead. Quiz
 * outcomes use up questions and switch guns off, and when none are left the lift is sent to its
 * second stage. Setting the state also resets its phase, so each state's setup block runs once on
 * entry.
 */
using UnityEngine;

[System.Serializable]
public class GunSupervisorParams {
	public Transform screen;
	public float screenGearRadius;
	public Vector3 screenPanelOffset;
	public Transform[] guns;
	public Transform[] deadGuns;
	public Texture gunOnTexture;
	public Texture gunOffTexture;
	public Vector3 ballBarrelOffset;
	public int numQuestions = 11;
	public float answerTime = 4f;
	public float screenSpeed = 0.25f;
	public float screenEasing = 1.0f;
	public float countdownDelay = 0.5f;
	public float barrelRadius = 0.5f;
	public float scratchKnockVelocity = 5.0f;
	public float scratchKnockDecel = 0.9f;
	public float roomRadius = 10;
}

/// <summary>
/// Count and Item expose the current gun barrel as the only target, and RegisterHit reports hits on
/// it, so the barrel can be shot only during the countdown.
/// </summary>
public class GunSupervisor : TargetHolder {
	
	
	// parameters
	
	Transform screen;
	Transform[] screenGears;
	float screenGearRadius;
	Vector3 screenPanelOffset;
	Transform[] guns;
	Transform[] deadGuns;
	public Transform[] gunBarrels;
	public Texture gunOnTexture;
	public Texture gunOffTexture;
	int numQuestions = 11;
	int numQuestionsLeft;
	float answerTime = 4f;
	float screenSpeed = 1f;
	float screenEasing;
	float countdownDelay = 0.5f;
	float barrelRadius = 0.5f;
	Vector3 ballBarrelOffset;
	float scratchKnockVelocity = 5.0f;
	float scratchKnockDecel = 0.9f;
	bool targetHit;
	float roomRadius = 10;
	LiftController lift;
	
	int numGunsWorking;
	int[] gunIndices;
	
	
	// constructor
	
	public GunSupervisor(GunSupervisorParams p, LiftController newLift) {
		screen = p.screen;
		screenGearRadius = p.screenGearRadius;
		screenGears = new Transform[4];
		screenGears[0] = screen.Find("Gear0");
		screenGears[1] = screen.Find("Gear1");
		screenGears[2] = screen.Find("Gear2");
		screenGears[3] = screen.Find("Gear3");
		screenPanelOffset = p.screenPanelOffset;
		
		guns = new Transform[p.guns.Length];
		deadGuns = new Transform[p.guns.Length];
		gunBarrels = new Transform[p.guns.Length];
		for (int i = 0; i<guns.Length; i++) {
			guns[i] = p.guns[i];
			deadGuns[i] = p.deadGuns[i];
			gunBarrels[i] = guns[i].Find("gun");
		}
		
		lift = newLift;
		gunOnTexture = p.gunOnTexture;
		gunOffTexture = p.gunOffTexture;
		
		numQuestions = p.numQuestions;
		answerTime = p.answerTime;
		numQuestionsLeft = numQuestions;
		
		screenSpeed = p.screenSpeed;
		screenEasing = p.screenEasing;
		
		countdownDelay = p.countdownDelay;
		
		ballBarrelOffset = p.ballBarrelOffset;
		
		barrelRadius = p.barrelRadius;
		
		scratchKnockVelocity = p.scratchKnockVelocity;
		scratchKnockDecel = p.scratchKnockDecel;
		
		roomRadius = p.roomRadius;
		
		
		// set up gun lights
		numGunsWorking = guns.Length;
		gunIndices = new int[guns.Length];
		
		for (int i = 0; i<numGunsWorking; i++) {
			gunIndices[i] = i;
			SetGunLights(guns[i], false, false, false);
			guns[i].gameObject.SetActiveRecursively(true);
			deadGuns[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	
	
	
	// setup
	
	Transform scratch;
	bool scratchKnocked;
	Vector3 knockVelocity;
	
	GameObject waitingBall;
	
	
	enum ScreenState {
		idle, moving, countdown, firing, showing, finished
	}
	ScreenState stateVar;
	ScreenState state {
		get {
			return stateVar;
		}
		set {
			stateVar = value;
			phase = StatePhase.entering;
		}
	}
	enum StatePhase {
		entering, action
	}
	StatePhase phase;
	
	int curGun;
	
	float screenProgress;
	float screenStartAngle;
	float screenEndAngle;
	float screenSweepAngle;
	
	float showStartTime;
	int factID;
	FactSplitCard fact;
	bool factTimedOut;
	
	float countdownStartTime;


	int countdownVar;
	/// <summary>
	/// Assigning the countdown also updates the current gun's lights: 3 lights one, 2 lights two, 1
	/// lights all three, 0 turns them off.
	/// </summary>
	int countdown
	{
		get { return countdownVar; }
		set {
			countdownVar = value;
			switch (countdownVar)
			{
				case 3:
					SetGunLights(guns[curGun],true,false,false);
					break;
				case 2:
					SetGunLights(guns[curGun],true,true,false);
					break;
				case 1:
					SetGunLights(guns[curGun],true,true,true);
					break;
				case 0:
					SetGunLights(guns[curGun],false,false,false);
					break;
			}
		}
	}

	/// <summary>
	/// Multiplying a vector by xz with Vector3.Scale clears its Y part, so distances and directions
	/// stay horizontal.
	/// </summary>
	Vector3 xz = Vector3.right + Vector3.forward;

	
	
	// exposed interface
	
	public int Count() {
		if (this.state != ScreenState.countdown)
			return 0;
		else
			return 1;
	}
	
	/// <summary>
	/// index is ignored, because Count never reports more than one target.
	/// </summary>
	public Transform Item(int index) {
		return gunBarrels[curGun];
	}
	
	public void RegisterHit(Transform target) {
		if (target == gunBarrels[curGun]) {
			targetHit = true;
		}
	}
	
	/// <summary>
	/// The gun is removed by shifting later entries left, so [0,1,2,3] minus gun 1 becomes
	/// [0,2,3,…] with three working; the IndexOf check keeps a second removal of the same gun from
	/// lowering the count again.
	/// </summary>
	void RemoveGun(int gunNum) {
		guns[gunNum].gameObject.SetActiveRecursively(false);
		deadGuns[gunNum].gameObject.SetActiveRecursively(true);
		Object.Instantiate(Resources.Load("Prefabs/Items/BlackSmoke"), gunBarrels[gunNum].position, Quaternion.identity);
		
		int index = System.Array.IndexOf(gunIndices, gunNum);
		if (index != -1) {
			numGunsWorking--;
			for (int i=index; i<numGunsWorking; i++) {
				gunIndices[i]=gunIndices[i+1];
			}
		}
	}
	
	/// <summary>
	/// With two or more guns working, indices are drawn at random until one differs from curGun, so
	/// the same gun is never picked twice in a row; with one left, it is reused.
	/// </summary>
	void ChooseNextGun() {
		bool foundNew = false;
		int i;
		if (numGunsWorking <= 1) {
			curGun = gunIndices[0];
			foundNew = true;
		}
		while (!foundNew) {
			i = Mathf.FloorToInt(Random.value*numGunsWorking);
			if (gunIndices[i] != curGun) {
				curGun=gunIndices[i];
				foundNew = true;
			}
		}
		Transform b = gunBarrels[curGun];
		Vector3 ballPos = b.TransformPoint(ballBarrelOffset);
		// The ball is spawned kinematic and parented to the barrel with its up axis along the
		// barrel, so it turns with the gun and its stage-0 tube matches the barrel's radius.
		waitingBall = Object.Instantiate(Resources.Load("Prefabs/Items/BallToDodge"), ballPos, 
						Quaternion.FromToRotation(Vector3.up,b.forward)) as GameObject;
		waitingBall.rigidbody.isKinematic = true;
		waitingBall.transform.parent = b;
		Ball ball = waitingBall.GetComponent("Ball") as Ball;
		ball.stage=0;
		ball.tubeLength = 1;
		ball.tubeRadius = barrelRadius;
	}
	
	/// <summary>
	/// Firing always uses waitingBall, the ball loaded by the last ChooseNextGun; it receives the
	/// references it needs to report hits and moves to stage 1 to crawl out and launch.
	/// </summary>
	void FireGun(int gunNum) {
		Transform b = gunBarrels[gunNum];
		Vector3 p = b.TransformPoint(ballBarrelOffset);
		Object.Instantiate(Resources.Load("Prefabs/Items/GasRush"), p, Quaternion.LookRotation(b.forward));
		Ball ball = waitingBall.GetComponent("Ball") as Ball;
		ball.supervisor = this;
		ball.scratch = scratch;
		ball.stage = 1;
	}
	
	void SetGunLights(Transform gun, bool a, bool b, bool c) {
		Transform lightA = gun.Find("lightA_c_");
		Transform lightB = gun.Find("lightB_c_");
		Transform lightC = gun.Find("lightC_c_");
		if (a) {
			lightA.renderer.material.mainTexture = gunOnTexture;
		} else {
			lightA.renderer.material.mainTexture = gunOffTexture;
		}
		if (b) {
			lightB.renderer.material.mainTexture = gunOnTexture;
		} else {
			lightB.renderer.material.mainTexture = gunOffTexture;
		}
		if (c) {
			lightC.renderer.material.mainTexture = gunOnTexture;
		} else {
			lightC.renderer.material.mainTexture = gunOffTexture;
		}
	}
	
	/// <summary>
	/// This is a cubic Bézier from a to b with control values c1 and c2; screenEasing 1 gives
	/// controls 0 and 0.99 for ease-in-out, while 0 gives 0.33 and 0.66, which is close to linear.
	/// </summary>
	float CubicInterp(float a, float b, float c1, float c2, float t)
	{
		float i = 1 - t;
		return i*i*i*a + 3*t*i*i*c1 + 3*t*t*i*c2 + t*t*t*b;
	}
	
	public void CollisionWithScratch(Vector3 point, Vector3 vel) {
		scratchKnocked=true;
		// Only the horizontal direction of the impact is kept, and its speed is reset to
		// scratchKnockVelocity.
		knockVelocity = Vector3.Scale(vel, xz).normalized * scratchKnockVelocity;
	}
	
	
	public void Update() {
		if (scratch == null) {
			GameObject player = GameObject.FindWithTag("ScratchCharacterController");
			if (player != null) {
				scratch = player.transform;
			}
		} else if (scratchKnocked) {
			// During a knock the player's controls are switched off, and scratch slides with
			// linear slowdown until its speed falls to 0.1, so 5 units per second at 0.9
			// deceleration lasts about 5.4 seconds.
			G.player.mouseRotationEnabled = false;
			G.player.mouseTranslationEnabled = false;
			G.player.jumpingEnabled = false;
			G.player.throwingEnabled = false;
			Vector3 deltaKnockPos = knockVelocity*Time.deltaTime;
			Vector3 fromCenter = Vector3.Scale(scratch.position+deltaKnockPos,xz) - Vector3.Scale(screen.position, xz);
			// A knock that would carry scratch past roomRadius from the screen's center ends at
			// once, and the controls are switched back on.
			if (fromCenter.magnitude < roomRadius) {
				scratch.position += deltaKnockPos;
				knockVelocity -= knockVelocity.normalized*(scratchKnockDecel * Time.deltaTime);
				scratchKnocked = knockVelocity.magnitude > 0.1f;
				if (!scratchKnocked) G.player.Thaw();
			} else {
				scratchKnocked = false;
				G.player.mouseRotationEnabled = true;
				G.player.mouseTranslationEnabled = true;
				G.player.jumpingEnabled = true;
				G.player.throwingEnabled = true;
			}
		}
		if (state==ScreenState.idle) {
			if (lift.raised) {
				ChooseNextGun();
				state = ScreenState.moving;
			}
		} else if (state==ScreenState.moving) {
			if (phase==StatePhase.entering) {
				screenProgress = 0;
				screenStartAngle = screen.transform.rotation.eulerAngles.y;
				screenEndAngle = curGun*360f/guns.Length;
				screenSweepAngle = screenEndAngle - screenStartAngle;
				// The sweep is wrapped into -180..180 to take the short way round: start 350 and
				// target 10 give -340, so the target becomes 370 and the sweep 20.
				if (screenSweepAngle>180) screenEndAngle-=360;
				else if (screenSweepAngle<-180) screenEndAngle+=360;
				screenSweepAngle = screenEndAngle - screenStartAngle;
				phase = StatePhase.action;
			}
			// This check runs before the rotation is set, so the frame that reaches 1 still places
			// the screen exactly on the target.
			if (screenProgress>=1) {
				screenProgress=1;
				state = ScreenState.countdown;
			}
			float t = CubicInterp(0,1,
				0.33f-0.33f*screenEasing,
				0.66f+0.33f*screenEasing,
				screenProgress);
			screen.transform.rotation = Quaternion.AngleAxis((screenEndAngle-screenStartAngle)*(t+0)+screenStartAngle,Vector3.up);
			// Progress per second is screenSpeed divided by the sweep's share of a full turn, so
			// the time taken is sweep/360/screenSpeed, and a 90-degree sweep at 0.25 takes one
			// second.
			screenProgress += screenSpeed/(Mathf.Abs(screenSweepAngle)/360) * Time.deltaTime;
			
			// rotate gears
			float rot = t*screenSweepAngle*roomRadius/screenGearRadius;
			Quaternion qrot = Quaternion.AngleAxis(rot, Vector3.forward);
			screenGears[0].localRotation = qrot;
			screenGears[1].localRotation = qrot;
			qrot = Quaternion.AngleAxis(-rot, Vector3.forward);
			screenGears[2].localRotation = qrot;
			screenGears[3].localRotation = qrot;
		} else if (state==ScreenState.countdown) {
			if (phase==StatePhase.entering) {
				countdownStartTime = Time.time;
				countdown = 3;
				phase = StatePhase.action;
			}
			// Every countdownDelay seconds the countdown drops by one; a barrel hit is checked
			// afterwards, so a hit wins over firing in the same frame.
			if (Time.time>countdownStartTime+countdownDelay) {
				countdown--;
				countdownStartTime=Time.time;
			}
			if (countdown == 0) {
				state = ScreenState.firing;
			}
			if (targetHit) {
				targetHit = false;
				state = ScreenState.showing;
			}
			Vector3 p = Vector3.Scale(scratch.position-guns[curGun].position,xz);
			guns[curGun].rotation = Quaternion.LookRotation(p);
		} else if (state==ScreenState.firing) {
			FireGun(curGun);
			if (lift.raised) {
				ChooseNextGun();
				state = ScreenState.moving;
			} else {
				state = ScreenState.idle;
			}
		} else if (state==ScreenState.showing) {
			if (phase==StatePhase.entering) {
				int factTotal, factsLeft;
				factID = RFC.GetNextFact(out factTotal, out factsLeft);
				fact = new FactSplitCard(factTotal, factsLeft);
				Transform t = fact.GetFactTransform();
				// The fact panel sits at screenPanelOffset on the screen, with the answer panel
				// 1.2 units below it, both at half scale.
				t.position = screen.TransformPoint(screenPanelOffset);
				t.rotation = screen.rotation;
				t.localScale = new Vector3(0.5f,0.5f,0.5f);
				Transform t2 = fact.GetAnswerTransform();
				t2.position = t.position - Vector3.up*1.2f;
				t2.rotation = t.rotation;
				t2.localScale = new Vector3(0.5f,0.5f,0.5f);
				showStartTime = Time.time;
				factTimedOut = false;
				phase = StatePhase.action;
			}
			// After answerTime the correct answer is shown once; factTimedOut stops it from
			// repeating.
			if (Time.time - showStartTime > answerTime && !factTimedOut) {
				fact.DisplayCorrectAnswerGreen(0.5f, true);
				factTimedOut = true;
			}
			int res = fact.DoFrame();
			switch (res)
			{
				case 1:
				fact.DisplayCorrectAnswerGreen(0.5f);
				break;
				
				case 2:
				fact.DisplayWrongAnswerRed(1);
				break;
				
				// Result 3 closes the card and leaves the loaded ball in stage 3 without firing
				// it; like result 6, it uses up a question.
				case 3:
				fact.Destroy();
				Ball ball = waitingBall.GetComponent("Ball") as Ball;
				ball.stage = 3;
				// Guns are removed only once fewer questions remain than there are guns, so with
				// 11 questions and 4 guns, each of the last four counted questions removes the
				// current gun.
				if ((--numQuestionsLeft)<guns.Length) {
					RemoveGun(curGun);
				}
				if (numQuestionsLeft>0) {
					ChooseNextGun();
					state = ScreenState.moving;
				} else {
					state = ScreenState.finished;
				}
				break;
				
				case 4:
				fact.DisplayCorrectAnswerGreen(1,true);
				break;
				
				// Result 5 records a failure and fires the gun without using up a question.
				case 5:
				RFC.SetFactResult(factID, false);
				fact.Destroy();
				state = ScreenState.firing;
				break;
				
				case 6:
				RFC.SetFactResult(factID, true);
				fact.Destroy();
					TABonus.AddBonus(0,10,gunBarrels[curGun].transform.position, G.player.GetPosition()+new Vector3(0,2,0));
				if ((--numQuestionsLeft)<guns.Length) {
					RemoveGun(curGun);
				}
				if (numQuestionsLeft>0) {
					ChooseNextGun();
					state = ScreenState.moving;
				} else {
					state = ScreenState.finished;
				}
				break;
			}
		} else if (state==ScreenState.finished) {
			// The second-stage lift is triggered only on entry to the finished state, which then
			// stays idle.
			if (phase==StatePhase.entering) {
				lift.EnterSecondStage();
				phase = StatePhase.action;
			}
		}
	}
}
