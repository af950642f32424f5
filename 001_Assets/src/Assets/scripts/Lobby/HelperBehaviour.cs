using UnityEngine;

/// <summary>
/// gradient and intercept treat the segment as the infinite line y = mx + c. For a vertical segment
/// b.x - a.x is zero, so callers test vertical before using them.
/// </summary>
public struct LineSegment2D {
	public	Vector2		a;
	public	Vector2		b;
	
	public	LineSegment2D( Vector2 newA, Vector2 newB ) {
		a = newA;
		b = newB;
	}
	
	// Return the gradient of the line
	public	float	gradient {
		get {
			return ( b.y - a.y ) / ( b.x - a.x );
		}
	}
	
	// Return the line's y-intercept
	public	float	intercept {
		get {
			return a.y - gradient*a.x;
		}
	}
	
	// See whether the line's vertical
	public	bool	vertical {
		get {
			return ( b.x == a.x );
		}
	}
	
	// See whether the line's horizontal
	public	bool	horizontal {
		get {
			return ( b.y == a.y );
		}
	}
	
	// Return the normal
	public Vector2	normal {
		get {
			Vector2	norm;
			// The direction rotated 90 degrees anticlockwise and not normalised, so its length
			// equals the segment's. For example, a=(0,0), b=(2,0) gives (0,2).
			norm = new Vector2( a.y - b.y, b.x - a.x );
			
			return norm;
		}
	}

	
	// Get y value at point x
	public	float	YVal( float x ) {
		return gradient*x + intercept;
	}
	
	// Get point x at y value
	public	float	XVal( float y ) {
		return ( y - intercept )/gradient;
	}
	
	// Test for crossing within the bounds of both segments
	public	bool	CrossedWithinBoundsBy( LineSegment2D other, out Vector2 r ) {
		r = Vector2.zero;
		
		// If both are vertical, return false as no intersection
		if ( vertical && other.vertical ) {
			return false;
		}
		
		// Build up result
		if ( vertical ) {
			// This is vertical, so x val will be our x value
			r.x = a.x;
			r.y = other.YVal(a.x);
		}
		else if ( other.vertical ) {
			// Other is vertical, so this line's y value at that point will be our y value
			r.x = other.a.x;
			r.y = YVal(other.a.x);
		}
		else {
			float	grad1, grad2, intercept1, intercept2, den, recDen;
			
			grad1 = gradient;
			grad2 = other.gradient;
			intercept1 = intercept;
			intercept2 = other.intercept;
			den = grad2 - grad1;
			// Equal gradients mean parallel or collinear lines, and both are reported as no
			// crossing.
			if ( den == 0 ) {
				return false;
			}
			recDen = 1f/den;
			
			// Example: y=x (m1=1, c1=0) and y=-x+2 (m2=-1, c2=2) give den=-2, x=(0-2)/-2=1 and
			// y=(-1*0-1*2)/-2=1.
			r.x = ( intercept1 - intercept2 )*recDen;
			r.y = ( grad2*intercept1 - grad1*intercept2 )*recDen;
		}
		
		// Test that the intersection lies within both segments
		bool	thisXTest, thisYTest, otherXTest, otherYTest;
		
		thisXTest = ( r.x >= Mathf.Min( a.x, b.x )  &&  r.x <= Mathf.Max( a.x, b.x ) );
		// A horizontal segment has no y extent, so its y range check is skipped and the x check
		// alone bounds it.
		thisYTest = ( horizontal  ||   ( r.y >= Mathf.Min( a.y, b.y )  &&  r.y <= Mathf.Max( a.y, b.y ) ) );
		
		otherXTest = ( r.x >= Mathf.Min( other.a.x, other.b.x )  &&  r.x <= Mathf.Max( other.a.x, other.b.x ) );
		otherYTest = ( other.horizontal  ||   ( r.y >= Mathf.Min( other.a.y, other.b.y )  &&  r.y <= Mathf.Max( other.a.y, other.b.y ) ) );
		
		
		return ( thisXTest  &&  thisYTest  &&  otherXTest  &&  otherYTest );
	}
	
	// Test for crossing only
	public	bool	CrossedWithinBoundsBy( LineSegment2D other ) {
		Vector2	v;
		return CrossedWithinBoundsBy( other, out v );
	}
	
	
	// Draw line, centred on origin
	public	void	DebugDraw( float extent ) {
		// Bounding
		float	halfVal;
		halfVal = extent/2;
		
		Vector3	v1, v2;
		// Spans x from -extent/2 to extent/2 of the infinite line, not the segment endpoints. A
		// vertical line cannot be drawn this way.
		v1 = new Vector3( -halfVal, YVal( -halfVal ), 0 );
		v2 = new Vector3( halfVal, YVal( halfVal ), 0 );
		
		Debug.DrawLine( v1, v2 );
	}
}

/// <summary>
/// relay must be assigned before Start runs, because Start hands it to the StateController.
/// LobbySupervisor sets it straight after Instantiate.
/// </summary>
public class HelperBehaviour : MonoBehaviour, MessageExchanger {
	public	MessageRelay	relay;
	public	AnimationClip	idleAnim;
	public	AnimationClip	forwardAnim;
	public	AnimationClip[]	askAnims;
	public	AnimationClip[]	rightAnims;
	public	AnimationClip	wrongAnim;
	public	float			driftRadius;
	public	float			driftCycleTime;
	public	float			moveSpeed;
	
	private	StateController	state;
	private	Vector3			startVel, endVel, currVel;
	private	Vector3			origin, moveStart, moveEnd;
	private	Vector3			startVelPos, endVelPos;
	private	string			askAnimName, recoilAnimName;

	public	StateController		mailbox {
		get { return state; }
	}
	
	//// StateSystem API ////
	
	// Init
	private void Start() {
		// Link to StateSystem
		state = new StateController( this, "Idling", relay );
		
		// Init vels
		currVel = endVel = Vector3.zero;
	}
	
	// Drive state
	private void Update() {
		state.Update();
	}
	
	[StateAction]
	public void Idling( StateController state ) {
		
		// Entry
		if ( state.entering ) {
			// Determine drifting animation path
			state.timeFrame = driftCycleTime;
			
			origin = transform.position;
			// currVel is per second. Multiplying by the cycle time turns it into a curve offset,
			// and the velocity step below divides by timeFrame to return to per second.
			startVel = currVel*state.timeFrame;
			endVel = Random.onUnitSphere*driftRadius;
		}
		
		// Play idle animation
		animation.CrossFade( "idle" );
		
		// Drift GO
		transform.position = CubicBez.Interp( origin, origin, origin + startVel, origin - endVel, state.progress );
		
		// Update velocity
		currVel = CubicBez.Velocity( origin, origin, origin + startVel, origin - endVel, state.progress )/state.timeFrame;
		
		// Map responses
		string[] exits = { "MoveTo", "Moving", "Ask", "Asking", "Recoil", "Recoiling", "ShakeHead", "ShakingHead" };
		state.MapResponses( exits );
		
		// Loop
		if ( !state.withinTime ) { state.Reenter(); }
	}
	
	[StateAction]
	public void Moving( StateController state ) {
		
		// Entry
		if ( state.entering ) {
			// Determine movement path
			moveStart = transform.position;
			// The attachment must be a boxed Vector3, or this cast throws. LaunchingHelper sends a
			// position.
			moveEnd = (Vector3) state.stackTop.attachment;
			
			startVel = currVel;
			startVelPos = moveStart + startVel;
			// Reads endVel before the next line overwrites it, so the curve's end control uses the
			// previous endVel from idling or the last move.
			endVelPos = moveEnd - endVel;
			endVel = ( moveStart - moveEnd ).normalized;
			
			state.timeFrame = 1;
		}
		
		// Play forward animation
		animation.CrossFade( forwardAnim.name );
		
		// Draw debug curve
		CubicBez.DebugDraw( moveStart, moveEnd, startVelPos, endVelPos );
		
		// Drift GO
		transform.position = CubicBez.Interp( moveStart, moveEnd, startVelPos, endVelPos, state.progress );
		
		// Exit
		if ( !state.withinTime ) {
			// Update velocity
			currVel = endVel/moveSpeed;
			
			state.ReplyAndStandby();
		}
	}
	
	[StateAction]
	public void Asking( StateController state ) {
		
		// Entry
		if ( state.entering ) {
			// Pick annimation
			askAnimName = askAnims[ Random.Range( 0, askAnims.Length ) ].name;
			
			// The state lasts exactly one play of the chosen clip.
			state.timeFrame = animation[ askAnimName ].length;
		}
		
		// Loop
		animation.CrossFade( askAnimName );
		
		// Exit
		if ( !state.withinTime ) {
			state.ReplyAndStandby();
		}
	}
	
	[StateAction]
	public void Recoiling( StateController state ) {
		
		// Entry
		if ( state.entering ) {
			// Pick annimation
			recoilAnimName = rightAnims[ Random.Range( 0, rightAnims.Length ) ].name;
			
			state.timeFrame = animation[ recoilAnimName ].length;
		}
		
		// Loop
		animation.CrossFade( recoilAnimName );
		
		// Exit
		if ( !state.withinTime ) {
			state.ReplyAndStandby();
		}
	}
	
	[StateAction]
	public void ShakingHead( StateController state ) {
		
		// Entry
		if ( state.entering ) {
			state.timeFrame = animation[ wrongAnim.name ].length;
		}
		
		// Loop
		animation.CrossFade( wrongAnim.name );
		
		// Exit
		if ( !state.withinTime ) {
			state.ReplyAndStandby();
		}
	}
}
