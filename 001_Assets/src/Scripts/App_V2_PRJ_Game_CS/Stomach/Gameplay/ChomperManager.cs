/*
 * Keeps the list of spawned chompers, creates a new one from a pod seed whenever there are fewer
 * than desiredNumChompers, and tracks which have landed so they can be offered as targets. Update
 * asks PodManager.RequestSeed for a spawn point and, after a random stagger, instantiates a
 * chomper through ChomperHolder. It hands the chomper's script this manager, its uid and its
 * landing data. Chompers report back by uid through Landed and RemoveChomper. A catch or a hit
 * pauses every other chomper and stores the one involved in catcherUid; Resume later restarts all
 * chompers except that one.
 */
using UnityEngine;
using System.Collections;

public class ChomperHolder {
   public GameObject go;
   public ChomperBehaviour script;
   public int uid;
   public bool landed;

   /// <summary>
   /// Shared by all holders, so uids stay unique for the whole run even after chompers are removed;
   /// the manager finds chompers by uid, not by list position.
   /// </summary>
   static int nextUid = 0;

   public ChomperHolder(Vector3 position) {
      go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/Chomper"), position, Quaternion.identity);
      script = (ChomperBehaviour)go.GetComponent("ChomperBehaviour");
      uid = nextUid++;
      landed = false; //only landed chompers can be targeted
   }
}

public class ChomperManager {
   StomachSupervisor supervisor;
   ArrayList items; //the list to hold all the spawned chomper holders
   PodManager pods; //for grabbing the spawn points
   bool paused;
   public int desiredNumChompers;
   float lastChomperTime;
   /// <summary>
   /// Random delay of 0 to 1 s before the next spawn. It and lastChomperTime both start at 0, so
   /// the first spawn waits only on the other conditions.
   /// </summary>
   float chomperStaggerTime;
   int catcherUid;

   public ChomperManager(StomachSupervisor newSup, PodManager newPods) {
      items = new ArrayList();
      pods = newPods;
      supervisor = newSup;
      desiredNumChompers = 0; //for now
   }

   public ChomperHolder this[int index] {
      get {
         return ((ChomperHolder)items[index]);
      }
   }

   public int Count {
      get {
         return (items.Count);
      }
   }

   public int numLanded {
      get {
         int num = 0;
         for (int i = 0; i < items.Count; i++) {
            ChomperHolder holder = (ChomperHolder)items[i];
            num += (holder.landed ? 1 : 0);
         }
         return num;
      }
   }

   public bool IsPaused() {
      return paused;
   }

   public Transform LandedChomperNum(int num) {
      //returns Scratch-targetable chomper with a specific landing number
      int count = num + 1; //looking for the nth chomper that has landed
      for (int i = 0; i < items.Count; i++) {
         ChomperHolder holder = (ChomperHolder)items[i];
         count -= (holder.landed ? 1 : 0);
         if (count == 0) {
            return (holder.go.transform);
         }
      }
      return null;
   }

   public void Update() {
      //make sure chomper seeds are being added
      Vector3 seedPos, seedDir;
      // RequestSeed comes last in the condition, so a seed is taken from a pod only after the
      // count and stagger checks have passed.
      if ((items.Count < desiredNumChompers) && (Time.time > (lastChomperTime + chomperStaggerTime)) && (pods.RequestSeed(out seedPos, out seedDir))) {
         GetChomper(seedPos, seedDir);
         lastChomperTime = Time.time;
         chomperStaggerTime = Random.value;
      }
   }

   void GetChomper(Vector3 pos, Vector3 launchDir) {
      ChomperHolder holder = new ChomperHolder(pos);

      holder.script.landingCentre = supervisor.p.platformCentreMark.position;
      holder.script.landingRadius = supervisor.p.landingRadius;
      holder.script.manager = this;
      holder.script.uid = holder.uid;
      holder.script.takeOffDisp = launchDir;

      items.Add(holder);
   }

   public void RemoveChomper(int uid) {
      //find this guy and remove it
      for (int i = 0; i < items.Count; i++) {
         ChomperHolder holder = (ChomperHolder)items[i];
         if (holder.uid == uid) {
            //found it!
            GameObject.Destroy(holder.go);
            items.RemoveAt(i);
            break;
         }
      }
   }

   public void ScratchCaught(int chomperUid) {
      //a chomper attack has happened. Set effects accordingly
      catcherUid = chomperUid;
      paused = true;
      for (int i = 0; i < items.Count; i++) {
         ChomperHolder holder = (ChomperHolder)items[i];
         if (holder.uid != catcherUid) {
            holder.script.Pause();
         } else {
            holder.script.Attack();
         }
      }
   }

   public void ChomperHit(Transform hitOne) {
      paused = true;
      for (int i = 0; i < items.Count; i++) {
         ChomperHolder holder = (ChomperHolder)items[i];
         // Matches by transform, because the hit arrives as the targeted object; the uid found
         // here is stored so that Resume leaves this chomper alone.
         if (holder.go.transform != hitOne) {
            holder.script.Pause();
         } else {
            holder.script.HitSustained();
            catcherUid = holder.uid;
         }
      }
   }

   public void Landed(int chomperUid) {
      for (int i = 0; i < items.Count; i++) {
         ChomperHolder holder = (ChomperHolder)items[i];
         if (holder.uid == chomperUid) {
            holder.landed = true;
            return;
         }
      }
   }

   public void Resume() {
      //"die down" after a chomper hit.
      for (int i = 0; i < items.Count; i++) {
         ChomperHolder holder = (ChomperHolder)items[i];
         if (holder.uid != catcherUid) {
            holder.script.Resume();
         }
      }

      paused = false;
   }
}
