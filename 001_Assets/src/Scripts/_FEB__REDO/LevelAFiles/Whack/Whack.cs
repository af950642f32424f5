using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Control the scene in general.
/// Manages the ratchet/goober/whack-sessions cycle.
/// Does the animation on the battle station, etc.
/// </summary>
class Whack : MonoBehaviour
{
	// standard fare
	public float				ratchetSpeed			= 5.0f;
	public float				turnRate				= 200.0f;
	public GameObject			scratchStartLocation	= null;			// where scratch spawns into the world
	public GameObject[]			gooberStartLocations	= null;			// where sparking goober comes out at
	public GameObject			sceneRoot				= null;			// root of the scene, used to add colliders
	public GameObject			levelRoot				= null;			// used to calculate color of terrain for sound

	public GameObject			ratchetingTrigger		= null;			// trigger in the scene for the battle station dance
	public GameObject			gooberRoom				= null;			// where the goobers go when not in use
	public GameObject			trooperRoom				= null;			// where trooper goes when not in use
	public GameObject[]			ratchetRotations		= null;			// used to determined when the battle station stops spinning
	public GameObject[]			gooberLights			= null;			// the lights that are displayed when a goober is becoming active
	public GameObject[]			gooberLightGlows		= null;			// little spheres that turn on when active
	public Texture2D			lightOnTexture			= null;			// texture for glowing light
	public Texture2D			lightOffTexture			= null;			// texture for the non-glowing light
	public GameObject			lightTowerParent		= null;			// parent that rises up and down
	public GameObject			lightTowerUpLocator		= null;			// little objects to rotate through
	public GameObject			lightTowerDownLocator	= null;			// little objects to rotate through
	public GameObject			battleGateParent		= null;			// parent that rises up and down
	public GameObject			battleGateUpLocator		= null;			// up position
	public GameObject			battleGateDownLocator	= null;			// down position
	public GameObject			battleWheel				= null;			// the wheel that spins
	public GameObject[]			shortCameraTriggerGOs	= null;			// triggers for these longish rooms that tighten up the camera	

	// raw data
	protected bool				firstFrame;							// if true, we haven't had our first update() yet
	protected bool				loadBoot;							// if the boot scene is not loaded, go to it
	/// <summary>
	/// 0 roaming, 1 waiting to pop a goober, 2 goober out, 3 goober retreating, 4 whack session, 5
	/// room finished.
	/// </summary>
	protected int				ratchetMode;						// mode for the first 4 seconds
	protected Trigger			ratchetTrigger					= null;	// where the scratch guy has to wind up to start attacking
	protected RatchetCam		ratchetCam						= null;	// camera through the battle center
	protected float				ratchetStartTime;					// when did we start this leg of the journey
	protected Goober[]			gooberList						= null;	// goobs
	/// <summary>
	/// -1 when none is out. Otherwise it indexes gooberList, gooberStartLocations, gooberLights and
	/// gooberLightGlows, which all need at least 5 entries.
	/// </summary>
	protected int				activeGoober;						// which goober is currently out attacking
	/// <summary>
	/// Kept so the same goober is never picked twice in a row.
	/// </summary>
	protected int				prevActiveGoober;					// which goober is currently out attacking
	protected GooberSession		gooberSession					= null;	// while actively attacking a goober
	protected bool				passedAllFacts					= false;// found a way to combine the light and the battle station after trooper time

	// used to tweek the lighting
	protected Material[]		lightMaterials					= null;	// used to turn the lights on and off by updating the material

	// quaternion to rotate everything is sync
	protected Quaternion		diffRotationBetweenScratchNWheel;		// how to do the math

	// the triggers
	protected Trigger[]			shortCameraTriggers				= null;	// for triggering the short camera

	// ref
	protected TrooperRoom		trooperScript					= null;	// handles trooper confusion

	/// <summary> 
	/// Initializing stuff we can't do in the constructor 
	/// A magical Unity method, called when the object is loaded
	/// </summary>
	public void Awake()
	{
		loadBoot					= false;
		// With no boot object, Update loads V2_Boot first. If no start world was chosen,
		// WHACKAMOLE becomes the start.
		if ( GameObject.Find("BootGameObject") == null )
		{
			if (G.startWorld == G.GameWorldsEnum.EDITOR_VIEW)		
			{
				G.startWorld		= G.GameWorldsEnum.WHACKAMOLE;		//  this starting point basically!
			}
			loadBoot				= true;
		}

		// turn on lighting
		lightMaterials				= new Material[5];		
		for (int i = 0; i < 5; i++)
		{
			// gooberLights needs 5 entries with renderers. renderer.material gives each object its
			// own material, so each light switches alone.
			lightMaterials[i]		= gooberLights[i].renderer.material;
		}	
	}

	/// <summary> 
	/// Another magical method, called when the object becomes enabled and active
	/// </summary>
	public void Start()
	{
		firstFrame				= true;
		ratchetMode				= 0;
		passedAllFacts			= false;	
	}

	/// <summary> 
	/// This method is called by the Unity3D engine once per frame.
	/// Basically was the whole routine used to be.
	/// </summary>
	public void Update()
	{
		// bail
		if (loadBoot)
		{
			// Returns so nothing else runs this frame. loadBoot is cleared so the load is asked
			// for only once.
			Application.LoadLevel("V2_Boot");
			loadBoot				= false;
			return;
		}

		// do the first frame
		if (firstFrame)
		{
			// No return: the first frame also runs the rest of Update.
			DoFirstFrame();
		}

		if (App_Top_Root.callDoFrame)
		{
			int whichQuad			= G.player.DoFrame();
			G.cam.DoFrame(G.player, whichQuad);
		}

		// if we are done, do the finale thing
		if (ratchetMode == 0 && RFC.GetNumLeftInRoom() == 0)
		{
			ratchetMode				= 5;
			trooperScript.trooperTime	= true;
			RFC.StartNewRetentionLevel();
		}

		// if we are in the trigger, start the ratchet dance
		if (ratchetTrigger != null && ratchetTrigger.IsScratchInTrigger(G.player) && ratchetMode == 0)
		{
			// turn off stuff
			G.player.mouseRotationEnabled	= false;
			G.player.mouseTranslationEnabled	= false;
			G.player.throwingEnabled			= false;
			G.player.jumpingEnabled				= false;
			G.cam.interpolateRotation			= false;

			ratchetMode						= 1;
			ratchetStartTime				= Time.time;
			ratchetCam.Init(G.player);
			// Stores the inverse of the player's current facing, so the wheel starts at identity
			// and then follows the player's turns.
			diffRotationBetweenScratchNWheel	= Quaternion.Inverse(G.player.GetRotation());

			StartCoroutine(ActivateBattleStation(true));
			StartCoroutine(MoveScratchToBattleCenter());
		}

		// rotate the wheel
		if (ratchetMode > 0 && ratchetMode < 5)
		{
			battleWheel.transform.localRotation	= G.player.GetRotation() * diffRotationBetweenScratchNWheel;
		}

		// rotating through the battle stations
		if (ratchetMode > 0 && ratchetMode < 5)
		{
			// update the cams
			if (ratchetMode == 4)
				ratchetCam.DoFrame(G.player, this, activeGoober);
			else
				ratchetCam.DoFrame(G.player, this, -1);

			// if no one is out, spring one out every 1 second
			if (ratchetMode == 1 && activeGoober == -1 &&
				(Time.time - ratchetStartTime) > 1.0f)
			{
				do
				{
					// The int overload of Range excludes its upper bound, giving 0 to 4.
					// prevActiveGoober starts at -1, so the first pick always passes.
					activeGoober				= UnityEngine.Random.Range(0, 5);
				}
				while (activeGoober == prevActiveGoober);

				prevActiveGoober			= activeGoober;

				gooberList[activeGoober].DoBorn();
				ratchetMode				= 2;

				// initial position set
				if (activeGoober > -1)
					gooberList[activeGoober].DoFrame();
			}

			// if a goober is out, watch for a whack, wait up to 4 more seconds, then retreat (and try again)		
			if (ratchetMode == 2)
			{
				// Any mouse button or F counts as a whack, but only while the ratchet cam faces
				// the open goober.
				if (TAInput.GetMouseButtonDown(0) ||
					TAInput.GetMouseButtonDown(1) ||
					TAInput.GetMouseButtonDown(2) ||
					TAInput.GetKeyDown("f"))
				{
					// see that we are looking at the open goober
					if (ratchetCam.GetCurrentIdx() == activeGoober)
					{
						ratchetMode			= 4;
						gooberSession		= new GooberSession(gooberList[activeGoober], gooberStartLocations[activeGoober]);
					}
				}

				// The 4 s run from ratchetStartTime, which was set before the 1 s wait, so a
				// goober stays out about 3 s.
				if ((Time.time - ratchetStartTime) > 4.0f)
				{
					gooberList[activeGoober].DoSpitDie();
					ratchetMode				= 3;
				}

				// goober animator
				if (activeGoober > -1)
					gooberList[activeGoober].DoFrame();
			}

			// if the goober is leaving but it did not get whacked, watch for him to reach the bottom		
			if (ratchetMode == 3 && activeGoober > -1)
			{
				// Status 1 means the goober reached the bottom; the 1 s wait restarts from here.
				int gooberStatus			= gooberList[activeGoober].DoFrame();
				if (gooberStatus == 1)
				{
					ratchetMode				= 1;
					activeGoober			= -1;
					ratchetStartTime		= Time.time;
				}
			}

			// goober, gooberSession both animate
			if (ratchetMode == 4)
			{
				int whackStatus			= gooberSession.DoFrame();
				// 1 and 2 both end the session, whether the answer was right or wrong.
				if (whackStatus == 1 || whackStatus == 2)
				{
					gooberSession.Destroy();
					gooberSession				= null;

					gooberList[activeGoober].DoDie();
					ratchetMode				= 1;
					activeGoober			= -1;

					ratchetStartTime		= Time.time;

					// On the last fact, controls go back to the player, the station lowers and
					// trooper time starts.
					if (RFC.GetNumLeftInRoom() <= 0)
					{
						ratchetMode					= 5;

						// turn on stuff
						G.player.mouseRotationEnabled	= true;
						G.player.mouseTranslationEnabled	= true;
						G.player.throwingEnabled			= true;
						G.player.jumpingEnabled				= true;
						G.cam.interpolateRotation			= true;

						StartCoroutine(ActivateBattleStation(false));

						trooperScript.trooperTime	= true;
						RFC.StartNewRetentionLevel();
					}
				}
			}
		}

		DoGooberIsActive();
		DoGooberLights();

		// short cam stuff
		bool startShortCam					= false;

		// Set on every frame: the short cam is on while the player is in any of these triggers,
		// and off otherwise.
		for (int i = 0; i < shortCameraTriggers.Length; i++)
		{
			if (shortCameraTriggers[i].IsScratchInTrigger(G.player))
			{
				startShortCam				= true;
			}
		}

		if (startShortCam)
		{
			G.cam.StartShortCam();
		}
		else
		{
			G.cam.StopShortCam();
		}
	}

	/// <summary>
	/// sets up stuff that cannot be done in the constructor </summary>
	protected void DoFirstFrame()
	{
		// make sure scratch is posed right
		G.player.Enable();
		G.player.SetPosition(scratchStartLocation.transform.position);
		G.player.SetRotation(scratchStartLocation.transform.rotation);

		// add to the terrain either way
		TAUtils.AddColliders(sceneRoot.transform);

		// done
		firstFrame					= false;

		// triggers
		if (ratchetingTrigger == null)
		{
			ratchetTrigger			= null;
			// Without it, ratchetTrigger stays null and Update never starts the dance.
			TAError.Log("Hey, assign a ratchet trigger");
		}
		else
		{
			ratchetTrigger			= new Trigger(ratchetingTrigger);
		}

		ratchetCam					= new RatchetCam();

		// goobers
		gooberList					= new Goober[5];
		// gooberStartLocations needs at least 5 entries.
		for (int i = 0; i < 5; i++)
		{
			gooberList[i]			= new Goober(gooberStartLocations[i], i);
		}

		activeGoober				= -1;
		prevActiveGoober			= -1;

		// short cam stuff
		shortCameraTriggers		= new Trigger[shortCameraTriggerGOs.Length];
		for (int j = 0; j < shortCameraTriggerGOs.Length; j++)
		{
			shortCameraTriggers[j]	= new Trigger(shortCameraTriggerGOs[j]);	
		}

		// trooper
		trooperScript				= (TrooperRoom)GetComponent(typeof(TrooperRoom));

		// Starts the station lowering from the up locators toward the down locators.
		StartCoroutine(ActivateBattleStation(false));
	}

	/// <summary>
	/// Handle sets up and tears down for the goobie
	/// </summary>
	protected void DoGooberIsActive()
	{
		// Goobers follow gooberRoom's active flag; goober 0 is checked on behalf of all five.
		if (gooberRoom.active && !gooberList[0].IsActive())
		{
			for (int i = 0; i < 5; i++)
			{
				gooberList[i].Activate();
			}
		}

		if (!gooberRoom.active && gooberList[0].IsActive())
		{
			for (int i = 0; i < 5; i++)
			{
				gooberList[i].Deactivate();
			}
		}
	}

	/// <summary>
	/// Used to turn the goober lights on and off
	/// </summary>
	protected void DoGooberLights()
	{
		// reset them to off
		for (int i = 0; i < 5; i++)
		{
			// All are switched off first, then the active one back on, so at most one light is
			// lit.
			gooberLightGlows[i].active		= false;
			lightMaterials[i].mainTexture	= lightOffTexture;
		}

		// if one is active, light it
		if (activeGoober > -1)
		{
			gooberLightGlows[activeGoober].active		= true;
			lightMaterials[activeGoober].mainTexture	= lightOnTexture;
		}

		// also point all the lights at the camera
		for (int i = 0; i < 5; i++)
		{
			gooberLightGlows[i].transform.LookAt(G.cam.GetPosition());
		}
	}

	/// <summary> COROUTINE
	/// Makes the battle station come out and retract
	/// </summary>
	protected IEnumerator ActivateBattleStation(bool activate)
	{		
		float el						= Time.time;

		while (true)
		{
			// The gate takes 0.5 s and the light tower 2 s. At 1 s the gate is done and the tower
			// is halfway. The loop ends when both reach 1.
			float pc					= (Time.time - el) / 0.5f;
			float pc2					= (Time.time - el) / 2.0f;
			if (pc > 1.0f)
				pc						= 1.0f;
			if (pc2 > 1.0f)
				pc2						= 1.0f;

			// move the gate and the light tower

			if (activate)
			{
				battleGateParent.transform.localPosition	= Vector3.Lerp(battleGateDownLocator.transform.position, battleGateUpLocator.transform.position, pc);
				lightTowerParent.transform.localPosition	= Vector3.Lerp(lightTowerDownLocator.transform.position, lightTowerUpLocator.transform.position, pc2);
			}
			else
			{
				battleGateParent.transform.localPosition	= Vector3.Lerp(battleGateUpLocator.transform.position, battleGateDownLocator.transform.position, pc);
				lightTowerParent.transform.localPosition	= Vector3.Lerp(lightTowerUpLocator.transform.position, lightTowerDownLocator.transform.position, pc2);
			}

			// done
			if (pc == 1.0f && pc2 == 1.0f)
				break;

			// Resumes on the next frame.
			yield return 0;
		}

		// done
	}

	/// <summary> COROUTINE
	/// there is a 'point' we want scratch to land at, usually at a jump, for this challenge he should go there
	/// </summary>
	protected IEnumerator MoveScratchToBattleCenter()
	{
		float el						= Time.time;
		Vector3 from					= G.player.GetPosition();
		Vector3 to						= battleWheel.transform.position;
		// The player lands under the wheel's x and z at a fixed height of -0.13.
		to.y							= -0.13f;

		while (true)
		{
			// the current percentage
			float pc					= (Time.time - el) / 0.3f;	// time elapsed/total time (0.3 seconds)
			// At 0.15 s the player is halfway. The clamp makes the == 1.0f test below exact.
			if (pc < 0.0f)
				pc						= 0.0f;
			if (pc > 1.0f)
				pc						= 1.0f;

			G.player.SetPosition(Vector3.Lerp(from, to, pc));

			if (pc == 1.0f)
				break;

			yield return 0;
		}

		// done
	}
}
