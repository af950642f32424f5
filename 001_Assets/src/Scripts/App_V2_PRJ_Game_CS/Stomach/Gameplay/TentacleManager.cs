using UnityEngine;
using System.Collections;

public class TentacleManager {
   public int desiredNumTentacles; //the number of tentacles we would like active at the moment. Should be less than or equal to the number of pods
   Vector3 xz = Vector3.right + Vector3.forward;
   float originHeight;
   float dropHeight;
   Vector3 podCentreOffset;
   TentaGraph graph;
   PodManager pods;
   /// <summary>
   /// These are counts rather than flags, because overlapping neighbourhoods add together. A pod is
   /// free only at 0.
   /// </summary>
   int[] tentInhib; //which tentacles "land" on which pods. Tentacles and pods are uniquely identified by their indices. Inhibiting a pod also inhibits all its neighbours
   ArrayList activeTents; //storing the holder for the tentacle so we can have access to them all
   float lastTentTime; //when the manager last created a tentacle
   float tentStaggerTime;

   public TentacleManager(PodManager newPods, Vector3[] podPos, float minTentacleSeparation,
                          float tentOriginHeight, float seedDropTime, float seedDropHeight, Vector3 newPodCentreOffset) {
      graph = new TentaGraph(podPos, minTentacleSeparation);
      pods = newPods;
      tentInhib = new int[podPos.Length];
      activeTents = new ArrayList();

      originHeight = tentOriginHeight;
      dropHeight = seedDropHeight;
      podCentreOffset = newPodCentreOffset;
   }

   public int NumFreeTentacles() {
      //calculate the number free
      int numFree = 0;
      for (int i = 0; i < tentInhib.Length; i++) {
         if (tentInhib[i] == 0) {
            numFree++;
         }
      }

      return numFree;
   }

   /// <summary>
   /// Picks uniformly in one pass. Each free slot wins with probability 1/remaining. With 3 free,
   /// that is 1/3, then 1/2 of 2/3, then the rest, so each has 1/3. Returns -1 when nothing is free
   /// or no roll succeeds.
   /// </summary>
   int RandomFreeTentacle() {
      int numFree = NumFreeTentacles();

      if (numFree == 0) {
         return -1; //you can't have a pick if there aren't any!
      }

      //the actual random roll
      for (int i = 0; i < tentInhib.Length; i++) {
         if (tentInhib[i] == 0) {
            if (Random.value < (1.0f / numFree)) {
               return i; //it's a pick!
            }
            numFree--;
         }
      }

      return -1; //we got number free wrong?
   }

   public void TentacleReturned(int tentIndex) {
      //called when the tentacle behaviour is over. Clean up its link so a different tentacle can be spawned again
      tentInhib[tentIndex]--;
      for (int i = 0; i < graph.nodeArcs[tentIndex].Length; i++) {
         tentInhib[graph.nodeArcs[tentIndex][i]]--;
      }

      //find the holder and destroy it
      for (int i = 0; i < activeTents.Count; i++) {
         TentHolder holder = (TentHolder)activeTents[i];
         // index is the pod index. Only one tentacle per pod is active, because its pod is
         // inhibited while it runs.
         if (holder.index == tentIndex) {
            GameObject.Destroy(holder.go);
            activeTents.RemoveAt(i);
            break;
         }
      }
   }

   public void Update() {
      //create a new tentacle if there aren't enough active at the moment
      if ((!pods.EnoughSeeds()) &&
          (activeTents.Count < (desiredNumTentacles - pods.NumIncubating()))
          && (Time.time > (lastTentTime + tentStaggerTime))) {
         int tentPodIndex = RandomFreeTentacle();

         if (tentPodIndex != -1) {
            //the random choice did get a result
            //first, figure out position and direction for the tentacle to drop from
            Transform podTransform = pods.GetPodTransform(tentPodIndex);
            Vector3 podCentre = podTransform.position + podTransform.TransformDirection(podCentreOffset);
            // The origin sits directly above the pod centre at the absolute height originHeight.
            Vector3 tentOrigin = (Vector3.Scale(podCentre, xz)) + (Vector3.up * originHeight);
            // The seed stops dropHeight above the pod centre. For example, origin 20, centre 2 and
            // dropHeight 3 gives a descent of 15.
            float seedDrop = (tentOrigin.y - podCentre.y) - dropHeight;

            //second, make a tentacle
            GameObject tent = (GameObject)GameObject.Instantiate(
               Resources.Load("Prefabs/Items/Tentacle"), tentOrigin, Quaternion.identity);
            TentHolder holder = new TentHolder(tent, tentPodIndex);

            //third, set the parameter controllers to begin operation
            holder.script.targetPod = pods.GetPodBehaviour(tentPodIndex);
            holder.script.descent = seedDrop;
            holder.script.index = tentPodIndex;
            holder.script.manager = this;

            activeTents.Add(holder);

            //finally, update the holder-count on all the affected pods so they can't be used again
            tentInhib[tentPodIndex]++;
            for (int i = 0; i < graph.nodeArcs[tentPodIndex].Length; i++) {
               tentInhib[graph.nodeArcs[tentPodIndex][i]]++;
            }

            //time to reset our time delay and craft a new random one
            lastTentTime = Time.time;
            // The next tentacle waits a random 0–1 s.
            tentStaggerTime = Random.value;
         }
      }
   }
}
