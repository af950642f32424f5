using System.IO;
using UnityEngine;
using Xunit;

// The classic Dungeon basket from the program's start: a saved game "Ada" that has reached checkpoint 1 is chosen in
// the shell and Go loads GetBasketName's "Dungeon1". The engine's physics would tell the triggers that Scratch walked
// in; here the test sends their messages as Unity would.
public class DungeonLevelTests {
	static Collider scratch;

	static void ToDungeon1() {
		string home = Path.Combine(Fresh.Start(), "..", "..", "TimezAttackData", "SavedGames", "Home");
		Directory.CreateDirectory(home);
		GameFileContents ada = new GameFileContents("Ada");
		ada.whichCheckpointReached = 1;
		FileIO_script.SaveGame(Path.Combine(home, "hm0.txt"), ada);
		FileIO_script.currentGame = null;
		Program.Start("PreSplash");
		Program.Frames(720);
		Input.Click(640, 440); Program.Frames(31);   // Play
		Input.Click(200, 370); Program.Frames(31);   // the first saved game
		Input.Click(480, 250); Program.Frames(31);   // Select
		Input.Click(530, 170); Program.Frames(300);  // Go
		scratch = GameObject.Find("ScratchWrapper").collider;
	}

	static void Enter(string trigger) {
		GameObject.Find(trigger).SendMessage("OnTriggerEnter", scratch);
		Program.Frames(5);
	}

	[Fact]
	public void ASavedGameAtCheckpointOneOpensDungeon1WithTheFirstRoomsKeyOut() {
		ToDungeon1();
		Assert.Equal("Dungeon1", Engine.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
		Assert.True(Key_Dungeon_script.keyWrapper.active);
		Assert.Equal(0, Key_Dungeon_script.battleLocationIdx);
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Assert.Contains(Engine.Drawn, d => d.ToString().Contains("hintsFindDoorAsset"));
	}

	// Room A's card only shows once Scratch holds its key: timeser 2 (the lowest unfinished) x timesee 4 (first basket).
	[Fact]
	public void WithTheKeyRoomAShowsTheCardOfTheTimeserTimesTheRoomsTimesee() {
		ToDungeon1();
		Enter("Trigger_RoomA");
		Enter("Trigger_RoomB");
		Assert.False(BattleControl_script.IsActiveBattleCard());
		Enter("KeyWrapper");
		Enter("Trigger_RoomA");
		Assert.True(BattleControl_script.IsActiveBattleCard());
		Assert.Equal(4 / 12f - 1 / 12f, BattleControl_script.c_timesee1.renderer.material.mainTextureOffset.x);
		Assert.Equal(2 / 12f - 1 / 12f, BattleControl_script.c_timeser1.renderer.material.mainTextureOffset.x);
		Assert.Equal(2, BattleControl_script.pickupBundles.Length);
		Assert.Contains(Engine.Drawn, d => d.ToString().Contains("hintsCollectAsset"));
		Assert.Empty(Engine.Exceptions);
	}
}
