using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The Dungeon's final basket from the program's start: a saved game "Ada" at checkpoint 5 is chosen in the shell and Go
// loads GetBasketName's "Dungeon5". The test sends the triggers' messages as Unity's physics would.
public class FinalBasketTests {
	static void ToDungeon5(int finishedTimesers) {
		GameFileContents ada = new GameFileContents("Ada");
		ada.whichCheckpointReached = 5;
		// timeserStats is indexed by timeser number - 1. This marks the first finishedTimesers
		// entries of the order as finished.
		for (int i = 0; i < finishedTimesers; i++) ada.timeserStats[ada.timeserOrder[i] - 1].finished = 1;
		Fresh.PlaySaved(ada);
	}

	static void Enter(string trigger) { Fresh.Enter(trigger); }

	// Scratch walks onto the ogre's pad; it rises, and the ogre asks its facts; each is read off its belly on the
	// screen and answered as soon as it is asked, wrong for the timesees in wrong; returns the timesees in the order
	// asked.
	internal static List<int> FinalBattle(params int[] wrong) {
		List<int> asked = new List<int>();
		Enter("Trigger_RoomA");
		// The loop stops at finalMode 5 or after 8000 frames, whichever comes first.
		for (int f = 0; f < 8000 && GB_Dungeon_Final_script.finalMode < 5; f++) {
			// All three conditions must hold, so each fact is typed once, not again on every frame
			// while it shows.
			if (ScoreControl_script.factInProgress && AnswerInput_script.mode == 0 && !AnswerInput_script.answered) {
				int t = OgreAI_Final_Dungeon_script.currentFinalTimesee;
				asked.Add(t);
				Fresh.Type(Fresh.Shown(Fresh.OgreBelly) + (Array.IndexOf(wrong, t) >= 0 ? 1 : 0));
			}
			Program.Frames(1);
		}
		return asked;
	}

	// Scratch's step on the pad wakes the ogre, which rises with it under the countdown; then it asks the lowest
	// unfinished timeser (2) times each of the 12 timesees once, and the twelfth answer ends the battle and records it.
	[Fact]
	public void TheFinalOgreRisesOnThePadAndAsksEveryTimeseeOnce() {
		ToDungeon5(0);
		Assert.Equal("Dungeon5", Engine.loadedLevelName);
		Enter("Trigger_RoomA");
		Assert.Equal(2, GB_Dungeon_Final_script.finalMode);
		Assert.True(OgreAI_Final_Dungeon_script.ogreWrapper.active);
		Assert.True(BattleControl_script.inFinalBattle);
		List<int> asked = FinalBattle();
		// The order asked is not fixed, only that each timesee comes once.
		asked.Sort();
		Assert.Equal(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, asked);
		Assert.Equal(2, ScoreControl_script.GetFinalBossBattleTimeser());
		Program.Frames(1);
		// One frame after the battle ends, finalMode reaches 6.
		Assert.Equal(6, GB_Dungeon_Final_script.finalMode);
		Assert.False(BattleControl_script.inFinalBattle);
		Assert.True(ScoreControl_script.DidWeWinFinalBattle());
		Assert.Empty(Engine.Exceptions);
	}

	// Two wrong: the pad comes down, the Results frame lists the ten right timesees and the two wrong, says "Almost
	// there!" (ten right), and gives way to the Repeat splash, which reloads the repeat basket for the two missed:
	// Dungeon4, from its second mini-boss room, whose card asks one of them; its answer wakes the room's ogre.
	[Fact]
	public void SomeWrongListsThemAndTheRepeatSplashReloadsTheRepeatBasket() {
		ToDungeon5(0);
		StringWriter log = new StringWriter();
		Engine.Log = log;
		FinalBattle(3, 7);
		Fresh.FramesUntil(() => TAWindowBase.isActiveResultsFrame);
		Fresh.FramesUntil(() => Engine.Drawn.Exists(d => d.text == "Almost there!"));
		List<string> right = new List<string>(), wrong = new List<string>();
		foreach (DrawCall d in Engine.Drawn)
			if (d.kind == "text" && d.text != "" && d.rect.y < 300) (d.rect.x < 320 ? right : wrong).Add(d.text);
		Assert.Equal(new string[] { "1", "2", "4", "5", "6", "8", "9", "10", "11", "12" }, right);
		Assert.Equal(new string[] { "3", "7" }, wrong);
		Assert.True(FileIO_script.IsRepeat());
		Assert.Equal(2, FileIO_script.GetRepeatTimeser());
		// One flag per timesee 1-12: timesees 3 and 7 are indices 2 and 6.
		Assert.Equal(new int[] { 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0, 0 }, FileIO_script.currentGame.repeatTimesee);
		Fresh.FramesUntil(() => TAWindowBase.isActiveRepeatSplash);
		Assert.False(TAWindowBase.isActiveResultsFrame);
		Fresh.FramesUntil(() => Engine.loadedLevelName != "Dungeon5");
		Assert.Equal("Dungeon4", Engine.loadedLevelName);
		// Marker 2 is the second mini-boss room, Room B, entered below.
		Assert.Equal(2, FileIO_script.GetRepeatMiniBossMarker());
		// A repeat does not move the saved checkpoint back.
		Assert.Equal(5, FileIO_script.GetWhichCheckpointReached());
		Enter("KeyWrapper");
		Enter("Trigger_RoomB");
		Fresh.ThrowEveryBundle(room => "Mdoor" + 2 * room + "_c_");
		int product = Fresh.Shown(Fresh.Card);
		// The repeat timeser is 2 and the missed timesees are 3 and 7: 2 x 3 = 6 or 2 x 7 = 14.
		Assert.Contains(product, new int[] { 6, 14 });
		Fresh.Type(product);
		Program.Frames(130);
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Assert.True(OgreAI_Dungeon_script.ogreWrapper.active);
		Assert.Empty(Engine.Exceptions);
	}

	// All right, with five timesers done before: the Results frame cheers, there is no repeat, and the world is to be
	// recycled; the timeser is marked finished; the last door rises and the checkpoint beyond opens the Recycle frame
	// (world picker); the Winner frame (all done) stays down. There the Machine and Load take the game to Machine1.
	[Fact]
	public void AllRightTheLastDoorLeadsToTheRecycleFrameAndItsChoice() {
		ToDungeon5(5);
		FinalBattle();
		Assert.Equal(7, ScoreControl_script.GetFinalBossBattleTimeser());
		Fresh.FramesUntil(() => TAWindowBase.isActiveResultsFrame);
		Fresh.FramesUntil(() => !TAWindowBase.isActiveResultsFrame);
		Assert.False(TAWindowBase.isActiveRepeatSplash);
		Assert.False(TAWindowBase.isActiveWinnerFrame);
		Assert.False(FileIO_script.IsRepeat());
		Assert.True(ScoreControl_script.recycleWorld);
		// Index 6 is timeser 7, the one just played.
		Assert.Equal(1, FileIO_script.currentGame.timeserStats[6].finished);
		float gate = GB_Dungeon_Final_script.finalDungeonDoor0.transform.position.y;
		Enter("Trigger_LastDoor");
		Program.Frames(60);
		Assert.True(GB_Dungeon_Final_script.finalDungeonDoor0.transform.position.y > gate);
		Enter("Trigger_RoomB");
		Fresh.FramesUntil(() => TAWindowBase.isActiveRecycleFrame);
		Assert.True(TAWindowBase.isActiveRecycleFrame);
		// While the Recycle frame shows, the Null scene is loaded.
		Assert.Equal("Null", Engine.loadedLevelName);
		Program.Frames(60);
		Input.Click(525, 175); Program.Frames(5);   // the Machine
		Input.Click(520, 380); Program.Frames(120); // Load
		Assert.Equal("Machine1", Engine.loadedLevelName);
		Assert.Equal(1, FileIO_script.GetCurrentWorld());
		Assert.Empty(Engine.Exceptions);
	}
}
