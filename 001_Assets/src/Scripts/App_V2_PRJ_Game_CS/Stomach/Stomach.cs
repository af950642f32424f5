/*
 * Runs the stomach room. If the scene was opened without the boot object, it loads the boot level
 * instead. On the first frame it sets up the player, triggers, supervisor and targeting reticle.
 * Each frame after that it updates the player and camera, the short-camera zones, the fact quiz,
 * room completion and the lift ride, then the StomachSupervisor. Fact progress lives in RFC;
 * triedAllFacts is set once no facts remain, which stops new quiz cards and allows the next-room
 * trigger to finish the room.
 */
using UnityEngine;

class Stomach : MonoBehaviour {
   public GameObject scratchStartLocation;
   public GameObject sceneRoot;
   public GameObject levelRoot;
   public GameObject nextRoomTriggerGO;
   public GameObject[] shortCameraTriggerGOs;
   public GameObject liftTriggerGO;
   public GameObject liftGO;
   public GameObject liftLocator1GO;
   public GameObject liftLocator2GO;

   public StomachSupervisorParams stomach;

   protected bool firstFrame;

   protected bool loadBoot;

   protected bool triedAllFacts;

   protected Trigger[] shortCameraTriggers;
   protected Trigger nextRoomTrigger;
   protected Trigger liftTrigger;

   protected FactSplitCard fact;
   protected int factID;

   protected float liftStartTime;
   protected bool liftActive;
   protected Vector3 liftStartPos;

   protected StomachSupervisor sSuper;

   public void Awake() {
      loadBoot = false;
      // Without the boot object the scene was loaded directly; an editor start is pointed at this
      // world, and Update then loads the boot level instead of running the room.
      if (GameObject.Find("BootGameObject") == null) {
         if (G.startWorld == G.GameWorldsEnum.EDITOR_VIEW) {
            G.startWorld = G.GameWorldsEnum.STOMACH;
         }
         loadBoot = true;
      }
   }

   public void Start() {
      firstFrame = true;
   }

   public void Update() {
      if (loadBoot) {
         Application.LoadLevel("V2_Boot");
         loadBoot = false;
         return;
      }

      // DoFirstFrame creates the triggers and sSuper that the rest of Update uses, so it has to
      // run before them.
      if (firstFrame) {
         DoFirstFrame();
      }

      if (App_Top_Root.callDoFrame) {
         // The mode returned by the player's frame goes straight to the camera for the same frame.
         int scratchMode = G.player.DoFrame();
         G.cam.DoFrame(G.player, scratchMode);
      }

      bool shortCam = false;
      // Being inside any one of the triggers is enough to turn the short camera on.
      for (int i = 0; i < shortCameraTriggers.Length; i++) {
         if (shortCameraTriggers[i].IsScratchInTrigger(G.player)) {
            shortCam = true;
         }
      }

      if (shortCam) {
         G.cam.StartShortCam();
      } else {
         G.cam.StopShortCam();
      }

      if (!triedAllFacts && RFC.GetNumLeftInRoom() <= 0) {
         triedAllFacts = true;
      }

      if (RFC.GetNumMissed() >= 13) {
         RFC.FailedSession_Missed13();
      }

      if (triedAllFacts && nextRoomTrigger.IsScratchInTrigger(G.player)) {
         RFC.FinishedThisRoom(G.GameWorldsEnum.DODGEBALL);
      }

      //lift checking
      if (!liftActive && liftTrigger.IsScratchInTrigger(G.player)) {
         liftActive = true;
         liftStartTime = Time.time;
      }

      if (liftActive) {
         // Progress goes from 0 to 1 over 5 s and is clamped; for example, 2.5 s after entering
         // the trigger it is 0.5 before easing.
         float progress = (Time.time - liftStartTime) / 5.0f; //takes 5 seconds
         if (progress < 0.0f) {
            progress = 0.0f;
         }
         if (progress > 1.0f) {
            progress = 1.0f;
         }

         float easingProgress = TAUtils.AcceleratedMotion(progress, 0.1f);
         Vector3 newPos = Vector3.Lerp(liftStartPos, liftLocator1GO.transform.position, easingProgress);
         // The lift's vertical change this frame is also applied to the player, so the player
         // rides with the lift instead of being passed through.
         float shift = newPos.y - liftGO.transform.position.y;
         liftGO.transform.position = newPos;
         Vector3 scratchPos = G.player.GetPosition();
         scratchPos.y += shift;
         G.player.SetPosition(scratchPos);

         // The ride stops only once the clamped progress reaches exactly 1; after that, the
         // trigger can start it again.
         if (progress == 1.0f) {
            liftActive = false;
         }
      }

      // The "n" key asks RFC for the next fact and its two numbers and shows a new card for them.
      if (!triedAllFacts && TAInput.GetKeyDown("n")) {
         int num1; int num2;
         factID = RFC.GetNextFact(out num1, out num2);
         fact = new FactSplitCard(num1, num2);

         fact.SetIsActive(true);
      }

      if (!triedAllFacts && fact != null && fact.GetIsActive()) {
         // Places the fact card 6 up and 10 forward in the player's own space, turned 180 degrees
         // to face the player; the answer sits 3.6 above the player at half scale.
         fact.GetFactTransform().localPosition = G.player.GetTransform().TransformPoint(new Vector3(0.0f, 6.0f, 10.0f));
         fact.GetFactTransform().localRotation = G.player.GetRotation() * Quaternion.Euler(0.0f, 180.0f, 0.0f);
         fact.GetFactTransform().localScale = new Vector3(1.0f, 1.0f, 1.0f);

         fact.GetAnswerTransform().localPosition = G.player.GetPosition() + new Vector3(0.0f, 3.6f, 0.0f);
         fact.GetAnswerTransform().localRotation = G.player.GetRotation() * Quaternion.Euler(0.0f, 180.0f, 0.0f);
         fact.GetAnswerTransform().localScale = new Vector3(0.5f, 0.5f, 0.5f);

         bool deactivate = false;
         int response = fact.DoFrame();
         // Codes from fact.DoFrame: 1 and 4 show the answer in green and 2 in red; 3 closes the
         // card without recording anything; 5 records a wrong result and 6 a right one, and both
         // close the card.
         if (response == 1) {
            fact.DisplayCorrectAnswerGreen(0.0f);
         }
         if (response == 2) {
            fact.DisplayWrongAnswerRed(1.0f);
         } //red, right away
         if (response == 3) {
            deactivate = true;
         }
         if (response == 4) {
            fact.DisplayCorrectAnswerGreen(1.0f, true);
         } //right
         if (response == 5) {
            deactivate = true;
            RFC.SetFactResult(factID, false);
         }
         if (response == 6) {
            deactivate = true;
            RFC.SetFactResult(factID, true);
         }

         if (deactivate) {
            fact.SetIsActive(false);
         }
      }

      sSuper.Update();
   }

   //MISC FUNCTIONS

   protected void DoFirstFrame() {
      TAUtils.AddColliders(sceneRoot.transform);

      G.player.Enable(); //64 bit bug may make this necessary for now
      G.player.SetPosition(scratchStartLocation.transform.position);
      G.player.SetRotation(scratchStartLocation.transform.rotation);

      shortCameraTriggers = new Trigger[shortCameraTriggerGOs.Length];
      for (int i = 0; i < shortCameraTriggerGOs.Length; i++) {
         shortCameraTriggers[i] = new Trigger(shortCameraTriggerGOs[i]);
      }

      nextRoomTrigger = new Trigger(nextRoomTriggerGO);

      liftTrigger = new Trigger(liftTriggerGO);
      liftActive = false;
      liftStartPos = liftGO.transform.position;

      firstFrame = false;

      // Created after the player has been placed; the reticle below uses it as its source of
      // targets.
      sSuper = new StomachSupervisor(stomach);

      GameObject reticle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/Reticle"));
      // The reticle is parented to the camera, 5 units ahead of it, and gets the supervisor's
      // landed chompers as targets with a range of 50.
      reticle.transform.parent = G.cam.GetTransform();
      reticle.transform.localPosition = new Vector3(0.0f, 0.0f, 5.0f);
      reticle.transform.Rotate(0, 270, 0);
      Reticle reticleComp = (Reticle)reticle.GetComponent("Reticle");
      reticleComp.lockMode = true;
      reticleComp.targetObjects = sSuper;
      reticleComp.maxRange = 50.0f;
   }
} // class
