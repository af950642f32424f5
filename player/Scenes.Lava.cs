// The Lava's baskets 1-4 and the parts that they share with the Lava's final basket (Scenes.cs LavaFinal).
using System;
using UnityEngine;

public static partial class Scenes {
	static void RegisterLava() {
		for (int i = 1; i <= 4; i++) {
			char room = (char)('A' + i - 1);
			Engine.RegisterScene("Lava" + i, () => Lava(room));
		}
	}

	// "Lava1".."Lava4": GB_Lava_script (with BattleControl_script, AnswerInput_script, the lava's sounds and the dungeon's,
	// whose steps the dragon takes) and what it, Key_Lava_script and the level's parts look up: the start places (and
	// those of a repeat game), the trigger volumes that TriggerTest_Lava_script sets up by name, the key and the battle
	// card; the dragon heads whose jaws take the thrown balls and drop the card; Door_Lava_script's two doors and the
	// boss door with their closed (_C) and open (_O) places; MiniBossAI_Lava_script's dragonfly with the mini card, its
	// places in each room, the rocks it moves (baskets 1-2 one rock on five places, 3-4 four rocks from start to end)
	// and the barriers behind; the basket dragon with its places under LavaRoom<room>_Baked; each card's bundle hatches
	// a dragonfly that flies about the room's beacon.
	static readonly string[] lavaPlaces = { "ScratchStartLocation", "ScratchStartLocation1", "ScratchStartLocation2",
		"ScratchStartLocation3", "BattleCardStartLocation1", "BattleCardStartLocation2", "BattleCardStartLocation3",
		"Trigger_BattleA", "Trigger_BattleB", "Trigger_BattleC", "Trigger_MiniBossA", "Trigger_MiniBossB", "Trigger_MiniBossC",
		"Trigger_Door0", "Trigger_Door1", "Trigger_DoorBoss", "Door0_c_", "Door1_c_", "DoorBoss_c_", "DoorLocator0_C",
		"DoorLocator0_O", "DoorLocator1_C", "DoorLocator1_O", "DoorLocatorBoss_C", "DoorLocatorBoss_O" };
	static void Lava(char room) {
		Component mirror;
		Transform root = ScratchScene(out mirror);
		foreach (string n in lavaPlaces) Obj(n, root);
		RoomTriggersKeyAndCard(root, "Lava", new string[0]);
		DragonHeads(root);
		for (int i = 0; i < 3; i++) {
			string r = "abc".Substring(i, 1), R = r.ToUpper();
			Obj("DragonflyBeacon" + i, root);
			Obj(r + "DragonFly0", root);
			At(r + "DragonFly1", root, new Vector3(12, 6.5f, 0));      // where it asks, ahead of Scratch with its card below it
			Obj("InvisibleForce" + (i + 3) + "_c_", root);
			for (int j = 0; j < 5; j++) Obj(r + "MiniBoss" + j, root);
			for (int j = 0; j < 4; j++) {
				Obj("Rock" + R + j + "_c_", root);
				foreach (string b in new string[] { "B3start", "B3end", "B4start", "B4end" }) Obj(r + "MiniBoss" + b + j, root);
			}
		}
		Transform miniCard = Obj("BattleCardMiniRoot", root).transform;
		foreach (string n in battleCard) Obj("M_" + n, miniCard, typeof(MeshRenderer));
		GameObject dragonfly = Obj("DragonflyMiniBoss", root);
		Obj("DragonFlyForUnity", dragonfly.transform);
		Obj("DragonFlyHolderForUnity", dragonfly.transform, typeof(Animation));
		Obj("ExportCard", dragonfly.transform);
		Script(Obj("MiniBoss", root), "MiniBossAI_Lava_script");
		Script(Obj("Doors", root), "Door_Lava_script");
		GameObject dragon = Dragon(root, "DragonWrapper");
		Obj("RO1_root", Obj("RO1_mover", dragon.transform.Find("DragonSplitForUnity/DragonForUnity_BodyParent/DragonForUnity_Body/RO1_Dragon")).transform, typeof(MeshFilter));
		Transform places = Obj("CharactersLocators", Obj("Gameplay", Obj("LavaRoom" + room + "_Baked", root).transform).transform).transform;
		for (int i = 0; i < 4; i++) Obj("Dragon" + i, places);
		Set(Script(dragon, "DragonAI_Lava_script"), "sceneRoot", root.gameObject);
		Engine.RegisterPrefab("GB_Lava.pickupBundleTemplate", bundle => {
			bundle.AddComponent(typeof(AudioSource));
			GameObject fly = Obj("PickupWrapper", bundle.transform, typeof(CharacterController), typeof(AudioSource));
			Obj("DragonFlyForUnity", fly.transform, typeof(Animation), typeof(MeshRenderer));
			Script(fly, "DragonflyPickupAI_Lava_script");
			Bundle(bundle, "EnergyBallWrapper_Lava_script", "PickupBundle_Lava_script");
		});
		GameObject gb = Obj("GB_Lava", root, typeof(AudioSource));
		foreach (string s in new string[] { "SoundAssets_Lava_script", "SoundAssets_Dungeon_script", "GB_Lava_script", "BattleControl_script", "AnswerInput_script" })
			Script(gb, s);
	}

	// Around a card's creature: the energy ball it turns into, the card, the number shown over it, the bundle's scripts.
	static void Bundle(GameObject bundle, string ballScript, string bundleScript) {
		GameObject ball = Obj("BallWrapper", bundle.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
		foreach (string n in new string[] { "ball_56", "TopLight", "explosion" }) Obj(n, ball.transform, typeof(MeshRenderer));
		Script(ball, ballScript);
		Obj("Card", bundle.transform, typeof(MeshRenderer));
		Transform number = Obj("NumberBillboard", bundle.transform).transform;
		for (int i = 1; i <= 3; i++) Obj("Digit" + i, number, typeof(MeshRenderer));
		Script(bundle, bundleScript);
		Script(bundle, "AudioUtils_script");
	}

	// The three dragon heads of Dragonhead_Lava_script: head, jaw (which holds the card), their places, the barriers.
	static void DragonHeads(Transform root) {
		foreach (string h in new string[] { "A", "B", "C" }) {
			string l = h.ToLower(), i = (h[0] - 'A').ToString();
			foreach (string n in new string[] { "DheadHiRez" + h + "_c_", l + "Headstart", l + "Headend", "lowerJaw" + h + "_c_",
					l + "Lowerjawstart", l + "Lowerjawend", "InvisibleForce" + i + "_c_", "DragonBarrier" + i + "_c_" })
				Obj(n, root);
		}
		Script(Obj("Dragonheads", root), "Dragonhead_Lava_script");
	}

	// A dragon: its head (animations) and body (animations, the fact cards on its belly) and its fire breath.
	static GameObject Dragon(Transform root, string name) {
		GameObject dragon = Obj(name, root, typeof(CharacterController), typeof(AudioSource));
		Transform split = Obj("DragonSplitForUnity", dragon.transform).transform;
		Transform head = Obj("DragonForUnity_Head", Obj("DragonForUnity_HeadParent", split).transform, typeof(Animation)).transform;
		Obj("RO1_root", Obj("RO1_mover", Obj("RO1_Dragon", head).transform).transform);
		Transform body = Obj("DragonForUnity_Body", Obj("DragonForUnity_BodyParent", split).transform, typeof(Animation)).transform;
		Transform cards = Obj("RO1_Cards", Obj("RO1_skin", Obj("RO1_Dragon", body).transform).transform).transform;
		foreach (string n in new string[] { "RO1_cards", "RO1_cards1", "RO1_cards2", "RO1_cards3", "RO1_cards4", "RO1_cards5",
				"RO1_cards6", "RO1_cards7", "RO1_cards8" })
			Obj(n, cards, typeof(MeshRenderer));
		Obj("FireBreath", dragon.transform, typeof(ParticleEmitter));
		return dragon;
	}
}
