/*
 * Moves a transform along a list of waypoints with force-based steering in the horizontal plane,
 * plus ground snapping and timed turns in place. Locomotor reads its tuning from a shared
 * LocomotorParams reference. InitMovement must run before HandleMovement or ReachedTarget, which
 * read the path and current waypoint pair; HandleMovement then advances that pair as corners are
 * reached. InitTurn must precede Turn and the parameterless TurnTime.
 */
using UnityEngine;

[System.Serializable]
public class LocomotorParams 
{ 
  public float groundRayHeight; 
  public float fallThreshold; 
  public float gravity; // m/s^2
  public float mass; // kg
  public float topSpeed; // m/s
  public float motionForce; // N
  public float brakeForce; // N
  public float maxCentri; // N
  public float targetProx; // m
  public float cornerProx; // m
  public float kerf; // m
  public float lineAttraction; // constant
  public float turnRate;
}

public class Locomotor 
{
  private LocomotorParams l;
  private Transform mover;
  private Vector3[] path;
  private Vector3 target;
  private Vector3 prevTarget;
  private int targetIndex;
  private Vector3 velocity;
  public float speed;
  private float sqTargetProx;

  private float fallSpeed;

  private Vector3 xz = new Vector3(1, 0, 1);

  private Quaternion turnStart;
  private Quaternion turnEnd;
  private float turnAngle;

  public Locomotor(Transform movedObj, LocomotorParams lp)
  {
    l = lp;
    mover = movedObj;
    sqTargetProx = l.targetProx * l.targetProx;
  }

  public void Ground()
  {
    // Fall speed builds up by gravity on every call and is cleared only on landing; with gravity
    // 9.8 and a 0.02 s frame it grows by 0.196 per frame.
    fallSpeed += l.gravity * Time.deltaTime;

    Ray xform = new Ray(mover.position + (Vector3.up * l.groundRayHeight), -Vector3.up);
    RaycastHit info;
    if(Physics.Raycast(xform, out info) && info.distance < l.fallThreshold)
    {
      mover.position = Vector3.Scale(mover.position, xz) + (Vector3.up * info.point.y);
      fallSpeed = 0;
    }
    else
      mover.position -= Vector3.up * fallSpeed * Time.deltaTime;
  }

  private float PerpDistFromLine(Vector3 lineSt, Vector3 lineEn, Vector3 pt)
  {
    Vector3 l = lineEn - lineSt;
    Vector3 p = pt - lineSt;
    return (Vector3.Project(p, l) - p).magnitude;
  }

  private bool TowardsLine(Vector3 lineSt, Vector3 lineEn, Vector3 pos, Vector3 dir)
  {
    Vector3 l = lineEn - lineSt;
    Vector3 p = pos - lineSt;
    // True when dir has a component toward the line from pos's side; swapping the line's ends
    // flips both cross products, so their order does not matter.
    return Vector3.Dot(Vector3.Cross(l, p), Vector3.Cross(dir, l)) > 0;
  }

  public void InitMovement(Vector3[] newPath)
  {
    path = newPath;
    // Starting at index 1 needs at least two points, and the first segment runs from path[0] to
    // path[1].
    targetIndex = 1;
    target = path[targetIndex];
    prevTarget = path[targetIndex-1];
    if(velocity.sqrMagnitude == 0)
      velocity = mover.forward * 0.1f;
  }

  public void HandleMovement()
  {
    Vector3 xzPos = Vector3.Scale(mover.position, xz);
    Vector3 projTarget = target - xzPos;
    float targetDist = projTarget.magnitude;
    Vector3 targetDir = projTarget / targetDist;

    speed = velocity.magnitude;
    Vector3 velDir = velocity / speed;

    Vector3 steering;

    Vector3 lineDir = target - prevTarget;
    Vector3 lineDelta = xzPos - prevTarget;

    Vector3 proj = Vector3.Project(lineDelta, lineDir);
    Vector3 perp = proj - lineDelta;
    float perpDist = perp.magnitude;

    float dot = Vector3.Dot(targetDir, velDir);
    // Below 0.99, heading and target direction differ by more than about 8 degrees, so full
    // sideways force is applied, with thrust or braking added depending on where the turning
    // circle lies relative to the segment.
    if(dot < 0.99f)
    {
      float minTurnRadius = Steering.MinTurnRadius(l.mass, l.maxCentri, speed);
      Vector3 N = Vector3.Cross(projTarget, velocity);
      Vector3 turnDir = Vector3.Cross(velocity, N).normalized;
      steering = turnDir * l.maxCentri;

      Vector3 circleCenter = xzPos + (turnDir * minTurnRadius);
      GizmoExtra.AxialCircle(circleCenter, minTurnRadius, N);

      // Figure out whether we are too close to the turning circle.
      float dist = PerpDistFromLine(prevTarget, target, circleCenter);
      if(TowardsLine(target, prevTarget, xzPos, velocity))
      {
        if(dist > minTurnRadius)
          steering += velDir * l.motionForce;
        else
          steering -= velDir * l.brakeForce;
      }
      else if(dist + minTurnRadius > l.kerf)
      {
        steering -= velDir * l.brakeForce;
      }
    }
    else if(targetDist < Steering.StoppingDistance(l.mass, l.brakeForce, speed))
    {
      steering = -velDir * l.brakeForce;
    }
    else
    {
      // perp points from the position to its projection on the segment's line and is scaled again
      // by its length, so the pull grows with the square of the offset: 0.5 off the line with
      // lineAttraction 2 adds a vector of length 0.5 before normalizing.
      steering = (velDir + perp*perpDist*l.lineAttraction).normalized * l.motionForce;
    }
    velocity += steering * Time.deltaTime;
    mover.position += velocity * Time.deltaTime;
    if(speed != 0) mover.rotation = Quaternion.LookRotation(velocity);

    if((targetIndex < (path.Length-1)) && (targetDist < l.cornerProx))
    {
      targetIndex += 1;
      target = path[targetIndex];
      prevTarget = path[targetIndex-1];
    }
  }

  public void Stop()
  {
    velocity = Vector3.zero;
  }

  public bool ReachedTarget()
  {
    if(targetIndex == (path.Length-1))
    {
      Vector3 delta = path[path.Length-1] - mover.position;
      // Only the horizontal offset counts: with targetProx 0.5, arrival needs a squared XZ
      // distance under 0.25.
      return Vector3.Scale(delta, xz).sqrMagnitude < sqTargetProx;
    }
    else
      return false;
  }

  public float TurnTime(float angle)
  {
    // Turning 90 at a turnRate of 45 takes 2, and the sign of either value is ignored.
    return Mathf.Abs(angle/l.turnRate);
  }

  public float TurnTime()
  {
    return Mathf.Abs(turnAngle/l.turnRate);
  }

  public void InitTurn(float angle)
  {
    turnAngle = angle;
    turnStart = mover.rotation;
    turnEnd = turnStart * Quaternion.AngleAxis(turnAngle, Vector3.up);
  }

  public void Turn(float t)
  {
    mover.rotation = Quaternion.Slerp(turnStart, turnEnd, t);
  }
}
