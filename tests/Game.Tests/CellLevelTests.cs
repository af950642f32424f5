using System.IO;
using UnityEngine;
using Xunit;

public class CellLevelTests {
	// From the program's start: a new game "Ada" opens the Cell; the held up-arrow runs Scratch the way he faces.
	// He walks into the checkpoint (the player's touch): the checkpoint screen rises, checkpoint 1 is written to the
	// saved game (settings.txt's GB.updateFile) and GetBasketName's next basket, Dungeon1, loads.
	[Fact]
	public void ANewGameRunsScratchToTheCellsCheckpoint() {
		string data = Fresh.NewGame();
		Assert.Equal("Cell", Engine.loadedLevelName);

		Transform scratch = GameObject.Find("ScratchWrapper").transform;
		Vector3 start = scratch.position, facing = scratch.TransformDirection(Vector3.right);
		for (int i = 0; i < 60; i++) { Input.PressKey("up"); Engine.Frame(); }
		Assert.True(Vector3.Dot(scratch.position - start, facing) > 5f);
		Assert.Equal(start.y, scratch.position.y, 4);     // gravity keeps him on the ground where the scene placed him
		Assert.True(WalkScratch_script.controller.isGrounded);
		Assert.True(WalkScratch_script.animationComp.IsPlaying("run"));

		Program.Command("touch ScratchWrapper Trigger_Checkpoint");
		// After 59 frames the checkpoint screen is already up. After 180 more it has gone and the
		// next basket is loaded.
		Program.Frames(59);
		Assert.True(TAWindowBase.isActiveCheckpoint);
		Assert.Contains(Engine.Drawn, d => d.text == "CHECKPOINT REACHED");
		Program.Frames(180);
		Assert.False(TAWindowBase.isActiveCheckpoint);
		Assert.Empty(Engine.Exceptions);
		Assert.Equal("Dungeon1", Engine.loadedLevelName);
		// The saved games sit two folders above the data folder. In Fresh.Start that is still
		// inside this test's own temporary folder; hm0 is the first slot.
		FileIO_script.LoadGame(Path.Combine(data, "..", "..", "TimezAttackData", "SavedGames", "Home", "hm0.txt"));
		Assert.Equal("Ada", FileIO_script.currentGame.gameName);
		Assert.Equal(1, FileIO_script.GetWhichCheckpointReached());
	}
}
