using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The Lava's final basket from the program's start: a saved game "Ada" in world 2 at checkpoint 5 is chosen in the
// shell and Go loads GetBasketName's "Lava5". The test sends the triggers' messages as Unity's physics would.
public class LavaLevelTests {
	static void ToLava5() {
		GameFileContents ada = new GameFileContents("Ada");
		ada.whichCheckpointReached = 5;
		ada.currentWorld = 2;
		Fresh.PlaySaved(ada);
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

	// Scratch at the boss door wakes the dragon, which rises on the pad under the countdown; then it asks the lowest
	// unfinished timeser (2) times each of the 12 timesees once, and the twelfth answer ends the battle: the pad comes
	// down and the Results frame comes up.
	[Fact]
	public void TheFinalDragonRisesAndAsksEveryTimeseeOnce() {
		ToLava5();
		Fresh.Enter("Trigger_DoorBoss");
		Assert.Equal(2, GB_Final_Lava_script.finalMode);
		Assert.True(DragonAI_Final_Lava_script.dragonWrapper.active);
		List<int> asked = new List<int>();
		for (int f = 0; f < 8000 && GB_Final_Lava_script.finalMode < 7; f++) {
			if (ScoreControl_script.factInProgress && AnswerInput_script.mode == 0 && !AnswerInput_script.answered) {
				asked.Add(DragonAI_Final_Lava_script.currentFinalTimesee);
				foreach (char c in AnswerInput_script.targetNumber.ToString()) { Input.PressKey(c.ToString()); Program.Frames(1); }
			}
			Program.Frames(1);
		}
		asked.Sort();
		Assert.Equal(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, asked);
		Assert.Equal(2, ScoreControl_script.GetFinalBossBattleTimeser());
		Assert.True(GB_Final_Lava_script.wonFinalBattle);
		Assert.False(GB_Final_Lava_script.bossForce.active);
		Assert.True(TAWindowBase.isActiveResultsFrame);
		Assert.Empty(Engine.Exceptions);
	}
}
