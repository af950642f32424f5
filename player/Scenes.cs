// The scenes of the game, built in code (there are no scene files): for each level name that the scripts load, the
// objects that its scripts need, with the scripts they carry, and nothing more.
using UnityEngine;

public static class Scenes {
	public static void RegisterAll() {
		Engine.RegisterScene("Kernel", Kernel);
	}

	static GameObject Camera(string name) {
		GameObject cam = new GameObject(name, typeof(Camera), typeof(GUILayer));
		cam.tag = "MainCamera";
		return cam;
	}

	// The "FEB REDO" kernel: L0_Kernel on the camera starts L1_TimezAttack and its managers.
	static void Kernel() {
		Camera("Main Camera").AddComponent("L0_Kernel");
	}
}
