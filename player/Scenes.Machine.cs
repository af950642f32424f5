// The Machine's builders beside Machine() in Scenes.cs: Room D's double doors and robot, and the final basket.
using UnityEngine;

public static partial class Scenes {
	// What Machine1-4 hold beyond the rooms' battles: Door_Machine_script's three double doors (each a left leaf, with
	// its sound, and a right leaf), Room D's robot (on the level where the third elevator ends) and the goo it shoots.
	static void MachineDoorsAndRobot(Transform root) {
		for (int i = 1; i <= 3; i++) {
			At("door" + i + "Lft", root, new Vector3(-1, 0, 10 * i)).AddComponent(typeof(AudioSource));
			At("door" + i + "Rgt", root, new Vector3(1, 0, 10 * i));
		}
		Bot(root, "RobotAI_Machine_script", 48);
		Script(Obj("Goo", root), "Goo_script");
	}

	// A robot: its wrapper with a red and a blue body (animations, the wheel on its suspension, the fact sprites on the
	// belly), and its places under BotLocations at the height given, the start ahead of Scratch and three waypoints.
	static readonly string[] botSprites = { "R03:Timezee1", "R03:Timezee10", "R03:Timezer1", "R03:Timezer10", "R03:Line",
		"R03:x", "R03:Answer1", "R03:Answer10", "R03:Answer100" };
	static void Bot(Transform root, string script, float y) {
		GameObject bot = Obj("BotWrapper", root, typeof(CharacterController), typeof(AudioSource));
		foreach (string colour in new string[] { "Red", "Blue" }) {
			Transform body = Obj("BotForUnity" + colour, bot.transform, typeof(Animation)).transform;
			Transform mover = Obj("R03:MainMover", Obj("R03:BonesAndLinked", body).transform).transform;
			Transform s = Obj("R03:SuspensionGroup", mover).transform;
			for (int i = 1; i <= 3; i++) s = Obj("R03:Suspension" + i, s).transform;
			Obj("R03:Wheel1", s);
			Transform sprites = Obj("R03:Sprites1", mover).transform;
			foreach (string n in botSprites) Obj(n, sprites, typeof(MeshRenderer));
		}
		Transform places = Obj("BotLocations", root).transform;
		At("BotStartLocation", places, new Vector3(10, y, 0));
		for (int i = 1; i <= 3; i++) At("BotWaypoint" + i, places, new Vector3(10, y, 5 * i));
		Set(Script(bot, script), "local_scratchWrapper", GameObject.Find("ScratchWrapper"));
	}

	// The Machine's final basket "Machine5": GB_Machine_Final_script (with AnswerInput_script and the machine's sounds),
	// the countdown, the trigger volumes that wake the robot and lead on (TriggerTest_Machine_script), and the robot.
	static void MachineFinal() {
		Component mirror;
		Transform root = ScratchScene(out mirror);
		Obj("ScratchStartLocation", root);
		Obj("Countdown", root, typeof(GUITexture));
		foreach (string n in new string[] { "Trigger_RoomA", "Trigger_Checkpoint" }) {
			GameObject trigger = Obj(n, root, typeof(BoxCollider));
			trigger.collider.isTrigger = true;
			Script(trigger, "TriggerTest_Machine_script");
		}
		Bot(root, "RobotAI_Final_Machine_script", 0);
		GameObject gb = Obj("GB_Machine_Final", root, typeof(AudioSource));
		foreach (string s in new string[] { "SoundAssets_Machine_script", "GB_Machine_Final_script", "AnswerInput_script" })
			Script(gb, s);
	}
}
