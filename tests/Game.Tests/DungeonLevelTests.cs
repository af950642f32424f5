using System;
using System.IO;
using UnityEngine;
using Xunit;

// The classic Dungeon basket from the program's start: a saved game "Ada" that has reached checkpoint 1 is chosen in
// the shell and Go loads GetBasketName's "Dungeon1". The engine's physics would tell the triggers that Scratch walked
// in; here the test sends their messages as Unity would.
public class DungeonLevelTests {
	/// <summary>
	/// Checkpoint 1 makes GetBasketName give Dungeon1.
	/// </summary>
	static void ToDungeon1() {
		GameFileContents ada = new GameFileContents("Ada");
		ada.whichCheckpointReached = 1;
		Fresh.PlaySaved(ada);
	}

	static void Enter(string trigger) { Fresh.Enter(trigger); }

	[Fact]
	public void ASavedGameAtCheckpointOneOpensDungeon1WithTheFirstRoomsKeyOut() {
		ToDungeon1();
		Assert.Equal("Dungeon1", Engine.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
		Assert.True(Key_Dungeon_script.keyWrapper.active);
		// Location 0 is Room A, where the key is used first.
		Assert.Equal(0, Key_Dungeon_script.battleLocationIdx);
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Assert.Contains(Engine.Drawn, d => d.ToString().Contains("hintsFindDoorAsset"));
	}

	// Room A's card only shows once Scratch holds its key: timeser 2 (the lowest unfinished) x timesee 4 (first basket).
	[Fact]
	public void WithTheKeyRoomAShowsTheCardOfTheTimeserTimesTheRoomsTimesee() {
		ToDungeon1();
		// Without the key, neither room raises its card.
		Enter("Trigger_RoomA");
		Enter("Trigger_RoomB");
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Enter("KeyWrapper");
		Enter("Trigger_RoomA");
		Assert.True(BattleControl_script.IsActiveBattleCard());
		// A digit d sits at offset (d - 1) / 12 on the strip, as Fresh.Shown decodes it.
		Assert.Contains(Engine.Drawn, d => d.text == "Timesee1 (top) - offset 0.25,0.01");        // 4: (4 - 1) / 12
		Assert.Contains(Engine.Drawn, d => d.text == "Timeser1 (bottom) - offset 0.083,0.01");    // 2: (2 - 1) / 12
		Assert.Equal(2, BattleControl_script.pickupBundles.Length);
		Assert.Contains(Engine.Drawn, d => d.ToString().Contains("hintsCollectAsset"));
		Assert.Empty(Engine.Exceptions);
	}

	// With the room's key Scratch walks in, throws every bundle and answers the card: its door opens on the ogre.
	static void OpenRoom(string trigger) {
		Enter("KeyWrapper");
		Enter(trigger);
		ThrowEveryBundle();
		Fresh.Type(Fresh.Shown(Fresh.Card));
	}

	// Each of the ogre's facts is read off its belly and answered right as soon as it is asked, until the ogre leaves
	// its key.
	static void AnswerTheOgre() { Fresh.Answer(() => Key_Dungeon_script.keyWrapper.active, Fresh.OgreBelly, null, 3000); }

	/// <summary>
	/// Room index r has door Mdoor(2r)_c_: Room A (0) gives Mdoor0_c_, checked at 358.
	/// </summary>
	static void ThrowEveryBundle() { Fresh.ThrowEveryBundle(room => "Mdoor" + 2 * room + "_c_"); }

	// With both bundles thrown the card asks 2 x 4: a wrong answer turns red, then shows 8 in green and asks again;
	// the right one hides the card, raises Room A's door and wakes the ogre for the mini-boss battle.
	[Fact]
	public void TheRightAnswerOnTheCardOpensTheDoorOnTheOgreAndAWrongOneShowsItFirst() {
		ToDungeon1();
		Enter("KeyWrapper");
		Enter("Trigger_RoomA");
		ThrowEveryBundle();
		Assert.Equal(2, GameHUD_Pickups.numThrown);
		Assert.Equal(8, AnswerInput_script.targetNumber);
		// 7 is wrong. Seventy frames later the answer slot shows the green texture at offset 7/12,
		// which is the digit 8.
		Input.PressKey("7"); Program.Frames(70);
		Assert.Equal(AnswerInput_script.s_answerGreen, AnswerInput_script.answer1.renderer.material.mainTexture);
		Assert.Equal(7 / 12f, AnswerInput_script.answer1.renderer.material.mainTextureOffset.x);
		Program.Frames(70);
		// Mode 0 is the card waiting for an answer again.
		Assert.Equal(0, AnswerInput_script.mode);
		Assert.True(BattleControl_script.IsActiveBattleCard());
		Input.PressKey("8"); Program.Frames(130);
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Assert.True(OgreAI_Dungeon_script.ogreWrapper.active);
		Assert.True(ScoreControl_script.battleInProgress);
		Program.Frames(330);
		Assert.Equal(Door_Dungeon_script.doorStatusEnum.OPENED, Door_Dungeon_script.doorStatus);
		Assert.Equal(8f, GameObject.Find("Mdoor0_c_").transform.position.y);
		Assert.Empty(Engine.Exceptions);
	}

	// The ogre asks its facts against the countdown; this timeser was skipped to, so the first is the card's 2 x 4. A
	// right answer takes a third off the boss bar; when the next fact's countdown runs out it counts wrong: the run of
	// right answers starts over, and the ogre's goo hits Scratch for a tenth of his health.
	[Fact]
	public void TheOgreAsksItsFactsAgainstTheCountdownAndShootsWhenItRunsOut() {
		ToDungeon1();
		OpenRoom("Trigger_RoomA");
		Fresh.FramesUntil(() => ScoreControl_script.factInProgress);
		Assert.Equal(8, AnswerInput_script.targetNumber);
		// After one right answer the bar has lost a third: 1 - 1/3 = 2/3.
		Fresh.Type(8); Program.Frames(2);
		Assert.Equal(2 / 3.0, GameHUD_Boss.percentageRight, 5);
		// Nothing is typed for the next fact, so its countdown runs out and the ogre shows the
		// correct answer.
		Fresh.FramesUntil(() => AnswerInput_script.mode == 0);
		Fresh.FramesUntil(() => OgreAI_Dungeon_script.ogreMode == OgreAI_Dungeon_script.OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER);
		Assert.True(GameHUD_Boss.percentageWrong <= 0);
		// The run of right answers has started over, so the bar is full again.
		Assert.Equal(1f, GameHUD_Boss.percentageRight);
		Assert.Equal(0.9, GameHUD_Health.percentageHealth, 5);
		Program.Frames(30);
		Assert.True(WalkScratch_script.blasted);
		Assert.True(ScoreControl_script.battleInProgress);
		Assert.Empty(Engine.Exceptions);
	}

	// A wrong answer: the goo knocks Scratch down, he lies there, gets up, and only then the ogre asks again, against
	// a new countdown, and the right answer now counts.
	[Fact]
	public void AWrongAnswerKnocksScratchDownAndOnceHeIsUpTheOgreAsksAgain() {
		ToDungeon1();
		OpenRoom("Trigger_RoomA");
		Fresh.FramesUntil(() => ScoreControl_script.factInProgress);
		// Shown + 1 is never the product, so the answer is always wrong.
		Fresh.Type(Fresh.Shown(Fresh.OgreBelly) + 1);
		Fresh.FramesUntil(() => WalkScratch_script.revive);
		Assert.True(WalkScratch_script.revive);
		Assert.Equal(OgreAI_Dungeon_script.OgreModeEnum.OM_IDLE_SHOWING_CORRECT_ANSWER, OgreAI_Dungeon_script.ogreMode);
		Fresh.FramesUntil(() => OgreAI_Dungeon_script.ogreMode == OgreAI_Dungeon_script.OgreModeEnum.OM_IDLE);
		Assert.False(WalkScratch_script.lyingDown || WalkScratch_script.revive);
		// One frame after the ogre turns idle, Scratch is back to thinking about the new fact.
		Program.Frames(1);
		Assert.True(WalkScratch_script.animationComp.IsPlaying("think"));
		Fresh.Type(8); Program.Frames(2);
		Assert.Equal(OgreAI_Dungeon_script.OgreModeEnum.OM_RIGHT, OgreAI_Dungeon_script.ogreMode);
		Assert.Empty(Engine.Exceptions);
	}

	// Three right answers win: the ogre dies, shrinks away and leaves where it stood the key to Room B; Scratch picks
	// it up (the key's trigger) and Room B's card asks 2 x 10.
	[Fact]
	public void ThreeRightAnswersKillTheOgreWhoseKeyOpensRoomB() {
		ToDungeon1();
		OpenRoom("Trigger_RoomA");
		AnswerTheOgre();
		Assert.False(OgreAI_Dungeon_script.ogreWrapper.active);
		Assert.False(ScoreControl_script.battleInProgress);
		// Location 1 is Room B.
		Assert.Equal(1, Key_Dungeon_script.battleLocationIdx);
		Assert.Equal(OgreAI_Dungeon_script.ogreWrapper.transform.position, Key_Dungeon_script.startPosition);
		Enter("KeyWrapper");
		Enter("Trigger_RoomB");
		// Entering Room B with the key uses it up.
		Assert.False(Key_Dungeon_script.keyWrapper.active);
		Assert.True(BattleControl_script.IsActiveBattleCard());
		Assert.Equal(10, BattleControl_script.miniBossTimesee);
		Assert.Equal(2, BattleControl_script.miniBossTimeser);
		Assert.Empty(Engine.Exceptions);
	}

	// A new game in one start: the Cell, where the stairs' blocks fall as Scratch climbs, and its checkpoint; in each of
	// Dungeon1-4 Rooms B and C go as Room A, Room D's key wakes the basket ogre at once (nine facts), and its key raises
	// the checkpoint screen, which saves the next checkpoint and loads the next basket; in Dungeon5 the final ogre asks
	// the timeser's twelve facts. Every fact is read off the screen.
	[Fact]
	public void ANewGamePlaysTheCellAndEveryDungeonBasketToTheFinalInOneStart() {
		Fresh.NewGame();
		Enter("Trigger_StairBlocks");
		Enter("Trigger_UpperFloor");
		// 300 frames let the stair blocks finish falling before the checkpoint is touched.
		Program.Frames(300);
		Enter("Trigger_Checkpoint");
		for (int basket = 1; basket <= 4; basket++) {
			Fresh.FramesUntil(() => Engine.loadedLevelName == "Dungeon" + basket);
			foreach (string room in new string[] { "Trigger_RoomA", "Trigger_RoomB", "Trigger_RoomC" }) {
				OpenRoom(room);
				AnswerTheOgre();
			}
			Enter("KeyWrapper");
			Enter("Trigger_RoomD");
			Assert.True(OgreAI_Basket_Dungeon_script.ogreWrapper.active);
			AnswerTheOgre();
			// After the basket ogre, the location is 4, past Rooms A to D.
			Assert.Equal(4, Key_Dungeon_script.battleLocationIdx);
			Enter("KeyWrapper");
			Fresh.FramesUntil(() => TAWindowBase.isActiveCheckpoint);
			// Basket n's checkpoint saves checkpoint n + 1, and that picks the next Dungeon
			// basket.
			Assert.Equal(basket + 1, FileIO_script.GetWhichCheckpointReached());
		}
		Fresh.FramesUntil(() => Engine.loadedLevelName == "Dungeon5");
		FinalBasketTests.FinalBattle();
		Assert.True(ScoreControl_script.DidWeWinFinalBattle());
		Assert.Empty(Engine.Exceptions);
	}
}
