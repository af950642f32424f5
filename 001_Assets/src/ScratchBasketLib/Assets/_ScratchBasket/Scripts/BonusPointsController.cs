/*
 * Runs the flying bonus prizes. A PrizeSet owns an array of Prize objects. Each Prize instantiates
 * its own prefab and moves it along a Bezier curve toward an end point, spinning and updating a
 * contrail each frame. When its curve time reaches 1, the Prize destroys its object. PrizeSet.Init
 * must come before DoFrame, which is called once per frame, and IsFinished turns true once every
 * prize object is gone. BonusPoints has no members.
 */
using UnityEngine;
using System;

public class BonusPoints {

	public BonusPoints() {

	}
	
}

public class PrizeSet {
	protected Prize[] prizes;

	public PrizeSet() {
		prizes = null;
	}

	/// <summary>
	/// Calling Init again destroys the prize objects of the previous set before the array is
	/// replaced.
	/// </summary>
	public void Init(int prizeType, int numPrizes, Vector3 _startPos, Vector3 _endPos) {
		_Init( prizeType, numPrizes, _startPos, _endPos );
	}

	public virtual void DoFrame() {
		_DoFrame();
	}

	public virtual void Destroy() {
		_Destroy();
	}

	public virtual bool IsFinished() {
		return( _IsFinished() );
	}

	protected void _Init(int prizeType, int numPrizes, Vector3 _startPos, Vector3 _endPos) {
		if( prizes!=null ) {
			for( int i=0; i<prizes.Length; i++ ) {
				prizes[i].Destroy();
			}
		}
		// Each new Prize loads and instantiates its own copy of the prefab, so numPrizes sets how
		// many objects are spawned.
		prizes = new Prize[numPrizes];
		for( int i=0; i<prizes.Length; i++ ) {
			prizes[i] = new Prize();
			prizes[i].Init( prizeType, _startPos, _endPos );
		}
	}

	protected void _DoFrame() {
		if( prizes==null ) {
			return;
		}
		// Only the first slot is tested before the loop.
		if( prizes[0]==null ) {
			return;
		}
		for( int i=0; i<prizes.Length; i++ ) {
			prizes[i].DoFrame();
		}
	}

	protected void _Destroy() {
		if( prizes==null ) {
			return;
		}
		for( int i=0; i<prizes.Length; i++ ) {
			if( prizes[0]!=null ) {
				prizes[i].Destroy();
			}
		}
		// Clearing the array makes later DoFrame calls do nothing and makes IsFinished report
		// true.
		prizes = null;
	}
	
	/// <summary>
	/// The set is finished only when every prize has destroyed its object, and an absent array also
	/// counts as finished.
	/// </summary>
	protected bool _IsFinished() {
		bool finished = true;

		if( prizes==null ) {
			return( true );
		}
		for( int i=0; i<prizes.Length; i++ ) {
			if( prizes[0]==null ) {
				return( true );
			}
			if( prizes[i].IsFinished()==false ) {
				finished = false;
			}
		}
		return( finished );
	}
}

public partial class Prize {
	/// <summary>
	/// Stays null after destruction, and that null is how IsFinished tells a prize is done.
	/// </summary>
	protected GameObject prizeObj;
	protected GameObject prizeGlow;
	protected Vector3 startPos;
	protected Vector3 endPos;
	protected TABezier bezier;
	protected Vector3[] controlPoints;
	/// <summary>
	/// Holds the curve point computed in the latest frame.
	/// </summary>
	protected Vector3 B;
	protected Vector3 startDir;
	protected Vector3 lineNormal;
	protected Vector3 lineBinormal;
	protected float startTime;
	protected float duration;
	protected bool reachedTheEnd;
	protected Vector3 spinAxis;
	protected float spinAngle;
	protected Quaternion localSpinRotation;
	protected Quaternion localOrientRotation;
	protected Contrail contrail;

	public Prize() {
		_Prize();
	}

	public void Init(int prizeType, Vector3 _startPos, Vector3 _endPos) {
		_Init( prizeType, _startPos, _endPos );
	}

	public void DoFrame() {
		_DoFrame( endPos );
	}

	public void DoFrame(Vector3 currEndPos) {
		_DoFrame( currEndPos );
	}

	public void Destroy() {
		_Destroy();
	}

	public bool IsFinished() {
		return( _IsFinished() );
	}

	protected void _Prize() {
		// The instance starts inactive, and _DoFrame does nothing until something activates it.
		prizeObj = (GameObject)MonoBehaviour.Instantiate( Resources.Load("Prefabs/Items/BonusX") );
		prizeObj.transform.localScale = new Vector3(1,1,1);
		prizeObj.SetActiveRecursively( false );
	}

	protected void _DoFrame(Vector3 currEndPos) {
		float currTime;

		if( prizeObj==null ) {
			return;
		}
		if( prizeObj.active==false ) {
			return;
		}

		// The last control point is replaced every frame, so the curve bends toward a target that
		// may be moving.
		controlPoints[controlPoints.Length-1] = currEndPos;

		// Normalised flight time: with startTime 10, duration 2 and Time.time 11, currTime is 0.5,
		// and it is clamped to the 0..1 range.
		currTime = (Time.time-startTime)/duration;

		if( currTime<0.0f ) {
			currTime = 0.0f;
		}
		if( currTime>1.0f ) {
			currTime = 1.0f;
		}

		B = bezier.Eval( controlPoints, currTime );
		prizeObj.transform.localPosition = B;

		contrail.UpdatePosition( B );

		// The spin builds up about local z at spinAngle degrees per second and is applied after
		// the fixed orientation.
		localSpinRotation *= Quaternion.AngleAxis( spinAngle*Time.deltaTime, Vector3.forward );
		prizeObj.transform.localRotation = localOrientRotation * localSpinRotation;

		// The object is destroyed the same frame it lands on the end point.
		if( currTime==1.0f ) {
			_Destroy();
		}
	}

	protected void _Destroy() {
		if( prizeObj!=null ) {
			UnityEngine.GameObject.Destroy( prizeObj );
			prizeObj = null;
		}
	}
	
	protected bool _IsFinished() {
		return( prizeObj==null );
	}

	/// <summary>
	/// Builds an orthonormal frame around the start-to-end line. Because bA and cA are never
	/// negative, the start direction never points back along the line and never leans toward the
	/// negative zOrtho side.
	/// </summary>
	protected Vector3 GetRandomStartDirection() {
		Vector3 startToEnd = endPos - startPos;
		startToEnd.Normalize();
		Vector3 yOrtho = Vector3.Cross( startToEnd, Vector3.up );
		yOrtho.Normalize();
		Vector3 zOrtho = Vector3.Cross( yOrtho, startToEnd );
		zOrtho.Normalize();

		// randomly perturb the start direction off of the straight
		float aA = UnityEngine.Random.value*2.0f-1.0f; // in +/- 1.0 range
		float bA = UnityEngine.Random.value; // in 0.0-1.0f range
		float cA = UnityEngine.Random.value; // in 0.0-1.0f range
		Vector3 startDir = yOrtho * aA + zOrtho * bA + startToEnd * cA;
		startDir.Normalize();

		return( startDir );
	}
	
	/// <summary>
	/// Returns the part of startDir that is perpendicular to the start-to-end line, in the plane of
	/// the two, as a unit vector.
	/// </summary>
	protected Vector3 GetNormalToStartEndLine(Vector3 startDir) {
		Vector3 startToEnd = endPos - startPos;
		startToEnd.Normalize();
		Vector3 cross = Vector3.Cross( startDir, startToEnd );
		cross.Normalize();
		Vector3 result = Vector3.Cross( startToEnd, cross );
		result.Normalize();

		return( result );
	}
	
}
