/*
 * Runs the final battle scene with a mode number. Awake places Scratch at the start location,
 * hides the countdown and sets mode 0. Each Update counts played minutes, keeps the ambient loop
 * going, moves to mode 1 when Scratch enters room A, freezes updates at the checkpoint, and then
 * calls HandleMode. Modes 1, 3, 5 and 6 each last one call, mode 2 steps once a second, and mode 4
 * waits for the robot script to set 5.
 */
using UnityEngine;

// the scene controller of Machine basket 5, the final battle with the robot
public class GB_Machine_Final_script : MonoBehaviour
{
	public Texture2D c1;
	public Texture2D c2;
	public Texture2D c3;
	public Texture2D c4;
	public Texture2D c5;
	public static Texture2D[] countdownTextures;

	public static GameObject scratchWrapper = null;
	public static GameObject countdown;
	public static AudioSource s_audio;
	protected static Transform scratchForUnityTransform;

	public static int GB_Timeser = -1;
	public static float GB_Timeser_time = 0.0f;

	// 0 waiting for scratch, 1 wake the robot, 2 countdown, 3 battle starts, 4 battle,
	// 5 robot beaten (RobotAI_Final_Machine_script), 6 results, 7 done
	public static int finalMode = 0;
	public static int countdownIdx;
	public static float countdownTimer;


	// Method: Awake
	public void Awake()
	{
		s_audio = audio;
		// The inspector textures go into a static array so the static HandleMode can index them;
		// c1 is shown at count 1.
		countdownTextures = new Texture2D[] { c1, c2, c3, c4, c5 };

		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;

		scratchWrapper = GameObject.Find("ScratchWrapper");
		GB.scratchWrapper = scratchWrapper;
		scratchForUnityTransform = scratchWrapper.transform.FindChild("Scratch");

		GameObject scratchStartLoc = GameObject.Find("ScratchStartLocation");
		scratchWrapper.transform.localPosition = scratchStartLoc.transform.position;
		scratchWrapper.transform.localRotation = scratchStartLoc.transform.rotation;
		scratchWrapper.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		WalkScratch_script.WalkSpeed = 6.0f;
		WalkScratch_script.RunSpeed = 15.0f;

		AttenuateScratch_script.SynchronousAwake();

		GB.noUpdate = false;

		TAWindowBase.SetHints(1);

		ScoreControl_script.Healed();

		// -1 means the timeser is not read yet; Update fills it on its first frame that is not
		// paused.
		GB_Timeser = -1;
		GB_Timeser_time = Time.time;

		countdown = GameObject.Find("Countdown");
		countdown.active = false;

		finalMode = 0;
	}

	// Method: Update
	public void Update()
	{
		if (GB.noUpdate) {
			return;
		}

		if (GB_Timeser == -1) {
			GB_Timeser = LevelControl_script.GetTimeser();
		}

		// Adding 60 instead of restarting from now keeps the overrun, so a check at 60.3 s counts
		// one minute and the next comes due at 120 s.
		if (Time.time-GB_Timeser_time>=60.0f) {
			FileIO_script.IncrementTimeserStats_Minutes(GB_Timeser, 1);
			GB_Timeser_time += 60.0f;
		}

		// Clip, loop and volume are set on every frame, but Play is called only while the source
		// is stopped, so the loop is not restarted.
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
			// Later frames return early on noUpdate, but this frame still runs HandleMode.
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
			// Runs after the Update calls, so the scale set here is the one used when the frame is
			// drawn.
			scratchForUnityTransform.localScale = new Vector3(0.0625f, 0.0625f, 0.0625f);
		}
	}

	public static void HandleMode()
	{
		if (finalMode==1) {
			BattleControl_script.inFinalBattle = true;
			RobotAI_Final_Machine_script.Awaken();

			countdownTimer = Time.time;
			// Starting at 6 makes the first tick, after one second, show 5 with c5; ticks 4 to 1
			// follow, and the tick to 0 hides the countdown and moves to mode 3, about six seconds
			// in all.
			countdownIdx = 6;

			finalMode = 2;
		}

		// five, four ... one, a second each, then the robot asks
		if (finalMode==2) {
			if (Time.time-countdownTimer>=1.0f) {
				countdownIdx--;
				countdownTimer = Time.time;
				countdown.active = countdownIdx>0;

				if (countdownIdx>0) {
					// countdownIdx runs 5 to 1, so index countdownIdx - 1 covers 4 down to 0.
					countdown.guiTexture.texture = countdownTextures[countdownIdx-1];
					s_audio.PlayOneShot(SndC.C.countdown);
				}
				else {
					s_audio.PlayOneShot(SndC.C.countdownEnd);
					finalMode = 3;
				}
			}
		}

		if (finalMode==3) {
			RobotAI_Final_Machine_script.botMode = RobotAI_Final_Machine_script.BotModeEnum.OM_IDLE;
			finalMode = 4;
		}

		// Nothing in this class sets mode 5; mode 4 stays until it is set from outside.
		if (finalMode==5) {
			BattleControl_script.inFinalBattle = false;

			ScoreControl_script.RecordTimeserResults();
			finalMode = 6;
		}

		if (finalMode==6) {
			// The robot is hidden before the results frame is raised.
			RobotAI_Final_Machine_script.botWrapper.active = false;
			TAWindowBase.RaiseResultsFrame();
			finalMode = 7;
		}
	}
}
