using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CellLevelTests {
	// From the program's start: a new game "Ada" opens the Cell; the held up-arrow runs Scratch the way he faces.
	// The engine's physics would tell the checkpoint trigger that he walked in (here the test does, as Unity would):
	// the checkpoint screen rises, the game is saved and GetBasketName's basket loads. GB.updateFile is never set, so
	// SetWhichCheckpointReached(1) writes nothing: the saved checkpoint stays 0 and that basket is the Cell again.
	[Fact]
	public void ANewGameRunsScratchToTheCellsCheckpoint() {
		string data = Fresh.Start();
		StringWriter log = new StringWriter();
		Engine.Log = log;
		Program.Start("PreSplash");
		Program.Frames(720);
		Input.Click(120, 450); Program.Frames(31);
		Input.Click(200, 70); Program.Frames(6);
		Input.TypeText("Ada"); Program.Frames(1);
		Input.PressKey("return"); Program.Frames(31);
		Input.PressKey("return"); Program.Frames(300);
		Assert.Equal("Cell", Engine.loadedLevelName);

		Transform scratch = GameObject.Find("ScratchWrapper").transform;
		Vector3 start = scratch.position, facing = scratch.TransformDirection(Vector3.right);
		for (int i = 0; i < 60; i++) { Input.PressKey("up"); Engine.Frame(); }
		Assert.True(Vector3.Dot(scratch.position - start, facing) > 5f);
		Assert.True(WalkScratch_script.animationComp.IsPlaying("run"));

		GameObject.Find("Trigger_Checkpoint").SendMessage("OnTriggerEnter", scratch.collider);
		Program.Frames(60);
		Assert.True(TAWindowBase.isActiveCheckpoint);
		Assert.Contains(Engine.Drawn, d => d.text == "CHECKPOINT REACHED");
		Program.Frames(180);
		Assert.False(TAWindowBase.isActiveCheckpoint);
		Assert.Empty(Engine.Exceptions);
		Assert.Equal(2, Regex.Matches(log.ToString(), @"\[level\] Cell").Count);
		FileIO_script.LoadGame(Path.Combine(data, "..", "..", "TimezAttackData", "SavedGames", "Home", "hm0.txt"));
		Assert.Equal("Ada", FileIO_script.currentGame.gameName);
		Assert.Equal(0, FileIO_script.GetWhichCheckpointReached());
	}
}
