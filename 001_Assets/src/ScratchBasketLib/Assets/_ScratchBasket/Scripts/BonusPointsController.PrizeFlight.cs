using UnityEngine;

public partial class Prize {

	// the prize leaves its start in a random direction and curves over to the end on a 5th degree bezier
	// (the degree that TABezier evaluates directly), spinning about the normal of its flight plane
	protected void _Init(int prizeType, Vector3 _startPos, Vector3 _endPos) {
		startPos = _startPos;
		endPos = _endPos;

		startDir = GetRandomStartDirection();
		lineNormal = GetNormalToStartEndLine( startDir );
		// Perpendicular to the flight line and to lineNormal. The prize spins about it.
		lineBinormal = Vector3.Cross( endPos-startPos, lineNormal );
		lineBinormal.Normalize();

		float dist = ( endPos-startPos ).magnitude;
		bezier = new TABezier();
		controlPoints = new Vector3[6];
		controlPoints[0] = startPos;
		// Control points are scaled by dist, so the curve has the same shape at any length. For
		// example, with dist 10, point 1 is 5 units along startDir.
		controlPoints[1] = startPos + startDir*dist*0.5f;
		controlPoints[2] = startPos + startDir*dist*0.5f + lineNormal*dist*0.5f;
		controlPoints[3] = Vector3.Lerp( startPos, endPos, 0.5f ) + lineNormal*dist*0.5f;
		controlPoints[4] = Vector3.Lerp( startPos, endPos, 0.75f ) + lineNormal*dist*0.25f;
		controlPoints[5] = endPos;

		// the prizes of a set leave one after another
		startTime = Time.time + UnityEngine.Random.value*0.5f;
		// Each prize waits 0 to 0.5 s before leaving.
		duration = 1.0f;
		reachedTheEnd = false;

		spinAxis = lineBinormal;
		// Between one and two full turns over the flight.
		spinAngle = 360.0f + UnityEngine.Random.value*360.0f;
		localSpinRotation = Quaternion.identity;
		localOrientRotation = Quaternion.FromToRotation( Vector3.forward, spinAxis );

		prizeObj.SetActiveRecursively( true );
		prizeObj.transform.localPosition = startPos;
		prizeObj.transform.localRotation = localOrientRotation;

		contrail = new Contrail( startPos );
		contrail.StartItUp();
	}
}
