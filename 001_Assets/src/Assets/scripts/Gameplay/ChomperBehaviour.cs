/*
 * Flies a creature in, lands it, walks it and runs its fact-card encounter through a
 * StateController, whose state names match the [StateAction] methods and which is updated each
 * frame from Update. On its first frame it takes off, hovers, swoops toward a random point in the
 * landing circle, approaches and lands, then walks toward the player while steering away from
 * nearby chompers in manager, reporting ScratchCaught when the player is inside its attack cone.
 * Attack and HitSustained switch to states that show a fact card, and the answer leads to Dying,
 * Menacing or Unfrozen. The flight states share the Bezier fields cStart, cEnd, cCtrl1 and cCtrl2,
 * and most of them set cCtrl1 to the negated previous cCtrl2 so the path's tangent carries across
 * each state change.
 */
using UnityEngine;

public class ChomperBehaviour : MonoBehaviour, MessageExchanger {
	public ChomperManager manager;
	public int uid;
	public AnimationClip[] idles, flying, walks;
	public AnimationClip attackAnim, deathAnim;
	public AnimationClip menaceAnim, hitAnim;
	public AnimationClip frozenAnim;
	public AnimationClip unfrozenAnim;
	public float takeOffTime;
	public Vector3 takeOffDisp;
	public float takeOffDistance;
	
	public Vector3 hoverBob;
	public float hoverTime;

	public float landingApproachHeight;

	public Vector3 landingCentre;
	public float landingRadius;
	public float swoopTime;
	public float orientEase;

	public float scratchSpace;
	public float walkRate;
	public float turnRate;
	public float personalSpace;
	public float factDisplayHeight;

	public float attackConeAngle;

	private StateController state;
	/// <summary>
	/// Cosine of half the cone angle, compared against a dot product in Walking; a 90 degree cone
	/// gives cos 45, about 0.707.
	/// </summary>
	private float attackConeCos;
	private Vector3 origScale;

	private bool started = false;
	private Vector3 swoopTarget;

	private bool paused = false;
	
	//For swooping movement
	private Vector3 startPos;

	//For cubic bezier swoop movement parameterisation
	private Vector3 cStart, cEnd, cCtrl1, cCtrl2;
	private float cParam, prevCParam;

	//For interpolation rotation of swooping
	private Quaternion initRotation, targetRotation;
	private Vector3 targetHeading;

	private bool isWalking;
	
	private Vector3 prevAimPoint1, prevAimPoint2;

	private FactSplitCard fact;
	private int factID;

	/// <summary>
	/// Used with Vector3.Scale to zero the y component, which flattens vectors onto the ground
	/// plane.
	/// </summary>
	private Vector3 xz = Vector3.right+Vector3.forward;

	public StateController mailbox { get {return state;} }


	void Start () {
		attackConeCos = Mathf.Cos(attackConeAngle/2f*Mathf.Deg2Rad);

		origScale = transform.localScale;
		state = new StateController((MessageExchanger)this, "Idling");
		state.StartJournaling("Chomper");
	}
	
	/// <summary>
	/// The landing target is chosen on the first Update, after state.Update has already been called
	/// once, and this overrides the "Idling" state set in Start.
	/// </summary>
	void Update () {
		state.Update();
		if(!started) {
			started=true;
			//Decide on the landing point
			Vector2 landPoint = Random.insideUnitCircle*landingRadius;
			Vector3 planarLandingPoint = new Vector3(landPoint.x, 0, landPoint.y);
			SwoopTo(planarLandingPoint+landingCentre);
			state.state = "TakingOff";
		}
	}

	/// <summary>
	/// Walks a cumulative distribution: with distro {0.5, 0.3, 0.2} and a roll of 0.65, the roll is
	/// not below 0.5, so 0.5 is subtracted and 0.15 falls under 0.3, giving the second clip. If the
	/// weights sum to less than the roll, the last clip is returned. distro needs at least as many
	/// entries as anims.
	/// </summary>
	string RandomAnim(AnimationClip[] anims, float[] distro) {
		float chance = Random.value;
		for(int i = 0; i<anims.Length; i++) {
			if(chance<distro[i]) return anims[i].name;
			chance-=distro[i];
		}
		return anims[anims.Length-1].name;
	}

	/// <summary>
	/// A cubic Bezier in one dimension, with endpoints a and b and control values c1 and c2; t runs
	/// from 0 to 1.
	/// </summary>
	float CubicInterp(float a, float b, float c1, float c2, float t) {
		//Use Bernstein form, for easier control of the shape
		float u = 1-t;
		return u*u*u*a + 3*t*u*u*c1 + 3*t*t*u*c2 + t*t*t*b;
	}

	/// <summary>
	/// With ease 0 the controls sit at 0.33 and 0.66, so the curve is close to linear. With ease 1
	/// they move to 0 and 0.99, which flattens the start and the end. At t 0.5 and ease 1 the
	/// result is about 0.496.
	/// </summary>
	float Easing(float ease, float t) {
		return CubicInterp(0,1,0.33f-0.33f*ease, 0.66f+0.33f*ease, t);
	}

	/// <summary>
	/// Only stores the target; Hovering reads it on entry, and Swooping and Landing read it to
	/// build their curves.
	/// </summary>
	public void SwoopTo(Vector3 targetPos) {
		swoopTarget = targetPos;
	}

	/// <summary>
	/// Only a walking chomper is switched to Idling, and Resume moves any Idling chomper to
	/// Walking, whatever put it there.
	/// </summary>
	public void Pause() {
		paused = true;
		if(state.state=="Walking")
			state.state = "Idling";
	}
	
	public void Resume() {
		paused = false;
		if(state.state=="Idling")
			state.state = "Walking";
	}
	
	public void Attack() {
		state.state = "Attacking";
	}

	public void HitSustained() {
		state.state = "Hit";
	}

	////////////////////
	// State methods
	////////////////////


	[StateAction]
	public void Idling(StateController state) {

		animation.CrossFade(idles[0].name);
	}

	[StateAction]
	public void IdleFlying(StateController state) {
		animation.CrossFade(flying[1].name);
	}

	[StateAction]
	public void PreFlight(StateController state) {
		// Waits for the current clip to finish playing before taking off.
		if(!animation.isPlaying)
			state.state = "TakingOff";
	}
	
	[StateAction]
	public void TakingOff(StateController state) {

		if(state.entering) {
			// cCtrl1 and cCtrl2 are offsets from cStart and cEnd and are added back at every use.
			// Scale grows from zero to origScale along the same progress.
			cStart = transform.position;
			initRotation = transform.rotation;
			cEnd = cStart + takeOffDisp*takeOffDistance;
			
			cCtrl1 = takeOffDisp*0.33f;
			cCtrl2 = -takeOffDisp*0.13f;
			
			state.timeFrame = swoopTime;
		}
		
		animation.CrossFade(flying[1].name);
		transform.localScale = Vector3.Lerp(Vector3.zero, origScale, state.progress);
		transform.position = CubicBez.Interp(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		
		Vector3 vel = CubicBez.Velocity(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		// Pitches the nose by twice the vertical velocity, in degrees; the negative x angle tilts
		// it up while climbing.
		transform.rotation = initRotation * Quaternion.Euler(-vel.y*2, 0, 0);
		
		if(!state.withinTime) {
			// Snaps to the exact scale, since the last frame's progress may stop short of 1.
			transform.localScale = origScale;
			state.state = "Hovering";
		}
	}

	[StateAction]
	public void Hovering(StateController state) {
		if(state.entering) {
			// The heading is flattened so that LookRotation yields a yaw only. cStart and cEnd are
			// both the current position, so the hover path loops back to where it began. cParam
			// starts at 1, so on the first frame it wraps and a new bob is chosen at once; the
			// takeoff's -0.13*takeOffDisp then becomes +0.13*takeOffDisp as cCtrl1.
			targetHeading = Vector3.Scale(swoopTarget-transform.position, xz);
			targetRotation = Quaternion.LookRotation(targetHeading);
			Vector3 curPos = transform.position;
			
			cEnd = curPos;
			cStart = curPos;
			initRotation = transform.rotation;
			cParam = 1;
			state.timeFrame = hoverTime;
		}
		
		animation.CrossFade(flying[1].name);
		prevCParam = cParam;
		// cParam cycles from 0 to 1 once every swoopTime. When it wraps, a new random bob is
		// chosen, and reusing the negated old cCtrl2 keeps the loop smooth at the join. The
		// vertical part of the bob only goes up, while x and z go either way.
		cParam = Mathf.Repeat(state.time/swoopTime, 1);
		if(prevCParam>cParam) {
			//move 
			cCtrl1 = -cCtrl2;
			cCtrl2 = (Vector3.up*(Random.value*hoverBob.y)+Vector3.right*(Random.Range(-1f,1f)*hoverBob.x)+Vector3.forward*(Random.Range(-1f,1f)*hoverBob.z));
		}
		transform.position = CubicBez.Interp(cStart, cEnd, cStart + cCtrl1,
			cStart + cCtrl2, cParam);
		
		Vector3 vel = CubicBez.Velocity(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		transform.rotation = Quaternion.Slerp(initRotation, targetRotation, 
			Easing(orientEase, state.progress))
			* Quaternion.Euler(-vel.y*2, 0, 0);
		CubicBez.DebugDraw(cStart, cEnd, cStart+cCtrl1, cStart+cCtrl2);
		
		if(!state.withinTime)
			state.state = "Swooping";
		
	}

	[StateAction]
	public void Swooping(StateController state) {
		if(state.entering) {
			cStart = transform.position;
			cCtrl1 = -cCtrl2;
			// With a heading of (30, 0, 0), cCtrl2 is (-2, -3, 0), so the last control point sits
			// 2 units short of cEnd and 3 units below it, and the swoop rises into the end point.
			// cEnd keeps the target's x and z and uses landingApproachHeight as its world height,
			// ignoring the target's y.
			cCtrl2 = (targetHeading/-15 + Vector3.up*(-targetHeading.magnitude*0.1f));
			cEnd = Vector3.Scale(swoopTarget, xz)+Vector3.up*landingApproachHeight;
			
			Debug.Log(string.Format("CStart: {0}, cCtrl1:{1}, cCtrl2 {2}, CEnd: {3}", cStart, cCtrl1, cCtrl2, cEnd));
			state.timeFrame = swoopTime;
		}
		
		animation.CrossFade(flying[1].name);
		transform.position = CubicBez.Interp(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		
		Vector3 vel = CubicBez.Velocity(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		transform.rotation = targetRotation
			* Quaternion.Euler(-vel.y*2, 0, 0);
		
		CubicBez.DebugDraw(cStart, cEnd, cStart+cCtrl1, cEnd+cCtrl2);
		if(!state.withinTime)
			state.state = "LandingApproach";
		
	}

	
	[StateAction] 
	public void LandingApproach(StateController state) {
		
		if(state.entering) {
			// Continues from where the swoop ended and climbs 2 units. The second control is a
			// unit step back along the flattened heading.
			cStart = cEnd;
			cEnd = cStart+Vector3.up*2;
			cCtrl1 = -cCtrl2;
			cCtrl2 = Vector3.Scale(-targetHeading, xz).normalized;
			state.timeFrame = swoopTime;
		}
		
		animation.CrossFade(flying[1].name);
		transform.position = CubicBez.Interp(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		
		Vector3 vel = CubicBez.Velocity(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		transform.rotation = targetRotation
			* Quaternion.Euler(-vel.y*2, 0, 0);
		
		if(!state.withinTime) {
			// The landing spot is rejected if the player is within scratchSpace, or if any other
			// chomper is within twice personalSpace on the ground plane; the same flag is reused
			// for both checks. A rejection picks a new random target and returns to Hovering,
			// which recomputes the heading.
			Vector3 playerPos = G.player.GetPosition();
			bool nearplayer = (transform.position-playerPos).sqrMagnitude < scratchSpace*scratchSpace;
			
			if(!nearplayer) {
				for(int i = 0; i<manager.Count; i++) {
					ChomperHolder ch = manager[i];
					if(ch.script!=this) {
						Vector3 npos = ch.go.transform.position;
						Vector3 ndiff = Vector3.Scale(npos - transform.position, xz);
						float nsep = ndiff.magnitude;
						nearplayer = nsep<personalSpace*2;
						if(nearplayer) break;
					}
				}
			}
			if(nearplayer) {
				Vector2 diff = Random.insideUnitCircle;
				swoopTarget = landingCentre+new Vector3(diff.x,0,diff.y)*landingRadius;
				state.state = "Hovering";
				
			}
			else state.state = "Landing";
		}
	}
	
	[StateAction]
	public void Landing(StateController state) {
		if(state.entering) {
			// Places the end control one unit above swoopTarget, so the final descent is vertical.
			// manager.Landed is told before walking starts.
			cStart = cEnd;
			cCtrl1 = -cCtrl2;
			cCtrl2 = Vector3.up;
			cEnd = swoopTarget;
			
			state.timeFrame = swoopTime;
		}
		
		animation.CrossFade(flying[1].name);
		transform.position = CubicBez.Interp(cStart, cEnd, cStart + cCtrl1,
			cEnd + cCtrl2, state.progress);
		
		if(!state.withinTime) {
			manager.Landed(uid);
			state.state = "Walking";
		}
	}

	[StateAction]
	public void Walking(StateController state) {
		if(state.entering) {
			if(paused)
				state.state = "Idling";
			
			// Clearing the history pulls the first averaged aim points toward the world origin; on
			// the first frame with no neighbours the aim is one third of the player position.
			prevAimPoint2 = prevAimPoint1 = Vector3.zero;
		}
		
		animation.CrossFade(walks[0].name);

		Vector3 playerPos = G.player.GetPosition();

		Debug.DrawLine(transform.position, transform.TransformPoint(Vector3.forward*personalSpace), Color.red);

		int nnear = 0;
		Vector3 avdir = Vector3.zero;
		for(int i = 0; i<manager.Count; i++) {
			ChomperHolder ch = manager[i];
			if(ch.script!=this) {
				Vector3 npos = ch.go.transform.position;
				Vector3 ndiff = Vector3.Scale(npos - transform.position, xz);
				float nsep = ndiff.magnitude;
				if(nsep<personalSpace*2) {
					avdir += ndiff;
					nnear++;
				}
			}
		}

		Vector3 aimPoint;
		// avdir is the mean horizontal offset to crowding chompers. Aiming at the mirror point on
		// the other side walks the chomper away from them; otherwise it heads for the player.
		if(nnear>0) {
			Vector3 dir = avdir/nnear;
			aimPoint = transform.position-dir;
		} else aimPoint = playerPos;


		// A three-frame moving average, which smooths sudden changes of target.
		aimPoint = (aimPoint+prevAimPoint1+prevAimPoint2)/3;
		Vector3 diff = aimPoint-transform.position;
		float dist = diff.magnitude;
		
		//find the angle below, if we consider forward and down
		Vector3 lmd = Vector3.Cross(transform.forward,diff);
		// The sign of the cross product's y gives the side to turn toward. lft = sqrt((1-dp)/2) is
		// the sine of half the angle to the aim: 0 when facing it, about 0.707 at 90 degrees and 1
		// when it lies directly behind. Turning scales with lft and forward speed with 1-lft, so a
		// chomper facing away turns on the spot.
		float lsgn = Mathf.Sign(lmd.y);
		
		float dp = Vector3.Dot(diff/dist, transform.forward);
		float lft = Mathf.Sqrt((1-dp)/2);
		
		transform.rotation *= Quaternion.AngleAxis(lft*turnRate*Time.deltaTime, Vector3.up*lsgn);
		transform.Translate(Vector3.forward*walkRate*(1-lft)*Time.deltaTime);
			
		prevAimPoint2 = prevAimPoint1;
		prevAimPoint1 = aimPoint;

		Vector3 pnear = playerPos-transform.position;
		float pdist = pnear.magnitude;
		Vector3 pndir = pnear/pdist;
		// Fires on every frame the player stays within scratchSpace+personalSpace and inside the
		// cone; this state never changes state here.
		if(pdist<scratchSpace+personalSpace && Vector3.Dot(pndir, transform.forward) >attackConeCos) {
			//scratch!
			manager.ScratchCaught(uid);
		}
		
	}

	[StateAction]
	public void Attacking(StateController state) {
		if(state.entering) {
			// Playing once and timing the state to the clip length makes the state end when the
			// attack animation does.
			animation.wrapMode = WrapMode.Once;
			state.timeFrame = attackAnim.length; 
		}
		animation.CrossFade(attackAnim.name);
		if(!state.withinTime) {
			state.state = "WaitingForAnswer";
		}
	}


	[StateAction]
	public void WaitingForAnswer(StateController state) {
		// The card is placed factDisplayHeight above the chomper, with the answer card 1.2 units
		// below it, both at half scale. Each frame both cards are turned to face the player in yaw
		// only, using the direction measured from the fact card's position.
		if(state.entering) {
			animation.wrapMode = WrapMode.Loop;
			int factG, factA;
			factID = RFC.GetNextFact(out factG, out factA);
			fact = new FactSplitCard(factG,factA);
			Transform factTrans = fact.GetFactTransform();
			factTrans.position = transform.position + Vector3.up*factDisplayHeight; 
			factTrans.rotation = Quaternion.Inverse(G.player.GetTransform().rotation);
			factTrans.localScale = new Vector3(0.5f,0.5f,0.5f);
			
			Transform ansTrans = fact.GetAnswerTransform();
			ansTrans.position = factTrans.position-Vector3.up*1.2f;
			ansTrans.rotation =  factTrans.rotation;
			ansTrans.localScale = new Vector3(0.5f,0.5f,0.5f);
		}
		
		animation.CrossFade(idles[0].name);
		Transform t = fact.GetFactTransform();
		t.rotation = Quaternion.LookRotation(Vector3.Scale(G.player.GetTransform().position - t.position, xz));
		
		Transform tans = fact.GetAnswerTransform();
		tans.rotation = Quaternion.LookRotation(Vector3.Scale(G.player.GetTransform().position - t.position, xz));
		
		
		// Codes 1, 2 and 4 only recolour the card and stay in this state. Codes 3, 5 and 6 destroy
		// the card and leave. A result is recorded with RFC only for 5 and 6; a correct answer
		// also awards a bonus that flies toward a point above the player.
		int buttonPressed =  fact.DoFrame();
		switch(buttonPressed) {
		case 1: //eat pressed
			fact.DisplayCorrectAnswerGreen(0.5f);
			break;
		case 2: //fire pressed
			fact.DisplayWrongAnswerRed(1);
			break;
		case 3: //mouth closed
			fact.Destroy();
			state.state = "Dying";
			break;
		case 4:	//timer ran out
			fact.DisplayCorrectAnswerGreen(1,true);
			break;
		case 5: //incorrect answer!
			RFC.SetFactResult(factID,false);
			fact.Destroy();
			state.state = "Menacing";
			break;
		case 6: //correct answer!
			RFC.SetFactResult(factID,true);
			fact.Destroy();
				TABonus.AddBonus(0,10,transform.position,G.player.GetPosition()+new Vector3(0,2,0));
			state.state = "Dying";
			break;
		
		}
		
	}

	[StateAction]
	public void Hit(StateController state) {
		if(state.entering) {
			animation.wrapMode = WrapMode.Once;
			// Reads the length from the animation state. Loop is restored on exit, so the card
			// state's idle-style clip keeps repeating.
			state.timeFrame = animation[hitAnim.name].length; 
		}
		animation.CrossFade(hitAnim.name);
		if(!state.withinTime) {
			animation.wrapMode = WrapMode.Loop;
			state.state = "StunnedAnswer";
		}
	}

	[StateAction]
	public void StunnedAnswer(StateController state) {

		// Uses the same card flow as WaitingForAnswer, but plays the frozen clip, and a wrong
		// answer leads to Unfrozen instead of Menacing.
		if(state.entering) {
			animation.wrapMode = WrapMode.Loop;
			int factG, factA;
			factID = RFC.GetNextFact(out factG, out factA);
			fact = new FactSplitCard(factG,factA);
			Transform factTrans = fact.GetFactTransform();
			factTrans.position = transform.position + Vector3.up*factDisplayHeight; 
			factTrans.rotation = Quaternion.Inverse(G.player.GetTransform().rotation);
			factTrans.localScale = new Vector3(0.5f,0.5f,0.5f);
			
			Transform ansTrans = fact.GetAnswerTransform();
			ansTrans.position = factTrans.position-Vector3.up*1.2f;
			ansTrans.rotation =  factTrans.rotation;
			ansTrans.localScale = new Vector3(0.5f,0.5f,0.5f);
		}
		animation.CrossFade(frozenAnim.name);
		Transform t = fact.GetFactTransform();
		t.rotation = Quaternion.LookRotation(Vector3.Scale(G.player.GetTransform().position - t.position, xz));
		
		Transform tans = fact.GetAnswerTransform();
		tans.rotation = Quaternion.LookRotation(Vector3.Scale(G.player.GetTransform().position - t.position, xz));
		
		
		int buttonPressed =  fact.DoFrame();
		switch(buttonPressed) {
		case 1: //eat pressed
			fact.DisplayCorrectAnswerGreen(0.5f);
			break;
		case 2: //fire pressed
			fact.DisplayWrongAnswerRed(1);
			break;
		case 3: //mouth closed
			fact.Destroy();
			state.state = "Dying";
			break;
		case 4:	//timer ran out
			fact.DisplayCorrectAnswerGreen(1,true);
			break;
		case 5: //incorrect answer!
			RFC.SetFactResult(factID,false);
			fact.Destroy();
			state.state = "Unfrozen";
			break;
		case 6: //correct answer!
			RFC.SetFactResult(factID,true);
			fact.Destroy();
			
			TABonus.AddBonus(0,10,transform.position,G.player.GetPosition()+new Vector3(0,2,0));
			state.state = "Dying";
			break;
		
		}
	}
	
	[StateAction]
	public void Unfrozen(StateController state) {

		if(state.entering) {
			state.timeFrame = animation[unfrozenAnim.name].length;
			animation.wrapMode = WrapMode.Once;
		}
		animation.CrossFade(unfrozenAnim.name);
		if(!state.withinTime) {
			state.state = "Walking";
			animation.wrapMode = WrapMode.Loop;
			// manager.Resume is called only once the thaw clip has finished, whereas Menacing
			// calls it on entry.
			manager.Resume();
		}
	}

	[StateAction]
	public void Menacing(StateController state) {
		if(state.entering) {
			animation.wrapMode = WrapMode.Once;
			manager.Resume();
			state.timeFrame = menaceAnim.length;
		}
		animation.CrossFade(menaceAnim.name);
		if(!state.withinTime) {
			animation.wrapMode = WrapMode.Loop;
			state.state = "Walking";
		}
	}

	[StateAction]
	public void Dying(StateController state) {
		
		if(state.entering) {
			state.timeFrame = deathAnim.length;
		}
		
		animation.CrossFade(deathAnim.name);

		// The scale shrinks linearly from one to zero; it is set from Vector3.one, not origScale.
		// Only after that does the chomper resume the manager and ask it to remove this uid.
		transform.localScale = Vector3.one*(1-state.progress);
		
		if(!state.withinTime) {
			manager.Resume();
			manager.RemoveChomper(uid);
		}
	}
}
