using UnityEngine;

// the scene controller of Machine basket 5, the final battle with the robot
public class GB_Machine_Final_script : MonoBehaviour
{
	public Texture2D c1;
	public Texture2D c2;
	public Texture2D c3;
	public Texture2D c4;
	public Texture2D c5;
	public static Texture2D c1_s;
	public static Texture2D c2_s;
	public static Texture2D c3_s;
	public static Texture2D c4_s;
	public static Texture2D c5_s;


	
	private static GameObject objSceneRoot;

	public static GameObject scratchWrapper = null;
	public static GameObject scratchStartLoc = null;

	public static int GB_Timeser = -1;
	public static float GB_Timeser_time = 0.0f;

	public static GameObject countdown;

	public static AudioSource s_audio;

	protected static Transform scratchForUnityTransform;

	// 0 waiting for scratch, 1 wake the robot, 2 countdown, 3 battle starts, 4 battle,
	// 5 robot beaten (RobotAI_Final_Machine_script), 6 results, 7 done
	public static int finalMode = 0;
	public static int countdownIdx;
	public static float countdownTimer;


	public static bool wonFinalBattle;


	// Method: Awake
	public void Awake()
	{
		s_audio = audio;

		c1_s = c1;
		c2_s = c2;
		c3_s = c3;
		c4_s = c4;
		c5_s = c5;


		SynchronousAwake();
	}
	
	public static void SynchronousAwake()
	{
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;


		scratchWrapper = GameObject.Find("ScratchWrapper");
		GB.scratchWrapper = scratchWrapper;
		scratchForUnityTransform = scratchWrapper.transform.FindChild("Scratch");
		if (scratchForUnityTransform==null) {
			GB.SSDebug("scratchForUnityTransform == null");
		}

		scratchStartLoc = GameObject.Find("ScratchStartLocation");
		if (scratchStartLoc==null) {
			GB.SSDebug("scratchStartLoc == null");
		}

		Vector3 posOffset = scratchStartLoc.transform.position;
		Quaternion rotOffset = scratchStartLoc.transform.rotation;
		scratchWrapper.transform.localPosition = new Vector3(posOffset.x, posOffset.y, posOffset.z);
		scratchWrapper.transform.localRotation = new Quaternion(rotOffset.x, rotOffset.y, rotOffset.z, rotOffset.w);
		scratchWrapper.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		WalkScratch_script.WalkSpeed = 6.0f;
		WalkScratch_script.RunSpeed = 15.0f;

		AttenuateScratch_script.SynchronousAwake();

		GB.noUpdate = false;


		TAWindowBase.SetHints(1);


		objSceneRoot = GameObject.Find("SceneRoot");
		if (objSceneRoot != null) {
			RecursivelyAddColliders(objSceneRoot.transform);
		}
		else {
			GB.SSDebug("could not find SceneRoot");
		}


		GameOptions gameOptions = FileIO_script.GetCurrentOptions();
		if (gameOptions!=null) {
			Color col;
			col = new Color(gameOptions.brightness, gameOptions.brightness, gameOptions.brightness, 1.0f);
			RenderSettings.ambientLight = col;
			Shader.SetGlobalFloat("_BrightnessOption", gameOptions.brightness/2.0f+0.25f);
			Shader.SetGlobalFloat("_NewShadowFactor", 1.0f);
			Shader.SetGlobalFloat("_ScratchAlphaFac", 1.0f);
		}

		ScoreControl_script.Healed();


		GB_Timeser = -1;
		GB_Timeser_time = Time.time;


		countdown = GameObject.Find("Countdown");
		countdown.active = false;


		finalMode = 0;
	}

	protected static void RecursivelyAddColliders(Transform node)
	{
		GameObject objGameObject = node.gameObject;

		string name = objGameObject.name;
		bool doing = false;
		for(int i=0; i<name.Length-2; i++) {
			if (name.Substring(i, 3).Equals("_c_")) {
				doing = true;
			}
		}
		for(int i=0; i<name.Length-3; i++) {
			if (name.Substring(i, 4).Equals("_rc_")) {
				doing = true;
			}
		}

		if (doing) {
			if (objGameObject.GetComponent(typeof(MeshCollider)) == null) {
				objGameObject.AddComponent(typeof(MeshCollider));
			}
		}

		// Traverse children
		foreach (Transform childNode in node) {
			RecursivelyAddColliders(childNode);
		}
	}
	
	float minfps=1000.0f;

	// Method: Update
	public void Update()
	{
		if (GB.noUpdate) {
			return;
		}

		float fpsNow = 1.0f/Time.smoothDeltaTime;
		if (fpsNow<GB.fpsMin) GB.fpsMin = fpsNow;
		if (fpsNow>GB.fpsMax) if (fpsNow<10000.0f) GB.fpsMax = fpsNow;
		if (fpsNow<10000.0f) GB.fpsTotal += fpsNow;
		GB.framesTotal++;

		if (Time.time>10.0f) {
			if (fpsNow<minfps) {
				minfps = fpsNow;
			}
		}
		if (GB.debugBuild) {
			guiText.text = ""+fpsNow.ToString("#,##0.0 : ")+minfps.ToString("#,##0.0");
		}
		else {
			guiText.text = "";
		}


		if (GB_Timeser == -1) {
			GB_Timeser = LevelControl_script.GetTimeser();
		}

		if (Time.time-GB_Timeser_time>=60.0f) {
			FileIO_script.IncrementTimeserStats_Minutes(GB_Timeser, 1);
			GB_Timeser_time += 60.0f;
		}


		audio.clip = SndM.M.machineAmbient;
		audio.loop = true;
		audio.volume = 0.25f;
		if (!audio.isPlaying) {
			audio.Play();
		}


		if (finalMode==0) {
			if (TriggerTest_Machine_script.inTrigger_RoomA) {
				finalMode = 1;
			}
		}

		if (TriggerTest_Machine_script.inTrigger_Checkpoint) {
			GB.noUpdate = true;
			TAWindowBase.RaiseCheckpoint();
			GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
		}


		HandleMode();
	}


	// Method: LateUpdate
	public void LateUpdate()
	{
		if (scratchForUnityTransform) {
			scratchForUnityTransform.localScale = new Vector3(0.0625f, 0.0625f, 0.0625f);
		}
	}

	public static void HandleMode()
	{
		if (finalMode==1) {
			BattleControl_script.inFinalBattle = true;
			RobotAI_Final_Machine_script.Awaken();

			countdownTimer = Time.time;
			countdown.guiTexture.texture = c5_s;
			countdownIdx = 6;

			finalMode = 2;
		}



		if (finalMode==2) {
			if (Time.time-countdownTimer>=1.0f) {
				countdownIdx--;
				countdownTimer = Time.time;
				countdown.active = true;

				if (countdownIdx<=0) {
					countdown.active = false;
				}
				else {
					if      (countdownIdx==5) {
						countdown.guiTexture.texture = c5_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==4) {
						countdown.guiTexture.texture = c4_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==3) {
						countdown.guiTexture.texture = c3_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==2) {
						countdown.guiTexture.texture = c2_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
					else if (countdownIdx==1) {
						countdown.guiTexture.texture = c1_s;
						s_audio.PlayOneShot(SndC.C.countdown);
					}
				}

				if (countdownIdx==0) {
					s_audio.PlayOneShot(SndC.C.countdownEnd);
					finalMode = 3;
				}
			}
		}



		if (finalMode==3) {
			RobotAI_Final_Machine_script.botMode = RobotAI_Final_Machine_script.BotModeEnum.OM_IDLE;
			finalMode = 4;
		}


		if (finalMode==4) {
		}


		if (finalMode==5) {
			BattleControl_script.inFinalBattle = false;

			ScoreControl_script.RecordTimeserResults();
			finalMode = 6;
		}


		if (finalMode==6) {
			wonFinalBattle = ScoreControl_script.DidWeWinFinalBattle();

			RobotAI_Final_Machine_script.botWrapper.active = false;
			TAWindowBase.RaiseResultsFrame();
			finalMode = 7;
		}
	}
}
