/*
 * Runs the recycler gates and the gate-entry sequence as a StateController state machine that
 * begins in HandlingGates. GateTrigger messages record the current gate, start ready gates sliding
 * open, and start or stop that gate's VideoScreen. HandlingGates flashes and opens ready gates
 * and, when the player faces an off gate, shows an enter prompt; firing while it shows leads
 * through AligningCamera, OpeningVortex and SuckingScratchIn to Transporting. currentGate,
 * camOrigin and camDest carry over from one state to the next, and Update must be called each
 * frame to drive the relay and the state.
 */
using UnityEngine;

[System.Serializable]
public class RecyclerSupervisorParams {
	/// <summary>
	/// gates, gateTriggers and gateStates share one index, so the last two must be at least as long
	/// as gates.
	/// </summary>
	public Transform [] gates;
	public GateTrigger [] gateTriggers;
	public Texture2D gateBlue;
	public Texture2D gateRed;
	public Texture2D gateOff;
	public float flashTime;
	/// <summary>
	/// Written back at runtime: a ready gate becomes open once it has fully slid apart.
	/// </summary>
	public GateStates [] gateStates;
	
	public float topRaiseDist;
	public float bottomLowerDist;
	public float openTime;
	public float openEase;
	
	public float screenDist;
	public float camAlignTime;
	public float vortexOpenTime;
	
	public float suckInTime;
	public float suckRot;
}

public class RecyclerSupervisor : MessageExchanger {
	private RecyclerSupervisorParams p;
	private Transform [] tops;
	private Transform [] bottoms;
	private Transform [] screens;
	private Transform [] pictures;
	
	private Vector3 [] topOrigins;
	private Vector3 [] bottomOrigins;
	
	private float [] flashTimes;

	private float [] openStartTimes;
	
	private VideoScreen [] movies;
	
	public MessageRelay relay;
	private StateController state;
	
	private int currentGate = -1;
	
	private GameObject enterButton;

	private Vector3 camOrigin;
	private Vector3 scratchOrigin;
	private Vector3 camDest;
	
	private Vector3 stPt;
	private Vector3 endPt;
	private Vector3 ctlA;
	private Vector3 ctlB;
	

	
	public RecyclerSupervisor (RecyclerSupervisorParams pm) {
		p = pm;
		
		relay = new MessageRelay();
		state = new StateController(this, "HandlingGates", relay);
		state.StartJournalingMessages("Supervisor");
		
		tops = new Transform[p.gates.Length];
		bottoms = new Transform[p.gates.Length];
		screens = new Transform[p.gates.Length];
		pictures = new Transform[p.gates.Length];
		
		topOrigins = new Vector3[p.gates.Length];
		bottomOrigins = new Vector3[p.gates.Length];
		
		flashTimes = new float[p.gates.Length];
		openStartTimes = new float[p.gates.Length];
		
		movies = new VideoScreen[p.gates.Length];
		
		for(int i = 0; i < p.gates.Length; i++){
			tops[i] = p.gates[i].Find("top");
			bottoms[i] = p.gates[i].Find("bottom");
			screens[i] = p.gates[i].Find("screen");
			pictures[i] = p.gates[i].Find("picture");
			
			// Origins are the positions at construction and are where the opening animation
			// starts; off gates are then shown already open.
			topOrigins[i] = tops[i].position;
			bottomOrigins[i] = bottoms[i].position;
			
			if(p.gateStates[i] == GateStates.off){
				tops[i].position += Vector3.up * p.topRaiseDist;
				bottoms[i].position -= Vector3.up * p.bottomLowerDist;
			}
			
			// Random.value lies in 0..1, so with flashTime 0.5 each gate's half-period falls
			// between 0.45 and 0.55, and the gates drift out of step.
			flashTimes[i] = p.flashTime + (Random.value-0.5f) * 0.1f;
			openStartTimes[i] = -1f;
			
			p.gateTriggers[i].supervisor = this;
			p.gateTriggers[i].state.relay = relay;
			
			movies[i] = (VideoScreen)pictures[i].gameObject.GetComponent("VideoScreen");
			
		}
		
		enterButton = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/Items/EnterButton"));
		enterButton.renderer.enabled = false;
			
	}
	
	public StateController mailbox { get { return state; } }

	private void SetGateBlue(int gateNum){
		tops[gateNum].renderer.material.mainTexture = p.gateBlue;
		bottoms[gateNum].renderer.material.mainTexture = p.gateBlue;
	}
	
	private void SetGateRed(int gateNum){
		tops[gateNum].renderer.material.mainTexture = p.gateRed;
		bottoms[gateNum].renderer.material.mainTexture = p.gateRed;
	}
	
	private void SetGateOff(int gateNum){
		tops[gateNum].renderer.material.mainTexture = p.gateOff;
		bottoms[gateNum].renderer.material.mainTexture = p.gateOff;
	}

	private float CubicInterp(float a, float b, float c1, float c2, float t) {
		float oneMinusT = 1-t;
		float posts = a * oneMinusT * oneMinusT * oneMinusT;
		float rightCtl = 3 * t * oneMinusT * oneMinusT * c1;
		float leftCtl = 3 * t * t * oneMinusT * c2;
		float headPost = t * t * t * b;
		return posts + rightCtl + leftCtl + headPost;
	}
	/// <summary>
	/// ease 0 gives near-linear motion and ease 1 a slow start and end: at t = 0.25 they give about
	/// 0.248 and 0.155.
	/// </summary>
	private float Easing(float ease, float t) {
		return CubicInterp(0,1,0.33f-0.33f*ease, 0.66f+0.33f*ease, t);
	}

	
	private bool IsFiring(){
		return Input.GetMouseButtonDown(0) || Input.GetKeyDown("f");
	}
	
	public void Update(){
		relay.Update();
		state.Update();
	}
	
	[Receives ("GateTriggered")]
	public void HandleGateTrigger(Message msg) {
		GateTrigger sender = (GateTrigger)msg.sender;
		// The sender must be one of p.gateTriggers; its position in that array selects the gate.
		int gateIndex = System.Array.IndexOf<GateTrigger>(p.gateTriggers, sender);
		// openStartTimes stays non-negative after the first entry, so a ready gate starts opening
		// only once.
		if(p.gateStates[gateIndex] == GateStates.ready && openStartTimes[gateIndex] < 0f){
			openStartTimes[gateIndex] = Time.time;
			SetGateRed(gateIndex);
		}
		
		if( p.gateStates[gateIndex] == GateStates.ready 
		 || p.gateStates[gateIndex] == GateStates.off)
		 {
			state.SendMessage(movies[gateIndex], "Play");
			enterButton.transform.position = pictures[gateIndex].position + pictures[gateIndex].up * 0.1f;
			enterButton.transform.rotation = pictures[gateIndex].rotation;
		}
		
		currentGate = gateIndex;
		
	}
	
	[Receives ("GateLeft")]
	public void HandleGateLeft(Message msg) {
		GateTrigger sender = (GateTrigger)msg.sender;
		int gateIndex = System.Array.IndexOf<GateTrigger>(p.gateTriggers, sender);
		if( p.gateStates[gateIndex] == GateStates.ready 
		 || p.gateStates[gateIndex] == GateStates.off)
		 {
			state.SendMessage(movies[gateIndex], "Stop");
		}
		
		currentGate = -1;
	}
	
	
	[StateAction]
	public void HandlingGates(StateController state){
		// Flash ready gates
		for(int i = 0; i < flashTimes.Length; i++){
			if(p.gateStates[i] == GateStates.ready){
				// With a half-period of 0.5, time 1.2 floors to 2, so red, and time 1.6 floors to
				// 3, so off.
				if(Mathf.FloorToInt(Time.time / flashTimes[i]) % 2 == 0){
					SetGateRed(i);
				} else {
					SetGateOff(i);
				}
				
				// Open sliding gates
				if(openStartTimes[i] >= 0f){
					float gateInterp = (Time.time - openStartTimes[i]) / p.openTime;
					float progress = Easing(p.openEase, gateInterp);
					Vector3 openTop = topOrigins[i] + Vector3.up * p.topRaiseDist;
					Vector3 openBot = bottomOrigins[i] - Vector3.up * p.bottomLowerDist;
					// Past the full openTime the parts snap open and the gate stops flashing,
					// keeping whatever texture this frame's flash set.
					if(gateInterp <= 1f){
						tops[i].position = Vector3.Lerp(topOrigins[i], openTop, progress);
						bottoms[i].position = Vector3.Lerp(bottomOrigins[i], openBot, progress);
					} else {
						tops[i].position = openTop;
						bottoms[i].position = openBot;
						p.gateStates[i] = GateStates.open;
					}
				} 
				
			}
			
		}
		
		// Show enter prompt when facing an off gate
		Transform player = G.player.GetTransform();
		// A dot below -0.86 means the player's forward points against the picture's up axis within
		// about 31 degrees.
		if(currentGate != -1
		 && Vector3.Dot(player.forward, pictures[currentGate].up) < -0.86f
		 && p.gateStates[currentGate] == GateStates.off
		 )
		{
			enterButton.renderer.enabled = true;
		} else {
			enterButton.renderer.enabled = false;
		}
		
		if(enterButton.renderer.enabled && IsFiring()){
			enterButton.renderer.enabled = false;
			state.state = "AligningCamera";
		}
		
	}
	
	[StateAction]
	public void AligningCamera(StateController state){
		
		// The move runs from the camera's position on entry to a point screenDist out along the
		// picture's up axis.
		if(state.entering){
			state.timeFrame = p.camAlignTime;
			camOrigin = G.cam.GetPosition();
			camDest = pictures[currentGate].position + pictures[currentGate].up * p.screenDist;
			G.player.Freeze();
			
		}
		
		Transform cam = G.cam.GetTransform();
		cam.position = Vector3.Lerp(camOrigin, camDest, state.progress);
		// Aiming from camDest rather than from the moving position keeps one heading for the whole
		// move.
		cam.rotation = Quaternion.LookRotation(pictures[currentGate].position - camDest);
		
		if(!state.withinTime){
			state.state = "OpeningVortex";
		}
		
	}
	
	[StateAction]
	public void OpeningVortex(StateController state){
		
		if(state.entering){
			Vector3 position = pictures[currentGate].position;
			Quaternion rotation = Quaternion.LookRotation(pictures[currentGate].up, -pictures[currentGate].forward);
			MonoBehaviour.Instantiate(Resources.Load("Prefabs/Items/Vortex"), position, rotation);
			
			state.timeFrame = p.vortexOpenTime;
			
		}
		
		Transform cam = G.cam.GetTransform();
		cam.position = camDest;
		cam.rotation = Quaternion.LookRotation(pictures[currentGate].position - camDest);
		
		if(!state.withinTime){
			state.state = "SuckingScratchIn";
		}
		
	}
	
	[StateAction]
	public void SuckingScratchIn(StateController state){
		state.Receiving("GateLeft");
		Transform cam = G.cam.GetTransform();
		Transform player = G.player.GetTransform();

		// On entry the camera heads from the previous destination to one unit in front of the
		// picture, and the player's path bulges 4 units above its start and 2 units out from the
		// picture.
		if(state.entering){
			state.timeFrame = p.suckInTime;
			camOrigin = camDest;
			camDest = pictures[currentGate].position + pictures[currentGate].up;
			
			GameObject output = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/Items/CamFade"));
			output.transform.parent = cam;
			output.transform.localPosition = new Vector3(-2.5f, -2.5f, 0.75f);
			output.transform.localRotation = Quaternion.identity;
			
			stPt = player.position;
			endPt = pictures[currentGate].position;
			ctlA = stPt + Vector3.up * 4f + player.forward * 0.2f;
			ctlB = endPt + pictures[currentGate].up * 2f;
		}
		CubicBez.DebugDraw(stPt, endPt, ctlA, ctlB);
		
		// Squared progress starts slow: at 0.5 the camera has covered a quarter of the way.
		cam.position = Vector3.Lerp(camOrigin, camDest, state.progress * state.progress);
		Quaternion look = Quaternion.LookRotation(pictures[currentGate].position - cam.position);
		// The camera also rolls about its own forward axis, reaching -suckRot degrees at the end.
		cam.rotation = look * Quaternion.AngleAxis(state.progress * -p.suckRot, Vector3.forward);
		
		player.position = CubicBez.Interp(stPt, endPt, ctlA, ctlB, state.progress);
		// The player's up axis follows the path's direction of travel.
		player.rotation = Quaternion.FromToRotation(Vector3.up, CubicBez.Velocity(stPt, endPt, ctlA, ctlB, state.progress));
		// The square root shrinks the player fastest early: scale is 0.5 at progress 0.25 and zero
		// at the end.
		player.localScale = Vector3.one * (1 - Mathf.Sqrt(state.progress));
		
		if(!state.withinTime){
			state.state = "Transporting";
		}
	}
	
	[StateAction]
	public void Transporting(StateController state){
		
		
	}
}
