/*
 * Draws a targeting reticle that hangs in front of the camera, homes in on a target and reports
 * hits. Each Update finds the first object in targetObjects that lies in a view cone ahead of the
 * tagged player and can be hit by a ray from just ahead of it. A three-state machine then moves
 * the reticle. In off it sits at its idle spot. In homing it slides toward the sighted point and
 * registers a hit when the fire input is pressed. In returning it slides back to the idle spot.
 * Its distance from that spot drives both the zoom of its parts and their fade.
 */
using UnityEngine;

public class Reticle : MonoBehaviour {
	public float zoomCenterMin;
	public float zoomCenterMax;
	public bool lockMode;
	public bool alwaysVisible;
	public TargetHolder targetObjects;
	public float midRotation = 360; // deg rotated per unit of zoom
	public float targetFOV = 30;
	public float FOVNodeAdjustment = -1;
	public float idleDistance = 5;
	public float maxRange = 5;
	public float homeRate = .1f;
	public float scratchRayOffset = 2; // the raycast origin is offset from the player - player's center is at around y = 1.8 (ish)
	public float fadeAlpha = .5f;
	public float fadeDistance = 2;
	
	Camera cam;
	Transform scratch;
	float distanceFromBase;
	
	private float zoomParam = .5f;
	Color normalCol, fadeCol, blankCol;
	private float fadeLevelValue;
	private Vector3 yz = ( Vector3.up + Vector3.forward );
	
	Transform edges, mid, centerTop, centerBottom, centerLeft, centerRight;
	Transform[] parts;
	
	/// <summary>
	/// Setting this recolours all six parts. Color.Lerp clamps to 0..1, so at 0 a part takes the
	/// blank colour (or the half-alpha colour when alwaysVisible) and at 1 or more it takes its
	/// full colour.
	/// </summary>
	private float fadeLevel {
		get {
			return fadeLevelValue;
		}
		set {
			fadeLevelValue = value;
			Color c = ( ! alwaysVisible ) ? blankCol : fadeCol;
			for ( int i = 0; i < parts.Length; i++ ) {
				parts[i].renderer.material.color = Color.Lerp ( c, normalCol, value );
			}
		}
	}
	
	/// <summary>
	/// The setter spins "Mid" by zoom times midRotation degrees and spreads the four centre pieces
	/// to distance m; for example, with a min of 0.2, a max of 1 and a zoom of 0.5, m is 0.6.
	/// </summary>
	private float zoom {
		get {
			return zoomParam;
		}
		set {
			zoomParam = value;
			mid.localRotation = Quaternion.AngleAxis ( 90, Vector3.right ) * Quaternion.AngleAxis ( zoomParam * midRotation, Vector3.up );
			float m = zoomCenterMin + ( zoomCenterMax - zoomCenterMin ) * zoomParam;
			centerTop.localPosition = Vector3.up * m;
			centerBottom.localPosition = - Vector3.up * m;
			centerLeft.localPosition = Vector3.right * m;
			centerRight.localPosition = - Vector3.right * m;
		}
	}
	
	enum RetState {
		off, 
		homing, 
		returning
	}
	enum StatePhase {
		entering, 
		action
	}
	RetState stateVar;
	StatePhase phase;
	/// <summary>
	/// Assigning a state always resets the phase to entering, so each case can run one-time setup
	/// on its first frame.
	/// </summary>
	private RetState state {
		get {
			return stateVar;
		}
		set {
			stateVar = value;
			phase = StatePhase.entering;
		}
	}

	struct TargetInfo {
		public Transform transform;
		public Vector3 point;

		public TargetInfo ( Transform newTransform, Vector3 newPoint ){
			transform = newTransform;
			point = newPoint;
		}

		public static TargetInfo NullTarget (){
			return new TargetInfo ( null, Vector3.zero );
		}
		
		public bool IsNull () {
			return ( transform == null );
		}
	}
	
	/// <summary>
	/// Returns the first listed target that passes every test. It must be within the cone, the ray
	/// must hit it before anything else, and the hit must be no farther than maxRange.
	/// </summary>
	private TargetInfo SightedObject (){
		// get all the items that are visible at some pos
		// and get the center of the target
		// then, go to the center of the screen
		// and check if that center is contained in the frustrum
		
		if ( targetObjects == null ) {
			return TargetInfo.NullTarget ();
		}
	
		for ( int i = 0; i < targetObjects.Count (); i++ ) {
			Transform test = targetObjects.Item (i);

			Vector3 testFromCenter = test.position - scratch.TransformPoint ( Vector3.forward * FOVNodeAdjustment );
			// The cone test compares a cosine: with targetFOV 30, minAngle is cos 15°, about
			// 0.966, so a dot product of at least that puts the target within 15° of forward.
			float minAngle = Mathf.Cos ( targetFOV * Mathf.Deg2Rad / 2 );
			float angle = Vector3.Dot ( testFromCenter.normalized, scratch.forward );
			if ( angle >= minAngle ) {
				Ray testRay;
			
				if ( lockMode ) {
					testRay = new Ray ( scratch.TransformPoint ( Vector3.forward * scratchRayOffset + Vector3.up ), testFromCenter );
				} else {
					// Outside lockMode the sideways part of the direction is zeroed in the
					// player's local space, so the ray stays in the player's upright forward
					// plane.
					testRay = new Ray ( scratch.TransformPoint ( Vector3.forward * scratchRayOffset + Vector3.up ), scratch.TransformDirection ( Vector3.Scale ( scratch.InverseTransformDirection ( testFromCenter ), yz ) ) );
				}
			
				Debug.DrawRay ( testRay.origin, testRay.direction, Color.blue );
			
				RaycastHit hitInfo;
				if ( Physics.Raycast ( testRay, out hitInfo ) ) {
					if ( hitInfo.transform == test ) {
						if ( hitInfo.distance <= maxRange ) {
							TargetInfo result = new TargetInfo ( test, hitInfo.point );
							return result;
						}
					}
				} else {
					Debug.Log ( "Hit nothing" );
				}
			}
		}
		return TargetInfo.NullTarget ();
	}
	
	// Use this for initialization
	void Start () {
		// set object references
		parts = new Transform[6];
		Transform _;
		_ = transform.Find ( "Edges" );
		parts[0] = _;
		edges = _;
		_ = transform.Find ( "Mid" );
		parts[1] = _;
		mid = _;
		_ = transform.Find ( "Center/Top" );
		parts[2] = _;
		centerTop = _;
		_ = transform.Find ( "Center/Bottom" );
		parts[3] = _;
		centerBottom = _;
		_ = transform.Find ( "Center/Left" );
		parts[4] = _;
		centerLeft = _;
		_ = transform.Find ( "Center/Right" );
		parts[5] = _;
		centerRight = _;
		
		// set default vars
		cam = Camera.main;
		// Start calls "zoom" only after the Find calls, because the zoom setter moves the parts
		// those calls found.
		state = RetState.off;
		zoom = 0;
		normalCol = edges.renderer.material.color;
		fadeCol = Vector4.Scale ( normalCol, new Vector4 ( 1, 1, 1, fadeAlpha ) );
		blankCol = Vector4.Scale ( normalCol, new Vector4 ( 1, 1, 1, 0 ) );
	}
	
	// the reticle hangs on the camera, which outlives the room: it goes with the room whose targets it sights
	void OnLevelWasLoaded () {
		DestroyImmediate ( gameObject );
	}
	
	bool Firing (){
		return ( Input.GetMouseButtonDown ( 0 ) || Input.GetKeyDown ( "f" ) );
	}
	
	void Update () {
		// Nothing runs until an object tagged "ScratchCharacterController" exists, and the frame
		// that finds it returns early.
		if ( scratch == null ) {
			GameObject s = GameObject.FindWithTag ( "ScratchCharacterController" );
			if ( s != null ) {
				scratch = s.transform;
			}
			return;
		}
		
		Vector3 idlePosition = cam.transform.TransformPoint ( Vector3.forward * idleDistance );
		distanceFromBase = ( transform.position - idlePosition ).magnitude;
		
		TargetInfo hitTarget = SightedObject ();
		
		switch ( state ) {
		case RetState.off:
			if ( phase == StatePhase.entering ) {
				transform.localPosition = new Vector3 ( 0, 0, idleDistance );
				phase = StatePhase.action;
			}
			
			if ( ! hitTarget.IsNull () ) {
				state = RetState.homing;
			}
			break;
			
		case RetState.homing:
			if ( phase == StatePhase.entering ) {
				phase = StatePhase.action;
			}
			
			if ( ! hitTarget.IsNull () ) {
				Vector3 towards = hitTarget.point - transform.position;
				// Each frame moves homeRate of the remaining gap; at 0.1 it closes 10% per frame,
				// so it slows down as it nears the point.
				transform.position = transform.position + towards * homeRate;
				zoom = distanceFromBase / maxRange;
				if ( Firing () ) {
					targetObjects.RegisterHit ( hitTarget.transform );
				}
			} else {
				state = RetState.returning;
			}
			break;
			
		case RetState.returning:
			if ( hitTarget.IsNull () ) {
				// go back to the main thing
				Vector3 diff = idlePosition - transform.position;
				transform.position = transform.position + diff * homeRate;
				zoom = distanceFromBase / maxRange;
			} else {
				state = RetState.homing;
			}
			break;
		}
		
		// With a fadeDistance of 2, a reticle 1 unit from its idle spot is halfway between the
		// faded colour and its full colour.
		fadeLevel = distanceFromBase / fadeDistance;
	}
}
