/*
 * Animates a door made of several pieces. On Start each piece's rest pose is recorded. When the
 * character's trigger enters or exits, the door starts opening or closing. Update moves one shared
 * timer forward or backward, maps it to p in 0..1, and gives each piece its own delayed window
 * within p. That window drives an offset lerp and a rotation slerp from the rest pose. With
 * propOpen set, the door opens on the first entry and then stays open.
 */
using UnityEngine;

[System.Serializable]
public class DoorVariables {
	public GameObject targetDoor;
	public Vector3 offset;
	public Vector3 axis;
	public float angle;

	public float customOpenSpeed;	// 0.0f until you want to slow it down, 1.0f is a length of a second
	public float openDelay;			// 0.0f until you want to delay it, 1.0f is a length of a second - and all open times are end at the same time, so if it delays 1.0 and takes 1.0 to open, then the total opening time is 2.0 seconds

	public DoorVariables() {
		targetDoor = null;
		customOpenSpeed = 0.0f;
		openDelay = 0.0f;

		offset = Vector3.zero;
		axis = Vector3.up;
		angle = 0.0f;
	}
}

public class DoorVariablesProtected {
	public Vector3 startVector;
	public Quaternion startRotation;
	/// <summary>
	/// pA, pB and pC are the fractions of the assembly duration spent in delay, in motion, and idle
	/// after motion.
	/// </summary>
	public float pA;
	public float pB;
	public float pC;
}

public class Door : MonoBehaviour {
    public float secondsToOpen = 1.0f;
	public bool ignoreCamera;


	public DoorVariables[] doorPieces;
	
	public bool propOpen = false;

	public enum DoorStateEnum {
		OPEN,
		OPENING,
		CLOSED,
		CLOSING
	}
	public DoorStateEnum doorState = DoorStateEnum.CLOSED;
	protected bool haveIStartedOpeningYet = false;

	protected DoorVariablesProtected[] doorPiecesProtected;
	/// <summary>
	/// The longest delay-plus-motion time of any piece, so that the slowest piece sets the length
	/// of the whole door motion.
	/// </summary>
	protected float assemblyDuration;

	/// <summary>
	/// Counts forward while opening and backward while closing, and p is measured from it relative
	/// to startTime.
	/// </summary>
	protected float assemblyTimer;
	protected float startTime;
	protected float p;

	protected bool amIOpening;
	protected bool amIClosing;


	public void Start() {
		// v0.8.8.18 - get rid of the shine from it on other systems
		Shader.SetGlobalColor("_InvisibleBarrierAlpha", new Color(0.0f,0.0f,0.0f,0.0f));

		// Layer 2 is Unity's built-in Ignore Raycast layer.
		gameObject.layer = 2;

		int i;
		
		doorPiecesProtected = new DoorVariablesProtected[doorPieces.Length];

		haveIStartedOpeningYet = false;
		for( i=0; i<doorPieces.Length; i++ ) {
			doorPiecesProtected[i] = new DoorVariablesProtected();
		}

		for( i=0; i<doorPieces.Length; i++ ) {
			if( doorPieces[i].targetDoor==null ) {
				TAError.SLog("targetDoor == null");
			}
			// The rest pose is captured once, and all later motion is computed relative to it.
			doorPiecesProtected[i].startVector =  doorPieces[i].targetDoor.transform.localPosition;
			doorPiecesProtected[i].startRotation = doorPieces[i].targetDoor.transform.localRotation;

			if( ignoreCamera ) {
				doorPieces[i].targetDoor.layer = 2;
			}
		}

		p = 0.0f;
		amIOpening = false;
		amIClosing = false;
		startTime = Time.time;
		assemblyTimer = Time.time;
		doorState = DoorStateEnum.CLOSED;
	}

	public void StartDoorOpening() {
		ComputeMotionTimes();

		// The clock restarts only when the door is idle, so a reversal in mid-motion keeps the
		// timer and turns back from the current p.
		if( amIOpening==false && amIClosing==false ) {
			startTime = Time.time;
			assemblyTimer = Time.time;
		}

		amIOpening = true;
		amIClosing = false;
	}
	
	public void StartDoorClosing() {
		ComputeMotionTimes();
		
		if( amIOpening==false && amIClosing==false ) {
			startTime = Time.time;
			// Closing from idle starts the timer one full duration ahead, so p begins at 1 and
			// counts down to 0.
			assemblyTimer = Time.time + assemblyDuration;
		}

		amIOpening = false;
		amIClosing = true;
	}

	/// <summary>
	/// With propOpen, only the first entry is acted on and exits are ignored entirely.
	/// </summary>
	public void OnTriggerEnter(Collider player) {
		if( propOpen ) {
			if( haveIStartedOpeningYet ) {
				return;
			}
			haveIStartedOpeningYet = true;
		}

		if( player.tag=="ScratchCharacterController" ) {
			StartDoorOpening();
		}
	}
	
	public void OnTriggerExit(Collider player) {
		if( propOpen ) {
			return;
		}

		if( player.tag=="ScratchCharacterController" ) {
			StartDoorClosing();
		}
	}

	public void OnApplicationQuit() {
		//v0.8.8.18 - go back to normal in editor
		Shader.SetGlobalColor("_InvisibleBarrierAlpha", new Color(0.5f,0.5f,0.5f,0.2f));
	}

	public void Update() {

		bool finished = false;

		if( amIOpening ) {
			assemblyTimer += Time.deltaTime;
			doorState = DoorStateEnum.OPENING;
		}
		if( amIClosing ) {
			assemblyTimer -= Time.deltaTime;
			doorState = DoorStateEnum.CLOSING;
		}
		// p is recomputed every frame even while idle, and that idle value is unused.
		p = (assemblyTimer-startTime) / assemblyDuration;
		if( p<0.0f ) {
			p = 0.0f;
		}
		if( p>1.0f ) {
			p = 1.0f;
		}

		if( amIOpening==true || amIClosing==true ) {
			for( int i=0; i<doorPieces.Length; i++ ) {
				// because we're slowing down and sometimes going slower than the others, we need to make it global
				float motionVar = MotionFunction( p, doorPiecesProtected[i] );
				
				// Pieces with a zero offset or a zero angle are left untouched on that channel, so
				// another script may drive it.
				if( doorPieces[i].offset.x!=0.0f || doorPieces[i].offset.y!=0.0f || doorPieces[i].offset.z!=0.0f ) {
					Vector3 endVector = doorPiecesProtected[i].startVector + doorPieces[i].offset;
					doorPieces[i].targetDoor.transform.localPosition = Vector3.Lerp( doorPiecesProtected[i].startVector, endVector, motionVar );
				}
				
				if( doorPieces[i].angle!=0.0f ) {
					Quaternion rot = Quaternion.AngleAxis( doorPieces[i].angle, doorPieces[i].axis );
					Quaternion endRotation = doorPiecesProtected[i].startRotation * rot;
		
					doorPieces[i].targetDoor.transform.localRotation = Quaternion.Slerp( doorPiecesProtected[i].startRotation, endRotation, motionVar );
				}
			}
		}

		// Motion stops once p reaches the end it is heading for, and the state becomes OPEN or
		// CLOSED.
		if( (amIOpening==true && p==1.0f) || ( amIClosing==true && p<=0f ) ) {
			finished = true;
		}
		if( finished==true ) {
			if( amIOpening==true && p>=1.0f ) {
				doorState = DoorStateEnum.OPEN;
			}
			if( amIClosing==true && p<=0.0f ) {
				doorState = DoorStateEnum.CLOSED;
			}

			amIOpening = false;
			amIClosing = false;

		}
	}

	/// <summary>
	/// Worked example with secondsToOpen 1. Piece A uses the defaults, so it needs 1. Piece B has
	/// customOpenSpeed 0.5 and openDelay 1, so it needs 1.5, which makes the duration 1.5. B gets
	/// pA 0.667, pB 0.333 and pC 0. A gets pA 0, pB 0.667 and pC 0.333.
	/// </summary>
	protected void ComputeMotionTimes() {
		assemblyDuration = 0.0f;
		for( int i=0; i<doorPieces.Length; i++ ) {
			float motionDuration = secondsToOpen;
			if( doorPieces[i].customOpenSpeed>0.0f ) {
				motionDuration = doorPieces[i].customOpenSpeed;
			}
			motionDuration += doorPieces[i].openDelay;
			
			if( motionDuration>assemblyDuration ) {
				assemblyDuration = motionDuration;
			}
		}
		// Guards the divisions below when every piece has zero time.
		if( assemblyDuration==0.0f ) {
			assemblyDuration = 1.0f;
		}

		for( int i=0; i<doorPieces.Length; i++ ) {
			if( doorPiecesProtected==null ) {
				continue;
			}
			if( doorPiecesProtected[i]==null ) {
				continue;
			}

			doorPiecesProtected[i].pA = 0.0f;
			if( doorPieces[i].openDelay>0.0f ) {
				doorPiecesProtected[i].pA = doorPieces[i].openDelay/assemblyDuration;
			}
			doorPiecesProtected[i].pB = secondsToOpen/assemblyDuration;
			if( doorPieces[i].customOpenSpeed>0.0f ) {
				doorPiecesProtected[i].pB = doorPieces[i].customOpenSpeed/assemblyDuration;
			}
			doorPiecesProtected[i].pC = 1.0f - (doorPiecesProtected[i].pA + doorPiecesProtected[i].pB);
			if( doorPiecesProtected[i].pC<0.0f ) {
				doorPiecesProtected[i].pC = 0.0f;
			}
		}
	}

	/// <summary>
	/// Maps the global p to one piece's progress. It returns 0 before pA and 1 after pA+pB. In
	/// between it rescales to 0..1: x 0.8 with pA 0.667 and pB 0.333 gives 0.4, which is then
	/// shaped by TAUtils.AcceleratedMotion.
	/// </summary>
	protected float MotionFunction( float x, DoorVariablesProtected doorVariablesProtected ) {
		if( x<doorVariablesProtected.pA ) {
			return( 0.0f);
		}
		if( x>doorVariablesProtected.pA+doorVariablesProtected.pB ) {
			return( 1.0f );
		}

		// in case the time vars were too small to work
		if( doorVariablesProtected.pB<0.001f ) {
			return( 1.0f );
		}

		x = (x-doorVariablesProtected.pA)/doorVariablesProtected.pB;
		return( TAUtils.AcceleratedMotion( x, 0.2f ) );
	}
}
