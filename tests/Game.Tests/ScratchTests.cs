using UnityEngine;
using Xunit;

public class ScratchTests {
	// Scratch is the scene's ScratchWrapper (controller, sounds) with his model "Scratch" (animations) under it.
	// Held up-arrow runs him along the way he faces; down walks him back; space jumps.
	[Fact]
	public void ScratchMovesByTheInputItReads() {
		Fresh.Start();
		GameObject wrapper = new GameObject("ScratchWrapper", typeof(CharacterController), typeof(Exc_Ctl_ScratchControl));
		GameObject model = new GameObject("Scratch", typeof(Animation));
		model.transform.parent = wrapper.transform;
		Scratch scratch = new Scratch();
		scratch.Enable();
		scratch.SetRotation(Quaternion.Euler(0, 90, 0));	// facing +x

		int state = 0;
		for (int i = 0; i < 30; i++) {
			Input.PressKey("up");
			Engine.Frame();
			state = scratch.DoFrame();
		}
		Assert.Equal(1, state);
		Assert.True(scratch.GetPosition().x > 4f);
		Assert.True(Mathf.Abs(scratch.GetPosition().z) < 1e-3f);
		Assert.True(model.animation.IsPlaying("run"));

		float x = scratch.GetPosition().x;
		for (int i = 0; i < 60; i++) { Input.PressKey("down"); Engine.Frame(); state = scratch.DoFrame(); }
		Assert.Equal(2, state);
		Assert.True(scratch.GetPosition().x < x);

		for (int i = 0; i < 30; i++) { Engine.Frame(); scratch.DoFrame(); }
		Input.PressKey("space");
		Engine.Frame();
		Assert.Equal(3, scratch.DoFrame());
		float y = scratch.GetPosition().y;
		for (int i = 0; i < 12; i++) { Engine.Frame(); scratch.DoFrame(); }
		Assert.True(scratch.GetPosition().y > y + 0.5f);
	}
}
