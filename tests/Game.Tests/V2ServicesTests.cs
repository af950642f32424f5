using UnityEngine;
using Xunit;

// The services of the V2 game (App_Top_Root): input latch, in-game GUI, retention / fact controller, level loading.
public class V2ServicesTests {
	[Fact]
	public void TAInputLatchesAKeyPressForOneFrame() {
		Fresh.Start();
		Input.PressKey("n");
		Engine.Frame();
		TAInput.DoFrame();
		Assert.True(TAInput.GetKeyDown("n"));
		Engine.Frame();                          // the key is up, but the game's frame has not begun yet
		Assert.True(TAInput.GetKeyDown("n"));
		TAInput.DoFrame();
		Assert.False(TAInput.GetKeyDown("n"));
		Assert.False(TAInput.GetKey("n"));
	}

	// The shell's GUI reads the mouse from the top left of the screen, and one click acts on one element only.
	[Fact]
	public void TAInputGivesTheGUIItsMouseFromTheTopLeftAndItsClickOnce() {
		Fresh.Start();
		Input.Click(100, 700);
		Engine.Frame();
		TAInput.DoFrame();
		Assert.Equal(new Vector2(100, Screen.height - 700), TAInput.GUIMousePosition());
		Assert.True(TAInput.GetMouseButtonDown2(0));
		Assert.False(TAInput.GetMouseButtonDown2(0));
		Assert.True(TAInput.GetMouseButtonDown(0));
	}

	class ThreeFrames : InGameGUIBase {
		public int frames;
		public override bool DoFrame() { return ++frames < 3; }
	}

	// A graph draws its plot once and is dropped; an element stays as long as its DoFrame says so.
	[Fact]
	public void InGameGUIManagerDropsAnElementWhoseDoFrameReturnsFalse() {
		Fresh.Start();
		ThreeFrames three = new ThreeFrames();
		InGameGUIManager.Add(new Graph());
		InGameGUIManager.Add(three);
		InGameGUIManager.DoFrame();
		DrawCall plot = Assert.Single(Engine.Drawn);     // (100, 10) from the top left, as GL sees it from the bottom left
		Assert.Equal("100 245 512 512", string.Format("{0:0} {1:0} {2:0} {3:0}", plot.rect.x, plot.rect.y, plot.rect.width, plot.rect.height));
		Engine.Drawn.Clear();
		for (int i = 0; i < 4; i++) InGameGUIManager.DoFrame();
		Assert.Empty(Engine.Drawn);
		Assert.Equal(3, three.frames);
	}
}
