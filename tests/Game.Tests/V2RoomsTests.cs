using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The V2 game from its start: V2_Boot (App_Top_Root, G) loads G.startWorld's room through TALevel / RFC.
public class V2RoomsTests {
	static void Boot(G.GameWorldsEnum world) {
		Fresh.Start();
		G.startWorld = world;
		Program.Start("V2_Boot");
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	// Runs frames until the object shows (at most n), and gives it.
	static GameObject WaitFor(string name, int n) {
		GameObject go = null;
		for (int i = 0; i < n && (go = GameObject.Find(name)) == null; i++) Engine.Frame();
		return go;
	}

	// A number as the fact card shows it: each digit's place on the digit strip (1-9, then 0, then blank).
	static int Shown(Transform card, string ones, string tens) {
		int n = 0;
		foreach (string d in new string[] { tens, ones }) {
			int k = (int)Math.Round(card.Find("FactRoot/" + d).renderer.material.mainTextureOffset.x * 12);
			n = n * 10 + (k < 9 ? k + 1 : 0);
		}
		return n;
	}

	// Reads the fact off the card and types its answer, a digit a frame; the card takes it at its last digit.
	static void AnswerTheCard(GameObject card) {
		int timeser = Shown(card.transform, "Timeser1 (right)", "Timeser2 (right)");
		int timesee = Shown(card.transform, "Timesee1 (left)", "Timesee2 (left)");
		foreach (char c in (timeser * timesee).ToString()) { Input.PressKey(c.ToString()); Engine.Frame(); }
		Frames(90);
	}

	// Asks the room's twelve facts one by one ("n") and answers each: none is left and none missed.
	static void AnswerTheRoomsFacts() {
		for (int i = 12; i > 0; i--) {
			Assert.Equal(i, RFC.GetNumLeftInRoom());
			Input.PressKey("n");
			AnswerTheCard(WaitFor("SplitCard(Clone)", 2));
		}
		Assert.Equal(0, RFC.GetNumMissed());
	}

	// Runs Scratch forward (up arrow held) until the room changes, at most n frames.
	static void RunForward(string room, int n) {
		for (int i = 0; i < n && Application.loadedLevelName == room; i++) { Input.PressKey("up"); Engine.Frame(); }
	}

	// The Cell, as G.cs gives the switches: GameExecutor runs CellGame, which shows Scratch at his start place;
	// standing, he is not at the checkpoint; run into it (up held), the middle game loads the Dungeon.
	[Fact]
	public void ScratchRunsIntoTheCellsCheckpointAndTheDungeonLoads() {
		Fresh.Start();
		Program.Start("V2_Boot");
		Program.Frames(120);
		Assert.Equal("V2_Cell", Application.loadedLevelName);
		Assert.True(G.player.GetWrapper().activeSelf);
		Program.Command("hold up");
		Program.Frames(100);
		Assert.Equal("V2_Dungeon", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// The Lobby: Scratch beams in, the monoscope recalibrates, the helper flies in and asks a fact; answering it
	// right takes it out of the room; running into the trigger ahead leads to the Whack-a-mole.
	[Fact]
	public void TheLobbysHelperAsksAFactAndTheTriggerLeadsToWhackamole() {
		Boot(G.GameWorldsEnum.LOBBY);
		GameObject card = WaitFor("SplitCard(Clone)", 1200);
		Assert.Equal("V2_Lobby", Application.loadedLevelName);
		Assert.Equal(12, RFC.GetNumLeftInRoom());
		AnswerTheCard(card);
		Assert.Equal(11, RFC.GetNumLeftInRoom());
		Assert.Equal(0, RFC.GetNumMissed());
		RunForward("V2_Lobby", 300);
		Assert.Equal("V2_Whackamole", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Whack-a-mole: running onto the battle wheel starts the ratchet; a goober pops up under its light; turned
	// to it (q/e: a stop a press) and whacked (f), it gives a fact to answer.
	[Fact]
	public void AWhackedGooberAsksAFact() {
		Boot(G.GameWorldsEnum.WHACKAMOLE);
		Frames(10);
		Assert.Equal("V2_Whackamole", Application.loadedLevelName);
		for (int i = 0; i < 100 && G.player.mouseTranslationEnabled; i++) { Input.PressKey("up"); Engine.Frame(); }
		int goober = -1;
		for (int i = 0; i < 200 && goober < 0; i++) {
			Engine.Frame();
			for (int g = 0; g < 5; g++) if (GameObject.Find("GooberLightGlow" + g) != null) goober = g;
		}
		for (int i = 0; i < 4; i++) { Input.PressKey("q"); Frames(2); }      // to the first stop
		for (int i = 0; i < goober; i++) { Input.PressKey("e"); Frames(20); }
		Input.PressKey("f");
		AnswerTheCard(WaitFor("SplitCard(Clone)", 30));
		Assert.Equal(11, RFC.GetNumLeftInRoom());
		Assert.Equal(0, RFC.GetNumMissed());
		Assert.Empty(Engine.Exceptions);
	}

	// DigDug: roaches ride up the lift and wander; "n" asks the room's next fact; once all are tried, the trigger
	// ahead leads to the Stomach.
	[Fact]
	public void DigdugAsksItsFactsAndThenLeadsToTheStomach() {
		Boot(G.GameWorldsEnum.DIGDUG);
		Frames(1000);      // three roaches up, one a lift's run
		Assert.Equal("V2_Digdug", Application.loadedLevelName);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType(typeof(Cockroach)).Length);
		AnswerTheRoomsFacts();
		RunForward("V2_Digdug", 300);
		Assert.Equal("V2_Stomach", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Stomach: tentacles plant seeds in the pods; "n" asks the room's next fact; once all are tried, the trigger
	// ahead leads to Dodgeball.
	[Fact]
	public void StomachAsksItsFactsAndThenLeadsToDodgeball() {
		Boot(G.GameWorldsEnum.STOMACH);
		int seeded = 0;      // a tentacle has lowered a seed into a pod
		for (int i = 0; i < 1000 && seeded == 0; i++) {
			Engine.Frame();
			seeded = 0;
			foreach (PodBehaviour pod in UnityEngine.Object.FindObjectsOfType(typeof(PodBehaviour))) if (pod.mailbox != null && pod.mailbox.state == "Incubating") seeded++;
		}
		Assert.Equal(1, seeded);
		Assert.Equal("V2_Stomach", Application.loadedLevelName);
		AnswerTheRoomsFacts();
		RunForward("V2_Stomach", 300);
		Assert.Equal("V2_Dodgeball", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Dodgeball: standing on the lift raises Scratch to the guns, and a gun loads a ball for him; "n" asks the room's
	// next fact; once all are tried, the trigger ahead leads to Tron.
	[Fact]
	public void DodgeballsLiftBringsOnTheGunsAndTheRoomLeadsToTron() {
		Boot(G.GameWorldsEnum.DODGEBALL);
		Frames(300);
		Assert.Equal(8, GameObject.Find("Lift").transform.position.y, 3);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Ball)));
		AnswerTheRoomsFacts();
		RunForward("V2_Dodgeball", 300);
		Assert.Equal("V2_Tron", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Tron: the transition's antennae rise and its screen plays the movie; "n" asks the room's next fact; once all
	// are tried, the trigger ahead leads to the Lab.
	[Fact]
	public void TronsAntennaeRaiseTheMovieAndTheRoomLeadsToTheLab() {
		Boot(G.GameWorldsEnum.TRON);
		Frames(300);
		MovieTexture movie = GameObject.Find("TransitionScreen").renderer.material.mainTexture as MovieTexture;
		Assert.True(movie != null && movie.isPlaying);
		AnswerTheRoomsFacts();
		RunForward("V2_Tron", 300);
		Assert.Equal("V2_Lab", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Lab: running up to the lift raises Scratch to the first floor and opens the glass doors; five crates are
	// spawned; "n" asks the room's next fact; once all are tried, the trigger ahead leads to the Recycler.
	[Fact]
	public void TheLabsLiftOpensTheDoorsAndTheRoomLeadsToTheRecycler() {
		Boot(G.GameWorldsEnum.LAB);
		Frames(10);
		Assert.Equal("V2_Lab", Application.loadedLevelName);
		Transform lift = GameObject.Find("Lift").transform;
		for (int i = 0; i < 200 && lift.position.y == 0; i++) { Input.PressKey("up"); Engine.Frame(); }
		Frames(150);
		Assert.Equal(5, lift.position.y, 3);
		Assert.InRange(GameObject.Find("GlassDoorLeft").transform.position.y, 9f, 9.1f);      // up by 4 (and a frame's more)
		Assert.Equal(5, GameObject.FindObjectsOfType(typeof(DisinteCrate)).Length);
		AnswerTheRoomsFacts();
		RunForward("V2_Lab", 300);
		Assert.Equal("V2_Recycler", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Recycler: walking through the ready gate slides it open; at the off gate, facing its picture, "f" takes
	// Scratch in: the camera lines up on the picture, the vortex opens and he is drawn into it.
	[Fact]
	public void TheRecyclersPictureTakesScratchIn() {
		Boot(G.GameWorldsEnum.RECYCLER);
		Frames(10);
		Assert.Equal("V2_Recycler", Application.loadedLevelName);
		Component room = GameObject.Find("Recycler").GetComponent("Recycler");
		RecyclerSupervisor sup = (RecyclerSupervisor)room.GetType().GetField("rSuper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(room);
		GameObject.Find("GateTrigger0").SendMessage("OnTriggerEnter");
		Frames(90);
		Assert.Equal(7, GameObject.Find("Gate0/top").transform.position.y, 3);      // raised 3
		GameObject.Find("GateTrigger0").SendMessage("OnTriggerExit");
		GameObject.Find("GateTrigger1").SendMessage("OnTriggerEnter");
		Frames(3);
		Assert.True(GameObject.Find("EnterButton(Clone)").renderer.enabled);
		Input.PressKey("f");
		List<string> states = new List<string> { sup.mailbox.state };
		for (int i = 0; i < 300 && states.Count < 5; i++) {
			Engine.Frame();
			if (sup.mailbox.state != states[states.Count - 1]) states.Add(sup.mailbox.state);
		}
		Assert.Equal(new[] { "HandlingGates", "AligningCamera", "OpeningVortex", "SuckingScratchIn", "Transporting" }, states);
		Assert.NotNull(GameObject.Find("Vortex(Clone)"));
		Transform scratch = G.player.GetTransform();
		Assert.Equal(0, Vector3.Distance(scratch.position, GameObject.Find("Gate1/picture").transform.position), 1);
		Assert.Equal(0, scratch.localScale.x, 1);
		Assert.Empty(Engine.Exceptions);
	}

	// SpacePort: at the hatch Scratch goes down into the ship, which takes off through its states while the camera
	// withdraws, pans the engines and ends zoomed on the times symbol.
	[Fact]
	public void TheSpacePortsShipTakesScratchAway() {
		Boot(G.GameWorldsEnum.ENDGAME);
		Frames(10);
		Assert.Equal("V2_Endgame", Application.loadedLevelName);
		Component port = GameObject.Find("SpacePort").GetComponent("SpacePort");
		PortSupervisor sup = (PortSupervisor)port.GetType().GetField("pSuper").GetValue(port);
		Transform scratch = G.player.GetTransform();
		List<string> states = new List<string> { sup.mailbox.state };
		float boardedAt = 0, descent = 0;
		for (int i = 0; i < 900; i++) {
			if (states.Count == 1) Input.PressKey("up");
			Engine.Frame();
			if (sup.mailbox.state == states[states.Count - 1]) continue;
			states.Add(sup.mailbox.state);
			if (states.Count == 2) boardedAt = scratch.position.y;
			if (states.Count == 3) descent = boardedAt - scratch.position.y;
		}
		Assert.Equal(new[] { "Waiting", "Boarding", "Preparing", "Igniting", "Afterburn", "TakingOff", "Hovering", "LegRaising", "Away" }, states);
		Assert.InRange(descent, 2f, 2.1f);      // the hatch's depth (and a frame's more)
		Assert.True(GameObject.Find("Ship").transform.position.x < -50);
		Assert.Equal(0, Vector3.Distance(Camera.main.transform.position, GameObject.Find("TimesSymbol").transform.position), 3);
		Assert.Empty(Engine.Exceptions);
	}
}
