using UnityEngine;

/// <summary>
/// All battle state lives in statics, so there is one battle card per scene. Awaken reads these
/// fields, so they must be assigned before it runs.
/// </summary>
public class BattleControl_script   : MonoBehaviour {
// This  script controls what happens when you enter a battle encounter. Basically, a card is
// displayed, with a setup for a multiplication table, and an array of card rubbings are slowly 
// revealed to give you a hint. Pressing buttons toggles which hint is provided and records your 
// answer test within the card system. 

   static public GameObject            battleCardStartLocation1;
   static public GameObject            battleCardStartLocation2;
   static public GameObject            battleCardStartLocation3;
   static public GameObject            battleCardRoot;

   static public GameObject            c_answer1;
   static public GameObject            c_answer2;
   static public GameObject            c_answer3;
   static public GameObject            c_line;
   static public GameObject            c_timesSymbol;
   static public GameObject            c_timesee1;
   static public GameObject            c_timesee2;
   static public GameObject            c_timeser1;
   static public GameObject            c_timeser2;
   
   static public GameObject[]          pickupBundles;
   static public GameObject            pickupBundleTemplate;
   
   static public GameObject            battleCreature;
   static public GameObject            scratchWrapper;   // used to tell if the creature is hitting the player, so the player can burrow under the card
   
   static public int                   battleRoomIdx;
   static public bool                  sentThinkNotification;
   static public bool                  inFinalBattle;
   static public int                   ballThrownIdx;
   static public bool                  dimmingScratch;
   static public float                 dimmingScratchFac;
   
   static public AudioSource           s_audio;
   
   // battle control var ---------------
   public enum ModeEnum { OUT = 0 };   // codes of mode
   /// <summary>
   /// In mode 1 Update dims and brightens the pickups and checks the answer. In mode 2 it only sets
   /// boss music and allows scratch dimming. ModeEnum names only 0.
   /// </summary>
   static public int                   mode;       // 0: not battling ... 1: card is shown ... 2: fighting the battle creature and using the card to his advantage
   
   static public int miniBossTimeser;
   static public int miniBossTimesee;

///////////   FUNCTIONS   //////////////////////////////////////////////////////////////////////

   public void Awake() {
      s_audio = this.audio;
   }

   /// <summary>
   /// Static setup. It assumes pickupBundleTemplate and every card part are already set. It builds
   /// one pickup bundle per timeser, so timeser 7 gives 7 bundles, all inactive until
   /// ShowInitialCard.
   /// </summary>
   static public void Awaken() {
      int timeser = LevelControl_script.GetTimeser();
      
      // DATA
         // instantiate pick-up bundles
         pickupBundles = new GameObject[timeser];
         for (int i=0; i<pickupBundles.Length; i++) {
            pickupBundles[i] = (GameObject) Instantiate(pickupBundleTemplate);
            pickupBundles[i].SetActiveRecursively(false);
         }

      // PHYSICAL
         // adjust the card texturing for the math symbol
         c_timesSymbol.renderer.material.mainTextureScale = new Vector2(1.0f, 0.96f);
         // A scale of 0.96 with an offset of 0.02 samples the middle 96% of the texture, trimming
         // 2% from top and bottom.
         c_timesSymbol.renderer.material.mainTextureOffset = new Vector2(0.0f, 0.02f);

      // TOOLS
         // init the battle card active state
         DisableBattleCard();
         // -1 means no ball has been claimed for the current throw.
         ballThrownIdx = -1;

      // INTERNAL CONTROL
         mode     = 0;
         sentThinkNotification = false;
         inFinalBattle = false;
         dimmingScratch = false;      
         dimmingScratchFac = 1.0f;
         battleCreature = null;
   }

///////////   OVERRIDES   //////////////////////////////////////////////////////////////////////

   public void Update () {
      if(GB.noUpdate) {return;}

      // turn off control frames as needed
      if(!ShellControl_script.ShellFrame .active  && !ShellControl_script.ShellTop.active){
         ShellControl_script.ShellBase .active  = false;
      }
      
      // USE GAME MODE MUSIC ENUM TO Do music stuff
         if(!ShellControl_script.ShellFrame.active && !ShellControl_script.ShellTop.active){
            // Fewer than 5 baskets picks walking music and 5 or more picks final-boss music. Modes
            // 1 and 2 below override this choice in the same frame.
            if(LevelControl_script.currentBasket<5) {
               GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING; 
            }
            else {
               if(inFinalBattle) {
                  GB.CurrentGameModeMusic = GB.GameModeMusicEnum.FINALBOSSBATTLE;
               }
               else {
                  GB.CurrentGameModeMusic = GB.GameModeMusicEnum.FINALBOSSPREP;
               }
            }
         }
         


      // if we're in the scratch matching mode change the card's shader to highlight the bundles
      if(mode == 1) {
         GB.CurrentGameModeMusic = GB.GameModeMusicEnum.COLLECTING; 
         if(!WalkScratch_script.throwing) {ballThrownIdx = -1;}   // a new throw may take the next ball
         // see if we should brighten anything
            for (int i=0; i<pickupBundles.Length; i++) {
               if(pickupBundles[i] != null) {
                  PickupBundle_Parent_script bundleScript = (PickupBundle_Parent_script) pickupBundles[i].GetComponent(typeof(PickupBundle_Parent_script));
                  // A bundle is dimmed when its mode is below 3 or its index is below numThrown.
                  // Throws therefore count in index order: the first numThrown bundles are treated
                  // as thrown.
                  if (bundleScript.mode < 3 || i < GameHUD_Pickups.numThrown) {
                     // DIM - uncollected cards or collected and thrown cards
                     bundleScript.card.renderer.material.SetColor("_Darkening", new Color(1.0f, 1.0f, 1.0f, 1.0f));
                  }
                  else {
                     // BRIGHTEN - for cards collected but not yet thrown
                     bundleScript.card.renderer.material.SetColor("_Darkening", new Color(0.35f, 0.35f, 0.35f, 1.0f));
                  }
                  // Each throw moves only one bundle from mode 13 to 14. ballThrownIdx stays set
                  // until throwing ends, so no later bundle, this frame or the next, claims the
                  // same throw.
                  if(WalkScratch_script.throwing && ballThrownIdx == -1 && bundleScript.mode == 13) {
                  // look for a card getting thrown 
                     bundleScript.mode = 14;
                     ballThrownIdx = i;                     
                  }
                  
               }
            }
         // when all pickups are thrown sent over player think notification
            if(GameHUD_Pickups.numThrown == pickupBundles.Length && !sentThinkNotification) {
               GameHUD_Pickups.lowerPickupFrame = true;
               WalkScratch_script.startThinking = true;   // if this is false the player is still matching
               sentThinkNotification = true;
               // setup the answer prompt to get the tables matched
               int timeser = LevelControl_script.GetTimeser();
               int timesee = LevelControl_script.GetTimesee(battleRoomIdx);
               // The expected answer is timeser*timesee, so 7 and 8 expect 56, entered on three
               // digit objects.
               AnswerInput_script.Initialize(timeser*timesee, c_answer1, c_answer2, c_answer3, AnswerInput_script.AnswerContextEnum.AT_CARD);

               TAWindowBase.SetHints(3);
               
               // The number-pad hint is raised at most once. It needs more top-row presses than
               // pad presses and more than 10 presses in total; 8 top-row and 3 pad makes 11,
               // which raises it.
               if(!AnswerInput_script.reportedUseNumberPad) {
                  if(AnswerInput_script.numPressed_TopRow > AnswerInput_script.numPressed_Pad) {
                     if(AnswerInput_script.numPressed_TopRow + AnswerInput_script.numPressed_Pad > 10) {
                        // send message                         
                        AnswerInput_script.reportedUseNumberPad = true;
                        TAWindowBase.RaiseUseNumberPad();
                     }
                  }
               }
            }
         
         // when the player gives the answer, hide the card ... this comes when the right answer has been given in AnswerInput_script.FlashFrame()
            if(sentThinkNotification && AnswerInput_script.doneWithInput && IsActiveBattleCard()) {
                  DisableBattleCard();
                  // Counters are reset so the next card starts from zero pickups.
                  GameHUD_Pickups.numPickedUp = 0;
                  GameHUD_Pickups.numThrown = 0;
                  sentThinkNotification = false;
               
                  // Each world index opens its own kind of door. A world outside 0 to 2 only hides
                  // the card and moves to mode 2.
                  if(FileIO_script.GetCurrentWorld() == 0){
                     Door_Dungeon_script.Open(battleRoomIdx);
                     OgreAI_Dungeon_script.Awaken(battleRoomIdx);
                     ScoreControl_script.StartMiniBossBattle(battleRoomIdx);
                  }
		  
                  if(FileIO_script.GetCurrentWorld() == 1){
                     GB_Machine_script.battleRoomIdx = battleRoomIdx;
                     ElectricDoor_script.Open(battleRoomIdx);
                  }
                  
                  if(FileIO_script.GetCurrentWorld() == 2){
                     GB_Lava_script.battleRoomIdx = battleRoomIdx;
                     Dragonhead_Lava_script.DropCard(battleRoomIdx);
                  }
               
                  mode = 2;
            }

         Shader.SetGlobalFloat("ScratchAlphaFac", 1.0f);
         dimmingScratch = false;
         dimmingScratchFac = 1.0f;
      }
      
      if(mode == 2) {
         GB.CurrentGameModeMusic = GB.GameModeMusicEnum.BOSSBATTLE;
      }
      
      // look to see if the scratch line should be dimmed
      dimmingScratch = false;
      if(mode == 2 && battleCreature != null) { 	//added in mode 2 to shorten the dimming.  I think it was matching post last run causing it to trigger well WALKING game mode
         // sqrMagnitude avoids a square root; below 25 means within 5 units of the creature.
         float dist = ((scratchWrapper.transform.position - battleCreature.transform.position)).sqrMagnitude;
         if(mode == 2 && dist < 25) {
            dimmingScratch = true;
         }
      }
      // The factor moves 0.05 per frame and is clamped to 0.4 to 1.0. A full fade from 1.0 to 0.4
      // takes 12 frames, so its speed depends on frame rate.
      if(dimmingScratch)
         {dimmingScratchFac -= 0.05f;}         
      else
         {dimmingScratchFac += 0.05f;}
         
      if(dimmingScratchFac > 1.0f)
         {dimmingScratchFac = 1.0f;}
      if(dimmingScratchFac < 0.4f)
         {dimmingScratchFac = 0.4f;}         
      Shader.SetGlobalFloat("_ScratchAlphaFac", dimmingScratchFac);
   }

///////////   FUNC   //////////////////////////////////////////////////////////////////////

   public static bool IsActiveBattleCard() {
      return battleCardRoot.active;
   }
   
   /// <summary>
   /// Entry into mode 1. battleRoomIdx picks the card's start location and the timesee value, and
   /// any index other than 0 to 2 uses location 1.
   /// </summary>
   static public void ShowInitialCard(int _battleRoomIdx) {
      
      s_audio.PlayOneShot(SndC.C.question2);
      battleRoomIdx = _battleRoomIdx;
      mode = 1;
      TAWindowBase.SetHints(2);
      TAWindowBase.RaiseGameHUD(0);
      // show the card
      DisableBattleCard();
      battleCardRoot        .active = true;
      c_line                .active = true;
      c_timesSymbol         .active = true;
      c_timesee1            .active = true;
      c_timesee2            .active = true;
      c_timeser1            .active = true;
      c_timeser2            .active = true;
      c_answer1             .active = true;
      c_answer2             .active = true;
      c_answer3             .active = true;
      GameObject start;
      switch(battleRoomIdx) {
         case (0):
            start = battleCardStartLocation1;
            break;
         case (1):
            start = battleCardStartLocation2;
            break;
         case (2):
            start = battleCardStartLocation3;
            break;
         default:
            start = battleCardStartLocation1;
            break;
      }
      battleCardRoot.transform.position  = start.transform.position;
      battleCardRoot.transform.rotation  = start.transform.rotation;

      // display the proper multiplication text
      int timeser = LevelControl_script.GetTimeser();
      int timesee = LevelControl_script.GetTimesee(battleRoomIdx);

      // Keeps this battle's factors after the card is hidden.
      miniBossTimeser = timeser;
      miniBossTimesee = timesee;

      AnswerInput_script.PlaceDigits(timesee, c_timesee1, c_timesee2, c_timesee2);
      AnswerInput_script.PlaceDigits(timeser, c_timeser1, c_timeser2, c_timeser2);
      // Factors go onto two digit objects; the answer gets three and starts at 0.
      AnswerInput_script.PlaceDigits(0      , c_answer1, c_answer2  , c_answer3  );

      

      // Bundles from Awaken or the previous card are destroyed first, because the count follows
      // timeser and may differ.
      if(pickupBundles!=null){
         for (int i=0; i<pickupBundles.Length; i++) {
            Destroy(pickupBundles[i]);
         }
      }// display the cards
      pickupBundles = new GameObject[timeser];
      for (int i=0; i<pickupBundles.Length; i++) {
         pickupBundles[i] = (GameObject) Instantiate(pickupBundleTemplate);
         pickupBundles[i].SetActiveRecursively(false);
      }

      for (int i=0; i<pickupBundles.Length; i++) {
         pickupBundles[i].active = true;

         // Each bundle's transform is reset to the origin before SetUpIndices receives its index
         // and both factors.
         pickupBundles[i].transform.position   = Vector3.zero;
         pickupBundles[i].transform.rotation   = Quaternion.identity;
         pickupBundles[i].transform.localScale = Vector3.one;
         
         PickupBundle_Parent_script bundleScript = (PickupBundle_Parent_script) pickupBundles[i].GetComponent(typeof(PickupBundle_Parent_script));
         bundleScript.SetUpIndices(i, timeser, timesee, c_answer3);
      }
   }


   /// <summary>
   /// Hides every card part and all bundles but keeps them allocated, so ShowInitialCard can reuse
   /// the card. The null check only logs a message.
   /// </summary>
   static public void DisableBattleCard() {
      // provide a debugging route
      if(battleCardRoot == null) {
         GB.Debug("BattleCardRoot not found", 1);
      }
      // hide the card
      battleCardRoot.active = false;
      c_answer1   .active = false;
      c_answer2   .active = false;
      c_answer3   .active = false;
      c_line      .active = false;
      c_timesSymbol.active = false;
      c_timesee1  .active = false;
      c_timesee2  .active = false;
      c_timeser1  .active = false;
      c_timeser2  .active = false;
      if(pickupBundles != null) {
         for (int i=0; i<pickupBundles.Length; i++) {
            pickupBundles[i].SetActiveRecursively(false);
         }
      }
   }
}
