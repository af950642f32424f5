using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The Lava's baskets from the program's start: a saved game "Ada" in world 2 at a checkpoint is chosen in the shell
// and Go loads GetBasketName's "Lava<checkpoint>". The test sends the triggers' messages as Unity's physics would.
public class LavaLevelTests {
	static void ToLava(int checkpoint, int finishedTimesers = 0) {
		GameFileContents ada = new GameFileContents("Ada");
		ada.whichCheckpointReached = checkpoint;
		ada.currentWorld = 2;
		// timeserOrder holds 1-based timeser numbers, so 1 is taken to index timeserStats; the
		// first n in play order are marked done.
		for (int i = 0; i < finishedTimesers; i++) ada.timeserStats[ada.timeserOrder[i] - 1].finished = 1;
		Fresh.PlaySaved(ada);
	}

	static void ToLava5() { ToLava(5); }

	// Scratch walks into a dragon head room (0-2): its head opens on the card; he throws each dragonfly's ball into
	// the jaw and answers the card: the head drops the card and the room's dragonfly waits on its rock. He steps on
	// the rock and into the mini boss's trigger.
	static void ToTheDragonfly(int room) {
		// Rooms 0 to 2 are the letters A to C in the objects' names.
		string r = "ABC".Substring(room, 1);
		Fresh.Enter("Trigger_Battle" + r);
		Fresh.ThrowEveryBundle(i => "lowerJaw" + "ABC"[i] + "_c_");
		Fresh.Type(Fresh.Shown(Fresh.Card));
		// Time for the head to drop the card and the dragonfly to reach its rock.
		Program.Frames(200);
		Program.Command("touch ScratchWrapper Rock" + r + "1_c_");
		Fresh.Enter("Trigger_MiniBoss" + r);
	}

	// In each of Lava1's three rooms the card, then the dragonfly's three facts on its rock; the third room's win opens
	// the boss door to the basket dragon (nine facts), whose key raises the checkpoint: checkpoint 2 is saved and
	// Lava2 loads.
	[Fact]
	public void Lava1sRoomsAndItsDragonLeadToTheCheckpoint() {
		ToLava(1);
		Assert.Equal("Lava1", Engine.loadedLevelName);
		for (int room = 0; room < 3; room++) {
			ToTheDragonfly(room);
			Assert.True(ScoreControl_script.battleInProgress);
			Fresh.Answer(() => GB_Lava_script.scratchCanUnlockIdx == room + 1, Fresh.MiniCard);
			Assert.Equal(room + 1, GB_Lava_script.scratchCanUnlockIdx);
			// The barriers are numbered from 3: room 0's is InvisibleForce3.
			Assert.Null(GameObject.Find("InvisibleForce" + (room + 3) + "_c_"));   // its barrier is down
		}
		Fresh.Enter("Trigger_DoorBoss");
		Assert.True(DragonAI_Lava_script.dragonWrapper.active);
		Fresh.Answer(() => Key_Lava_script.keyWrapper.active, Fresh.DragonBelly);
		Assert.Equal(4, Key_Lava_script.battleLocationIdx);
		StringWriter log = new StringWriter();
		// The log is swapped in just before the key, so it holds only the loads the key starts.
		Engine.Log = log;
		Fresh.Enter("KeyWrapper");
		Program.Frames(60);
		Assert.True(TAWindowBase.isActiveCheckpoint);
		Program.Frames(180);
		Assert.Contains("[level] Lava2", log.ToString());
		Assert.Equal(2, FileIO_script.GetWhichCheckpointReached());
		Assert.Empty(Engine.Exceptions);
	}

	// Each wrong answer to the dragonfly sends it back and costs a twentieth of Scratch's health: the twentieth brings
	// the TRY AGAIN cover, which reloads the basket from its start.
	[Fact]
	public void TheLastWrongAnswerBringsTheTryAgainCoverWhichReloadsTheBasket() {
		ToLava(1);
		ToTheDragonfly(0);
		// The third argument makes every answer wrong.
		Fresh.Answer(() => TAWindowBase.isActiveRestartDied, Fresh.MiniCard, () => true);
		// Twenty wrong answers at a twentieth each leave no health: 1 - 20 * 0.05 = 0.
		Assert.InRange(GameHUD_Health.percentageHealth, -0.01f, 0.01f);
		Program.Frames(30);
		Assert.Contains(Engine.Drawn, d => d.text == "TRY AGAIN!");
		StringWriter log = new StringWriter();
		Engine.Log = log;
		Program.Frames(200);
		Assert.Contains("[level] Lava1", log.ToString());
		// The reload starts the basket with no room won.
		Assert.Equal(0, GB_Lava_script.scratchCanUnlockIdx);
		Assert.Empty(Engine.Exceptions);
	}

	// Lava5 loads and runs: the lavas flow (their texture slides), and each fire blast copied from FlameThrowerForVents
	// turns its flames on and off.
	[Fact]
	public void Lava5LoadsWithFlowingLavaAndCyclingFlames() {
		ToLava5();
		Assert.Equal("Lava5", Engine.loadedLevelName);
		// The template is no longer found by that name; the vent below is one of its copies.
		Assert.Null(GameObject.Find("FlameThrowerForVents"));
		FlameThrower_Lava_script vent = (FlameThrower_Lava_script)UnityEngine.Object.FindObjectOfType(typeof(FlameThrower_Lava_script));
		Renderer lava = GameObject.Find("movingLava0").renderer;
		float offset = lava.material.GetTextureOffset("_MainTex").y;
		bool on = false, off = false;
		for (int f = 0; f < 300; f++) {
			Program.Frames(1);
			// Off counts only after on, so the flames must have gone on and then off.
			if (vent.particleEmitter.maxEmission > 0) on = true; else if (on) off = true;
		}
		Assert.True(on && off);
		Assert.NotEqual(offset, lava.material.GetTextureOffset("_MainTex").y);
		Assert.Empty(Engine.Exceptions);
	}

	// With 11 timesers done, Scratch at the boss door wakes the dragon, which rises on the pad under the countdown; then
	// it asks the last timeser (12) times each of the 12 timesees once, on its belly, and the twelfth answer ends the
	// battle: the pad comes down, the Results frame comes up and, all timesers done, the Winner frame.
	[Fact]
	public void TheFinalDragonAsksEveryTimeseeOnceAndTheLastTimeserWins() {
		ToLava(5, 9);
		Fresh.Enter("Trigger_DoorBoss");
		Assert.Equal(2, GB_Final_Lava_script.finalMode);
		Assert.True(DragonAI_Final_Lava_script.dragonWrapper.active);
		List<int> asked = new List<int>();
		for (int f = 0; f < 8000 && GB_Final_Lava_script.finalMode < 7; f++) {
			// Only an unanswered fact in mode 0 is answered, so each asked timesee is recorded
			// once.
			if (ScoreControl_script.factInProgress && AnswerInput_script.mode == 0 && !AnswerInput_script.answered) {
				asked.Add(DragonAI_Final_Lava_script.currentFinalTimesee);
				Fresh.Type(Fresh.Shown(Fresh.DragonBelly));
			}
			Program.Frames(1);
		}
		// The order of the timesees is not fixed; only that each comes once.
		asked.Sort();
		Assert.Equal(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, asked);
		Assert.Equal(12, ScoreControl_script.GetFinalBossBattleTimeser());
		Assert.True(GB_Final_Lava_script.wonFinalBattle);
		Assert.False(GB_Final_Lava_script.bossForce.active);
		Assert.True(TAWindowBase.isActiveResultsFrame);
		for (int f = 0; f < 1000 && !TAWindowBase.isActiveWinnerFrame; f++) Program.Frames(1);
		Assert.True(FileIO_script.AreAllTimesersCompleted());
		Assert.Contains(Engine.Drawn, d => d.ToString().Contains("winnerMedallionAsset"));
		Assert.Empty(Engine.Exceptions);
	}
}
