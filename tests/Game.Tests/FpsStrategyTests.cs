using UnityEngine;
using Xunit;

public class FpsStrategyTests {
	// The stand-in's frames run at 60 fps; the dungeon's strategy trades render distance (far clip 50..90).
	static Camera Dungeon() {
		Fresh.Start();
		Camera cam = (Camera)new GameObject("Main Camera").AddComponent(typeof(Camera));
		new GameObject("FPSControl").AddComponent("FPSDungeonControl_script");
		return cam;
	}

	[Fact]
	public void UnderTheLowerLimitTheBasketGivesUpDetailOnceEachDelay() {
		Camera cam = Dungeon();
		FPSControl_script.lowerLimit = 70f; FPSControl_script.upperLimit = 80f;
		FPSControl_script.delayInSecondsForNextPossibleLevelChange = 1f;
		for (int i = 0; i < 30; ++i) Engine.Frame();
		Assert.Equal(90f, cam.farClipPlane);
		for (int i = 0; i < 40; ++i) Engine.Frame();
		Assert.Equal(60f, FPSControl_script.fps, 2);
		Assert.Equal(89f, cam.farClipPlane);
		for (int i = 0; i < 40; ++i) Engine.Frame();
		Assert.Equal(89f, cam.farClipPlane);
		for (int i = 0; i < 40; ++i) Engine.Frame();
		Assert.Equal(88f, cam.farClipPlane);
	}

	[Fact]
	public void OverTheUpperLimitTheBasketTakesBackDetailAndBetweenTheLimitsNothingChanges() {
		Camera cam = Dungeon();
		FPSControl_script.delayInSecondsForNextPossibleLevelChange = 0f;
		cam.farClipPlane = 70f;
		FPSControl_script.lowerLimit = 50f; FPSControl_script.upperLimit = 65f;
		for (int i = 0; i < 10; ++i) Engine.Frame();
		Assert.Equal(70f, cam.farClipPlane);
		FPSControl_script.lowerLimit = 20f; FPSControl_script.upperLimit = 30f;
		for (int i = 0; i < 10; ++i) Engine.Frame();
		Assert.Equal(80f, cam.farClipPlane);
		for (int i = 0; i < 30; ++i) Engine.Frame();
		Assert.Equal(90f, cam.farClipPlane);
	}
}
