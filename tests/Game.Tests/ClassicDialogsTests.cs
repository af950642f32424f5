using UnityEngine;
using Xunit;

public class ClassicDialogsTests {
	// The hints of play (0 cell, 1 find the door, 2 collect, 3 battle) sit in the top left corner of the screen;
	// after the screen size changed (DropResDlg lowers the resolution), RedrawHints puts them back there.
	[Fact]
	public void HintsShowThePhasesPictureInTheTopLeftCornerAndFollowAScreenChange() {
		Fresh.Start();
		WA.S = new GameObject("GameBrain").AddComponent<ShellWindows_script>();
		WA.S.hintsCellAsset = new Texture2D(200, 100);
		WA.S.hintsCollectAsset = new Texture2D(220, 120);
		Screen.SetResolution(1024, 768, false);
		TextureWindow root = new TextureWindow(0, 0, Screen.width, Screen.height, "WindowBase");
		HintsDlg hints = new HintsDlg(0, 0, 0, 0, "HintsDlg");
		hints.SetHints(2);
		root.AddChild(hints);

		Assert.Same(WA.S.hintsCollectAsset, hints.guiTexture.texture);
		Assert.Equal(new Rect(0, 768 - 120, 220, 120), hints.guiTexture.pixelInset);

		Screen.SetResolution(640, 480, false);
		hints.RedrawHints();
		Assert.Equal(new Rect(0, 480 - 120, 220, 120), hints.guiTexture.pixelInset);
	}
}
