/*
 * Plain object, not a component, so its owner must call Update each frame to advance both the
 * state machine and the path plotter. It spawns a WhackTrooper prefab and turns it to face the
 * player while idle. It follows plotted paths and fires missiles. After a missile reaches the
 * player, or a "Hit" message, it runs a multiplication-fact card, and a correct answer makes it
 * explode for a bonus.
 */
using UnityEngine;

public class TrooperController : MessageExchanger {
	
	private TrooperVisor supervisor;
	
	private NavMesh nav;
	
	// Scripted state
	public WhackTrooperBehaviour trooper;
	public StateController mainState;
	public bool doomed;
	private float cosFOV;
	
	/// <summary>
	/// Shared counter, so troopers get ids in creation order.
	/// </summary>
	private static int uid;
	public int id;
	
	public float distance;
	
	private Vector3 destPoint;

	private AStarPlotter plotter;
	
	private SuperTrooperMissile missScript;
	
	private float factStartTime;
	/// <summary>
	/// Fixed at 5 seconds here rather than read from the supervisor parameters.
	/// </summary>
	private float answerTime = 5;
	private int factID;
	private FactSplitCard fact;
	
	private bool factTimedOut;
	private bool scratchAttacking;
	private bool playerFrozen;
	
	private Color startCol;
	private Color fadeCol;
	private SkinnedMeshRenderer smr;
	
	/// <summary>
	/// Scaling by this zeroes Y, flattening positions and directions onto the ground plane.
	/// </summary>
	private Vector3 xz = Vector3.right + Vector3.forward;
	
	public TrooperController(TrooperVisor newSuper, MessageRelay newRelay, Vector3 newStartPos) {	
		
		// Visor
		supervisor = newSuper;
		
		// State
		id = uid++;
		
		mainState = new StateController(this, "Idling", 0, newRelay);
		mainState.StartJournaling("Trooper " + id);
		mainState.StartJournalingMessages("Trooper con " + id);
		
		// Body
		Vector3 startPos = newStartPos;
		
		GameObject trooperGO = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Items/WhackTrooper"), startPos, Quaternion.identity);
		trooper = (WhackTrooperBehaviour) trooperGO.GetComponent("WhackTrooperBehaviour");
		trooper.journalID = id;
		trooper.relay = mainState.relay;
		
		nav = supervisor.nav;
		
		plotter = new AStarPlotter(newRelay, nav, id);
		
		// A cosine of 0.86 is about 31 degrees, so Idling turns the trooper once the player is
		// more than that far off its forward.
		cosFOV = 0.86f;
	}
	
	public StateController mailbox {
		get { return mainState; }
	}
	
	public void Update() {
		mainState.Update();
		plotter.Update();
	}
	
	/// <summary>
	/// Requests go to the plotter under the same message id, and destPoint is kept for Moving's
	/// fallback; the plotter's reply goes on to the supervisor as PlotPathAnswer.
	/// </summary>
	[Receives(new string[] {"PlotPath"})]
	public void PlotPath(Message msg) {
		if (doomed) return;
		if (!msg.isReply) {
			JourneySpec j = (JourneySpec) msg.attachment;
			destPoint = j.endPt;
			mainState.SendMessage(plotter, msg.id, msg.attachment);
		}
		else {
			mainState.SendMessage(supervisor, "PlotPathAnswer", msg.attachment);
		}
	}
	
	[StateAction(0)]
	public void Idling(StateController state) {
		
		Vector3 trp, scr;
		Vector3 toMe;
		
		trp = Vector3.Scale(trooper.transform.position, xz);
		scr = Vector3.Scale(G.player.GetPosition(), xz);
		toMe = Vector3.Scale(scr - trp, xz);
		
		
		Vector3 tNorm = toMe.normalized;
		Vector3 fwd;
		
		fwd = Vector3.Scale(trooper.transform.forward, xz).normalized;
		
		float cosBetween = Vector3.Dot(fwd, tNorm);
		
		// Example: the player is 45 degrees to the right. The cosine is 0.707, below 0.86, so Acos
		// gives 45 degrees and cross.y makes it positive; a Turn of +45 is sent.
		if (cosBetween < cosFOV) {
			
			Vector3 cross = Vector3.Cross(fwd, tNorm);
			// 57.29578 converts radians to degrees.
			float deg = 57.29578f * Mathf.Acos(cosBetween);
			deg *= Mathf.Sign(cross.y);
			
			state.SendMessage(trooper, "Turn", deg);
			state.state = "Turning";
		}
		state.MessageResponse("FollowCurrentPath", "Moving");
		state.MessageResponse("Attack", "Attacking");
		state.MessageResponse("Destroy", "Destroying");
		
		state.MessageResponse("Hit", "WaitingForQuestion");
	}
	
	[StateAction(0)]
	public void Turning(StateController state) {
	
		state.MessageResponse("FollowCurrentPath", "Moving");
		state.MessageResponse("Attack", "Attacking");
		state.MessageResponse("Hit", "WaitingForQuestion");
		
		// Back in Idling, the angle is checked again, so further turns follow if the player has
		// moved.
		if (state.ReceivingReply("Turn")) {
			state.state = "Idling";
		}
	}
	
	[StateAction(0)]
	public void Moving(StateController state) {
		if (state.entering) {
			Vector3[] p;
			// With no path in the message, it builds one from the plotter's last path and the
			// destination saved in PlotPath.
			if (state.stackTop.attachment == null) {
				p = nav.PathToPointsXZ(plotter.path, trooper.transform.position,destPoint);
				Debug.Log("Null path message for trooper");
			}
			else p = (Vector3[]) state.stackTop.attachment;
			state.SendMessage(trooper, "FollowPath", p);
		}
		state.MessageResponse("Attack", "Attacking");
		if (state.Receiving("Hit")) {
			state.SendMessage(trooper, "Stop");
			state.PushAndRespond("WaitingForQuestion");
		}
		// A new FollowCurrentPath replaces the held message and re-enters, so the new path is sent
		// to the trooper.
		if (state.Receiving("FollowCurrentPath")) {
			state.PopMessage();
			state.PushMessage();
			state.Reenter();
		}
		
		if (state.ReceivingReply("FollowPath") || state.Receiving("Stop")) {
			state.ReplyAndStandby();
		}
	}
	
	[StateAction(0)]
	public void Attacking(StateController state) {
		if (state.entering) {
			
			state.SendMessage(trooper, "Attack");
			// The missile's Launch reply moves this controller to the quiz. If no reply comes
			// before missileTimeOut, the attack is abandoned and any freeze on the player is
			// lifted.
			GameObject missileGO = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Items/Missile"), trooper.transform.TransformPoint(trooper.missileReleasePoint), Quaternion.identity);
			missScript = (SuperTrooperMissile) missileGO.GetComponent("SuperTrooperMissile");
			missScript.relay = state.relay;
			Transform target = G.player.GetTransform();
			state.SendMessage(missScript, "Launch", target, supervisor.p.missileDelay);
		}
		if (state.ReceivingReply("Launch")) {
			state.state = "WaitingForQuestion";
		}
		if (state.time > supervisor.p.missileTimeOut) {
			state.SendMessage(missScript, "Desist");
			state.SendMessage(supervisor, "AttackFailed");
			if (playerFrozen) { G.player.Thaw(); playerFrozen = false; }
			state.Standby();
		}
	}
	
	[StateAction(0)]
	public void WaitingForQuestion(StateController state) {
			
		if (state.entering) {
			// Entry through a "Hit" message means the player struck first. Any other entry follows
			// a missile hit, and the player stays frozen until a correct answer is given or the
			// attack times out.
			scratchAttacking = (state.stackTop.id == "Hit");
			if (!scratchAttacking) { G.player.Freeze(); playerFrozen = true; }
			Transform scratch = G.player.GetTransform();
			int mulA, mulB;
			factID = RFC.GetNextFact(out mulA, out mulB);
			fact = new FactSplitCard(mulA, mulB);
			Transform factTran = fact.GetFactTransform();
			factTran.position = scratch.position + Vector3.up * 4;
			factTran.rotation = Quaternion.LookRotation(Vector3.Scale(G.cam.GetPosition() - scratch.position, xz));
			factTran.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			
			Transform ansTran = fact.GetAnswerTransform();
			ansTran.position = factTran.position - Vector3.up * 1.2f;
			ansTran.rotation = factTran.rotation;
			ansTran.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			factStartTime = Time.time;
			factTimedOut = false;
		}
		// factTimedOut keeps the timed-out answer display from being triggered again on later
		// frames.
		if (Time.time - factStartTime > answerTime && !factTimedOut) {
			fact.DisplayCorrectAnswerGreen(0.5f, true);
			factTimedOut = true;
		}
		// The branches treat 3 and 5 as an ended card without a win, recording a miss only for 5,
		// and 6 as a win. After a loss the trooper attacks again, unless the player started the
		// exchange, in which case the supervisor is told AttackFailed.
		int result = fact.DoFrame();
		switch (result) {
		
		case 1:
			fact.DisplayCorrectAnswerGreen(0.5f);
			break;
			
		case 2:
			fact.DisplayWrongAnswerRed(1.0f);
			break;
			
		case 3:
			fact.Destroy();
			if (scratchAttacking) {
				state.SendMessage(supervisor, "AttackFailed");
				state.Standby();
			}
			else state.state = "Attacking";
			break;
			
		case 4:
			fact.DisplayCorrectAnswerGreen(1.0f, true);
			break;
			
		case 5:
			RFC.SetFactResult(factID,false);
			fact.Destroy();
			if (scratchAttacking) {
				state.SendMessage(supervisor, "AttackFailed");
				state.Standby();
			}
			else state.state = "Attacking";
			break;
			
		case 6:
			RFC.SetFactResult(factID,true);
			fact.Destroy();
			
			// The hips' skinned mesh is passed to the prize set along with the trooper's
			// transform.
			Transform hips = trooper.transform.Find("R01:RoboBot_Joints/R01:Hips");
			GameObject go = hips.gameObject;
			SkinnedMeshRenderer smr = (SkinnedMeshRenderer) go.GetComponent("SkinnedMeshRenderer");
			Mesh mesh = smr.sharedMesh;
			
			ExplodePrizeSet prizeSet = new ExplodePrizeSet();		// 50 pts
			Vector3 spurtPos = G.player.GetPosition() + (Vector3.up * 3);
			prizeSet.Init(0, 50, trooper.transform, mesh, spurtPos );
			TABonus.AddBonus(prizeSet);
			// Only thaws the player if this controller froze them, which it does when the player
			// did not start the exchange.
			if (!scratchAttacking) { G.player.Thaw(); playerFrozen = false; }
			state.state = "Exploding";
			break;
		}
	}
	
	[StateAction(0)]
	public void Exploding(StateController state) {
		if (state.entering) {
			// doomed makes PlotPath ignore further requests, and the supervisor hears "Exploding"
			// once, on entry.
			doomed = true;
			state.SendMessage(supervisor, "Exploding");
		}
	}
	
	[StateAction]
	public void AwaitingDoom(StateController state) {
	}
}
