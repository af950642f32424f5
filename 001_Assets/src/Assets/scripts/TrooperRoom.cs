/*
 * Runs a room where fact cards are drilled alongside a trooper squad. The first Update builds the
 * exit trigger, the trooper supervisor and a camera-mounted reticle that targets the supervisor's
 * troopers. After that, each frame with trooperTime set pulls a new fact on the n key, positions
 * and steps the active card, and records its result. The same frames also check the miss limit and
 * the exit trigger, then tick the supervisor.
 */
using UnityEngine;

class TrooperRoom : MonoBehaviour
{
  public GameObject sceneRoot;
  public GameObject levelRoot;
  public GameObject nextRoomTriggerGO;
  public bool trooperTime;
  public TrooperVisorParams trooperParams;

  protected bool firstFrame;
	protected bool triedAllFacts;

  protected Trigger nextRoomTrigger;
	protected FactSplitCard fact;
	protected int factID;
  public TrooperVisor tSuper;

  public void Awake()
  {
  }
  
  public void Start()
  {
    // Setup is deferred to the first Update through this flag, so nextRoomTrigger and tSuper exist
    // before any trooperTime frame uses them.
    firstFrame = true;
    triedAllFacts = false;
  }
  
  public void Update()
  {
    if (firstFrame)
      DoFirstFrame();
    // While trooperTime is false, nothing below runs, including tSuper.Update, so the troopers get
    // no updates either.
    if (!trooperTime)
      return;
    // Once this latches true it is never reset here, so both the n key and the handling of any
    // card still on screen stop for the rest of the room.
    if (!triedAllFacts && RFC.GetNumLeftInRoom()<=0)
      triedAllFacts = true;

    // This fires on every frame where the miss count is 13 or more, not only once.
    if (RFC.GetNumMissed()>=13)
      RFC.FailedSession_Missed13();

    // The room finishes only after every fact has been tried and the player is inside the
    // next-room trigger.
    if (triedAllFacts && nextRoomTrigger.IsScratchInTrigger(G.player))
  	{
  		RFC.FinishedThisRoom(G.GameWorldsEnum.DIGDUG);
  	}

  	// read next fact
  	if (!triedAllFacts && TAInput.GetKeyDown("n"))
  	{
      int v1,v2;
  	  // Each n press replaces any current card with one built from the two values returned here;
  	  // factID is kept so the result is recorded against this fact.
  	  factID = RFC.GetNextFact(out v1,out v2);
     
			fact = new FactSplitCard(v1,v2);
  		fact.SetIsActive(true);
  	}

  	//	if there's a word there, deal with it
  	if (!triedAllFacts && fact!=null && fact.GetIsActive())
  	{
  		// Position fact in front of Scratch
  		fact.GetFactTransform().localPosition = G.player.GetTransform().TransformPoint(new Vector3(0,6,10));
  		// TransformPoint puts the card 6 up and 10 ahead in the player's own frame, and the 180
  		// degree turn makes it face back toward the player.
  		fact.GetFactTransform().localRotation = G.player.GetRotation() * Quaternion.Euler(0,180,0);

  		fact.GetFactTransform().localScale = new Vector3(1,1,1);

  		// Position wordAnswer in front of Scratch
  		fact.GetAnswerTransform().localPosition = G.player.GetPosition() + new Vector3(0, 3.6f, 0);
  		fact.GetAnswerTransform().localRotation = G.player.GetRotation() * Quaternion.Euler(0,180,0);

  		fact.GetAnswerTransform().localScale = new Vector3(0.5f, 0.5f, 0.5f);

  		bool killActive = false;

  		// State codes: 1 shows the correct answer in green, 2 shows the wrong one in red, and 4
  		// shows green with the extra flag. Code 3 dismisses the card without recording anything, 5
  		// records a miss and dismisses, and 6 records a success and dismisses.
  		int state = fact.DoFrame();

  		if (state == 1)
  		{
  			fact.DisplayCorrectAnswerGreen(0);
  		}

  		if (state == 2)
  		{
  		  fact.DisplayWrongAnswerRed(1);
  		}

  		if (state == 3)
  		{
  			killActive = true;
  		}

  		if (state == 4)
  		{
  			fact.DisplayCorrectAnswerGreen(1, true);
  		}
  		if (state == 5)
  		{
  			killActive = true;
			  RFC.SetFactResult(factID, false);
  		}
  		if (state == 6)
  		{
  			killActive = true;
			  RFC.SetFactResult(factID, true);
  		}

  		if (killActive == true)
  			fact.SetIsActive(false);
  	}
    tSuper.Update();
  }

  protected void DoFirstFrame()
  {
    nextRoomTrigger = new Trigger(nextRoomTriggerGO);
    firstFrame = false;
    // The reticle is parented to the camera 10 units ahead, locks onto targets, reaches 50 units
    // and takes its target list from tSuper through its TargetHolder members.
    tSuper = new TrooperVisor(trooperParams,11);
    GameObject tmp = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Items/Reticle"));
    tmp.transform.parent = G.cam.GetTransform();
    tmp.transform.localPosition = new Vector3(0,0,10);
    Reticle r = (Reticle) tmp.GetComponent("Reticle");
    r.lockMode = true;
    r.targetObjects = tSuper;
    r.maxRange = 50;
  }
}
