using System.IO;
using UnityEngine;
using Xunit;

// The Machine's first basket from the program's start: a saved game "Ada" in world 1 that has reached checkpoint 1 is
// chosen in the shell and Go loads GetBasketName's "Machine1". The test sends the triggers' messages as Unity would.
public class MachineLevelTests {
	static void ToMachine1() {
		GameFileContents ada = new GameFileContents("Ada");
		ada.currentWorld = 1;
		ada.whichCheckpointReached = 1;
		Fresh.PlaySaved(ada);
	}

	[Fact]
	public void ASavedGameInTheMachineAtCheckpointOneOpensMachine1WithRoomAFirst() {
		ToMachine1();
		Assert.Equal("Machine1", Engine.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
		Assert.Equal(0, GB_Machine_script.scratchCanUnlockIdx);
		Assert.False(Key_Machine_script.keyWrapper.active);
		Assert.Single(PlaceLights_Machine_script.choppers);
		Assert.Equal(30, GameObject.Find("Chopper0").light.range);
	}

	static void ThrowEveryBundle() { Fresh.ThrowEveryBundle(room => "ElectricDoor_Placeholder" + room); }

	// Room A is open from the start: its trigger shows the card (timeser 2 x timesee 4); with both bundles thrown the
	// right answer hides the card and the room's electric door fades away.
	[Fact]
	public void RoomAsTriggerShowsTheCardAndTheRightAnswerOpensItsElectricDoor() {
		ToMachine1();
		GameObject door = GameObject.Find("ElectricDoor_Placeholder0");
		Fresh.Enter("Trigger_RoomA");
		Assert.True(BattleControl_script.IsActiveBattleCard());
		ThrowEveryBundle();
		Assert.Equal(8, AnswerInput_script.targetNumber);
		foreach (char c in "8") { Input.PressKey(c.ToString()); Program.Frames(1); }
		Program.Frames(200);
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Assert.False(door.active);
		Assert.True(GameObject.Find("ElectricDoor_Placeholder1").active);
		Assert.Empty(Engine.Exceptions);
	}

	// Behind the open door, Room A's battle trigger wakes its elevator: the mini boss battle starts and the mini boss
	// rises from its first place toward the next.
	[Fact]
	public void TheBattleTriggerBehindTheDoorStartsTheMiniBossBattleAndRaisesTheElevator() {
		ToMachine1();
		GameObject.Find("MiniBossLocator_0_1").transform.position = new Vector3(0, 10, 0);
		Fresh.Enter("Trigger_BattleA");
		Program.Frames(15);
		Assert.True(ScoreControl_script.battleInProgress);
		Assert.Equal(0, ElevatorAI_Machine_script.mode);
		float y = GameObject.Find("MiniBoss0_c_").transform.position.y;
		Assert.InRange(y, 0.01f, 9.99f);
		Assert.Empty(Engine.Exceptions);
	}
}
