/*
 * Builds the stomach arena from its parameters and runs it each frame. It derives pod placements
 * from the children of podLocHolder, creates the PodManager and ChomperManager, and keeps the
 * player within the platform radius. It updates pods before chompers, so seeds incubated by then
 * can already be spawned from. It also acts as the TargetHolder that exposes landed chompers as
 * targets and passes hits on to ChomperManager.
 */
using UnityEngine;

//this one testing a target holder

public class StomachSupervisor : TargetHolder {
   public StomachSupervisorParams p;
   Vector3[] podPos;
   Quaternion[] podRot;
   TentaGraph podAdj;
   PodManager pods;
   TentacleManager tents;
   ChomperManager chompers;
   float lastRemoveTime;
   Vector3 xz;

   public StomachSupervisor(StomachSupervisorParams pm) {
      p = pm;

      xz = Vector3.right + Vector3.forward;

      //create the positions of the pods
      podPos = new Vector3[p.podLocHolder.childCount];
      podRot = new Quaternion[p.podLocHolder.childCount];
      int index = 0;
      foreach (Transform child in p.podLocHolder) {
         podPos[index] = child.position + child.TransformDirection(p.podOffset);
         // Horizontal vector from the platform centre out to this location; LookRotation then
         // faces the pod outward, and FromToRotation tilts that to match the location's own up.
         Vector3 dispToCentre = Vector3.Scale(child.position - p.platformCentreMark.position, xz);
         Quaternion rot1 = Quaternion.LookRotation(dispToCentre);
         podRot[index] = Quaternion.FromToRotation(Vector3.up, child.up) * rot1;
         index++;
      }

      pods = new PodManager(podPos, podRot, p.dropTime, p.dropHeight, p.minPodSeparation, p.tentOriginHeight, p.podCentreOffset);
      pods.desiredNumSeeds = 3;
      chompers = new ChomperManager(this, pods);
      chompers.desiredNumChompers = 3;
   }

   public void Update() {
      Transform scratch = G.player.GetTransform();
      Vector3 pos = scratch.position; //check to see if Scratch is off the main platform
      Vector3 disp, newPos;
      // Clamping applies only while the player is no more than 5 units below the centre mark. For
      // example, with radius 10, a player 13 units out along x is moved to 10 units out at the
      // same height.
      if (pos.y > p.platformCentreMark.position.y - 5.0f) {
         disp = Vector3.Scale(scratch.position - p.platformCentreMark.position, xz);
         if ((disp.sqrMagnitude) > (p.platformRadius * p.platformRadius)) {
            newPos = Vector3.Scale(p.platformCentreMark.position, xz) + disp.normalized * p.platformRadius;
            scratch.position = new Vector3(newPos.x, scratch.position.y, newPos.z); ;
         }
      }

      if (Input.GetKey("h")) {
         chompers.desiredNumChompers = 3;
      }

      pods.Update();
      chompers.Update();
   }

   //implementation of target holder
   public int Count() {
      // Reports no targets while the chompers are paused after a catch or a hit, and otherwise the
      // number of landed chompers; Item indexes the same landed ordering.
      return (chompers.IsPaused() ? 0 : chompers.numLanded);
   }

   public Transform Item(int index) {
      return (chompers.LandedChomperNum(index));
   }

   public void RegisterHit(Transform target) {
      chompers.ChomperHit(target);
      return;
   }

   //debug
   void DebugDrawGraph() {
      for (int i = 0; i < podAdj.nodeArcs.Length; i++) {
         for (int j = 0; j < podAdj.nodeArcs[i].Length; j++) {
            // Each arc is drawn from both ends: red when it goes to a higher index, green and 0.1
            // lower when it goes to a lower one.
            if (podAdj.nodeArcs[i][j] > i) {
               Debug.DrawLine(podPos[i], podPos[podAdj.nodeArcs[i][j]], Color.red);
            } else {
               Debug.DrawLine(podPos[i] - (Vector3.up * 0.1f), podPos[podAdj.nodeArcs[i][j]] - (Vector3.up * 0.1f), Color.green);
            }
         }
      }
   }
}
