using UnityEngine;

/// <summary>
/// Runs the tron sequence as a message-driven state machine. Each [StateAction] method is one
/// state, and a state moves on by assigning state.state. Entry work sits under state.entering so it
/// runs once per visit.
/// </summary>
public class NewTronSupervisor : MessageExchanger, TargetHolder {
	// parameters for the script
	private NewTronSupervisorParams p;
	// parameters for the arena
	private ArenaParams arena;
	// stuff needed for message-based action control
	private StateController state;
	public MessageRelay relay;

	// instance of the trooper
	private WhackTrooperBehaviour trooper;
	// points to evade between
	private Vector3[] evadePoints;
	// graph of possible transitions between evade points
	// this acts as a bias towards certain paths, since we have 8 boundary points,
	// but only 4 directions - wanting to run towards the ball launcher to wait for
	// the launch, we can set a bias towards that direction
	private int[,] evadeGraph;

	// store origins of floaters
	private Vector3 scratchPlatOrigin;
	private Vector3 trooperPlatOrigin;

	private Vector3 trooperDispenserPos;

	// along with what position on the platform the trooper intends to throw from
	private Vector3 throwPoint;

	// instances of the ball
	private Transform scratchBall;
	private Transform trooperBall;
	// and its dispenser
	private DispenserManager scratchDispenser;
	private DispenserManager trooperDispenser;

	// manage the tron sequence with scratch
	private ScratchTronManager scratchTron;

	// platform lean axes
	private Vector3 scratchPlatLeanAxis;
	private Vector3 trooperPlatLeanAxis;

	private bool scratchHasBall;

	private Vector3 scratchBridgeOrigin;
	private Vector3 trooperBridgeOrigin;

	// vars used between states
	private Vector3[] path;
	private Vector3 launchTarget;
	private float launchTime;
	private float launchDelay;
	private float catchDelay;
	private bool ballAway;
	private Vector3 hitDir;
	private Vector3 troopOrigin;

	// cache this vector to save memory
	private Vector3 xz = Vector3.right + Vector3.forward;

	public NewTronSupervisor(NewTronSupervisorParams pm, ArenaParams newArena,
							 ScratchTronManagerParams pScr) {
		p = pm;
		arena = newArena;

		relay = new MessageRelay();
		// The controller starts in "Ready". The self message sent below is handled by Ready, which
		// moves on to WaitingForScratch.
		state = new StateController(this, "Ready", relay);

		state.StartJournaling("Supervisor");

		state.StartJournalingMessages();

		// init state
		state.SendSelfMessage("WaitForScratch");

		SetUpEvadeGraph();

		// save world positions for later calculations
		trooperDispenserPos = p.trooperDispenserLoc.position;
		scratchPlatOrigin = p.scratchPlatform.position;
		trooperPlatOrigin = p.trooperPlatform.position;

		// calculate throw point from params
		throwPoint = p.trooperPlatform.TransformPoint(
			Vector3.right * p.trooperPlatformRadius);

		// load + create balls
		GameObject b = (GameObject)Object.Instantiate(
			Resources.Load("Prefabs/Items/TronBall"));
		scratchBall = b.transform;
		// This clones the ball instance just created rather than the prefab, so the two balls
		// start identical but are separate objects.
		b = (GameObject)Object.Instantiate(b);
		trooperBall = b.transform;

		// create a dispenser for the trooper, with a non-player target
		trooperDispenser = new DispenserManager(relay, p.trooperDispenserLoc,
			trooperBall, p.gravity, p.ballAngSpeed, arena, "TrooperDispenser");

		// and another for scratch, with a player
		scratchDispenser = new DispenserManager(relay, p.scratchDispenserLoc,
			scratchBall, p.gravity, p.ballAngSpeed, arena, "ScratchDispenser");

		// finally, set up scratch's manager
		scratchTron = new ScratchTronManager(relay, pScr, this);
	}

	// to satisfy the MessageExchanger interface
	public StateController mailbox {
		get {
			return state;
		}
	}

	// count the number of possible targets (number of balls in the dispenser at this moment)
    public int Count()
    {
		// There is one target while scratch is not holding the ball and none while he is. Item
		// ignores its index, so only index 0 is meaningful.
		return scratchHasBall ? 0 : 1;
    }

	// satisfies TargetHolder, we just have the ball dispenser
    public Transform Item(int index)
    {
		return p.scratchDispenserLoc;
    }

	// callback from the trigger volume
	public void RegisterHit(Transform hitObject) {
		// send the ball over
		state.SendMessage(scratchDispenser, "Pass", scratchTron);
	}

	// build the graph describing possible reachable edge points from any given spot
	private void SetUpEvadeGraph() {
		// for now, make the points on the margins
		// 4 * 2 for accessibility
		// build up an asymmetric graph with the essential points in the centre
		Vector3 t1 = Vector3.forward * p.trooperPlatformRadius;
		// Rim points sit at radius trooperPlatformRadius in platform-local space. They are
		// transformed to world space every time they are used, so they follow the platform as it
		// floats.
		Vector3 t2 = -t1;
		Vector3 t3 = Vector3.right * p.trooperPlatformRadius;
		Vector3 t4 = -t3;

		// diagonals
		float oneOverRoot2 = 0.7071f;
		Vector3 t5 = new Vector3(oneOverRoot2, 0, oneOverRoot2) * p.trooperPlatformRadius;
		Vector3 t6 = -t5;
		Vector3 t7 = new Vector3(-oneOverRoot2, 0, oneOverRoot2) * p.trooperPlatformRadius;
		Vector3 t8 = - t7;

		// and between points
		Vector3 t9 = t1 / 2;
		Vector3 t10 = t5 / 2;
		Vector3 t11 = t3 / 2;
		Vector3 t12 = t8 / 2;
		Vector3 t13 = t2 / 2;
		Vector3 t14 = t6 / 2;
		Vector3 t15 = t4 / 2;
		Vector3 t16 = t7 / 2;

		// Indices 0-7 go round the rim in 45 degree steps: forward, forward-right, right,
		// back-right, back, back-left, left, forward-left. Index i+8 is halfway from the centre to
		// rim point i.
		evadePoints = new Vector3[] {
			t1, t5, t3, t8, t2, t6, t4, t7, 
			t9, t10, t11, t12, t13, t14, t15, t16
		};

		// to add some variation, make the number of paths different from each target
		evadeGraph = new int[,] {
			{1, 7, 8},
			{0, 2, 9},
			{1, 3, 10},
			{2, 4, 11},
			{3, 5, 12},
			{4, 6, 13},
			{5, 7, 14},
			{0, 6, 15},

			{0, 9, 15},
			{1, 8, 10},
			{2, 9, 11},
			{3, 10, 12},
			{4, 11, 13},
			{5, 12, 14},
			{6, 13, 15},
			{7, 14, 8},
		};
	}

	// cubic interpolation with controllable ease
	private float CubicInterp(float a, float b, float c1, float c2, float t) {
		// bernstein polynomials of the form:
		// B(t) = c1 + A*c1 + B*c2 + c2
		// where A and B are related to the bernstein polynomials
		// (a fun maths aside: bernstein polynomials are the terms for the binomial
		// theorem, and are always a full set of them (so for cubics, degree 3,
		// the four terms would be t^3 + 3*t^2*(1-t) + 3*t*(1-t)^2 + (1-t)^3) - convenient ;)

		float t2 = 1 - t;
		// This is a one-dimensional cubic Bezier. It returns a at t = 0 and b at t = 1, and c1 and
		// c2 only shape the curve in between.
		return (t2 * t2 * t2) * a
			+ 3*t*t2*t2 * c1
			+ 3*t*t*t2 * c2
			+ (t*t*t) * b;
	}

	// controllable ease
	private float Easing(float ease, float t) {
		// With ease 0 the control values are 0.33 and 0.66, which is close to linear. With ease 1
		// they are 0 and 0.99, which gives a strong ease in and out. For example, ease 0.5 and t
		// 0.5 give 0.375*0.165 + 0.375*0.825 + 0.125 = 0.496.
		return CubicInterp(0f, 1f,
			0.33f - 0.33f * ease, 0.66f + 0.33f * ease, t);
	}

	// scratch's platform floats around
	private void FloatScratchPlatform() {
		// update the platform to a new smooth floaty position
		float floatAmount = 
			Mathf.Sin(p.floatFreq * Time.time * 2 * Mathf.PI) * p.floatTravel;
		// The cosine is a quarter-period ahead of the bob, so it tracks the platform's vertical
		// velocity. It makes the lean stronger or weaker depending on which way the platform is
		// moving.
		float floatReact =
			Mathf.Cos(p.floatFreq * Time.time * 2 * Mathf.PI) * p.floatTravel;
		Vector3 newPos = scratchPlatOrigin
			+ Vector3.up * floatAmount;
		p.scratchPlatform.position = newPos;

		// now do a lean in the appropriate direction if scratch is nearby
		Transform t = G.player.GetTransform();

		// only do the lean if scratch is relatively close
		// (unit sphere interpolation is less natural
		// over long distances)
		float rad2 = p.scratchPlatformRadius * p.scratchPlatformRadius;
		Vector3 playerPos = t.position;
		Vector3 platToScratchPos = t.position
				- p.scratchPlatform.position;
		// Lean only applies when the player is within the platform radius. The squared distances
		// avoid a square root.
		if (platToScratchPos.sqrMagnitude < rad2) {
			Vector3 platToScratch;
			// get the vector to lean in, relative to the platform orientation
			if (G.player.GetIsJumping()) {
				// While jumping the target axis is zero, so the smoothed lean below decays back
				// towards upright.
				platToScratch = Vector3.zero;
			} else {
				platToScratch = Vector3.Scale(playerPos, xz) - Vector3.Scale(
					newPos, xz);
			}
			
			Vector3 leanAxis = Vector3.Cross(
				p.scratchPlatform.up, platToScratch)
				* (1 + floatReact * p.floatSpeedEffect);
			// This is per-frame exponential smoothing towards the target axis. Unity clamps the
			// Lerp fraction, so if floatRestoreFrac*deltaTime reaches 1 the lean snaps straight to
			// the target.
			scratchPlatLeanAxis = Vector3.Lerp(scratchPlatLeanAxis,
				leanAxis, p.floatRestoreFrac * Time.deltaTime);

			// we want to scale this by how far the player is away,
			// i.e. the magnitude of this axis
			// convert to degrees and use it to learn up to a certain amount,
			// preserving the scale of the rotation axis
			float leanAngleDeg =
				p.unitLeanAngle * scratchPlatLeanAxis.magnitude;
			// The angle is unitLeanAngle times the squared axis length. For example, an axis
			// length of 2 with unitLeanAngle 3 gives 2*6 = 12 degrees, so doubling the player's
			// distance quadruples the tilt.
			p.scratchPlatform.rotation = Quaternion.AngleAxis(
				scratchPlatLeanAxis.magnitude * leanAngleDeg,
				scratchPlatLeanAxis);

			// because of the shape of the platform, we need to move it a bit
			// otherwise, when the leaning happens, the platform can miss scratch and leave
			// him floating in mid-air

			// to do this, we extract the equation of the plane
			// and just calculate how much it shifts by at this point
			if (!G.player.GetIsJumping()) {
				Vector3 normal = p.scratchPlatform.up;
				// This solves the tilted plane n.(x - origin) = 0 for y at the player's horizontal
				// offset, plus this frame's bob. It divides by normal.y, so it relies on the lean
				// staying well short of 90 degrees.
				float yActual = scratchPlatOrigin.y - normal.x / normal.y * platToScratchPos.x
					- normal.z / normal.y * platToScratchPos.z + floatAmount;
				// Only the height is overwritten. This pins the player onto the tilted surface and
				// leaves his x and z alone.
				t.position = new Vector3(t.position.x, yActual, t.position.z);
			}
		}
	}

	// trooper's platform floats around
	// essentially the same but slightly different
	private void FloatTrooperPlatform() {
		// update the platform to a new smooth floaty position
		float floatAmount = 
			Mathf.Sin(p.floatFreq * Time.time * 1.95f * Mathf.PI) * p.floatTravel;
		// Using 1.95 instead of 2 gives the trooper's platform a slightly different period, so the
		// two platforms drift in and out of phase. The trooper gets no height correction like
		// scratch does.
		float floatReact =
			Mathf.Cos(p.floatFreq * Time.time * 1.95f * Mathf.PI) * p.floatTravel;
		Vector3 newPos = trooperPlatOrigin
			+ Vector3.up * floatAmount;
		p.trooperPlatform.position = newPos;

		// now do a lean in the appropriate direction if the trooper is nearby
		// essentially the same but with different parameters

		// this is necessary because the trooper doesn't exist until it has been spawned
		if (trooper != null) {
			float rad2 = p.trooperPlatformRadius * p.trooperPlatformRadius;
			Vector3 trooperPos = trooper.transform.position;
			Vector3 platToTrooperPos = trooper.transform.position
					- p.trooperPlatform.position;
			if (platToTrooperPos.sqrMagnitude < rad2) {
				Vector3 platToTrooper;
				platToTrooper = Vector3.Scale(trooperPos, xz) - Vector3.Scale(
						newPos, xz);
				
				Vector3 leanAxis = Vector3.Cross(
						p.trooperPlatform.up, platToTrooper)
						* (1 + floatReact * p.floatSpeedEffect);
				trooperPlatLeanAxis = Vector3.Lerp(trooperPlatLeanAxis,
						leanAxis, p.floatRestoreFrac * Time.deltaTime);

				// we want to scale this by how far the player is away,
				// i.e. the magnitude of this axis
				// convert to degrees and use it to learn up to a certain amount,
				// preserving the scale of the rotation axis
				float leanAngleDeg =
						p.unitLeanAngle * trooperPlatLeanAxis.magnitude;
				p.trooperPlatform.rotation = Quaternion.AngleAxis(
						trooperPlatLeanAxis.magnitude * leanAngleDeg,
						trooperPlatLeanAxis);
			}
		}
	}

	// update floats etc
	public void Update() {
		relay.Update();
		state.Update();
		trooperDispenser.Update();
		scratchDispenser.Update();
		scratchTron.Update();

		// The platforms move after the sequence and the scratch manager have updated, so the
		// player height snap is the last write to his position in this Update.
		FloatScratchPlatform();
		FloatTrooperPlatform();
	}

	// just needed to move the camera
	public void LateUpdate() {
		scratchTron.LateUpdate();
	}

	private void SetRoomLightLevel(float level) {
		for (int i = 0; i < p.roomGraphics.Length; i++) {
			Renderer r = p.roomGraphics[i].renderer;
			for (int j = 0; j < r.materials.Length; j++) {
				// Level 0 tints every material black and level 1 tints it white. Reading
				// renderer.materials gives per-renderer material instances, so only these
				// renderers change.
				r.materials[j].color = Color.Lerp(Color.black, Color.white, level);
			}
		}
	}

	// get a random path to run around the platform from the current position
	// currently chooses the nearest point (in terms of the graph) to the current position
	private Vector3[] RandomEvasionPath(int numWaypoints) {
		// path[0] is the trooper's actual position, not a graph node. Later entries are world
		// positions of graph nodes, starting from a neighbour of the nearest node. numWaypoints of
		// 1 returns just the current position.
		Vector3[] path = new Vector3[numWaypoints];

		// start from the current position
		Vector3 tPos = trooper.transform.position;

		// find the closest point in the graph to the current position
		int node = 0;
		float dist = (p.trooperPlatform.TransformPoint(evadePoints[0]) - tPos).sqrMagnitude;
		for (int i = 1; i < evadePoints.Length; i++) {
			float t = (p.trooperPlatform.TransformPoint(evadePoints[i]) - tPos).sqrMagnitude;
			if (t < dist) {
				dist = t;
				node = i;
			}
		}

		// copy that in for the start and go from there, making sure not to visit the same point twice in a row
		path[0] = tPos;
		int prevNode = -1;
		for (int i = 1; i < path.Length; i++) {
			// number of paths available will be all unique paths to the current node, which is length - 1 (subtract out the last
			// one, which is where we came from)
			int nPathsAvailable = evadeGraph.GetLength(1) - 1;
			for (int j = 0; j < evadeGraph.GetLength(1); j++) {

				// if we're considering a point that hasn't been visited this turn
				float visitProp = 1f / nPathsAvailable;
				int candidate = evadeGraph[node, j];
				if (candidate != prevNode) {
					// visit it with a probability of 1 / (number of unvisited iterations left)
					if (Random.value <= visitProp) {
						path[i] = p.trooperPlatform.TransformPoint(evadePoints[candidate]);
						// prevNode must take the old node before node advances, so the next step
						// can exclude the node just left.
						prevNode = node;
						node = candidate;
						break;
					} else {
						// if we don't visit it, decrement the number of iteratiosn left that this path could be taken
						--nPathsAvailable;
					}
				}
			}
		}

		return path;
	}

	[Receives(new string[] { "Pass" })]
	public void ScratchReceivedBall(Message msg) {
		scratchHasBall = true;
	}

	[Receives(new string[] { "BallAvailable" })]
	public void BallAvailable(Message msg) {
		scratchHasBall = false;
	}

	[Receives(new string[] { "TrooperHit" })]
	public void HandleTrooperHit(Message msg) {
		// put the state onto the stack (so that we can just respond to complete the behaviour)
		// push onto the stack and stop the current trooper behaviour
		state.PushAndRespond("TrooperKnockedFlying");
		state.SendMessage(trooper, "Stop");
	}

#region Sequence states
	[StateAction] // Ready
	public void Ready(StateController state) {
		if (state.Receiving("WaitForScratch")) {
			state.state = "WaitingForScratch";
		}

		if (state.Receiving("NextTrooper")) {
			// A follow-up trooper skips the lights and scratch's bridge and goes straight to
			// extending the trooper bridge.
			state.state = "ExtendingTrooperBridge";
		}
	}

	[StateAction] // WaitingForScratch
	public void WaitingForScratch(StateController state) {
		if (state.entering) {
			SetRoomLightLevel(0f);
		}

		Vector3 playerPos = G.player.GetPosition();
		// 64 is 8 squared, so this fires once the player is within 8 units of his platform's
		// centre.
		if ((playerPos - p.scratchPlatform.position).sqrMagnitude < 64f) {
			state.state = "WaitingForLights";
		}
	}

	[StateAction] // WaitingForLights
	public void WaitingForLights(StateController state) {
		if (state.entering) {
			// all lights come on at the same time
			state.timeFrame = p.lightsOnDelay;
		}

		if (!state.withinTime) {
			state.state = "LightsOn";
		}
	}

	[StateAction] // LightsOn
	public void LightsOn(StateController state) {
		if (state.entering) {
			// all lights come on at the same time
			state.timeFrame = p.lightRampTime;
		}

		SetRoomLightLevel(state.progress);

		if (!state.withinTime) {
			// Progress may stop short of 1 on the last timed frame, so the lights are set to full
			// explicitly.
			SetRoomLightLevel(1f);
			state.state = "WithdrawingBridge";
		}
	}

	[StateAction] // WithdrawingBridge
	public void WithdrawingBridge(StateController state) {
		if (state.entering) {
			// same time as doors
			state.timeFrame = p.bridgeWithdrawTime;
			// The start position is captured on entry so the lerp runs from a fixed point rather
			// than from the bridge's moving position.
			scratchBridgeOrigin = p.scratchBridge.position;
		}

		float easing = Easing(p.bridgeWithdrawEase, state.progress);
		p.scratchBridge.position = Vector3.Lerp(
			scratchBridgeOrigin,
			scratchBridgeOrigin - p.scratchBridge.right * p.scratchBridgeWithdraw,
			easing);

		if (!state.withinTime) {
			state.state = "ExtendingTrooperBridge";
		}
	}

	[StateAction] // ExtendingTrooperBridge
	public void ExtendingTrooperBridge(StateController state) {
		if (state.entering) {
			// same time as doors
			state.timeFrame = p.bridgeWithdrawTime;
			// TrooperWarmUp reuses this origin to slide the bridge back, so it must be set before
			// that state runs.
			trooperBridgeOrigin = p.trooperBridge.position;
		}

		float easing = Easing(p.bridgeWithdrawEase, state.progress);
		p.trooperBridge.position = Vector3.Lerp(
			trooperBridgeOrigin,
			trooperBridgeOrigin + p.trooperBridge.right * p.trooperBridgeWithdraw,
			easing);

		if (!state.withinTime) {
			state.state = "SpawningTrooper";
		}
	}

	[StateAction] // SpawningTrooper
	public void SpawningTrooper(StateController state) {
		if (state.entering) {
			// load in the object
			GameObject t = (GameObject)Object.Instantiate(
				Resources.Load("Prefabs/Items/WhackTrooper"), p.trooperSpawnPoint.position, Quaternion.identity);
			this.trooper = (WhackTrooperBehaviour)t.GetComponent("WhackTrooperBehaviour");
			trooper.relay = relay;

			// set up the platform sequence
			Vector3[] path = new Vector3[] {p.trooperSpawnPoint.position, p.trooperPlatform.position};
			state.SendMessage(trooper, "FollowPath", path);
			state.SendMessage(scratchTron, "NewTrooper", t.transform);
			
			// open the doors to let the trooper out
			p.trooperDoor.StartDoorOpening();
		}

		// request to follow the path has been fulfilled
		if (state.ReceivingReply("FollowPath")) {
			state.SendMessage(trooper, "Stop");
			state.state = "TrooperWarmUp";
		}
	}

	[StateAction] // TrooperWarmUp
	public void TrooperWarmUp(StateController state) {
		if (state.entering) {
			
			// command the trooper to spin on the spot (facing the front)
			state.SendMessage(trooper, "WarmUp");
			// close the doors
			p.trooperDoor.StartDoorClosing();
			// retract the trooper bridge here to synchronise with scratch
			state.timeFrame = p.bridgeWithdrawTime;
		}

		if (state.progress <= 1f) {
			// Running the same ease with 1 - progress plays the extension backwards, ending at
			// trooperBridgeOrigin. The guard stops the move once the time frame has passed.
			float easing = Easing(p.bridgeWithdrawEase, 1 - state.progress);
			p.trooperBridge.position = Vector3.Lerp(
				trooperBridgeOrigin,
				trooperBridgeOrigin + p.trooperBridge.right * p.trooperBridgeWithdraw,
				easing);
		}

		if (state.ReceivingReply("WarmUp")) {
			state.state = "PreparingToEvade";
		}
	}

	[StateAction] // PreparingToEvade
	public void PreparingToEvade(StateController state) {
		if (state.entering) {
			// pick a path
			path = RandomEvasionPath(8);
			// since the current position may change over the course of the path,
			// update it now
			path[0] = trooper.transform.position;

			// turn bodily to face in the right direction
			float dot, angle;

			Vector3 dir, cam;

			dir = (path[1] - path[0]).normalized;
			// orientation of the front of the platform (unit vector)
			cam = trooper.transform.forward;

			// Acos gives an unsigned 0-180 degree angle, and the cross product's y supplies the
			// sign. For example, with dir pointing right and the trooper facing forward, cross.y
			// is -1, which gives +90 degrees. So positive means turn to the right.
			dot = Vector3.Dot(dir, cam);
			angle = Mathf.Rad2Deg * Mathf.Acos(dot);
			if (Vector3.Cross(dir, cam).y > 0f) {
				angle = -angle;
			}

			state.SendMessage(trooper, "Turn", angle);
		}

		if (state.ReceivingReply("Turn")) {
			state.state = "Evading";
		}
	}

	[StateAction] // Evading
	public void Evading(StateController state) {
		if (state.entering) {
			// run a complete path
			state.SendMessage(trooper, "FollowPath", path);
		}

		if (state.ReceivingReply("FollowPath")) {
			state.SendMessage(trooper, "Stop");
			state.state = "TurnToCatch";
		}
	}

	[StateAction] // TurnToCatch
	public void TurnToCatch(StateController state) {
		if (state.entering) {
			float dot, angle;
			Vector3 dir, cam;

			dir = (trooperDispenserPos - trooper.transform.position).normalized;
			// orientation of the front of the platform (unit vector)
			cam = trooper.transform.forward;

			dot = Vector3.Dot(dir, cam);
			angle = Mathf.Rad2Deg * Mathf.Acos(dot);
			if (Vector3.Cross(dir, cam).y > 0f) {
				angle = -angle;
			}

			state.SendMessage(trooper, "Turn", angle);
		}

		if (state.ReceivingReply("Turn")) {
			state.state = "PreparingToCatch";
		}
	}

	[StateAction] // PreparingToCatch
	public void PreparingToCatch(StateController state) {
		if (state.entering) {
			// set up needed variables
			launchTarget = trooper.transform.position + trooper.transform.TransformDirection(p.trooperCatchPos);
			state.SendMessage(trooperDispenser, "PrepareLaunch", launchTarget);
		}

		if (state.ReceivingReply("PrepareLaunch")) {
			launchTime = (float)state.attachment;
			// The catch animation is timed to end as the ball arrives. With a 1.2 s flight and a
			// 0.5 s catch, the catch starts after 0.7 s and the launch is immediate. With a 0.3 s
			// flight, the launch waits 0.2 s and the catch starts at once. The reply attachment
			// must be a float.
			catchDelay = launchTime - p.trooperCatchTime;
			launchDelay = 0f;
			if (catchDelay < 0f) {
				launchDelay = -catchDelay;
				catchDelay = 0f;
			}
			state.state = "Catching";
		}
	}

	[StateAction] // Catching
	public void Catching(StateController state) {
		if (state.entering) {
			// command the trooper to start the catching animation
			state.SendMessage(trooper, "Catch", null, catchDelay);
			// and the dispenser to launch
			state.SendMessage(trooperDispenser, "Launch", null, launchDelay);
		}

		if (state.ReceivingReply("Launch")) {
			// once launched, trooper should take control of the ball
			state.SendMessage(trooper, "ControlBall", trooperBall);
		}

		if (state.ReceivingReply("Catch")) {
			state.state = "FacingThrowPoint";
		}
	}

	[StateAction] // FacingThrowPoint
	public void FacingThrowPoint(StateController state) {
		if (state.entering) {
			float dot, angle;

			Vector3 dir, cam;

			dir = (throwPoint - trooper.transform.position).normalized;
			// orientation of the front of the platform (unit vector)
			cam = trooper.transform.forward;

			dot = Vector3.Dot(dir, cam);
			angle = Mathf.Rad2Deg * Mathf.Acos(dot);
			if (Vector3.Cross(dir, cam).y > 0f) {
				angle = -angle;
			}

			state.SendMessage(trooper, "Turn", angle);
		}

		if (state.ReceivingReply("Turn")) {
			state.state = "RunningToThrow";
		}
	}

	[StateAction] // RunningToThrow
	public void RunningToThrow(StateController state) {
		if (state.entering) {
			Vector3[] path = new Vector3[2] { trooper.transform.position, throwPoint };
			state.SendMessage(trooper, "FollowPath", path);
		}

		if (state.ReceivingReply("FollowPath")) {
			state.SendMessage(trooper, "Stop");
			state.state = "TurningToThrow";
		}
	}

	[StateAction] // TurningToThrow
	public void TurningToThrow(StateController state) {
		if (state.entering) {
			float dot, angle;

			Vector3 dir, cam;

			dir = (p.scratchPlatform.position - trooper.transform.position).normalized;
			// orientation of the front of the platform (unit vector)
			cam = trooper.transform.forward;

			dot = Vector3.Dot(dir, cam);
			angle = Mathf.Rad2Deg * Mathf.Acos(dot);
			if (Vector3.Cross(dir, cam).y > 0f) {
				angle = -angle;
			}

			state.SendMessage(trooper, "Turn", angle);
		}

		if (state.ReceivingReply("Turn")) {
			state.state = "Throwing";
		}
	}

	[Receives(new string[] { "TargetHit" })]
	public void ScratchHit(Message msg) {
		// The attachment must be a Vector3, or both this cast and the one in scratch's manager
		// fail.
		Debug.Log(string.Format("Hit vec: {0}", (Vector3)msg.attachment));
		state.SendMessage(scratchTron, "ScratchHit", msg.attachment);
	}

	[StateAction] // Throwing
	public void Throwing(StateController state) {
		if (state.entering) {
			// command the animation
			state.SendMessage(trooper, "Throw");

			// now tell the trooper to prepare a throw
			// set the release point in world space
			Vector3 releasePoint = trooper.transform.position + trooper.transform.TransformDirection(p.trooperThrowPos);

			// and send off the target and velocity
			Transform playerProxy = G.player.GetTransform();
			ThrowParams throwParams = new ThrowParams(releasePoint, playerProxy, playerProxy.position + p.scratchTargetOffset,
				p.trooperThrowSpeed, p.scratchHitRadius);

			// just send the message right now - staggered timings are a bit fragile
			state.SendMessage(trooperDispenser, "HandleThrow", throwParams, p.trooperThrowTime);

			// we need to tell the trooper to stop holding the ball at the time of release, so add a flag check in Update
			ballAway = false;
		}

		// The dispenser gets the throw delayed by trooperThrowTime, so the trooper lets go of the
		// ball at the same moment. The flag makes ReleaseBall go out only once.
		if (!ballAway && state.time > p.trooperThrowTime) 			
		{
			ballAway = true;
			state.SendMessage(trooper, "ReleaseBall");
		}

		if (state.ReceivingReply ("Throw")) {
			// After a throw the trooper picks a new evasion path, so the loop repeats until a
			// TrooperHit interrupts it.
			state.state = "PreparingToEvade";
		}
	}

	// utility function to find distance from a point INSIDE the circle to the nearest edge,
	// along some direction
	private float CircleEdgeDist(Vector2 pt, Vector2 dir) {
		// In general, the point X on the line given by P + dir*t is the closest to 0 at t = -P.dir
		// (tell me this involves vector calculus and I will delete it) thus, the value t for the point X
		// which lies on the line AND is on the edge of the circle is -P.dir + dist(0,X), since we've
		// disregarded the radius of the platform by normalising it
		float t = Vector2.Dot(-pt, dir);
		Vector2 X = pt + dir * t;
		// pythagoras, rearranged
		float dist = Mathf.Sqrt(1 - X.sqrMagnitude);
		// yay
		return t + dist;
	}

	[StateAction] // TrooperKnockedFlying
	public void TrooperKnockedFlying(StateController state) {
		if (state.entering) {
			// get the vector direction
			Vector3 hitVec = (Vector3)state.stackTop.attachment;
			Vector2 hitVec2 = new Vector2(hitVec.x, hitVec.z);
			hitVec2 /= hitVec2.magnitude;

			// get the distance along the direction from the trooper back to the edge
			troopOrigin = trooper.transform.position;
			Vector3 troopPos = troopOrigin - p.trooperPlatform.position;
			Vector2 troopPos2 = new Vector2(troopPos.x, troopPos.z);
			Vector2 pt = troopPos2 / p.trooperPlatformRadius;
			// first, calculate the distance in the normalised space, and then discretise it
			float dist = CircleEdgeDist(pt, hitVec2) * (p.trooperFallMargin + p.trooperPlatformRadius);
			hitDir = hitVec.normalized * dist;
			state.timeFrame = dist / p.trooperKnockSpeed;
		}

		Debug.DrawRay(troopOrigin, hitDir, Color.green);

		// just tween off the platform
		Vector3 pos = Vector3.Lerp(troopOrigin,
			troopOrigin + hitDir, state.progress);
		// Only x and z are tweened, and the trooper's own height is kept.
		trooper.transform.position = new Vector3(
			pos.x, trooper.transform.position.y, pos.z);

		if (!state.withinTime) {
			// destroy the trooper
			Object.Destroy(trooper.gameObject, 2f);

			// reply, move on to the next one
			state.SendSelfMessage("NextTrooper");
			state.ReplyAndStandby();
		}
	}

#endregion

	// draw a debug version of the evade graph
	private void DebugDrawEvadeGraph() {
		// take the length of the first dimension
		for (int i = 0; i < evadeGraph.GetLength(0); ++i) {
			// get the outward neighbours too - they don't follow a nice pattern >:(
			Vector3 current = p.trooperPlatform.TransformPoint(evadePoints[i]);
			for (int j = 0; j < evadeGraph.GetLength(1); ++j) {
				// Links are listed in both directions, so each edge is drawn twice.
				Vector3 neigh = p.trooperPlatform.TransformPoint(evadePoints[evadeGraph[i, j]]);

				Debug.DrawLine(current, neigh);
			}
		}
	}
}
