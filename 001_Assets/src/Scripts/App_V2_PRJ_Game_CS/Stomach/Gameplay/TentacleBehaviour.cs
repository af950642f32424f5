/*
 * Drives one tentacle through one seed delivery. It lowers with a seed held at its claw head,
 * opens the claws over the target pod, recoils, rises back to where it spawned, and then reports
 * to TentacleManager. The StateController steps through Lowering, Dropping and Raising, and the
 * state names match the [StateAction] methods. TentacleManager sets targetPod, descent, index and
 * manager after instantiating it. On the way down the tentacle warns the pod early with
 * ExpectSeed, then hands the seed over with AcceptSeed.
 */
using UnityEngine;

public class TentacleBehaviour : MonoBehaviour, MessageExchanger {
   public TentacleManager manager;
   public PodBehaviour targetPod;
   public float descent; //how far the seed's allowed to drop
   public float descentEaseStart, descentEaseEnd; //parameters for descent easing
   public float ascentEaseStart, ascentEaseEnd; //ascent easing
   public float lowerTime;

   /// <summary>
   /// Compared with state.time during Lowering, so it is measured from the start of that state.
   /// </summary>
   public float podAdvanceNotice; //how much time to advance the capture and planting effects for the pods

   public float recoilFraction; //how big a recoil when the seed's launched?
   public float recoilEaseStart, recoilEaseEnd; //and the parameters for recoil easing

   public float maxRotAngle; //how far to either direction the tentacle will rotate
   public int index; //which tentacle it is. Also gets the manager to deregister it.

   public Vector3 seedHeadOffset;

   public float clawMaxRot;
   public float clawMinRot;
   public float clawOpenTime;
   public float clawEaseStart, clawEaseEnd;

   Vector3 startPos;

   Transform clawHead;
   Transform[] claws;
   Quaternion[] clawsOrigRot;

   StateController state;

   GameObject seed;

   /// <summary>
   /// Random value from -1 to 1, chosen each time Lowering begins; it sets the direction and the
   /// share of maxRotAngle for the yaw in both Lowering and Raising.
   /// </summary>
   float rotFrac;

   bool podWarned = false;

   public Vector3 seedPos {
      get {
         return (clawHead.position + seedHeadOffset);
      }
   }

   public bool IsLowering() {
      return (state.state == "Lowering");
   }

   public bool IsDropping() {
      return (state.state == "Dropping");
   }

   public StateController mailbox {
      get {
         return state;
      }
   }

   // Use this for initialization
   void Start() {
      clawHead = transform.Find("head");
      claws = new Transform[4];
      clawsOrigRot = new Quaternion[4];
      int index = 0;
      foreach (Transform child in clawHead) {
         claws[index] = child;
         clawsOrigRot[index++] = child.rotation;
      }
      SetClaws(0.0f);

      seed = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/Seed"), seedPos, Quaternion.Euler(180.0f, 0.0f, 0.0f));

      // Stretches lowerTime by 0 to 25 %, so 2 s becomes 2 to 2.5 s; Raising reuses the same
      // value.
      lowerTime += lowerTime * Random.value * 0.25f; //random variation
      startPos = transform.position;

      state = new StateController(this);
      state.state = "Lowering";
   }

   // Update is called once per frame
   void Update() {
      state.Update();
   }

   /// <summary>
   /// Not clamped, so easing values outside 0 to 1 push the result past a or b.
   /// </summary>
   float OverLerp(float a, float b, float t) {
      return (a + (b - a) * t);
   }

   Vector3 VecOverLerp(Vector3 a, Vector3 b, float t) {
      return (a + (b - a) * t);
   }

   void SetClaws(float t) {
      //"opens" the claws
      for (int i = 0; i < claws.Length; i++) {
         claws[i].localRotation = clawsOrigRot[i] * Quaternion.AngleAxis(OverLerp(clawMinRot, clawMaxRot, t), Vector3.right);
      }
   }

   float CubicInterp(float a, float b, float c1, float c2, float t) {
      //direct numeric evaluation of cubic Bezier spline
      float t1 = 1.0f - t;
      return (t1 * t1 * t1 * a + 3.0f * t * t1 * t1 * c1 + 3.0f * t * t * t1 * c2 + t * t * t * b);
   }

   float Easing(float c1, float c2, float t) {
      // Here c1 and c2 are added to the base control values 0.33 and 0.66, so with both at 0 the
      // curve is close to linear; control values above 1 or below 0 can make the result overshoot.
      return CubicInterp(0.0f, 1.0f, 0.33f + c1 * 0.33f, 0.66f + c2 * 0.33f, t);
   }

   //seed planting behaviour
   [StateAction]
   public void Lowering(StateController state) {
      if (state.entering) {
         rotFrac = (2.0f * Random.value) - 1.0f;
         state.timeFrame = lowerTime;
         podWarned = false;
      }

      transform.position = VecOverLerp(startPos, startPos - (Vector3.up * descent), Easing(descentEaseStart, descentEaseEnd, state.progress));
      seed.transform.position = seedPos;
      transform.rotation = Quaternion.Euler(0.0f, state.progress * rotFrac * maxRotAngle, 0.0f);

      // podWarned makes ExpectSeed fire at most once per descent; it is reset on entering
      // Lowering.
      if ((state.time > podAdvanceNotice) && !podWarned) {
         targetPod.ExpectSeed();
         podWarned = true;
         Debug.Log("PodWarned");
      }

      if (!state.withinTime) {
         state.state = "Dropping";
      }
   }

   [StateAction]
   public void Dropping(StateController state) {
      if (state.entering) {
         targetPod.AcceptSeed(seed);
         state.timeFrame = clawOpenTime;
      }

      SetClaws(Easing(clawEaseStart, clawEaseEnd, state.progress));

      float t = Easing(recoilEaseStart, recoilEaseEnd, state.progress);
      // The tentacle rises by recoilFraction of descent while the claws open; for example, descent
      // 10 and recoilFraction 0.2 move it from 10 to 8 below startPos.
      transform.position = VecOverLerp(startPos - (Vector3.up * descent), startPos - (Vector3.up * ((1.0f - recoilFraction) * descent)), t);

      if (!state.withinTime) {
         state.state = "Raising";
      }
   }

   [StateAction]
   public void Raising(StateController state) {
      if (state.entering) {
         state.timeFrame = lowerTime;
      }

      float t = Easing(ascentEaseStart, ascentEaseEnd, state.progress);
      transform.position = VecOverLerp(startPos - (Vector3.up * (1.0f - recoilFraction) * descent), startPos, t);
      // Continues the yaw from where Lowering left it and reaches twice rotFrac * maxRotAngle at
      // the end.
      transform.rotation = Quaternion.Euler(0.0f, (rotFrac * maxRotAngle) + (state.progress * rotFrac * maxRotAngle), 0.0f);

      if (!state.withinTime) {
         // TentacleManager releases this index and its neighbours and destroys this object.
         manager.TentacleReturned(index);
      }
   }
}
