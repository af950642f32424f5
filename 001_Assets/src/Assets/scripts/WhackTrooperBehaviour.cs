/*
 * Moves and animates one trooper in response to messages. A StateController starting in Idling
 * maps incoming requests to states for turning, attacking, walking a path, warming up, catching
 * and throwing. Each of those states plays its clip and replies and returns to standby when its
 * time runs out, or for walking when the Locomotor reaches the path's end. Update steps the state
 * machine, then grounds the character; LateUpdate snaps a held ball to the hand bone.
 */
using UnityEngine;

public class WhackTrooperBehaviour : MonoBehaviour, MessageExchanger
{
    public AnimationClip idleAnim;

    public AnimationClip walkAnim; 
    public AnimationClip runAnim;

    public AnimationClip attackAnim;
    public AnimationClip warmUpAnim;
    public AnimationClip catchAnim;

    public AnimationClip ballIdleAnim;
    public AnimationClip ballWalkAnim;
    public AnimationClip ballRunAnim;
    public AnimationClip throwAnim;

    public float runSpeedThreshold;

    public Vector3 missileReleasePoint;

    public Vector3 ballHandOffset;
    public Vector3 catchPos;
    public float catchTime;

    public StateController state;
    public MessageRelay relay;

    public int journalID;

    public LocomotorParams loco;


    public StateController mailbox
    {
        get { return state; }
    }

    private Vector3 target;
    private Vector3 prevTarget;
    private int targetIndex;
    private Locomotor movement;

    private bool hasBall;
    private Transform hand;
    private Transform ball;

    private Vector3[] path;

    private Vector3 xz = Vector3.right + Vector3.forward;

    private Vector3 ballPos
    {
        // ballHandOffset is expressed in the hand's own axes, so the ball follows the hand's
        // rotation.
        get { return hand.position + hand.TransformDirection(ballHandOffset); }
    }

    private Quaternion ballRot
    {
        get { return hand.rotation; }
    }

    void Start()
    {
      state = new StateController(this, "Idling");
      state.StartJournalingMessages(string.Format("Trooper {0}", journalID));
      state.relay = relay;
      string bot1Base = "R01:RoboBot_Joints/R01:Hips/R01:Spine/R01:Spine1/R01:Spine2/R01:";
      hand = transform.Find(bot1Base + "RightShoulder/R01:RightArm/R01:RightForeArm/R01:RightHand/R01:RightFingerBase");
      movement = new Locomotor(transform, loco);
    }

    void Update()
    {
      state.Update();
      movement.Ground();
    }    


    /// <summary>
    /// LateUpdate runs after animation has posed the hand for this frame, so the ball tracks the
    /// hand without lagging a frame.
    /// </summary>
    void LateUpdate()
    {
      if (hasBall)
      {
        ball.position = ballPos;
        ball.rotation = ballRot;
      }
    }

    /// <summary>
    /// Zeroes the y of each point in place, so the caller's array is changed too.
    /// </summary>
    void XZFlatten(Vector3[] pts)
    {
        for (int i=0; i<pts.Length; i++)
        {
            pts[i] = Vector3.Scale(pts[i], xz);
        }
    }

    [Receives("Stop")]
    public void StopMoving(Message msg)
    {
      movement.Stop();
      // Halts the Locomotor and drops out of whatever state was running.
      state.Standby();
    }    

    [Receives("ControlBall")]
    public void TakeControlOfBall(Message msg)
    {
      hasBall = true;
      ball = (Transform)msg.attachment;
    }

    [Receives("ReleaseBall")]
    public void ReleaseBall(Message msg)
    {
      hasBall = false;
    }

    [StateAction]
    public void Idling(StateController state)
    {
      if (hasBall)
        animation.CrossFade(ballIdleAnim.name);
      else
        animation.CrossFade(idleAnim.name);

      // Each request message maps to the state that handles it; for example FollowPath enters
      // Walking and Throw enters Throwing.
      string[] responses = new string[] { "Turn", "Turning", "Attack", "Attacking", "FollowPath", "Walking", 
        "WarmUp", "WarmingUp", "Catch", "Catching", "Throw", "Throwing" };
      state.MapResponses(responses);
    }

    [StateAction]
    public void Walking(StateController state)
    {
      if (state.entering)
      {        
          path = (Vector3[]) state.stackTop.attachment;
          XZFlatten(path);
          movement.InitMovement(path);
      }

      string walk = !hasBall ? walkAnim.name : ballWalkAnim.name;
      string run = !hasBall ? runAnim.name : ballRunAnim.name;

      DebugDrawPath();

      if (state.Receiving("Attack"))
      {
          state.PopMessage();
          state.PushAndRespond("Attacking");
      }
      
      if (state.Receiving("FollowPath"))
      {
          state.PopMessage();
          state.PushMessage();
          state.Reenter();
      }

      if (movement.speed > runSpeedThreshold)
          animation.CrossFade(run);
      else           
          animation.CrossFade(walk);

      if (!movement.ReachedTarget())            
          movement.HandleMovement();
      else
          state.ReplyAndStandby();
    }

    [StateAction]
    public void Attacking(StateController state)
    {
        if (state.entering)
        {
            // The state lasts exactly one play of the attack clip before replying.
            state.timeFrame = attackAnim.length;
        }

        animation.CrossFade(attackAnim.name);

        if (!state.withinTime)
            state.ReplyAndStandby();
    }        

    [StateAction]
    public void Turning(StateController state)
    {
      // The attachment must be a boxed float angle; the turn is driven by the state's progress
      // across TurnTime.
      if (state.entering)
      {        
          float deltaAngle = (float)state.stackTop.attachment;
          movement.InitTurn(deltaAngle);
          state.timeFrame = movement.TurnTime();
      }

      if (state.Receiving("Attack"))
      {
          state.PopMessage();
          state.PushAndRespond("Attacking");
      }

      movement.Turn(state.progress);

      if (!state.withinTime)
        state.ReplyAndStandby();
    }

    [StateAction]
    public void Exploding(StateController state)
    {
    }

    [StateAction]
    public void WarmingUp(StateController state)
    {
        if (state.entering)
        {
            state.timeFrame = warmUpAnim.length;
        }

        animation.CrossFade(warmUpAnim.name);

        if (!state.withinTime)
            state.ReplyAndStandby();
    }

    [StateAction]
    public void Catching(StateController state)
    {
        if(state.entering)
        {
          state.timeFrame = catchAnim.length;
        }

        animation.CrossFade(catchAnim.name);

        if (!state.withinTime)
        {
            // Play rather than CrossFade snaps straight into the ball idle pose once the catch
            // ends.
            animation.Play(ballIdleAnim.name);
            state.ReplyAndStandby();
        }
    }

    [StateAction]
    public void Throwing(StateController state)
    {
      if(state.entering)
      {
        state.timeFrame = throwAnim.length;
      }

      animation.CrossFade(throwAnim.name);

      if (!state.withinTime)
      {
        // Clearing hasBall stops LateUpdate from moving the ball once it has been thrown.
        hasBall = false;
        animation.Play(idleAnim.name);
        state.ReplyAndStandby();
      }
    }
    
    /// <summary>
    /// Draws the current path as yellow debug lines between consecutive points.
    /// </summary>
    private void DebugDrawPath()
    {
        for (int i = 1; i < path.Length; i++)
        {
            Debug.DrawLine(path[i], path[i - 1], Color.yellow);
        }
    }
}
