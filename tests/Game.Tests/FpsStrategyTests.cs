/*
 * Checks how the Lava frame-rate control trades detail for speed: each test builds a fresh camera
 * and control, sets the fps limits and the delay between changes, then steps engine frames and
 * reads the camera's far clip and the flame emission.
 */
using UnityEngine;
using Xunit;

public class FpsStrategyTests {
	// The stand-in's frames run at 60 fps; the Lava basket's strategy trades render distance (far clip 50..100) and
	// the flame throwers' emission.
	static Camera Lava() {
		Fresh.Start();
		Camera cam = (Camera)new GameObject("Main Camera").AddComponent(typeof(Camera));
		new GameObject("FPSControl").AddComponent(typeof(FPSLavaControl_script));
		FlameThrower_Lava_script.minEmission = FlameThrower_Lava_script.minEmissionCap;
		FlameThrower_Lava_script.maxEmission = FlameThrower_Lava_script.maxEmissionCap;
		return cam;
	}

	[Fact]
	public void UnderTheLowerLimitTheBasketGivesUpDetailOnceEachDelay() {
		Camera cam = Lava();
		FPSControl_script.lowerLimit = 70f; FPSControl_script.upperLimit = 80f;
		FPSControl_script.delayInSecondsForNextPossibleLevelChange = 1f;
		for (int i = 0; i < 30; ++i) Engine.Frame();
		Assert.Equal(100f, cam.farClipPlane);
		// By frame 70 the one-second delay has passed and 60 fps is under the lower limit of 70,
		// so the far clip drops one step, from 100 to 99.
		for (int i = 0; i < 40; ++i) Engine.Frame();
		Assert.Equal(60f, FPSControl_script.fps, 2);
		Assert.Equal(99f, cam.farClipPlane);
		// At frame 110 less than a delay has passed since that change, so it holds; by frame 150
		// it steps again, to 98.
		for (int i = 0; i < 40; ++i) Engine.Frame();
		Assert.Equal(99f, cam.farClipPlane);
		for (int i = 0; i < 40; ++i) Engine.Frame();
		Assert.Equal(98f, cam.farClipPlane);
	}

	[Fact]
	public void OverTheUpperLimitTheBasketTakesBackDetailAndBetweenTheLimitsNothingChanges() {
		Camera cam = Lava();
		FPSControl_script.delayInSecondsForNextPossibleLevelChange = 0f;
		cam.farClipPlane = 80f;
		FlameThrower_Lava_script.minEmission = 95;
		FPSControl_script.lowerLimit = 50f; FPSControl_script.upperLimit = 65f;
		// 60 fps lies between 50 and 65, so nothing moves.
		for (int i = 0; i < 10; ++i) Engine.Frame();
		Assert.Equal(80f, cam.farClipPlane);
		FPSControl_script.lowerLimit = 20f; FPSControl_script.upperLimit = 30f;
		// Now 60 fps is over the upper limit of 30, and with no delay detail returns in steps:
		// emission goes from 95 to 100 and the far clip from 80 to 90, then to 100.
		for (int i = 0; i < 15; ++i) Engine.Frame();
		Assert.Equal(100, FlameThrower_Lava_script.minEmission);
		Assert.Equal(90f, cam.farClipPlane);
		for (int i = 0; i < 30; ++i) Engine.Frame();
		Assert.Equal(100f, cam.farClipPlane);
	}
}
