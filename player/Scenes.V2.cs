// The V2 game's scenes besides the boot and the rooms: the Dungeon that the Cell hands on to, and the explore scene.
using UnityEngine;

public static partial class Scenes {
	// V2 Scratch: his controller and sounds, his model with its animations (G and GB_Explore_script make him).
	static void V2Scratch() {
		GameObject wrapper = Obj("ScratchWrapper", null, typeof(CharacterController));
		wrapper.tag = "ScratchCharacterController";
		Script(wrapper, "Exc_Ctl_ScratchControl");
		Obj("Scratch", wrapper.transform, typeof(Animation));
	}

	// V2 Dungeon (MiddleGame's world): Exc_Ctl_DungeonControl on "Control" under the scene root, with one torch
	// locator and its wall, and the torches that DungeonTorches copies there (high LOD: frame, holder, the point light
	// that shadows Scratch, the flame; low LOD: the places of its light and flame).
	static void V2Dungeon() {
		Transform root = Obj("SceneRoot", null).transform;
		Component c = Script(Obj("Control", root), "Exc_Ctl_DungeonControl");
		GameObject locator = Obj("TorchLocator0", root);
		locator.transform.position = new Vector3(0, 3, 10);
		Set(c, "torchLocators", new GameObject[] { locator });
		Set(c, "torchWalls", new GameObject[] { Obj("TorchWall0", root, typeof(MeshRenderer)) });
		Transform hi = Obj("TorchMasterHighLOD", root).transform;
		Obj("TorchFrame1", hi);
		Obj("TorchHolder", hi);
		Script(Obj("PointLight", hi, typeof(Light)), "CharacterShadow");
		Obj("TorchFlame", hi, typeof(MeshRenderer));
		Transform lo = Obj("TorchMasterLowLOD", root).transform;
		Obj("PointLightLocation", lo);
		Obj("TorchFlameLocation", lo);
		Set(c, "torchPrefabHiLOD", hi.gameObject);
		Set(c, "torchPrefabLoLOD", lo.gameObject);
	}

	// The explore scene: GB_Explore_script (with the camera's settings and its frame-rate text) walks Scratch by the
	// keys from his start place through its scene root, whose "_c_" parts get their colliders; a wall ahead of him.
	static void Explore() {
		Camera("Main Camera");
		V2Scratch();
		Transform root = Obj("SceneRoot", null).transform;
		GameObject start = Obj("ScratchStartLocation", root);
		Box("Wall_c_", root, new Vector3(0, 0, 20), new Vector3(8, 4, 1));
		GameObject gb = Obj("GB_Explore", null, typeof(GUIText));
		Script(gb, "Exc_Ctl_CameraControl");
		Component explore = Script(gb, "GB_Explore_script");
		Set(explore, "sceneRoot", root.gameObject);
		Set(explore, "scratchStartLocation", start);
	}
}
