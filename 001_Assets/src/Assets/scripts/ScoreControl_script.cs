/*
 * Keeps the shared static state of three boss battles: a mini boss needing three right answers, a
 * basket boss needing nine, and a final boss asking each of the twelve timesees once. Each Start
 * method resets counters, picks the battle's facts and raises the boss HUD; the Get methods return
 * the fact for the current factIdx, and the answer callbacks advance factIdx, update HUD
 * percentages and adjust the answer time. Update runs the countdown bar for the open fact. The
 * instance Awake must run before any sound plays, and RecordTimeserResults saves a final battle's
 * outcome.
 */
using UnityEngine;
using System.Collections;

public class ScoreControl_script : MonoBehaviour {
	//// STATIC VARIABLES ////
	public static bool battleInProgress;
	public static int battleTypeInProgress; // 0 = mini boss (1st & 2nd), 1 = basket boss
	public enum BattleTypeInProgress { GLADIATOR = 0 }; // the mini boss battles in the battle rooms
	public static bool factInProgress;
	protected static float startFactTime;
	protected static int numAnsweredCorrectly;
	protected static int numToAnswerCorrectly;
	protected static int numDigitsInAnswer;
	public static bool won;
	public static bool timeRanOut;
	protected static int numLives = 10;
	protected static int numBlasts;
	public static AudioSource s_audio;
	protected static bool freezeCountdownBar;
	protected static int timeseeFirst;
	protected static int timeseeSecond;
	protected static int timeseeThird;
	protected static int timeserFirst;
	protected static int timeserSecond;
	protected static int timeserThird;
	/// <summary>
	/// All six orderings of the indices 0, 1 and 2, used to shuffle the three basket timesees.
	/// </summary>
	protected static int[,] permutationList = new int[,] {
		{0,1,2}, {0,2,1}, {1,0,2}, {1,2,0}, {2,0,1}, {2,1,0} };
	protected static int[] battleTimesee;
	protected static int battleTimeser;
	protected static int factIdx;
	
	public static float baseAnswerTime;
	public static float currAnswerTime;

	public AudioClip startMiniBossBattleSound;
	public AudioClip stopMiniBossBattleSound;
	
	public static void StartMiniBossBattle(int battleRoomIdx) { // 0 = first quarter, 1 = second quarter
		battleInProgress = true;
		battleTypeInProgress = 0; // 0 - Mini Boss
		numAnsweredCorrectly = 0;
		numToAnswerCorrectly = 3;
		factIdx = 0;
		
		DetermineMiniBossBattleFacts(battleRoomIdx);
		
		TAWindowBase.RaiseGameHUD(1); // Boss (blue background)
		GameHUD_Boss.percentageRight = 1.0f;
		GameHUD_Boss.percentageWrong = 1.0f;
		TAWindowBase.SetHints(3);
		// Lives depend on the world: 10 in world 0 and 20 in worlds 1 and 2; any other world keeps
		// the previous value.
		switch (FileIO_script.GetCurrentWorld()) {
		case 0:
			numLives = 10;
			break;
		case 1:
			numLives = 20;
			break;
		case 2:
			numLives = 20;
			break;
		}
	}
	
	public static void EndMiniBossBattle() {
		battleInProgress = false;
		GameHUD_Boss.lowerFrame = true;
		// Marks the pair of the third fact, the one taken from the current basket, as completed.
		FileIO_script.SetFactPair_Completed(timeserThird, timeseeThird);
		TAWindowBase.SetHints(1);
	}
	
	public static void StartFact(int answer) {
		// The digit count feeds the extra time in Update: 7 gives 1, 42 gives 2, and 144 or any
		// larger answer gives 3.
		numDigitsInAnswer = 3;
		if (answer < 100) {
			numDigitsInAnswer = 2;
		}
		if (answer < 10) {
			numDigitsInAnswer = 1;
		}
		factInProgress = true;
		RestartCountdownBar();
	}
	
	public static void RestartCountdownBar() {
		freezeCountdownBar = false;
		timeRanOut = false;
		startFactTime = Time.time;
		GameHUD_Boss.percentageWrong = 1.0f;
	}
	
	public static void EndFact() {
		factInProgress = false;
	}

	public static void GotAnswerRight() {
		// numAnsweredCorrectly is -1 only after GotAnswerWrong, so a right answer after a miss
		// restarts at the first fact and counts up from 0. For example, right, right, wrong, right
		// leaves factIdx 0 and numAnsweredCorrectly 0.
		if (numAnsweredCorrectly == -1) {
			factIdx = 0;
		} else {
			factIdx++;
		}

		numAnsweredCorrectly++;
		freezeCountdownBar = true;
		// For the mini boss, three right answers move the bar through 2/3, 1/3 and 0.
		GameHUD_Boss.percentageRight = 1.0f - ((float) numAnsweredCorrectly / (float) numToAnswerCorrectly);
	
		if (numAnsweredCorrectly >= numToAnswerCorrectly) {
			AudioUtils_script.PlayDelayed(s_audio, SndC.C.miniBasketBossPass, Time.time + 0.75f, 0.20f);
			won = true;
			battleInProgress = false;
		}
	
		if (battleTypeInProgress == 0) { // 0 - Mini Boss
			AudioUtils_script.PlayDelayed(s_audio, SndC.C.correctMiniFinal, Time.time + 0.125f);
		} else {
			s_audio.PlayOneShot(SndC.C.correctBasket, 0.5f);
		}
		// Right answers shorten the time by 10 percent, down to baseAnswerTime. GotAnswerWrong
		// lengthens it by 25 percent with no cap. With a base of 5, a miss gives 6.25, and the
		// following right answers give 5.625, 5.0625 and then 5.
		currAnswerTime *= 0.9f;
		if (currAnswerTime < baseAnswerTime) {
			currAnswerTime = baseAnswerTime;
		}
	}
	
	public static void GotAnswerWrong() {
		s_audio.PlayOneShot(SndC.C.wrong2);
		freezeCountdownBar = true;
		// -1 tells the next GotAnswerRight to restart the sequence, and the HUD bar is refilled to
		// match.
		numAnsweredCorrectly = -1;
		GameHUD_Boss.percentageRight = 1.0f;
		currAnswerTime *= 1.25f;
	}

	public static int[] gotRight;
	/// <summary>
	/// gotRight must already have been allocated by DetermineFinalBattleFacts; timesee is clamped
	/// to 1..12 so it indexes slot timesee-1.
	/// </summary>
	public static void GotFinalAnswerRight(int timesee) {
		if (timesee < 1)   timesee = 1;
		if (timesee > 12)  timesee = 12;
		gotRight[timesee-1] = 1;
		AnsweredFinalAnswer();

		FileIO_script.IncrementFactPair_Attempts(battleTimeser, timesee);
		FileIO_script.IncrementFactPair_Successes(battleTimeser, timesee);
		
		AudioUtils_script.PlayDelayed(s_audio, SndC.C.correctMiniFinal, Time.time + 0.125f);
	}
	
	public static void GotFinalAnswerWrong(int timesee) {
		if (timesee < 1)   timesee = 1;
		if (timesee > 12)  timesee = 12;
		gotRight[timesee-1] = 0;
		AnsweredFinalAnswer();

		FileIO_script.IncrementFactPair_Attempts(battleTimeser, timesee);
	}
		
	public static void AnsweredFinalAnswer() {
		// factIdx counts answered facts, right or wrong, so won here only means all twelve were
		// answered; DidWeWinFinalBattle checks that each one was right.
		factIdx++;
		freezeCountdownBar = true;
		GameHUD_Boss.percentageRight = 1.0f - ((float) factIdx / 12f);
		if (factIdx == 12) {
			won = true;
			battleInProgress = false;
		}
	}
	
	public static bool recycleWorld;
	public static bool GotBlasted() {
		bool lost = false;

		numBlasts++;
		TAWindowBase.RaiseGameHUD(2); // Health (green background)
		// With numLives 10, each blast removes 0.1 of the health bar. The blast count also ends
		// the battle at numLives blasts, even if the float sum stays slightly above zero.
		GameHUD_Health.percentageHealth -= 1.0f / numLives;
		if ((numBlasts >= numLives) || (GameHUD_Health.percentageHealth <= 0.0f)) {
			battleInProgress = false;
			won = false;
			lost = true;
			EndFact();
		}
		return lost;
	}
	
	public static void Healed() {
		// Only the blast count and the health HUD display state are reset; percentageHealth is
		// left as it is.
		numBlasts = 0;
		GameHUD_Health.lowerFrame = true;
		GameHUD_Health.whichColor = 0; // green
		GameHUD_Health.blink = false;
	}

	
	public static void StartBasketBossBattle() {
		battleInProgress = true;
		battleTypeInProgress = 1; // 1 - Basket Boss
		numAnsweredCorrectly = 0;
		numToAnswerCorrectly = 9;
		factIdx = 0;
		DetermineBasketBattleFacts();
		
		TAWindowBase.RaiseGameHUD(1); // Boss (blue background)
		GameHUD_Boss.percentageRight = 1.0f;
		GameHUD_Boss.percentageWrong = 1.0f;
		TAWindowBase.SetHints(3);
	}

	public static void EndBasketBossBattle() {
		battleInProgress = false;
		GameHUD_Boss.lowerFrame = true;
		TAWindowBase.SetHints(1);
	}

	
	public static void StartFinalBossBattle() {
		battleInProgress = true;
		numAnsweredCorrectly = 0;
		numToAnswerCorrectly = 12;
		factIdx = 0;
		DetermineFinalBattleFacts();
		
		TAWindowBase.RaiseGameHUD(1); // Boss (blue background)
		GameHUD_Boss.percentageRight = 1.0f;
		GameHUD_Boss.percentageWrong = 1.0f;
		TAWindowBase.SetHints(3);
		// Unlike the other battles, the final battle starts the answer time back at
		// baseAnswerTime.
		currAnswerTime = baseAnswerTime;
	}
	
	public static void EndFinalBossBattle() {
		battleInProgress = false;
		GameHUD_Boss.lowerFrame = true;
		TAWindowBase.SetHints(1);
	}

	public static void EndAllBattles() {
		battleInProgress = false;
		factInProgress = false;
		GameHUD_Boss.lowerFrame = true;
		TAWindowBase.SetHints(1);
		ElevatorAI_Machine_script.mode = -1;
		MiniBossAI_Lava_script.mode = -1;
		WalkScratch_script.stopThinking = true;
		AnswerInput_script.answered = false;
		timeRanOut = false;
		FollowScratch_script.interpolateHeight = true;
	}
	
	public void Awake() {
		// s_audio is what every static sound call in this class plays through.
		s_audio = audio;
		recycleWorld = false;
	}
	
	public static void SynchronousAwake() {
		// Loads the stored base answer time, which serves as both the floor and the starting value
		// of currAnswerTime.
		baseAnswerTime = FileIO_script.GetBaseAnswerTime();
		currAnswerTime = baseAnswerTime;
	}

	public void Update() {
		// Check time when battle running
		if (factInProgress && !freezeCountdownBar) {
			float deltaT = Time.time - startFactTime;
			float extraTime = 0.0f;
			// Each digit past the first adds 0.625 s. With currAnswerTime 5 and a 3-digit answer
			// the limit is 6.25 s, so at 3.125 s the bar shows 0.5.
			if (numDigitsInAnswer > 1) {
				extraTime += (0.625f * (numDigitsInAnswer - 1));
			}
			float auxAnswerTime = currAnswerTime + extraTime;
			float percentage = 1.0f - (deltaT / (auxAnswerTime));
			GameHUD_Boss.percentageWrong = percentage;
			if (percentage <= 0.0f) {
				timeRanOut = true;
			}
			// An active shell frame or shell top also counts as running out of time.
			if ((ShellControl_script.ShellFrame.active) || (ShellControl_script.ShellTop.active)) {
				timeRanOut = true;
			}
		}
	}
	
	public static void DetermineMiniBossBattleFacts(int battleRoomIdx) {
		int timeser = LevelControl_script.GetTimeser();

		// All three facts start on the current timeser; only the checkpoint-1 cases below step the
		// first two back to the previous timeser.
		timeserThird = timeserSecond = timeserFirst = timeser;
		
		int currCheckpointReached = FileIO_script.GetWhichCheckpointReached();
		// The checkpoint is clamped to 1..4 and used as row checkpoint-1 of the basket order
		// tables.
		if (currCheckpointReached < 1) currCheckpointReached = 1;
		if (currCheckpointReached > 4) currCheckpointReached = 4;
			
		// Room 0 asks the first two timesees of the previous basket and the first of the current
		// one. Room 1 asks the second of the previous basket and the first two of the current one.
		// Room 2 asks all three of the current basket.
		if (battleRoomIdx == 0) {
			timeseeThird = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1, 0];
			// At checkpoint 1 the previous basket is row 3 of the previous timeser, hence the
			// decrements. When the timeser was skipped to, the current basket's first timesee is
			// used instead.
			if (currCheckpointReached == 1) {
				if (GB.currentTimeserWasSkippedTo) {
					timeseeFirst = LevelControl_script.timeseeOrderbyBasket[0, 0];
					timeseeSecond = LevelControl_script.timeseeOrderbyBasket[0, 0];
				} else {
					timeseeFirst = LevelControl_script.timeseeOrderbyBasket[3, 0];
					timeseeSecond = LevelControl_script.timeseeOrderbyBasket[3, 1];
					timeserFirst--;
					timeserSecond--;
				}
			} else {
				timeseeFirst = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1-1, 0];
				timeseeSecond = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1-1, 1];
			}
		} else if (battleRoomIdx == 1) {
			timeseeSecond = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1, 0];
			timeseeThird = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1, 1];
			if (currCheckpointReached == 1) {
				if (GB.currentTimeserWasSkippedTo) {
					timeseeFirst = LevelControl_script.timeseeOrderbyBasket[0, 0];
				} else {
					timeseeFirst = LevelControl_script.timeseeOrderbyBasket[3, 1];
					timeserFirst--;
				}
			} else {
				timeseeFirst = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1-1, 1];
			}
		} else if (battleRoomIdx == 2) {
			timeseeFirst = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1, 0];
			timeseeSecond = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1, 1];
			timeseeThird = LevelControl_script.timeseeOrderbyBasket[currCheckpointReached-1, 2];
		}
		
		// Repeat mode re-picks the timesees from the repeat table using the repeat basket marker.
		// The previous basket is read from columns 1 and 2, and the first basket's review facts
		// are set to timesee 1; the timesers are not changed here.
		if (FileIO_script.IsRepeat()) { // If in repeat mode, then use current repeat basket marker to decide which random problem to ask		
			currCheckpointReached = FileIO_script.GetRepeatBasketMarker();
			if (currCheckpointReached < 1) currCheckpointReached = 1;
			if (currCheckpointReached > 4) currCheckpointReached = 4;

			if (battleRoomIdx == 0) {
				if (currCheckpointReached == 1) {
					timeseeFirst = 1;
					timeseeSecond = 1;
				} else {
					timeseeFirst = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1-1, 1];
					timeseeSecond = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1-1, 2];
				}
				timeseeThird = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, 0];
			} else if (battleRoomIdx == 1) {
				if (currCheckpointReached == 1) {
					timeseeFirst = 1;
				} else {
					timeseeFirst = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1-1, 2];
				}
				timeseeSecond = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, 0];
				timeseeThird = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, 1];
			} else if (battleRoomIdx == 2) {
				timeseeFirst = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, 0];
				timeseeSecond = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, 1];
				timeseeThird = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, 2];
			}
			
			// If we're missing one of the timesees for this adventure into a basket, choose one at random from those which were passed off
			if (timeseeFirst == 0)  timeseeFirst = FileIO_script.GetRandomRepeatTimeseeThatWasPassedOff();
			// A -1 from the random pick falls back to the current repeat row's entry in column
			// battleRoomIdx.
			if (timeseeFirst == -1) timeseeFirst = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, battleRoomIdx];
			if (timeseeSecond == 0)  timeseeSecond = FileIO_script.GetRandomRepeatTimeseeThatWasPassedOff();
			if (timeseeSecond == -1) timeseeSecond = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, battleRoomIdx];
			if (timeseeThird == 0)  timeseeThird = FileIO_script.GetRandomRepeatTimeseeThatWasPassedOff();
			if (timeseeThird == -1) timeseeThird = FileIO_script.repeatTimeseeOrderByBasket[currCheckpointReached-1, battleRoomIdx];
		}	
	}
	
	public static int GetMiniBossBattleTimesee() {
		int answer;
		// factIdx 0, 1 and 2 map to the three facts; any other value, such as 3 after the third
		// right answer, falls back to the first.
		switch (factIdx) {
		case 0:
			answer = timeseeFirst;
			break;
		case 1:
			answer = timeseeSecond;
			break;
		case 2:
			answer = timeseeThird;
			break;
		default: 
			answer = timeseeFirst;
			break;
		}
		return answer;
	}

	public static int GetMiniBossBattleTimeser() {
		int answer;
		switch (factIdx) {
		case 0:
			answer = timeserFirst;
			break;
		case 1:
			answer = timeserSecond;
			break;
		case 2:
			answer = timeserThird;
			break;
		default: 
			answer = timeserFirst;
			break;
		}
		return answer;
	}
	
	public static void DetermineBasketBattleFacts() {
		battleTimesee = new int[9];
		
		// Room 2 gives the current basket's three timesees and leaves timeserFirst at the current
		// timeser.
		DetermineMiniBossBattleFacts(2); // Final
		battleTimeser = timeserFirst;
		
		// Three random orderings of 0..2 fill the nine slots, so each timesee is asked exactly
		// three times, once in each group of three. Random.Range with ints excludes 6, so rows
		// 0..5 are picked; for example, row 3 gives second, third, first.
		for (int idx = 0; idx < 3; idx++) {
			int rand = Random.Range(0, 6);
			battleTimesee[idx*3 + 0] = permutationList[rand, 0];
			battleTimesee[idx*3 + 1] = permutationList[rand, 1];
			battleTimesee[idx*3 + 2] = permutationList[rand, 2];
		}
		for (int idx = 0; idx < 9; idx++) {
			// The codes 0..2 are replaced in place; each slot is visited once, so a timesee whose
			// value is 0..2 is not remapped again.
			switch (battleTimesee[idx]) {
			case 0:
				battleTimesee[idx] = timeseeFirst;
				break;
			case 1:
				battleTimesee[idx] = timeseeSecond;
				break;
			case 2:
				battleTimesee[idx] = timeseeThird;
				break;
			}
		}
	}
	
	public static int GetBasketBattleTimesee() {
		int answer = factIdx;
		// Clamped to 0..8 to stay inside the nine-entry array.
		if (answer < 0)  answer = 0;
		if (answer > 8)  answer = 8;
		return battleTimesee[answer];
	}

	public static int GetBasketBattleTimeser() {
		return battleTimeser;
	}

	public static ArrayList finalBattleFacts;

	
	public static void DetermineFinalBattleFacts() {
		DetermineMiniBossBattleFacts(2);
		battleTimeser = timeserFirst;

		finalBattleFacts = new ArrayList();
		gotRight = new int[12];
		// The pool holds timesees 1..12, and every gotRight slot starts at 0.
		for (int idx = 0; idx < 12; idx++) {
			finalBattleFacts.Add(idx+1);
			gotRight[idx] = 0;
		}
	}
	
	public static int GetFinalBossBattleTimesee() {
		int howManyLeft = finalBattleFacts.Count;
		// Draws without replacement; after all twelve draws it returns 1.
		if (howManyLeft <= 0)  return 1;
		int index = Random.Range(0, howManyLeft);
		int answer = (int) finalBattleFacts[index];
		finalBattleFacts.RemoveAt(index);
		return answer;
	}
	
	public static int GetFinalBossBattleTimeser() {
		return battleTimeser;
	}
		
	public static bool DidWeWinFinalBattle() {
		bool allRight = true;
		for (int idx = 0; idx < 12; idx++) {
			if (gotRight[idx] == 0) {
				allRight = false;
			}
		}
		return allRight;
	}
	
	public static void RecordTimeserResults() {
		FileIO_script.IncrementTimeserStats_Attempts(battleTimeser);
		
		bool allRight = true;
		for (int idx = 0; idx < 12; idx++) {
			if (gotRight[idx] == 0) {
				allRight = false;
			}
		}
		
		// A fully correct battle finishes the timeser and resets to basket 1. After five timesers
		// worked through, or in the FREE version, recycleWorld is set. Otherwise the world
		// advances by one, capped at 2, with an expired PILOT going back to world 0.
		if (allRight) {
			FileIO_script.SetTimeserStats_Finished(battleTimeser);
			FileIO_script.SetWhichCheckpointReached(1); // Basket 1
			FileIO_script.SetRepeat(false);
			if ((FileIO_script.NumTimesersWorkedThrough() >= 5) ||
				(GB.gameVersion == GB.GameVersionEnum.FREE)) {
				recycleWorld = true;
			} else {
				int currWorld = FileIO_script.GetCurrentWorld();
				currWorld++;
				if (currWorld > 2) {
					currWorld = 2;
				}
	            switch (GB.gameVersion) {
	            case GB.GameVersionEnum.ASSEMBLY:
					break;
	            case GB.GameVersionEnum.PILOT:
					if (GB.ExpiredVersion()) currWorld = 0;
	            	break;
	            case GB.GameVersionEnum.FREE:
					currWorld = 0;
	            	break;
	            }
				FileIO_script.SetCurrentWorld(currWorld);				
			}
			GB.currentTimeserWasSkippedTo = false;
		} else {
			// Otherwise repeat mode is entered for this timeser, flagging each timesee whose
			// gotRight entry is 0, and the repeat markers are computed from those flags.
			FileIO_script.SetRepeat(true);
			FileIO_script.SetRepeatTimeser(battleTimeser);
			for (int idx = 0; idx < 12; idx++) {
				FileIO_script.SetRepeatTimesee(idx+1, (gotRight[idx] == 0));
			}
			FileIO_script.ComputeRepeatMarkers();
			GB.currentTimeserWasSkippedTo = true;
		}
		
		// The save is flushed in both cases.
		FileIO_script.FlushCurrentGame();
	}
}
