using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Machine's baskets from the program's start: a saved game "Ada" in world 1 that has reached checkpoint 1 (or 5)
// is chosen in the shell and Go loads GetBasketName's "Machine1" (or the final, "Machine5"). The tests send the
// triggers' messages as Unity's physics would (touch, and leave where Scratch is carried out of a trigger).
public class MachineLevelTests {
	static void ToMachine(int checkpoint, int finishedTimesers = 0) {
		GameFileContents ada = new GameFileContents("Ada");
		ada.currentWorld = 1;
		ada.whichCheckpointReached = checkpoint;
		for (int i = 0; i < finishedTimesers; i++) ada.timeserStats[ada.timeserOrder[i] - 1].finished = 1;
		Fresh.PlaySaved(ada);
	}

	[Fact]
	public void ASavedGameInTheMachineAtCheckpointOneOpensMachine1WithRoomAFirst() {
		ToMachine(1);
		Assert.Equal("Machine1", Engine.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
		Assert.Equal(0, GB_Machine_script.scratchCanUnlockIdx);
		Assert.False(Key_Machine_script.keyWrapper.active);
		Assert.Single(PlaceLights_Machine_script.choppers);
		// One chopper light, with a range of 30.
		Assert.Equal(30, GameObject.Find("Chopper0").light.range);
	}

	static void ThrowEveryBundle() { Fresh.ThrowEveryBundle(room => "ElectricDoor_Placeholder" + room); }

	// Room A is open from the start: its trigger shows the card (timeser 2 x timesee 4); with both bundles thrown the
	// right answer hides the card and the room's electric door fades away.
	[Fact]
	public void RoomAsTriggerShowsTheCardAndTheRightAnswerOpensItsElectricDoor() {
		ToMachine(1);
		GameObject door = GameObject.Find("ElectricDoor_Placeholder0");
		Fresh.Enter("Trigger_RoomA");
		Assert.True(BattleControl_script.IsActiveBattleCard());
		ThrowEveryBundle();
		// Timeser 2 times timesee 4 gives 8.
		Assert.Equal(8, AnswerInput_script.targetNumber);
		Fresh.Type(Fresh.Shown(Fresh.Card));
		Program.Frames(200);
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Assert.False(door.active);
		Assert.True(GameObject.Find("ElectricDoor_Placeholder1").active);
		Assert.Empty(Engine.Exceptions);
	}

	// Scratch walks into the room, throws every bundle at its electric door and answers the card; once the door is
	// gone he steps onto the elevator (the battle trigger), which carries him up and out of the trigger.
	static void OpenRoomAndBoardElevator(string room) {
		Fresh.Enter("Trigger_Room" + room);
		ThrowEveryBundle();
		Fresh.Type(Fresh.Shown(Fresh.Card));
		Program.Frames(200);
		Fresh.Enter("Trigger_Battle" + room);
		// The elevator carries Scratch out of the trigger, so its leave message is sent by hand,
		// as physics would.
		Program.Command("leave ScratchWrapper Trigger_Battle" + room);
	}

	// Room A's elevator lifts Scratch a floor and its mini boss asks on that floor's card; a wrong answer costs health
	// and takes them back down, where it asks again; three right in a row reach the top floor and win the battle, and
	// Room B's trigger shows its card.
	[Fact]
	public void TheElevatorRisesAFloorARightAnswerAndThreeInARowWinTheMiniBossBattle() {
		ToMachine(1);
		OpenRoomAndBoardElevator("A");
		Assert.True(ScoreControl_script.battleInProgress);
		Fresh.FramesUntil(() => ScoreControl_script.factInProgress);
		Transform miniBoss = GameObject.Find("MiniBoss0_c_").transform;
		// On the first floor the mini boss is at y 4; after a wrong answer it is back at 0, and
		// the win leaves it at 16.
		Assert.Equal(4f, miniBoss.position.y, 3);
		Transform card = GameObject.Find("BattleCardMiniRoot").transform;
		Assert.Equal(GameObject.Find("card1_c_").transform.position, card.position);
		// The card stands at card1_c_, turned 30 degrees about y.
		Assert.Equal(30f, card.eulerAngles.y, 3);
		// One more than the shown answer is always wrong.
		Fresh.Type(Fresh.Shown(Fresh.MiniCard) + 1);
		Fresh.FramesUntil(() => ScoreControl_script.factInProgress);
		Assert.Equal(0f, miniBoss.position.y, 3);
		// The wrong answer cost a twentieth: 1 - 0.05 = 0.95.
		Assert.Equal(0.95, GameHUD_Health.percentageHealth, 5);
		Fresh.Answer(() => GB_Machine_script.scratchCanUnlockIdx == 1, Fresh.MiniCard);
		Assert.Equal(16f, miniBoss.position.y, 3);
		Program.Frames(60);
		Assert.False(ScoreControl_script.battleInProgress);
		Fresh.Enter("Trigger_RoomB");
		Assert.True(BattleControl_script.IsActiveBattleCard());
		Assert.Empty(Engine.Exceptions);
	}

	// The first double door slides its leaves apart; Rooms A to C are won in turn; Room D's trigger opens the second
	// double door on the robot, which asks the basket's facts; beaten, it leaves the key, which raises the checkpoint:
	// checkpoint 2 is saved and Machine2 loads.
	[Fact]
	public void RoomDsRobotLeavesTheKeyToTheCheckpointWhichLoadsMachine2() {
		ToMachine(1);
		StringWriter log = new StringWriter();
		Engine.Log = log;
		Transform leaf = GameObject.Find("door1Lft").transform;
		float x = leaf.position.x;
		Fresh.Enter("Trigger_Door0");
		Program.Frames(120);
		// In 120 frames the left leaf slides between 6 and 6.1 units toward -x.
		Assert.InRange(x - leaf.position.x, 6f, 6.1f);
		string[] rooms = { "A", "B", "C" };
		for (int i = 0; i < 3; i++) {
			OpenRoomAndBoardElevator(rooms[i]);
			// Answer runs to its end inside this pass, so the lambda sees this pass's i.
			Fresh.Answer(() => GB_Machine_script.scratchCanUnlockIdx == i + 1, Fresh.MiniCard);
			Assert.Equal(i + 1, GB_Machine_script.scratchCanUnlockIdx);
		}
		Fresh.Enter("Trigger_Door1");
		Fresh.Enter("Trigger_RoomD");
		Assert.True(RobotAI_Machine_script.botWrapper.active);
		Fresh.Answer(() => Key_Machine_script.keyWrapper.active, Fresh.RobotBelly);
		// Index 1 is the second double door, opened by Trigger_Door1.
		Assert.True(Door_Machine_script.doorOpened[1]);
		Assert.False(RobotAI_Machine_script.botWrapper.active);
		Fresh.Enter("KeyWrapper");
		Fresh.FramesUntil(() => Engine.loadedLevelName == "Machine2");
		Assert.Contains("[level] Machine2", log.ToString());
		Assert.Equal(2, FileIO_script.GetWhichCheckpointReached());
		Assert.Empty(Engine.Exceptions);
	}

	// Machine5: Scratch's step into the robot's room wakes it; after the countdown it asks the lowest unfinished timeser
	// times each timesee once; one wrong (3) ends in the Results frame and the Repeat splash, which loads the basket
	// that asks 3, Machine4.
	[Fact]
	public void TheFinalRobotAsksEveryTimeseeAfterTheCountdownAndAMissedOneLeadsToTheRepeatBasket() {
		ToMachine(5);
		Assert.Equal("Machine5", Engine.loadedLevelName);
		Fresh.Enter("Trigger_RoomA");
		Assert.True(RobotAI_Final_Machine_script.botWrapper.active);
		Program.Frames(120);
		Assert.True(GB_Machine_Final_script.countdown.active);
		Assert.False(ScoreControl_script.factInProgress);
		// Only timesee 3 is answered wrong.
		Fresh.Answer(() => GB_Machine_Final_script.finalMode >= 5, Fresh.RobotBelly, () => RobotAI_Final_Machine_script.currentFinalTimesee == 3);
		Fresh.FramesUntil(() => TAWindowBase.isActiveResultsFrame);
		Assert.True(FileIO_script.IsRepeat());
		// Entry 2 is timesee 3: the array holds timesees 1 to 12 in order.
		Assert.Equal(new int[] { 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, FileIO_script.currentGame.repeatTimesee);
		Fresh.FramesUntil(() => TAWindowBase.isActiveRepeatSplash);
		Fresh.FramesUntil(() => Engine.loadedLevelName != "Machine5");
		Assert.Equal("Machine4", Engine.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// All right, with five timesers done before: after the Results frame the world is to be recycled, and the
	// checkpoint beyond the robot opens the Recycle frame.
	[Fact]
	public void AllRightTheFinalCheckpointOpensTheRecycleFrame() {
		// Five timesers already done, and every answer right this time.
		ToMachine(5, 5);
		Fresh.Enter("Trigger_RoomA");
		Fresh.Answer(() => GB_Machine_Final_script.finalMode >= 5, Fresh.RobotBelly);
		Fresh.FramesUntil(() => TAWindowBase.isActiveResultsFrame);
		Fresh.FramesUntil(() => !TAWindowBase.isActiveResultsFrame);
		Assert.True(ScoreControl_script.recycleWorld);
		Assert.False(RobotAI_Final_Machine_script.botWrapper.active);
		Fresh.Enter("Trigger_Checkpoint");
		Fresh.FramesUntil(() => TAWindowBase.isActiveRecycleFrame);
		// The Recycle frame is shown over the "Null" level.
		Assert.Equal("Null", Engine.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}
}
