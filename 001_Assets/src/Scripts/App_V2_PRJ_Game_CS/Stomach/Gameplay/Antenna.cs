/*
 * Raises and lowers a three-segment antenna when it receives messages, using a StateController
 * whose state names match the [StateAction] methods below. From "Lowered", a "Raise" message lifts
 * the whole object, then the Middle child, then the Top grandchild, each over a slightly
 * randomised time. The last raising step replies, pops the message and settles in "Raised". A
 * "Lower" message there runs the segments in reverse order and ends with ReplyAndStandby. Start
 * must run first, because it creates the controller and finds the segments that every state method
 * moves.
 */
using UnityEngine;

public class Antenna : MonoBehaviour, MessageExchanger {
   public float lift; //how high the antenna rises above its origin point
   public float initTopHeight; //how high the top starts off

   public float extendTime; //time to raise or lower each segment
   public float ease;

   /// <summary>
   /// Found by name in Start: Middle is a child of this object and Top a child of Middle, so each
   /// segment's local offset stacks on the one below it.
   /// </summary>
   Transform middle, top;

   public StateController state;

   /// <summary>
   /// World position recorded in Start; the bottom segment is always placed relative to this point,
   /// not to where it currently is.
   /// </summary>
   Vector3 origin;

   public StateController mailbox {
      get {
         return state;
      }
   }

   // Use this for initialization
   void Start() {
      state = new StateController(this, "Lowered");
      middle = transform.Find("Middle");
      top = middle.Find("Top");

      origin = transform.position;
      middle.localPosition = Vector3.zero;
      top.localPosition = Vector3.up * initTopHeight;
   }

   // Update is called once per frame
   void Update() {
      state.Update();
   }

   float CubicInterp(float a, float b, float c1, float c2, float t) {
      float nt = 1.0f - t;
      return (nt * nt * nt * a + 3.0f * nt * nt * t * c1 + 3.0f * nt * t * t * c2 + t * t * t * b);
   }

   /// <summary>
   /// Ease 0 puts the control values at 0.33 and 0.66, which is close to linear; ease 1 moves them
   /// to 0 and 0.99, flattening both ends. The endpoints stay 0 and 1 whatever ease is.
   /// </summary>
   float Easing(float ease, float t) {
      return (CubicInterp(0.0f, 1.0f, 0.33f - (0.33f * ease), 0.66f + (0.33f * ease), t));
   }

   [StateAction]
   public void Lowered(StateController state) {
      state.MessageResponse("Raise", "RaisingBottom"); //if it gets a "Raise" message, starts raising. Sends no other messages
   }

   [StateAction]
   public void RaisingBottom(StateController state) {
      if (state.entering) {
         // Each segment takes extendTime plus up to 0.125 s either way; for example, extendTime 1
         // gives 0.875 to 1.125 s.
         state.timeFrame = extendTime + ((Random.value - 0.5f) * 0.25f);
      }

      float t = Easing(ease, state.progress);
      transform.position = origin + Vector3.up * (lift * t);
      if (!state.withinTime) {
         state.state = "RaisingMiddle";
      }
   }

   [StateAction]
   public void RaisingMiddle(StateController state) {
      if (state.entering) {
         state.timeFrame = extendTime + ((Random.value - 0.5f) * 0.25f);
      }

      float t = Easing(ease, state.progress);
      middle.localPosition = Vector3.up * (lift * t);
      if (!state.withinTime) {
         state.state = "RaisingTop";
      }
   }

   [StateAction]
   public void RaisingTop(StateController state) {
      if (state.entering) {
         state.timeFrame = extendTime + ((Random.value - 0.5f) * 0.25f);
      }

      float t = Easing(ease, state.progress);
      // Top moves from initTopHeight, where Start put it, up to initTopHeight + lift.
      top.localPosition = Vector3.up * (initTopHeight + (lift * t));
      if (!state.withinTime) {
         state.Reply();
         state.PopMessage();
         state.state = "Raised"; //if it's still raised, keeps "reoccuring" without sending extra messages
      }
   }

   [StateAction]
   public void Raised(StateController state) {
      state.MessageResponse("Lower", "LoweringTop"); //if it gets a "Lower" message, begins lowering
   }

   [StateAction]
   public void LoweringTop(StateController state) {
      if (state.entering) {
         state.timeFrame = extendTime + ((Random.value - 0.5f) * 0.25f);
      }

      // Feeding in 1 - progress runs the same easing backwards, so the segment starts fully
      // extended and ends at rest.
      float t = Easing(ease, 1.0f - state.progress);
      top.localPosition = Vector3.up * (initTopHeight + (lift * t));
      if (!state.withinTime) {
         state.state = "LoweringMiddle";
      }
   }

   [StateAction]
   public void LoweringMiddle(StateController state) {
      if (state.entering) {
         state.timeFrame = extendTime + ((Random.value - 0.5f) * 0.25f);
      }

      float t = Easing(ease, 1.0f - state.progress);
      middle.localPosition = Vector3.up * (lift * t);
      if (!state.withinTime) {
         state.state = "LoweringBottom";
      }
   }

   [StateAction]
   public void LoweringBottom(StateController state) {
      if (state.entering) {
         state.timeFrame = extendTime + ((Random.value - 0.5f) * 0.25f);
      }

      float t = Easing(ease, 1.0f - state.progress);
      transform.position = origin + Vector3.up * (lift * t);
      if (!state.withinTime) {
         state.ReplyAndStandby();
      }
   }
}
