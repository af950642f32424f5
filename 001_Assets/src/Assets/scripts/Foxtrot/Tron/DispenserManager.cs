/*
 * Runs a ball dispenser as a message-driven state machine whose states are the [StateAction]
 * methods, advanced only when Update forwards to the StateController built in the constructor.
 * Ready maps incoming requests to states. PreparingLaunch solves a steep arc to a target point and
 * stores it in fields that Launching then reads to move the ball, so a launch must be prepared
 * first. Passing hands the ball to another exchanger and remembers the requester, whom
 * FinishReclaiming tells once ReclaimingBall has swung the ball round the arena and flown it home.
 */
using UnityEngine;

public class DispenserManager : MessageExchanger {

    StateController state;

    public MessageRelay relay;

    Transform dispenser;
    Transform ball;

    /// <summary>
    /// Scaling by (1, 0, 1) zeroes y, so xz projects points onto the ground plane.
    /// </summary>
    Vector3 xz;

    float grav, ballAngSpeed;

    PolyHit arena;

    Vector2 arenaCentre;

    public DispenserManager(MessageRelay newRelay, Transform newDispenser, Transform newBall, float gravity,
                            float angSpeed, ArenaParams arenaParams, string name) {
        relay = newRelay;
        state = new StateController(this, "Ready", relay);
        state.StartJournaling(name);
        dispenser = newDispenser;
        ball = newBall;
        grav = gravity;
        ballAngSpeed = angSpeed;
        xz = Vector3.right + Vector3.forward;
        // the arena lies in the xz plane; its first corner is turned yAngle degrees about y
        arenaCentre = new Vector2(arenaParams.centre.x, arenaParams.centre.z);
        Vector3 startVec = Quaternion.Euler(0, arenaParams.yAngle, 0) * Vector3.right;
        arena = new PolyHit(arenaCentre, arenaParams.numSides, arenaParams.radius, new Vector2(startVec.x, startVec.z), true);
    }

    public StateController mailbox {
        get { return state; }
    }

    public void Update() {
        state.Update();
    }
    
    /// <summary>
    /// Finds the horizontal and vertical speeds, in launchVec's fixed ratio, whose arc drops from
    /// launchPt to targetPt under grav, returned as (horizontal, vertical). bh * hd always equals
    /// ratio * dist, so only the gravity term changes with speed; with a negative grav the drop
    /// grows as speed grows, which both searches rely on.
    /// </summary>
    Vector2 CalcSpeed(Vector3 launchPt, Vector3 targetPt, Vector2 launchVec, float grav) {

        float high = 1, low = 0, i = 0;

        Vector3 lp2d = Vector3.Scale(launchPt, xz), tp2d = Vector3.Scale(targetPt, xz);

        float dist = Vector3.Distance(lp2d, tp2d), ydist = launchPt.y - targetPt.y;

        float ratio = launchVec.y / launchVec.x;

        // Doubles the guess until the drop reaches ydist, bracketing the answer. Example: ratio
        // tan 80° ≈ 5.67, dist 10, ydist 2, grav -9.81 give drops of -433.8 at 1, -65.9 at 2 and
        // 26.1 at 4, so the bracket is [2, 4].
        while (true) {

            float bh = high * ratio;
            float hd = dist / high;

            float dis = bh * (hd) + 0.5f * grav * hd * hd;

            if (dis < ydist) {
                low = high;
                high *= 2;
            } else {
                break;
            }
        }

        // Bisects to within 0.001; the example settles near 2.99, returning about (2.99, 17). The
        // loop runs at least once, so i is always set.
        while (Mathf.Abs(high - low) > 0.001f) {
            i = (high + low) * 0.5f;

            float bi = i * ratio;
            float id = dist / i;

            float ic = bi * (id) + 0.5f * grav * id * id;

            if (ic < ydist) {
                low = i;
            } else {
                high = i;
            }
        }

        return new Vector2(i, i * ratio);
    }

    Vector3 launchTarget;

    Vector2 vel;

    float launchDist;

    float travelTime;

    Vector3 dispGroundPos, targetGroundPos;

    [StateAction]
    public void Ready (StateController state) {
        // Arguments come in pairs, each request name followed by the state it leads to.
        state.MapResponses("PrepareLaunch",
                           "PreparingLaunch",
                           "Launch",
                           "Launching",
                           "Pass",
                           "Passing",
                           "HandleThrow",
                           "HandlingThrow",
                           "ReclaimBall",
                           "ReclaimingBall");
    }
    [StateAction]
    public void PreparingLaunch (StateController state) {
        if (state.entering) {
            launchTarget = (Vector3)state.stackTop.attachment;
            // The attachment must be a boxed Vector3; this vector fixes an 80° climb, vertical
            // speed about 5.67 times horizontal.
            Vector2 launchVector = new Vector2(1, Mathf.Tan(80 * Mathf.Deg2Rad));
            vel = CalcSpeed(dispenser.position, launchTarget, launchVector, grav);
            dispGroundPos = Vector3.Scale(dispenser.position, xz);
            targetGroundPos = Vector3.Scale(launchTarget, xz);
            launchDist = Vector3.Distance(dispGroundPos, targetGroundPos);
            // Horizontal distance over horizontal speed; the example gives 10 / 2.99 ≈ 3.34, which
            // goes back with the reply.
            travelTime = launchDist / vel.x;
            state.ReplyAndStandby(travelTime);
        }
    }
    [StateAction]
    public void Launching (StateController state) {
        if (state.entering) {
            state.timeFrame = travelTime;
            
        }

        Debug.DrawLine(dispenser.position, launchTarget);
        
        // Measured back from the landing: at 0 the height below is launchTarget.y, and at
        // travelTime it adds the drop CalcSpeed solved for, putting the ball at the dispenser's
        // height.
        float timeSinceLaunch = state.timeFrame - state.time;

        float yOffset = vel.y * timeSinceLaunch + 0.5f * grav * timeSinceLaunch * timeSinceLaunch;

        float y = launchTarget.y + yOffset;
        
        Vector3 pos = Vector3.Lerp(dispGroundPos, targetGroundPos, state.progress) + Vector3.up * y;

        ball.transform.position = pos;
        
        if (!state.withinTime) {
            state.ReplyAndStandby();
        }
    }

    [StateAction]
    public void Passing (StateController state) {
        if (state.entering) {
            MessageExchanger mx = (MessageExchanger)state.stackTop.attachment;
            // The requester is kept so FinishReclaiming can tell it the ball is back.
            ballSender = state.stackTop.sender;
            state.SendMessage(mx, "ControlBall", ball, 0.5f);
            state.ReplyAndStandby();
        }
    }

    Vector3 throwStart, throwEnd;
    Vector3 targetPos;

    ThrowParams ballThrow;

    MessageExchanger ballSender = null;

    bool alreadyHit;

    [StateAction]
    public void WaitingForBall (StateController state) {
        if (state.Receiving("ReclaimBall")) {
            state.state = "ReclaimingBall";
        }
    }

    float startAngle, endAngle, rotRadius;

    [StateAction]
    public void ReclaimingBall (StateController state) {
        if (state.entering) {
            Vector3 ballPos2d = ball.position;
            Vector2 offsetPos = new Vector2(ballPos2d.x, ball.position.z);
            Vector2 offset = offsetPos - arenaCentre;
            // Atan2 gives the ball's angle around the arena centre in the xz plane, from -π to π.
            startAngle = Mathf.Atan2(offset.y, offset.x);
            // The end is +90° or -90° on the start's side, and Mathf.Sign returns 1 for 0; as both
            // angles share a sign, the sweep never crosses ±180° and angleDiff is the angle
            // actually swept.
            endAngle = Mathf.Sign(startAngle) * 0.5f * Mathf.PI;
            float angleDiff = Mathf.Abs(Mathf.Abs(endAngle) - Mathf.Abs(startAngle));
            // ballAngSpeed is in degrees: start 30°, end 90° and speed 30 give a 60° swing over 2.
            state.timeFrame = angleDiff * Mathf.Rad2Deg / ballAngSpeed;
            Debug.Log($"Rot angle: {angleDiff}");
            Debug.Log($"Rot time: {state.timeFrame}");

            rotRadius = offset.magnitude;
        }

        // Squaring progress starts the swing slowly and speeds it up; radius and height stay
        // fixed.
        float sq = state.progress * state.progress;
        float ang = Mathf.Lerp(startAngle, endAngle, sq);

        float cos = Mathf.Cos(ang);
        float sin = Mathf.Sin(ang);
        float x_ = arenaCentre.x + cos * rotRadius;
        float z_ = arenaCentre.y + sin * rotRadius;
        ball.position = new Vector3(x_, ball.position.y, z_);

        if (!state.withinTime) {
            state.state = "FinishReclaiming";
        }
    }

    Vector3 reclaimStart, reclaimEnd;

    [StateAction]
    public void FinishReclaiming (StateController state) {
        if (state.entering) {
            // A straight flight to the dispenser over a fixed 2, after which the requester saved
            // in Passing gets BallAvailable.
            state.timeFrame = 2;
            reclaimStart = ball.position;
            reclaimEnd = dispenser.position;
        }

        ball.position = Vector3.Lerp(reclaimStart, reclaimEnd, state.progress);

        if (!state.withinTime) {
            state.SendMessage(ballSender, "BallAvailable");
            state.ReplyAndStandby();
        }
    }

}
