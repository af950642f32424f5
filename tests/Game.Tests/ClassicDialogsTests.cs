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
		// The inset counts from the bottom of the screen, so the top-left corner is y = screen
		// height - texture height. Hint 2 uses the 220x120 collect texture: 768 - 120 = 648.
		Assert.Equal(new Rect(0, 768 - 120, 220, 120), hints.guiTexture.pixelInset);

		// Changing the resolution alone does not move the inset; only RedrawHints does, giving 480
		// - 120 = 360.
		Screen.SetResolution(640, 480, false);
		hints.RedrawHints();
		Assert.Equal(new Rect(0, 480 - 120, 220, 120), hints.guiTexture.pixelInset);
	}

	// The map's reorder: dropping one timeser on another swaps where the two come in the game's timeser order,
	// which FileIO_script saves and GetLowestIncompleteTimeser follows.
	[Fact]
	public void SwappingTwoTimesersOnTheMapSwapsThemInTheGamesOrder() {
		Fresh.Start();
		WA.S = new GameObject("GameBrain").AddComponent<ShellWindows_script>();
		FileIO_script.currentGame = new GameFileContents("map");
		// Position 0 holds timeser 2 and position 8 holds timeser 11.
		int[] order = { 2, 3, 4, 5, 6, 7, 8, 9, 11, 12 };
		for (int i = 0; i < 10; i++) FileIO_script.currentGame.timeserOrder[i] = order[i];

		MapFrame map = new MapFrame(0, 0, 640, 435, "Map Frame");
		// The arguments are timeser numbers, not positions: 2 and 11 trade places 0 and 8.
		map.SwapTimesers(2, 11);

		Assert.Equal(11, FileIO_script.GetTimeserOrderForMap(0));
		Assert.Equal(2, FileIO_script.GetTimeserOrderForMap(8));
		// With nothing finished, the lowest incomplete timeser is whichever comes first in the
		// order, now 11.
		Assert.Equal(11, FileIO_script.GetLowestIncompleteTimeser());
	}

	// A dungeon door: both gates rise, and only when they are up does the ogre behind it hear OPENED.
	[Fact]
	public void ADungeonDoorRisesAndIsOpenedOnlyWhenItsGatesAreUp() {
		Fresh.Start();
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioUtils_script>();
		SndD.D = cam.AddComponent<SndD>();
		// The gates are made before the door script, so its lookup by these names on the first
		// frame finds them.
		GameObject gateA = new GameObject("Mdoor2_c_"), gateB = new GameObject("Mdoor3_c_");
		new GameObject("Doors").AddComponent<Door_Dungeon_script>();
		// This frame lets the door script set itself up before Open is called.
		Engine.Frame();

		Door_Dungeon_script.Open(1);
		for (int i = 0; i < 60; i++) Engine.Frame();
		// After one second the gates are still moving. The status turns OPENED only once both have
		// reached y = 8.
		Assert.Equal(Door_Dungeon_script.doorStatusEnum.OPENING, Door_Dungeon_script.doorStatus);
		for (int i = 0; i < 300; i++) Engine.Frame();

		Assert.Equal(Door_Dungeon_script.doorStatusEnum.OPENED, Door_Dungeon_script.doorStatus);
		Assert.Equal(8f, gateA.transform.position.y, 3);
		Assert.Equal(8f, gateB.transform.position.y, 3);
	}
}
