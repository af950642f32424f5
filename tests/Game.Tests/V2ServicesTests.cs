using System.Collections.Generic;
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
		// Input y is from the bottom, so a click at 700 reads as Screen.height - 700.
		Assert.Equal(new Vector2(100, Screen.height - 700), TAInput.GUIMousePosition());
		Assert.True(TAInput.GetMouseButtonDown2(0));
		// The first read consumes the click for the GUI, so a second element in the same frame
		// sees no click; the plain GetMouseButtonDown still reports it.
		Assert.False(TAInput.GetMouseButtonDown2(0));
		Assert.True(TAInput.GetMouseButtonDown(0));
	}

	class ThreeFrames : InGameGUIBase {
		public int frames;
		public override bool DoFrame() { return ++frames == 3; }
	}

	// A graph draws its plot each frame and stays; an element goes once its DoFrame says it is done.
	[Fact]
	public void InGameGUIManagerDropsAnElementWhoseDoFrameReturnsTrue() {
		Fresh.Start();
		ThreeFrames three = new ThreeFrames();
		InGameGUIManager.Add(new Graph());
		InGameGUIManager.Add(three);
		InGameGUIManager.DoFrame();
		DrawCall plot = Assert.Single(Engine.Drawn);     // (100, 10) from the top left, as GL sees it from the bottom left
		// 245 is Screen.height - 10 - 512: the top edge 10 down, converted to a bottom-left
		// origin.
		Assert.Equal("100 245 512 512", string.Format("{0:0} {1:0} {2:0} {3:0}", plot.rect.x, plot.rect.y, plot.rect.width, plot.rect.height));
		Engine.Drawn.Clear();
		for (int i = 0; i < 4; i++) InGameGUIManager.DoFrame();
		// Four draws from the graph alone, since three was dropped when its third DoFrame returned
		// true.
		Assert.Equal(4, Engine.Drawn.Count);
		Assert.Equal(3, three.frames);
	}

	// Answers every fact of the room, right or wrong, and gives back their ids.
	static List<int> AnswerTheRoom(bool right) {
		List<int> ids = new List<int>();
		while (RFC.GetNumLeftInRoom() > 0) {
			int a, b;
			int id = RFC.GetNextFact(out a, out b);
			ids.Add(id);
			RFC.SetFactResult(id, right);
		}
		return ids;
	}

	// A room's retention level: 11 of the 12 facts of the timeser passed, each one once; a fact not answered stays in
	// the room and comes round again; each answer leaves one less, each miss counts.
	[Fact]
	public void RFCHandsOutARoomsFactsAndCountsThoseLeftAndMissed() {
		Fresh.Start();
		TALevel.Init();
		G.startWorld = G.GameWorldsEnum.WHACKAMOLE;
		RFC.StartRetention(2, G.GameWorldsEnum.MACHINE, G.GameWorldsEnum.DUNGEON);
		Engine.Frame();
		Assert.Equal("V2_Whackamole", Application.loadedLevelName);
		Assert.Equal(1, RFC.GetNumTimesers());
		int p, q;
		int first = RFC.GetNextFact(out p, out q);
		Assert.Equal(11, RFC.GetNumLeftInRoom());
		HashSet<int> timesees = new HashSet<int>();
		for (int i = 0; i < 11; i++) {
			int a, b;
			int id = RFC.GetNextFact(out a, out b);
			Assert.Equal(2, a);
			timesees.Add(b);
			// The first fact, drawn but never answered, comes round as the twelfth draw.
			if (i == 10) Assert.Equal(first, id);
			// Facts whose timesee is divisible by 4 are missed, three of the eleven.
			RFC.SetFactResult(id, b % 4 != 0);
			Assert.Equal(10 - i, RFC.GetNumLeftInRoom());
		}
		Assert.Equal(11, timesees.Count);
		Assert.Equal(3, RFC.GetNumMissed());
	}

	// A room done leads to the next room with a new level, the facts answered right the fewest times first; the
	// misses add up over the rooms, and the 13th fails the session back to the world it came after.
	[Fact]
	public void RFCMovesToTheNextRoomWhenARoomIsDoneAndFailsTheSessionAt13Misses() {
		Fresh.Start();
		TALevel.Init();
		G.startWorld = G.GameWorldsEnum.DIGDUG;
		RFC.StartRetention(4, G.GameWorldsEnum.MACHINE, G.GameWorldsEnum.DUNGEON);
		Engine.Frame();
		Assert.Equal("V2_Digdug", Application.loadedLevelName);
		Assert.Equal(3, RFC.GetNumTimesers());
		List<int> right = AnswerTheRoom(true);
		RFC.FinishedThisRoom(G.GameWorldsEnum.STOMACH);
		Engine.Frame();
		Assert.Equal("V2_Stomach", Application.loadedLevelName);
		Assert.Equal(11, RFC.GetNumLeftInRoom());
		List<int> missed = AnswerTheRoom(false);
		// None of the facts answered right in the first room come up in the second.
		Assert.Empty(missed.FindAll(right.Contains));
		RFC.FinishedThisRoom(G.GameWorldsEnum.DODGEBALL);
		int a, b;
		// Eleven misses from the second room plus these two make 13.
		for (int i = 0; i < 2; i++) RFC.SetFactResult(RFC.GetNextFact(out a, out b), false);
		Assert.Equal(13, RFC.GetNumMissed());
		RFC.FailedSession_Missed13();
		Engine.Frame();
		// DUNGEON, the last argument of StartRetention, is where the failed session returns.
		Assert.Equal("V2_Dungeon", Application.loadedLevelName);
		Assert.Equal(0, RFC.GetNumMissed());
	}
}
