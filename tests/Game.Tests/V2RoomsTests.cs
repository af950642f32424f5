using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The V2 game from its start: V2_Boot (App_Top_Root, G) loads G.startWorld's room through TALevel / RFC. A test picks
// the room as a user does: a settings file (the shipped one and a G.startWorld line) passed to the start. In each
// room Scratch aims by the mouse and shoots (f) through the room's reticle, and the answers are typed a key a digit.
public class V2RoomsTests {
	static float mouseX;

	static void Boot(string world) {
		Fresh.Start();
		mouseX = 0;
		string settings = Path.Combine(Engine.DataPath, "settings.txt");
		File.WriteAllLines(settings, File.ReadAllLines(Program.DefaultSettings).Append("G.startWorld = " + world));
		Program.Start("V2_Boot", settings);
		Program.Frames(10);
	}
	static void Boot(G.GameWorldsEnum world) { Boot(world.ToString()); }
	static void Frames(int n) { Program.Frames(n); }

	// Turns Scratch to the card, reads its fact off the screen and types its answer, or a wrong one of as many digits,
	// a key a digit; the card takes it at its last digit and shows the right answer a while.
	static void Answer(GameObject card, bool right) {
		AimAt(card.transform.Find("FactRoot").position);
		int product = Fresh.Shown(new string[] { "Timeser1 (right)", "Timeser2 (right)", "Timesee1 (left)", "Timesee2 (left)" });
		foreach (char c in (right ? product : product ^ 1).ToString()) Program.Command("key " + c);
		Program.Frames(150);
	}

	// Turns Scratch to face a point by moving the mouse (an eighth of a degree a pixel).
	static void AimAt(Vector3 point) {
		Transform scratch = G.player.GetTransform();
		Vector3 to = Vector3.Scale(point - scratch.position, new Vector3(1, 0, 1)), ahead = Vector3.Scale(scratch.forward, new Vector3(1, 0, 1));
		mouseX += 8 * Vector3.Angle(ahead, to) * Mathf.Sign(Vector3.Cross(ahead, to).y);
		Program.Command("move " + mouseX + " 300");
		Program.Frames(2);
	}

	// Aims at the target and shoots (f); with no target, waits a little.
	static void Shoot(Transform target) {
		if (target == null) { Program.Frames(5); return; }
		AimAt(target.position);
		Program.Command("key f");
	}

	// Plays the room's eleven facts all right: while no card shows, aims and shoots as the room asks; answers each
	// card. The first card is on the screen.
	static void PlayTheFacts(Action aimAndShoot) {
		for (int f = 0, answered = 0; f < 6000 && answered < 11; f++) {
			GameObject card = GameObject.Find("SplitCard(Clone)");
			if (card == null) { aimAndShoot(); continue; }
			StringWriter screen = new StringWriter();
			if (answered == 0) Program.Command("screen", screen);
			Assert.True(answered > 0 || screen.ToString().Contains("renderer \"Timeser1 (right) BootGameObject.answerBlue"));
			Program.Frames(30);
			Answer(card, true);
			answered++;
			if (answered < 11) Assert.Equal(11 - answered, RFC.GetNumLeftInRoom());
			Assert.Equal(0, RFC.GetNumMissed());
		}
	}

	// Turns Scratch to a point and runs him there (up arrow held) until he has arrived.
	static void RunTo(Vector3 point, Func<bool> arrived) {
		AimAt(point);
		Program.Command("hold up");
		for (int i = 0; i < 600 && !arrived(); i++) Program.Frames(1);
		Program.Command("release up");
	}

	// Runs Scratch into the named trigger, until the room changes.
	static void RunInto(string trigger) {
		string room = Application.loadedLevelName;
		RunTo(GameObject.Find(trigger).transform.position, () => Application.loadedLevelName != room);
	}

	static T[] All<T>() { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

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

	// The Lobby: Scratch beams in, the monoscope recalibrates, the helper flies in and asks a fact; a right answer and
	// then a wrong one take two facts out of the room; running into the trigger ahead leads to the Whack-a-mole.
	[Fact]
	public void TheLobbysHelperAsksFactsAndTheTriggerLeadsToWhackamole() {
		Boot("LOBBY");
		Assert.Equal("V2_Lobby", Application.loadedLevelName);
		for (int i = 0; i < 2; i++) {
			GameObject card = null;
			for (int f = 0; f < 1200 && (card = GameObject.Find("SplitCard(Clone)")) == null; f++) Program.Frames(1);
			Answer(card, i == 0);
			Assert.Equal(10 - i, RFC.GetNumLeftInRoom());
			Assert.Equal(i, RFC.GetNumMissed());
			Program.Frames(120);
		}
		RunInto("TriggerToNextRoom");
		Assert.Equal("V2_Whackamole", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Whack-a-mole: running onto the battle wheel starts the ratchet; a goober pops up under its light; turned to it
	// (q/e: a stop a press) and whacked (f), it asks a fact. The room's eleven facts answered, the troopers come with
	// eleven more: four march out and come at Scratch (a trooper shot through the reticle, or one that fires at him,
	// asks a fact; a right answer blows it up), then four in the ante room once he reaches it, then three more; all
	// answered right, the trigger ahead leads to DigDug.
	[Fact]
	public void WhackedGoobersAndShotTroopersAskTheRoomsFactsAndTheRoomLeadsToDigdug() {
		Boot("WHACKAMOLE");
		RunTo(GameObject.Find("BattleWheel").transform.position, () => !G.player.mouseTranslationEnabled);
		for (int i = 0; i < 4; i++) { Program.Command("key q"); Program.Frames(2); }      // to the first stop
		int stop = 0;
		PlayTheFacts(() => {
			GameObject glow = Enumerable.Range(0, 5).Select(g => GameObject.Find("GooberLightGlow" + g)).FirstOrDefault(g => g != null);
			if (glow == null) { Program.Frames(5); return; }
			int goober = glow.name[glow.name.Length - 1] - '0';
			for (; stop != goober; stop += Math.Sign(goober - stop)) { Program.Command(goober > stop ? "key e" : "key q"); Program.Frames(20); }
			Program.Command("key f");
		});
		Component room = GameObject.Find("Whack").GetComponent("TrooperRoom");
		TrooperVisor troopers = (TrooperVisor)room.GetType().GetField("tSuper").GetValue(room);
		Transform ante = GameObject.Find("AnteRoomEntry").transform;
		PlayTheFacts(() => {
			if (troopers.Count() > 0) Shoot(troopers.Item(0));
			else RunTo(ante.position, () => (G.player.GetPosition() - ante.position).sqrMagnitude < 1);
		});
		Assert.Equal(0, RFC.GetNumLeftInRoom());
		RunInto("NextRoomTrigger");
		Assert.Equal("V2_Digdug", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// DigDug: roaches ride up the lift and wander; the reticle homes on the one Scratch faces and f shoots it: it asks
	// a fact over it (a right answer clears it and the lift brings the next); once the room's facts are tried, the
	// trigger ahead leads to the Stomach.
	[Fact]
	public void DigdugsRoachesAreShotForTheirFactsAndTheRoomLeadsToTheStomach() {
		Boot("DIGDUG");
		Program.Frames(1000);      // three roaches up, one a lift's run
		Assert.Equal(3, All<Cockroach>().Length);
		PlayTheFacts(() => Shoot(AWanderingRoach()));
		Assert.Equal(0, RFC.GetNumLeftInRoom());
		RunInto("NextRoomTrigger");
		Assert.Equal("V2_Stomach", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	static Transform AWanderingRoach() {
		return All<Cockroach>().Where(c => c.mailbox.state == "Wandering").Select(c => c.transform).FirstOrDefault();
	}

	// Thirteen missed facts fail the session (each miss a roach's counts): DigDug hands back to the Dungeon.
	[Fact]
	public void ThirteenMissedFactsFailTheSessionBackToTheDungeon() {
		Boot("DIGDUG");
		for (int f = 0, missed = 0; f < 6000 && Application.loadedLevelName == "V2_Digdug"; f++) {
			GameObject card = GameObject.Find("SplitCard(Clone)");
			if (card == null) Shoot(AWanderingRoach());
			else { Answer(card, false); Assert.Equal(++missed % 13, RFC.GetNumMissed()); }
		}
		Assert.Equal("V2_Dungeon", Application.loadedLevelName);
	}

	// Pause: Escape stops the room: Scratch stays put with the up arrow held, the roaches stand still, the room's time
	// (its states, its fact cards' timers) stops; F1 starts it again.
	[Fact]
	public void EscapePausesTheRoomUntilF1() {
		Boot("DIGDUG");
		Program.Frames(1000);
		Transform roach = All<Cockroach>()[0].transform;
		Vector3 roachAt = roach.position, scratchAt = G.player.GetPosition();
		float time = Time.time;
		Program.Command("key escape");
		Program.Command("hold up");
		Program.Frames(120);
		Assert.Equal(roachAt, roach.position);
		Assert.Equal(scratchAt, G.player.GetPosition());
		Assert.InRange(Time.time, time, time + 0.02f);
		Program.Command("release up");
		Program.Command("key f1");
		Program.Command("hold up");
		Program.Frames(60);
		Assert.NotEqual(roachAt, roach.position);
		Assert.True(G.player.GetPosition().z > scratchAt.z + 5);
		Assert.Empty(Engine.Exceptions);
	}

	// Stomach: tentacles seed the pods, chompers hatch, fly out and land; a landed chomper shot (or one that catches
	// Scratch) asks a fact; once the room's facts are tried, the trigger ahead leads to Dodgeball, and the room's
	// reticle goes with it.
	[Fact]
	public void TheStomachsChompersAreShotForTheirFactsAndTheRoomLeadsToDodgeball() {
		Boot("STOMACH");
		PlayTheFacts(() => Shoot(All<ChomperBehaviour>().Where(c => c.mailbox != null && c.mailbox.state == "Walking").Select(c => c.transform).FirstOrDefault()));
		Assert.Equal(0, RFC.GetNumLeftInRoom());
		RunInto("NextRoomTrigger");
		Assert.Equal("V2_Dodgeball", Application.loadedLevelName);
		Program.Frames(10);
		Assert.Single(All<Reticle>());      // Dodgeball's: the Stomach's, on the camera that outlives the room, went with it
		Assert.Empty(Engine.Exceptions);
	}

	// Dodgeball: the lift raises Scratch to the guns; the screen turns to a gun whose lights count down; shot before it
	// fires, it asks a fact on the screen; once the room's facts are tried, the trigger ahead leads to Tron.
	[Fact]
	public void DodgeballsGunsAreShotForTheirFactsAndTheRoomLeadsToTron() {
		Boot("DODGEBALL");
		Program.Frames(300);
		Assert.Equal(8, GameObject.Find("Lift").transform.position.y, 3);
		PlayTheFacts(() => Shoot(Enumerable.Range(0, 4).Select(i => GameObject.Find("Gun" + i + "/lightA_c_")).Where(l => l != null && l.renderer.material.mainTexture.name == "GunOn").Select(l => l.transform.parent.Find("gun")).FirstOrDefault()));
		Assert.Equal(0, RFC.GetNumLeftInRoom());
		RunInto("NextRoomTrigger");
		Assert.Equal("V2_Tron", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	// Tron: the transition's antennae rise and its screen plays the movie; on his platform Scratch turns to the ball
	// dispenser, the reticle's ray hits it in front of him and f shoots it: it passes him the ball.
	[Fact]
	public void TronsDispenserShotPassesScratchTheBall() {
		Boot("TRON");
		Program.Frames(300);
		MovieTexture movie = GameObject.Find("TransitionScreen").renderer.material.mainTexture as MovieTexture;
		Assert.True(movie != null && movie.isPlaying);
		Component tron = GameObject.Find("Tron").GetComponent("Tron");
		NewTronSupervisor sup = (NewTronSupervisor)tron.GetType().GetField("nSuper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tron);
		Transform dispenser = GameObject.Find("ScratchDispenser").transform;
		AimAt(dispenser.position);
		Program.Command("hold up");
		for (int i = 0; i < 300 && Vector3.Distance(G.player.GetPosition(), dispenser.position) > 5; i++) Program.Frames(1);
		Program.Command("release up");
		AimAt(dispenser.position);
		Assert.Equal(1, sup.Count());
		Program.Command("key f");
		Program.Frames(60);
		Assert.Equal(0, sup.Count());
		Assert.Empty(Engine.Exceptions);
	}

	// Lab: running up to the lift raises Scratch to the first floor and opens the glass doors; five crates are
	// spawned; a crate shot through the reticle fades away.
	[Fact]
	public void TheLabsLiftOpensTheDoorsAndAShotCrateFades() {
		Boot("LAB");
		Transform lift = GameObject.Find("Lift").transform;
		Program.Command("hold up");
		for (int i = 0; i < 200 && lift.position.y == 0; i++) Program.Frames(1);
		Program.Command("release up");
		Program.Frames(150);
		Assert.Equal(5, lift.position.y, 3);
		Assert.InRange(GameObject.Find("GlassDoorLeft").transform.position.y, 9f, 9.1f);      // up by 4 (and a frame's more)
		Assert.Equal(5, All<DisinteCrate>().Length);
		AimAt(All<DisinteCrate>()[0].transform.position);
		Program.Command("key f");
		Program.Frames(120);
		Assert.Equal(4, All<DisinteCrate>().Length);
		Assert.Empty(Engine.Exceptions);
	}

	// Recycler: walking into the ready gate slides it open; at the off gate, facing its picture, f takes Scratch in:
	// the camera lines up on the picture, the vortex opens and he is drawn into it.
	[Fact]
	public void TheRecyclersPictureTakesScratchIn() {
		Boot("RECYCLER");
		Assert.Equal("V2_Recycler", Application.loadedLevelName);
		Component room = GameObject.Find("Recycler").GetComponent("Recycler");
		RecyclerSupervisor sup = (RecyclerSupervisor)room.GetType().GetField("rSuper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(room);
		Program.Command("touch ScratchWrapper GateTrigger0");
		Program.Frames(90);
		Assert.Equal(7, GameObject.Find("Gate0/top").transform.position.y, 3);      // raised 3
		Program.Command("touch ScratchWrapper GateTrigger1");
		Program.Frames(3);
		Assert.True(GameObject.Find("EnterButton(Clone)").renderer.enabled);
		List<string> states = new List<string> { sup.mailbox.state };
		Input.PressKey("f");
		for (int i = 0; i < 300 && states.Count < 5; i++) {
			Program.Frames(1);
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
		Boot("ENDGAME");
		Assert.Equal("V2_Endgame", Application.loadedLevelName);
		Component port = GameObject.Find("SpacePort").GetComponent("SpacePort");
		PortSupervisor sup = (PortSupervisor)port.GetType().GetField("pSuper").GetValue(port);
		Transform scratch = G.player.GetTransform();
		List<string> states = new List<string> { sup.mailbox.state };
		float boardedAt = 0, descent = 0;
		for (int i = 0; i < 900; i++) {
			if (states.Count == 1) Input.PressKey("up");
			Program.Frames(1);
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
