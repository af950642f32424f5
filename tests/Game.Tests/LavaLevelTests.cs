using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Lava's final basket from the program's start: a saved game "Ada" in world 2 at checkpoint 5 is chosen in the
// shell and Go loads GetBasketName's "Lava5". The test sends the triggers' messages as Unity's physics would.
public class LavaLevelTests {
	static void ToLava5() {
		string home = Path.Combine(Fresh.Start(), "..", "..", "TimezAttackData", "SavedGames", "Home");
		Directory.CreateDirectory(home);
		GameFileContents ada = new GameFileContents("Ada");
		ada.whichCheckpointReached = 5;
		ada.currentWorld = 2;
		FileIO_script.SaveGame(Path.Combine(home, "hm0.txt"), ada);
		FileIO_script.currentGame = null;
		Program.Start("PreSplash");
		Program.Frames(720);
		Input.Click(120, 450); Program.Frames(31);   // Play
		Input.Click(200, 370); Program.Frames(31);   // the first saved game
		Input.Click(480, 250); Program.Frames(31);   // Select
		Input.Click(530, 160); Program.Frames(300);  // Go
	}

	// Lava5 loads and runs: the lavas flow (their texture slides), and each fire blast copied from FlameThrowerForVents
	// turns its flames on and off.
	[Fact]
	public void Lava5LoadsWithFlowingLavaAndCyclingFlames() {
		ToLava5();
		Assert.Equal("Lava5", Engine.loadedLevelName);
		Assert.Null(GameObject.Find("FlameThrowerForVents"));
		FlameThrower_Lava_script vent = (FlameThrower_Lava_script)UnityEngine.Object.FindObjectOfType(typeof(FlameThrower_Lava_script));
		Renderer lava = GameObject.Find("movingLava0").renderer;
		float offset = lava.material.GetTextureOffset("_MainTex").y;
		bool on = false, off = false;
		for (int f = 0; f < 300; f++) {
			Program.Frames(1);
			if (vent.particleEmitter.maxEmission > 0) on = true; else if (on) off = true;
		}
		Assert.True(on && off);
		Assert.NotEqual(offset, lava.material.GetTextureOffset("_MainTex").y);
		Assert.Empty(Engine.Exceptions);
	}
}
