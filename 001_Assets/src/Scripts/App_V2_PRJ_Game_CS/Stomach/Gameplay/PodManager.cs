/*
 * Spawns a pod at each given position and rotation and keeps a list of the pod indices that hold a
 * seed, which ChomperManager draws from. Pods are added through Incubate. RequestSeed takes a
 * random entry, tells that pod to release a chomper, and returns the pod's position and up
 * direction as the spawn point and launch direction. The constructor also builds the
 * TentacleManager that plants seeds, and Update only forwards to it.
 */
using UnityEngine;
using System.Collections;

public class PodHolder {
   public GameObject go;
   public PodBehaviour script;
   public int index;
   public float timePlanted;

   public PodHolder(GameObject newGO, int newIndex) {
      go = newGO;
      script = (PodBehaviour)go.GetComponent("PodBehaviour");
      index = newIndex;
      script.index = index;
      timePlanted = Time.time;
   }
}

public class PodManager {
   public PodHolder[] pods;
   public float dropTime;
   public int desiredNumSeeds;

   TentacleManager tents;
   /// <summary>
   /// Holds boxed pod indices; Incubate adds without checking, so an index can appear more than
   /// once, and each entry is used up by one RequestSeed.
   /// </summary>
   ArrayList incubators;

   public PodManager(Vector3[] podPos, Quaternion[] podRot, float newDropTime, float newDropHeight, float minPodSeparation,
                     float tentOriginHeight, Vector3 centreOffset) {
      // podRot must be at least as long as podPos; each PodHolder's index equals its position in
      // this array.
      pods = new PodHolder[podPos.Length];
      dropTime = newDropTime;
      for (int i = 0; i < pods.Length; i++) {
         GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/Pod"), podPos[i], podRot[i]);
         pods[i] = new PodHolder(go, i);
         pods[i].script.dropTime = dropTime;
         pods[i].script.manager = this;
      }

      incubators = new ArrayList();
      tents = new TentacleManager(this, podPos, minPodSeparation, tentOriginHeight, newDropTime, newDropHeight, centreOffset);
      tents.desiredNumTentacles = 3;
   }

   public int NumIncubating() {
      return incubators.Count;
   }

   public bool IsIncubating(int index) {
      for (int i = 0; i < incubators.Count; i++) {
         int num = (int)incubators[i];
         if (num == index) {
            return true;
         }
      }
      return false;
   }

   public bool EnoughSeeds() {
      // desiredNumSeeds is 0 until the caller sets it, so before that this returns true even with
      // no seeds.
      return (incubators.Count >= desiredNumSeeds);
   }

   public void Incubate(int index) {
      incubators.Add(index);
   }

   public Vector3 GetPodPosition(int index) {
      return (pods[index].go.transform.position);
   }

   public Transform GetPodTransform(int index) {
      return (pods[index].go.transform);
   }

   public PodBehaviour GetPodBehaviour(int index) {
      return (pods[index].script);
   }

   public bool RequestSeed(out Vector3 pos, out Vector3 direction) {
      if (incubators.Count != 0) {
         // Random.Range with int arguments excludes the upper bound, so index runs from 0 to Count
         // - 1.
         int index = Random.Range(0, incubators.Count);
         int podIndex = (int)incubators[index];
         pos = pods[podIndex].go.transform.position; //the seed is planted in the same place as the planted pod
         direction = pods[podIndex].go.transform.up;
         incubators.RemoveAt(index);
         pods[podIndex].script.ReleaseChomper();
         return true;
      } else {
         pos = Vector3.zero;
         direction = Vector3.zero;
         return false;
      }
   }

   public void Update() {
      tents.Update();
   }
}  
