/*
 * Supervises a trooper squad as a message-driven state machine. The constructor reads spawn, wait
 * and path points from numbered child transforms, splits the trooper count into three room quotas
 * and spawns the first group. Each Update pumps the relay and state controller, ticks every
 * trooper, pushes the player out of each trooper's personal space and requests an attack when one
 * is in range. While tracking, a change of the player's nav triangle or a lost trooper sets off
 * replanning: every trooper plots a path to the player and the one with the shortest path becomes
 * leader. An empty squad steps phase through the ante room and then the transition room.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TrooperVisor : MessageExchanger, TargetHolder
{
    public TrooperVisorParams p; 
    public NavMesh nav;
    private StateController	state;

    /// <summary>
    /// Holds TrooperController entries; exploding troopers are removed, so indices shift and Count
    /// changes mid-game.
    /// </summary>
    private ArrayList troopers;
    private TrooperController leader;

    private Vector3[] trooperStartPos;
    private Vector3[][] trooperPaths;	// first dim, number of path; second dim, points per path.
    private Vector3[] trooperWaitPoints;
    private Vector3[] trooperTransWaitPoints;

    private int [] trooperQuotas; // 0 = start room, 1 = ante, 2 = trans

    private MessageRelay relay;

		public float sqAttackDistance;
    /// <summary>
    /// Scaling by (1,0,1) zeroes y, so distances and pushes below are measured on the horizontal
    /// plane only.
    /// </summary>
    private Vector3 xz = Vector3.right + Vector3.forward;
    public int scratchTri = -2;	// set to -2 so that the first triangle check sets _up_ triggers

    /// <summary>
    /// 0 while the first group lives, 1 while waiting for the player at the ante entry, 2 once the
    /// ante group is active, 3 after the transition group is set up.
    /// </summary>
    private int phase;
    public bool isAttacking
    {
        get { return state.state == "Attacking"; }
    }

    public StateController mailbox
    {
        get { return state; }
    }

    /// <summary>
    /// Counts down as FollowCurrentPath replies arrive during Formation; reaching zero ends the
    /// formation march.
    /// </summary>
    private int troopersMoving;
    private bool door1Closing;

    public TrooperVisor(TrooperVisorParams pm, int numTroopers)
    {
        p = pm;
        NavMeshKeeper n = (NavMeshKeeper)p.navKeeperObject.GetComponent("NavMeshKeeper");
        nav = new NavMesh(n);
        relay = new MessageRelay();
        // Starts in TrackingScratch, but the queued Form self-message maps to Formation there, so
        // the march runs first.
        state = new StateController(this, "TrackingScratch",relay);
				state.StartJournaling("Supervisor");
				state.StartJournalingMessages("Supervisor");
				state.StartWatchingQueue("Supervisor", 10);

      state.SendSelfMessage("Form");

      trooperStartPos = GetNumberedChildPositions(p.trooperStartPointKeeper);
      trooperWaitPoints = GetNumberedChildPositions(p.trooperWaitPointKeeper);
			trooperTransWaitPoints = GetNumberedChildPositions(p.trooperTransWaitKeeper);

      trooperPaths = new Vector3[p.trooperPathKeeper.childCount][];
      foreach (Transform child in p.trooperPathKeeper)
      {
        // Each child name must end in two digits that give its array slot, e.g. a name ending "03"
        // fills slot 3; other names make int.Parse throw, and a slot at or above childCount is out
        // of range.
        string substr = child.name.Substring(child.name.Length-2);
        int pathNo = int.Parse(substr);
        FormPath formPath = (FormPath) child.gameObject.GetComponent("FormPath");
        trooperPaths[pathNo] = new Vector3[formPath.points.Length];
        // Copies into a fresh array, so later edits to the FormPath component's points do not
        // reach the stored path.
        System.Array.Copy(formPath.points, 0, trooperPaths[pathNo], 0, formPath.points.Length);
      }

      AllocateTroopers(p.numTroopers);
      troopers = new ArrayList();
      // Only the start-room quota spawns now, one per start point, so the start keeper needs at
      // least trooperQuotas[0] children.
      for (int i=0; i<trooperQuotas[0]; i++)
      {
        troopers.Add(new TrooperController(this, relay, trooperStartPos[i]));
      }

			sqAttackDistance = p.attackDistance * p.attackDistance;
    }

    /// <summary>
    /// Uses the same two-digit child naming rule as the path keeper and returns world positions
    /// indexed by that number.
    /// </summary>
    private Vector3[] GetNumberedChildPositions(Transform keeper)
    {
      Vector3[] l = new Vector3[keeper.childCount];
      foreach (Transform child in keeper)
      {
        string substr = child.name.Substring(child.name.Length-2);
        int pos = int.Parse(substr);
        l[pos] = child.position;
      }
      return l;
    }

    /// <summary>
    /// The three quotas always sum to a positive numTroopers; for example 11 gives {4,4,3}, 7 gives
    /// {2,4,1}, 4 gives {1,2,1}, and zero or less gives {0,0,0}.
    /// </summary>
    private void AllocateTroopers(int numTroopers)
    {
      // KLUDGE: this should be parametrized.  I'm not even sure this is what we want.
      if (numTroopers > 8)
      {
        trooperQuotas = new int[3] { 4, 4, numTroopers-8 };
      }
      else if (numTroopers > 5)
      {
        trooperQuotas = new int[3] { numTroopers-5, 4, 1 };
      }
      else if (numTroopers > 2)
      {
        trooperQuotas = new int[3] { 1, numTroopers-2, 1 };
      }
      else if (numTroopers == 2)
      {
        trooperQuotas = new int[3] { 1, 1, 0 };
      }
      else if (numTroopers == 1)
      {
        trooperQuotas = new int[3] { 0, 1, 0 };
      }
      else
      {
        trooperQuotas = new int[3];
      }
    }

    public int Count()
    {
      // KLUDGE: a sensor element's Managed() method will call this, and then follow up with an Item() of every member
      // of the list until some condition is met.  The problem is that we have to return a positive list until the
      // phase advances, since our first batch of trooper are briefly dead at setup; if we return a positive number
      // for Count() here during setup, the sensor element will have a valid object list that consists entirely of our
      // start position marker.  It seems awkward to have it ask for targets so soon.
      return state.state != "Formation" && phase != 1 ? troopers.Count : 0;
    }
    /// <summary>
    /// A doomed trooper reports the start-point keeper instead of its own transform, so the index
    /// stays valid while it is dying.
    /// </summary>
    public Transform Item(int index)
    {
      TrooperController t = (TrooperController)troopers[index];
      return t.doomed ? p.trooperStartPointKeeper : ((Transform) t.trooper.transform);
    }
    
    /// <summary>
    /// Only a live trooper whose transform matches tgt starts ScratchAttacking; any other transform
    /// is ignored.
    /// </summary>
    public void RegisterHit(Transform tgt)
    {
        // verify that the scratch target is still around
        for (int i=0; i<troopers.Count; i++)
        {
          TrooperController t = (TrooperController)troopers[i];
          if (t.doomed)
            continue;
          if (t.trooper.transform == tgt)
          {
            state.SendSelfMessage("ScratchAttacking", t);
            return;
          }
        }
    }

    /// <summary>
    /// Returns true only on the call where the player's triangle differs from the cached one, then
    /// caches it; the initial -2 makes the first call true.
    /// </summary>
    public bool ScratchInNewTriangle()
    {
        int now = nav.PointInWhichTriangle((G.player.GetPosition()));
        if (now != scratchTri)
        {
            scratchTri = now;
            return true;
        }
        return false;
    }

    public void Update()
    {
        relay.Update();
        state.Update();
        // KLUDGE: we check for player impact first, because if a member of the trooper group gets close, it will
        // manipulate the player position.
        Transform pwr = G.player.GetTransform();
        // Each trooper is updated before the doomed check, so dying troopers still get their
        // Update.
        for (int n=0; n<troopers.Count; n++)
        {
          TrooperController t = (TrooperController)troopers[n];
          t.Update();
          if (t.doomed)
            continue;
          Vector3 tpwr = t.trooper.transform.position;
          Vector3 vw = Vector3.Scale(pwr.position - tpwr, xz);
          float d = vw.magnitude;
          Vector3 wnorm = vw/d;
          if (d < p.trooperPersonalSpace)
          {
              // Puts the player exactly trooperPersonalSpace away horizontally and keeps their
              // height; with a space of 2, a trooper at the origin and the player at (1,5,0), the
              // player moves to (2,5,0).
              pwr.position = Vector3.Scale(tpwr+wnorm*p.trooperPersonalSpace,xz) + Vector3.up*pwr.position.y;
          }
          // This request is sent on every frame a trooper is in range until the state becomes
          // Attacking.
          if (d < p.attackDistance && state.state != "Attacking")
          {
              state.SendSelfMessage("Attack", t);
          }
				}

        if (troopers.Count > 0 && state.StateInSet("TrackingScratch", "WaitingForReplies"))
        {
            // Replanning runs after a trooper is lost or after the player enters a new triangle; a
            // triangle result of -1 does not trigger it.
            if (trooperLost || (ScratchInNewTriangle() && scratchTri != -1))
            {
								state.SendSelfMessage("UpdatePlots");
            }
        }

        // if we killed off all the troopers and are just waiting for the scratch to get into position, drop in the
        // win triggers and do phase one of trooper replenishment.
        if (troopers.Count == 0)
        {
            // Phases advance only when the squad is empty: phase 0 sets up the ante room and phase
            // 2 sets up the transition room.
            if (phase == 0)
            {
                phase = 1;
                state.SendSelfMessage("SetUpAnte");
            }
            else if (phase == 2)
            {
                phase = 3;
                state.SendSelfMessage("SetUpTrans");
            }
        }

        // phase 1 completes when the scratch gets into the chamber.
        if (phase == 1)
        {
            Vector3 sqDist = pwr.position - p.anteRoomEntryMarker.position;
            // The squared-distance test means the player must come within about 1.41 units (the
            // square root of 2) of the ante entry marker.
            if (sqDist.sqrMagnitude < 2)
            {
                phase = 2;
                state.SendSelfMessage("Activate");
            }
        }
    }

    [StateAction]
    public void WaitingForGoober(StateController state)
    {
        state.state = "Formation";
        return;
    }

    [StateAction]
    public void Formation(StateController state)
    {
        if (state.entering)
        {
            for (int i=0; i<troopers.Count; i++)
            {
              TrooperController t = (TrooperController)troopers[i];
              state.SendMessage(t, "FollowCurrentPath", trooperPaths[i]);
            }
            troopersMoving = troopers.Count;
            p.firstChamberExit.StartDoorOpening();
        }

        if (state.ReceivingReply("FollowCurrentPath"))
            troopersMoving--;

        if (state.time > p.firstChamberDoorOpenTime && !door1Closing)
        {
          door1Closing = true;
          p.firstChamberExit.StartDoorClosing();
        }

        if (troopersMoving == 0)
        {
            trooperLost = true;
            state.Standby();
        }
    }

    [StateAction]
    public void TrackingScratch(StateController state)
    {
		string[] responses = new string[] { "Form", "Formation", "Attack", "Attacking",
				"SetUpAnte", "SettingUpAnte", "SetUpTrans", "SettingUpTransition",
				"ScratchAttacking", "ScratchAttacking", 
				"UpdatePlots", "WaitingForReplies"};
		state.MapResponses(responses);
        
		if (!plotLatch && state.time > p.plotInterval)
		{
			state.SendSelfMessage("UpdatePlots");
			plotLatch = true;
		}
		return;
	}

    /// <summary>
    /// Sums the segment lengths; for (0,0,0), (3,4,0), (3,4,2) that is 5 + 2 = 7, and a single
    /// point gives 0.
    /// </summary>
    private float PolyLineLength(Vector3[] pts)
    {
        if (pts.Length == 0)
            return 0;
        float d = 0;
        for (int i=1; i<pts.Length; i++)
        {
            d += Vector3.Distance(pts[i], pts[i-1]);
        }
        return d;
    }

    private ArrayList pathReplies;
    private int numReqsSent;

    private bool trooperLost;
    private bool plotLatch;
    [StateAction]
    public void WaitingForReplies(StateController state)
    {
        // init
        if (state.entering)
        {
            state.timeFrame = p.maxPlotWait;
            plotLatch = false;
            trooperLost = false;
            pathReplies = new ArrayList(troopers.Count);
            numReqsSent = troopers.Count;
            for (int i=0; i<troopers.Count; i++)
            {
                TrooperController t = (TrooperController)troopers[i];
                Vector3 destination = G.player.GetPosition();
                Vector3 trooperPos = t.trooper.transform.position;
                JourneySpec js = new JourneySpec(trooperPos, destination);
                state.SendMessage(t, "PlotPath", js);
            }
        }

        state.MessageResponse("Attack", "Attacking");
        state.MessageResponse("ScratchAttacking", "ScratchAttacking");

        // A reply with no path is not stored, so the count can no longer match numReqsSent and the
        // wait then ends only on timeout.
        if (state.Receiving("PlotPathAnswer") && state.attachment != null)
        {
            TrooperController t = (TrooperController)state.sender;
            Vector3[] path = (Vector3[])state.attachment;
            PathReply r = new PathReply(t, path);
            pathReplies.Add(r);
        }

        if (!state.withinTime || (pathReplies.Count == numReqsSent && pathReplies.Count > 0))
        {
            float pathLen = 1000000;
            TrooperController selected = null;
            Vector3[] chosen = null;
            for (int i=0; i<pathReplies.Count; i++)
            {
                PathReply r = (PathReply) pathReplies[i];
                float l = PolyLineLength(r.path);
                if (l<pathLen)
                {
                    pathLen = l;
                    selected = r.trooper;
                    chosen = r.path;
                }
            }

            // The old leader gets Stop only when leadership changes; the current leader always
            // gets the chosen path.
            if (leader != selected)
            {
                // (KLUDGE) don't forget that we can't send messages from the mailbox
                state.SendMessage(leader, "Stop");
                leader = selected;
            }
            state.SendMessage(leader, "FollowCurrentPath", chosen);
            state.Standby();
        }

        // A new UpdatePlots during the wait drops similar queued messages within plotInterval and
        // re-enters, which restarts all plot requests.
        if (state.Receiving("UpdatePlots"))
        {
            state.DiscardSimilar(p.plotInterval);
            state.PopMessage();
            state.Reenter();
        }
        return;
    }
    
    [Receives("Exploding")]
    public void HandleExploder(Message msg)
    {
        // Removal shrinks troopers; when it reaches zero, Update advances phase, and trooperLost
        // makes tracking replan.
        troopers.Remove(msg.sender);
        trooperLost = true;
    }

		[Receives("AttackFailed")]
		public void HandleMiss(Message msg)
		{
			trooperLost = true;
		}
		
    [StateAction]
    public void Attacking(StateController state)
    {
        if (state.entering)
        {
          TrooperController t = (TrooperController)state.stackTop.attachment;
          state.SendMessage(t, "Attack");
        }
          if (state.Ignoring("Exploding", "AttackFailed"))
              state.Standby();
          return;
    }
    
    [StateAction]
    public void ScratchAttacking(StateController state)
    {
        if (state.entering)
        {
          TrooperController t = (TrooperController)state.stackTop.attachment;
          state.SendMessage(t, "Hit");
        }
        if (state.Ignoring("Exploding", "AttackFailed"))
            state.Standby();
        return;
    }

    [StateAction]
    public void SettingUpAnte(StateController state)
    {            
        if (state.entering)
        {
            for (int i=0; i<trooperQuotas[1]; i++)
            {
                troopers.Add(new TrooperController(this, relay, trooperWaitPoints[i]));
            }
            state.state = "Inactive";
            return;
        }
    }
    [StateAction]
    public void SettingUpTransition(StateController state)
    {
        if (state.entering)
        {
            for (int i=0; i<trooperQuotas[2]; i++)
            {
                troopers.Add(new TrooperController(this, relay, trooperTransWaitPoints[i]));
            }
            p.transRoomDoor.StartDoorOpening();
            state.Standby();
            return;
        }
    }

    [StateAction]
    public void Inactive(StateController state)
    {
        if (state.Receiving("Activate"))
            state.Standby();
        return;
    }
}
