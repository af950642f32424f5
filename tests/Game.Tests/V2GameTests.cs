using UnityEngine;
using Xunit;

// The V2 game's splashes and shell from V2_Boot, and the explore scene.
public class V2GameTests {
	// With trimTheFat and online off: the pre-game splash shows the free title; the shell its buttons, Play its saved
	// games, a click on the first name (the frame the pointer reaches it) selects it, Tutorial shows its robot; Quit and
	// Really quit run the post-game splash and the credits to the end.
	[Fact]
	public void TheShellsQuitRunsThePostGameSplashAndCreditsToTheEnd() {
		string[] screens = Fresh.Play("V2_Boot", "frames 360\nscreen\nframes 300\nclick 208 599\nclick 238 561\nscreen\nclick 318 599\nscreen\n"
			+ "click 738 599\nframes 5\nclick 476 381\nframes 60\nscreen\nframes 600\nscreen\nframes 1200\n", null, "G.trimTheFat = false\nG.online = false\n").Split("[screen]");
		Assert.Contains("splashTimezAttackFree", screens[1]);
		Assert.Contains("savedGamesFrame", screens[2]);
		Assert.Contains("button_Quit", screens[2]);
		Assert.Contains("button_Select", screens[2]);
		Assert.Contains("robot256x192", screens[3]);
		Assert.Contains("splashScratchSeeYouSoon", screens[4]);
		Assert.Contains("arialNarrowBold48", screens[5]);      // "Created by Peter Holloway"
		Assert.EndsWith("[quit]\n", screens[5].ReplaceLineEndings("\n"));
		Assert.Empty(Engine.Exceptions);
	}

	// With trimTheFat off (online as G.cs gives it): after the splashes "Loading..." covers the Cell as it loads, then
	// Scratch runs into its checkpoint and the middle game loads the Dungeon.
	[Fact]
	public void TheStartWithTheLoadingScreenShowsLoadingThenTheCellHandsOnToTheDungeon() {
		string[] screens = Fresh.Play("V2_Boot", "frames 360\nscreen\nframes 274\nscreen\nframes 60\nhold up\nframes 100\nscreen\n", null, "G.trimTheFat = false\n").Split("[screen]");
		Assert.Contains("splashTimezAttackFree", screens[1]);
		Assert.StartsWith(" V2_Cell", screens[2]);
		Assert.Contains("arialNarrowBold24", screens[2]);      // "Loading..."
		Assert.StartsWith(" V2_Dungeon", screens[3]);
		Assert.Empty(Engine.Exceptions);
	}

	// The explore scene: up runs Scratch forward from his start place towards the wall, e turns him.
	[Fact]
	public void TheKeysWalkScratchThroughTheExploreScene() {
		string shown = Fresh.Play("Explore", "frames 10\nhold up\nframes 30\nrelease up\nscreen\nhold e\nframes 30\nrelease e\n");
		Assert.InRange(GB_Explore_script.player.GetPosition().z, 3f, 19f);
		Assert.InRange(GB_Explore_script.player.GetRotation().eulerAngles.y, 1f, 180f);
		Assert.Contains("renderer \"Wall_c_", shown);
		Assert.Empty(Engine.Exceptions);
	}
}
