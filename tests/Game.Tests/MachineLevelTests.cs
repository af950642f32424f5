using System.IO;
using UnityEngine;
using Xunit;

// The Machine's first basket from the program's start: a saved game "Ada" in world 1 that has reached checkpoint 1 is
// chosen in the shell and Go loads GetBasketName's "Machine1". The test sends the triggers' messages as Unity would.
public class MachineLevelTests {
	static Collider scratch;

	static void ToMachine1() {
		string home = Path.Combine(Fresh.Start(), "..", "..", "TimezAttackData", "SavedGames", "Home");
		Directory.CreateDirectory(home);
		GameFileContents ada = new GameFileContents("Ada");
		ada.currentWorld = 1;
		ada.whichCheckpointReached = 1;
		FileIO_script.SaveGame(Path.Combine(home, "hm0.txt"), ada);
		FileIO_script.currentGame = null;
		Program.Start("PreSplash");
		Program.Frames(720);
		Input.Click(120, 450); Program.Frames(31);   // Play
		Input.Click(200, 370); Program.Frames(31);   // the first saved game
		Input.Click(480, 250); Program.Frames(31);   // Select
		Input.Click(530, 160); Program.Frames(300);  // Go
		scratch = GameObject.Find("ScratchWrapper").collider;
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
}
