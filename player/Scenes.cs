// The scenes of the game, built in code (there are no scene files): for each level name that the scripts load, the
// objects that its scripts need, with the scripts they carry, and nothing more. Scripts are added by class name (an
// unknown name only logs an error); Inspector.Fill gives their asset fields blank placeholders.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Scenes {
	public static void RegisterAll() {
		Engine.RegisterScene("PreSplash", PreSplash);
		Engine.RegisterScene("Shell", Shell);
		Engine.RegisterScene("Null", Null);
		Engine.RegisterScene("Cell", Cell);
		for (int i = 1; i <= 4; i++) Engine.RegisterScene("Dungeon" + i, Dungeon);
		Engine.RegisterScene("Dungeon5", DungeonFinal);
		for (int i = 1; i <= 4; i++) Engine.RegisterScene("Machine" + i, Machine);
		Engine.RegisterScene("Machine5", MachineFinal);
		Engine.RegisterScene("V2_Boot", V2Boot);
		Engine.RegisterScene("Kernel", Kernel);
		Engine.RegisterScene("V2_Cell", V2Cell);
		Engine.RegisterScene("V2_Dungeon", V2Dungeon);
		Engine.RegisterScene("Explore", Explore);
		Engine.RegisterScene("V2_Lobby", V2Lobby);
		Engine.RegisterScene("V2_Whackamole", V2Whackamole);
		Engine.RegisterScene("V2_Digdug", V2Digdug);
		Engine.RegisterScene("V2_Stomach", V2Stomach);
		Engine.RegisterScene("V2_Dodgeball", V2Dodgeball);
		Engine.RegisterScene("V2_Tron", V2Tron);
		Engine.RegisterScene("V2_Lab", V2Lab);
		Engine.RegisterScene("V2_Recycler", V2Recycler);
		Engine.RegisterScene("V2_Endgame", V2Endgame);
		// What the V2 rooms instantiate: the Lobby's helper with its animations, the fact card and the brain waves
		// under it, a Whack goober, the TrooperRoom's reticle.
		Engine.RegisterPrefab("Prefabs/Items/Helper", go => {
			go.AddComponent(typeof(Animation));
			Component h = Script(go, "HelperBehaviour");
			foreach (string f in new string[] { "idleAnim", "forwardAnim", "wrongAnim" }) Set(h, f, Clip(f));
			Set(h, "askAnims", new AnimationClip[] { Clip("ask") });
			Set(h, "rightAnims", new AnimationClip[] { Clip("right") });
		});
		Engine.RegisterPrefab("Prefabs/Items/SplitCard", go => {
			foreach (string root in new string[] { "FactRoot", "AnswerRoot" }) {
				Transform r = Obj(root, go.transform).transform;
				Obj("Panel", r, typeof(MeshRenderer));
			}
			foreach (string n in new string[] { "Timesee1 (left)", "Timesee2 (left)", "Timeser1 (right)", "Timeser2 (right)", "Times Symbol" })
				Obj(n, go.transform.Find("FactRoot"), typeof(MeshRenderer));
			for (int i = 1; i <= 3; i++) Obj("Answer" + i, go.transform.Find("AnswerRoot"), typeof(MeshRenderer));
		});
		Engine.RegisterPrefab("Prefabs/Items/BrainWaves", go => Obj("Square", go.transform, typeof(MeshRenderer)));
		Engine.RegisterPrefab("Prefabs/Items/Goober", go => go.AddComponent(typeof(Animation)));
		// DigDug's roach, magnet (two rings) and power-up
		Engine.RegisterPrefab("Prefabs/Items/Cockroach", go => { Script(go, "Cockroach"); Target(go); });
		Engine.RegisterPrefab("Prefabs/Items/Magnet", go => {
			Script(go, "MagnetRotate");
			foreach (string n in new string[] { "Outer", "Inner" }) Obj(n, go.transform, typeof(MeshRenderer));
		});
		Engine.RegisterPrefab("Prefabs/Items/PowerUpObject", go => Script(go, "PowerUp"));
		// the Stomach's pod (three leaves), tentacle (four claws on its head), seed and chomper
		Engine.RegisterPrefab("Prefabs/Items/Pod", go => {
			Component pod = Script(go, "PodBehaviour");
			foreach (string f in new string[] { "openTime", "closeTime", "chomperOpenTime", "releaseDelay", "catchReboundTime" }) Set(pod, f, 0.5f);
			Transform joint = Obj("PodReferenceNew:Root_jnt", go.transform).transform;
			for (int i = 1; i <= 3; i++) Obj("PodReferenceNew:leaf" + i + "_base_jnt", joint);
		});
		Engine.RegisterPrefab("Prefabs/Items/Tentacle", go => {
			Component t = Script(go, "TentacleBehaviour");
			Set(t, "lowerTime", 2f); Set(t, "clawOpenTime", 0.5f);
			Transform head = Obj("head", go.transform).transform;
			for (int i = 0; i < 4; i++) Obj("claw" + i, head);
		});
		Engine.RegisterPrefab("Prefabs/Items/Chomper", go => {
			go.AddComponent(typeof(Animation));
			Component c = Script(go, "ChomperBehaviour");
			foreach (string f in new string[] { "idles", "flying", "walks" }) Set(c, f, new AnimationClip[] { Clip(f + "0"), Clip(f + "1") });
			foreach (string f in new string[] { "attackAnim", "deathAnim", "menaceAnim", "hitAnim", "frozenAnim", "unfrozenAnim" }) Set(c, f, Clip(f));
			foreach (string f in new string[] { "swoopTime", "hoverTime", "orientEase" }) Set(c, f, 1f);
			Set(c, "takeOffDistance", 3f); Set(c, "landingApproachHeight", 3f); Set(c, "hoverBob", Vector3.one);
			Set(c, "walkRate", 2f); Set(c, "turnRate", 90f); Set(c, "scratchSpace", 2f); Set(c, "personalSpace", 1f);
			Set(c, "factDisplayHeight", 3f); Set(c, "attackConeAngle", 60f);
			Target(go);
		});
		// Dodgeball's ball, a mesh that the Ball script shapes
		Engine.RegisterPrefab("Prefabs/Items/BallToDodge", go => {
			go.AddComponent(typeof(MeshFilter)); go.AddComponent(typeof(MeshRenderer)); go.AddComponent(typeof(Rigidbody));
			Script(go, "Ball");
		});
		Engine.RegisterPrefab("Prefabs/Items/TronBall", go => Script(go, "TronBall"));
		// the Whack-a-mole's (and Tron's) trooper: its animations, how it walks, its hips' skin (which a right answer
		// bursts into prizes: one triangle facing up), and the missile it fires and its explosion
		Engine.RegisterPrefab("Prefabs/Items/WhackTrooper", go => {
			go.AddComponent(typeof(Animation));
			Component t = Script(go, "WhackTrooperBehaviour");
			foreach (string f in new string[] { "idleAnim", "walkAnim", "runAnim", "attackAnim", "warmUpAnim", "catchAnim", "ballIdleAnim", "ballWalkAnim", "ballRunAnim", "throwAnim" }) Set(t, f, Clip(f));
			LocomotorParams loco = new LocomotorParams();
			loco.groundRayHeight = 1; loco.fallThreshold = 2; loco.gravity = 9.8f; loco.mass = 1; loco.topSpeed = 4; loco.motionForce = 8;
			loco.brakeForce = 16; loco.maxCentri = 16; loco.targetProx = 0.5f; loco.cornerProx = 1; loco.kerf = 0.5f; loco.lineAttraction = 0.1f; loco.turnRate = 180;
			Set(t, "loco", loco); Set(t, "runSpeedThreshold", 3f); Set(t, "missileReleasePoint", new Vector3(0, 2, 1));
			Mesh skin = new Mesh();
			skin.vertices = new Vector3[] { Vector3.zero, Vector3.forward, Vector3.right };
			skin.triangles = new int[] { 0, 1, 2 };
			((SkinnedMeshRenderer)Obj("R01:Hips", Obj("R01:RoboBot_Joints", go.transform).transform, typeof(SkinnedMeshRenderer)).renderer).sharedMesh = skin;
			Target(go);
		});
		Engine.RegisterPrefab("Prefabs/Items/Missile", go => {
			go.AddComponent(typeof(ParticleEmitter));
			Component m = Script(go, "SuperTrooperMissile");
			Set(m, "motionForce", 20f); Set(m, "warmUpTime", 0.5f); Set(m, "hitDist", 1f);
		});
		Engine.RegisterPrefab("Prefabs/Items/MissileExplosion", go => go.AddComponent(typeof(ParticleEmitter)));
		Engine.RegisterPrefab("Prefabs/Items/Reticle", go => {
			Script(go, "Reticle");
			Obj("Edges", go.transform, typeof(MeshRenderer));
			Obj("Mid", go.transform, typeof(MeshRenderer));
			Transform center = Obj("Center", go.transform).transform;
			foreach (string n in new string[] { "Top", "Bottom", "Left", "Right" }) Obj(n, center, typeof(MeshRenderer));
		});
		// the Lab's crate (which fades when hit) and the canister it leaves
		Engine.RegisterPrefab("Prefabs/Items/GenericCrate", go => { go.AddComponent(typeof(MeshRenderer)); Script(go, "DisinteCrate"); Target(go); });
		Engine.RegisterPrefab("Prefabs/Items/Canister", go => { go.AddComponent(typeof(MeshRenderer)); Script(go, "CanisterBehaviour"); });
		// the Recycler's enter prompt
		Engine.RegisterPrefab("Prefabs/Items/EnterButton", go => go.AddComponent(typeof(MeshRenderer)));
		Engine.RegisterScene("Lava5", LavaFinal);
		RegisterLava();
	}

	static AnimationClip Clip(string name) {
		AnimationClip c = new AnimationClip();
		c.name = name;
		return c;
	}

	// A trigger: a box of the given size that the scripts measure by its renderer's bounds. (It is tall: the
	// stand-in has no floor, so Scratch sinks slowly as he walks.)
	static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size) {
		GameObject go = Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
		Mesh m = new Mesh();
		m.vertices = new Vector3[] { -Vector3.one / 2, Vector3.one / 2 };
		((MeshFilter)go.GetComponent(typeof(MeshFilter))).sharedMesh = m;
		go.transform.position = position;
		go.transform.localScale = size;
		return go;
	}

	// A target of a room's reticle: the box collider, about a creature's size, that Reticle's raycast hits, and a
	// renderer, so that screen shows where it is.
	static void Target(GameObject go) {
		((BoxCollider)go.AddComponent(typeof(BoxCollider))).size = new Vector3(2, 3, 2);
		if (go.renderer == null) go.AddComponent(typeof(MeshRenderer));
	}

	static GameObject Camera(string name) {
		GameObject cam = new GameObject(name, typeof(Camera), typeof(GUILayer));
		cam.tag = "MainCamera";
		return cam;
	}

	// A new object under parent (or at the root). A GUITexture shows a blank texture named after its object and is
	// sized by its pixelInset alone (scale 0), as the scripts size it.
	static GameObject Obj(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.parent = parent;
		if (go.guiTexture != null) {
			go.guiTexture.texture = Inspector.Blank(name);
			go.transform.localScale = Vector3.zero;
		}
		return go;
	}

	static Component Script(GameObject go, string className) {
		Component c = go.AddComponent(className);
		Inspector.Fill(c);
		return c;
	}

	// An inspector value of a script known only by name; an enum field takes the name of its value.
	static void Set(Component c, string field, object value) {
		if (c == null) return;
		FieldInfo f = c.GetType().GetField(field);
		f.SetValue(c, f.FieldType.IsEnum && value is string ? Enum.Parse(f.FieldType, (string)value) : value);
	}

	// The font sheets that FontManager reads from DropBox_FontMgr: field, rows x columns of glyphs, glyph height.
	// Every glyph is half as wide as it is high; its width table lists "<code>\t<width>\r\n" for each glyph.
	static readonly object[,] fontSheets = {
		{ "taFontFullSize", 4, 32, 32 }, { "taFontHalfSize", 4, 32, 16 }, { "arialNarrowBold16", 10, 10, 16 },
		{ "arialNarrowBold24", 10, 10, 24 }, { "arialNarrowBold32", 10, 10, 32 }, { "arialNarrowBold48", 10, 10, 48 },
		{ "comicSansMSBold12", 10, 10, 12 } };
	static void FontMgr(GameObject go) {
		Component c = Script(go, "DropBox_FontMgr");
		for (int i = 0; i < fontSheets.GetLength(0); i++) {
			string field = (string)fontSheets[i, 0];
			int rows = (int)fontSheets[i, 1], cols = (int)fontSheets[i, 2], h = (int)fontSheets[i, 3];
			Texture2D sheet = new Texture2D(cols * h / 2, rows * h);
			sheet.name = field;
			StringBuilder widths = new StringBuilder();
			for (int g = 0; g < rows * cols; g++) widths.Append(g).Append('\t').Append(h / 2).Append("\r\n");
			TextAsset table = new TextAsset(widths.ToString());
			table.name = field + "Widths";
			Set(c, field, sheet);
			Set(c, field + "Widths", table);
		}
	}

	// The first scene: the PreSplash picture fades in and loads "Shell"; the font sheets stay for the whole game.
	static void PreSplash() {
		Script(Camera("Main Camera"), "PreSplashCamera_script");
		Obj("Background", null);
		Script(Obj("PreSplash", null, typeof(GUITexture)), "PreSplash_script");
		FontMgr(Obj("DropBox_FontMgr", null));
	}

	// Shell buttons: object name, GUIButton_script.ButtonID, and for the buttons that place themselves in Awake the
	// xMin of the top row (yMin 440) of the 640x480 shell, GB.buttonW apart (0: placed by the shell).
	static readonly object[,] shellButtons = {
		{ "Button_Play", "PLAY", 20 }, { "Button_Tutorial", "TUTORIAL", 120 }, { "Button_Map", "MAP", 120 },
		{ "Button_Options", "OPTIONS", 220 }, { "Button_Upgrade", "UPGRADE", 320 }, { "Button_Quit", "QUIT", 420 },
		{ "Button_ReallyQuit", "REALLYQUIT", 0 }, { "Button_Apply", "APPLY", 0 }, { "Button_Reset", "RESET", 0 },
		{ "Button_Go", "GO", 0 }, { "Padlock", "PADLOCK", 0 }, { "Button_Add", "ADD", 0 },
		{ "Button_NewGame", "NEWGAME", 0 }, { "Button_Rename", "RENAME", 0 }, { "Button_Okay", "OKAY", 0 },
		{ "Button_Yes", "YES", 0 }, { "Button_No", "NO", 0 }, { "NewGameTextBase", "NEWGAMEBASE", 0 },
		{ "Button_Restart", "RESTART", 0 }, { "Button_Home?", "HOME2", 0 }, { "Button_Close", "CLOSE", 0 },
		{ "Button_Select", "SELECT", 0 }, { "Button_Delete", "DELETE", 0 }, { "Button_ReallyDelete", "REALLYDELETE", 0 },
		{ "ButtonBig_TutorialGraphic", "CLICKEDTUTORIAL", 0 }, { "SavedGamesTextBase1", "SG1", 0 },
		{ "SavedGamesTextBase2", "SG2", 0 }, { "SavedGamesTextBase3", "SG3", 0 }, { "SavedGamesTextBase4", "SG4", 0 },
		{ "SavedGamesTextBase5", "SG5", 0 } };
	static readonly string[] shellTexts = { "NewGameFinalText", "NewGameInstructions", "NewGameText", "SavedGamesFinalText1",
		"SavedGamesFinalText2", "SavedGamesFinalText3", "SavedGamesFinalText4", "SavedGamesFinalText5", "SelectedGameText",
		"ShellCoverText", "MessageText", "MessageTextAriel", "ShellHardwareTestText1", "ShellHardwareTestText2" };
	static readonly string[] shellPictures = { "NewGameFrame", "SavedGamesFrame_Home", "SavedGamesFrame_SelectClass",
		"SavedGamesFrame_SelectClassGame", "SelectedGameFrame", "ShellBase", "ShellCover", "ReallyQuitBackground",
		"ReallyQuit3Background", "MessageFrame", "MessageFrameRed", "ShellHardwareTest", "TutorialMessageIcon" };
	static readonly string[] shellSliders = { "SliderVert_ScreenRes", "SliderVert_Window", "SliderVert_Camera",
		"SliderVert_Sound", "SliderVert_Brightness" };
	// Found by ShellControl_script but only moved or switched on and off.
	static readonly string[] shellBare = { "NewGame", "Splash", "SplashBase", "SplashText1", "SplashText2", "OptionsFrame",
		"ShellFrame", "ShellTop", "SliderVert_Version" };
	static readonly string[] audioSources = { "ASObject_.5Rolloff", "ASObject_1Rolloff", "ASObject_.5Rolloff_Machine1",
		"ASObject_Machine2", "ASObject_Machine3", "ASObject_.5Rolloff_Machine4", "ASObject_.25Rolloff_Machine5",
		"ASObject_Lava1", "ASObject_.5Rolloff_Lava2", "ASObject_.5Rolloff_Lava3" };

	// Scene "Shell": GameBrain (GB and the scripts beside it), the shell's GUI under ShellAndMouse/Shell, and the
	// objects that GB keeps across levels (DebugText, TAWinPrototypes, Jukebox, the ASObject_* sound sources).
	static void Shell() {
		Camera("Main Camera");
		GameObject brain = Obj("GameBrain", null, typeof(AudioSource));
		foreach (string s in new string[] { "GB", "ShellControl_script", "FileIO_script", "ScoreControl_script", "TAWindowBase",
				"ShellWindows_script", "InternetIO_script", "HardwareTest_script", "SoundAssets_Common_script", "AudioUtils_script" })
			Script(brain, s);
		Obj("DebugText", null, typeof(GUIText));
		Obj("TAWProto_GUITopBorder", Obj("TAWinPrototypes", null).transform);
		Script(Obj("Jukebox", null), "Jukebox_script");
		Script(Obj("GameFPSCounter", null, typeof(GUIText)), "GameFPSCounter_script");
		foreach (string n in audioSources) Obj(n, null, typeof(AudioSource));

		GameObject shellAndMouse = Obj("ShellAndMouse", null);
		Script(Obj("MouseCursorArrow", shellAndMouse.transform, typeof(GUITexture)), "MousePointer_script");
		Transform shell = Obj("Shell", shellAndMouse.transform).transform;
		foreach (string n in shellBare) Obj(n, shell);
		foreach (string n in shellTexts) Obj(n, shell, typeof(GUIText));
		foreach (string n in shellPictures) Obj(n, shell, typeof(GUITexture));
		foreach (string n in shellSliders) Script(Obj(n, shell, typeof(GUITexture)), "MouseState_script");
		Script(Obj("SliderHorz_ClassNames", shell, typeof(GUITexture)), "ClassNameSlider_script");
		Script(Obj("SliderHorz_ClassGameNames", shell, typeof(GUITexture)), "ClassGameNameSlider_script");
		for (int i = 0; i < shellButtons.GetLength(0); i++) {
			GameObject b = Obj((string)shellButtons[i, 0], shell, typeof(GUITexture));
			Script(b, "MouseState_script");
			Component c = Script(b, "GUIButton_script");
			Set(c, "ButtonID", shellButtons[i, 1]);
			if ((int)shellButtons[i, 2] != 0) { Set(c, "xMin", shellButtons[i, 2]); Set(c, "yMin", 440); }
		}
		Script(GameObject.Find("NewGameTextBase"), "TextInput_script");
		Script(GameObject.Find("ShellCover"), "ShellCover_script");
		// The saved-games list is laid out inside this frame, which no script places.
		GameObject.Find("SavedGamesFrame_Home").guiTexture.pixelInset = new Rect(30, 140, 270, 260);
		// Entries of the school class / game lists are copies of these.
		foreach (string n in new string[] { "ClassNameTemplate", "ClassGameNameTemplate" }) {
			Transform template = Obj(n, shell).transform;
			Obj("Text", template, typeof(GUIText));
			GameObject textBase = Obj("TextBase", template, typeof(GUITexture), typeof(AudioSource));
			Script(textBase, "MouseState_script");
			Script(textBase, "HighlightText_script");
		}
	}

	// The empty scene between levels, behind the exit splash and the recycle frame: only a camera.
	static void Null() {
		Camera("Main Camera");
	}

	// Classic basket "Cell": GB_Cell_script and the level objects that it, PlaceTorchLights_script and
	// FPSDungeonBasketCellControl_script look up. Scratch is ScratchWrapper (WalkScratch_script, his controller and
	// sounds; AttenuateScratch_script tints his model's material, R01:root's) with his model "Scratch" (animations) and
	// a particle emitter under it; the camera follows him (FollowScratch_script with its Mirror_script). Under
	// SceneRoot/Cell are the blocks that fall and the parts switched off for the low level of detail (LOD); the names
	// with _c_/_rc_ under SceneRoot get their MeshCollider from GB_Cell_script itself. The trigger volumes tell
	// TriggerTest_Cell_script, by their names, where Scratch is.
	static void Cell() {
		GameObject cam = Camera("Main Camera");
		Script(cam, "Mirror_script");
		Script(cam, "FollowScratch_script");
		Transform root = Obj("SceneRoot", null).transform;
		GameObject wrapper = Obj("ScratchWrapper", root, typeof(CharacterController), typeof(AudioSource));
		Transform model = Obj("Scratch", wrapper.transform, typeof(Animation)).transform;
		Obj("R01:root", Obj("R01:mover", Obj("R01:globalMover", model).transform).transform, typeof(SkinnedMeshRenderer));
		Obj("ScratchParticles", wrapper.transform, typeof(ParticleEmitter));
		Script(wrapper, "WalkScratch_script");
		Script(wrapper, "AttenuateScratch_script");
		Script(Obj("GB_Cell", root, typeof(GUIText), typeof(AudioSource)), "GB_Cell_script");
		Script(Obj("FPSControl", root), "FPSDungeonBasketCellControl_script");
		Obj("ScratchStartLocation", root);
		foreach (string n in new string[] { "Trigger_SecretDoor", "Trigger_Checkpoint", "Trigger_Growl", "Trigger_UpperFloor",
				"Trigger_StairBlocks" }) {
			GameObject trigger = Obj(n, root, typeof(BoxCollider));
			trigger.collider.isTrigger = true;
			Script(trigger, "TriggerTest_Cell_script");
		}
		Script(Obj("BlocksTopLight_Stairs", root), "BlockTopShadow_script");
		Script(Obj("BlocksTopLight_UpperFloor", root), "BlockTopShadow_script");
		Obj("TorchMasterHighLOD", root);
		Obj("TorchMasterLowLOD", root);
		Transform cell = CellRooms(root);
		Obj("Blocks", cell);
		Obj("CellDoor", cell);
	}

	// The Cell's rooms under SceneRoot, as GB_Cell_script and CellGame look them up: "Cell" with the blocks that fall
	// (BlockTopShadow_script's shadow encloses their renderers) and the parts switched off for the low level of detail
	// (LOD).
	static Transform CellRooms(Transform root) {
		Transform cell = Obj("Cell", root).transform;
		foreach (string n in new string[] { "Stairs_c_", "Floor1_c_", "RoomLower_c_", "Dirt", "wallsOut_c_", "InvisibleRamp0_c_", "InvisibleRamp1_c_" })
			Obj(n, cell);
		Transform stairBlocks = Obj("Stairblocks", Obj("stairs", cell).transform).transform;
		for (int i = 0; i < 9; i++) Obj("block" + i + "_rc_", stairBlocks, typeof(MeshRenderer));
		Transform floorBlocks = Obj("BlocksFloor", Obj("Floorup", cell).transform).transform;
		for (int i = 0; i < 19; i++) Obj("block" + i + "_c_", floorBlocks, typeof(MeshRenderer));
		Transform lod = Obj("LOD", root).transform;
		foreach (string n in new string[] { "RoomLowerLo_c_", "wallsOutLo_c_", "InvisiableBarriers" }) Obj(n, lod);
		return cell;
	}

	// Classic Dungeon baskets 1-4: GB_Dungeon_script (with BattleControl_script, AnswerInput_script and the dungeon sounds) and
	// what it, Key_Dungeon_script, Door_Dungeon_script and the two ogres look up. Scratch as in the Cell; the battle
	// card under BattleCardRoot; TriggerTest_Dungeon_script knows the trigger volumes by their names; the key is picked
	// up through KeyCollision_Dungeon_script; Goo is what the ogre shoots. No TorchLocator: PlaceTorchLights_Dungeon_script
	// places no torch.
	static readonly string[] dungeonTriggers = { "Trigger_RoomA", "Trigger_RoomB", "Trigger_RoomC", "Trigger_RoomD",
		"Trigger_Checkpoint", "Trigger_Growl", "Trigger_Elevator", "Trigger_FirstFall" };
	static readonly string[] dungeonPlaces = { "ScratchStartLocation", "KeyStartLocation1", "KeyStartLocation2",
		"KeyStartLocation3", "ScratchStartLocation1", "ScratchStartLocation2", "ScratchStartLocation3", "BattleCardStartLocation1", "BattleCardStartLocation2", "BattleCardStartLocation3",
		"TorchMasterHighLOD", "TorchMasterLowLOD", "Dirt", "pad", "walldoor0_c_", "BDoor0_c_", "BDoor1_c_" };
	static readonly string[] battleCard = { "Answer1", "Answer2", "Answer3", "Underline", "Times Symbol",
		"Timesee1 (top)", "Timesee2 (top)", "Timeser1 (bottom)", "Timeser2 (bottom)" };
	static void Dungeon() {
		Component mirror;
		Transform root = ScratchScene(out mirror);
		// The mirror floor that Mirror_script reflects on (Dungeon1 keeps it on): an 11 x 11 vertex grid on a layer of its own.
		GameObject floor = Obj("MirrorFloor", root, typeof(MeshFilter), typeof(MeshRenderer));
		Vector3[] grid = new Vector3[121];
		for (int i = 0; i < 121; i++) grid[i] = new Vector3(i % 11 - 5, 0, i / 11 - 5);
		Mesh m = new Mesh();
		m.vertices = grid;
		((MeshFilter)floor.GetComponent(typeof(MeshFilter))).sharedMesh = m;
		floor.layer = 4;
		Set(mirror, "MirrorObject", floor);
		foreach (string n in dungeonPlaces) Obj(n, root);
		Obj("RoomLower_c_", root, typeof(MeshRenderer));
		for (int i = 0; i < 6; i++) Obj("Mdoor" + i + "_c_", root);
		GameObject doors = Obj("Doors", root);
		Script(doors, "Door_Dungeon_script");
		RoomTriggersKeyAndCard(root, "Dungeon", dungeonTriggers);
		Ogre(root, "OgreWrapper", "OgreAI_Dungeon_script");
		Script(Obj("Goo", root), "Goo_script");
		Ogre(root, "OgreBasketWrapper", "OgreAI_Basket_Dungeon_script");
		// The bundles that BattleControl_script copies from GB_Dungeon_script's pickupBundleTemplate: the card, the
		// energy ball it turns into, the snail that ball hatches and the number shown over it.
		Engine.RegisterPrefab("GB_Dungeon.pickupBundleTemplate", bundle => {
			bundle.AddComponent(typeof(AudioSource));
			GameObject snail = Obj("PickupWrapper", bundle.transform, typeof(CharacterController), typeof(AudioSource));
			Obj("SnailMesh", Obj("Snail", snail.transform, typeof(Animation)).transform, typeof(MeshRenderer));
			Script(snail, "SnailAI_Dungeon_script");
			Bundle(bundle, "EnergyBallWrapper_script", "PickupBundle_script");
		});
		GameObject gb = Obj("GB_Dungeon", root, typeof(GUIText), typeof(AudioSource));
		foreach (string s in new string[] { "GB_Dungeon_script", "BattleControl_script", "AnswerInput_script", "SoundAssets_Dungeon_script" })
			Script(gb, s);
	}

	// The camera that follows Scratch, and SceneRoot with Scratch in it, as in the Cell.
	static Transform ScratchScene(out Component mirror) {
		GameObject cam = Camera("Main Camera");
		mirror = Script(cam, "Mirror_script");
		Script(cam, "FollowScratch_script");
		Transform root = Obj("SceneRoot", null).transform;
		GameObject wrapper = Obj("ScratchWrapper", root, typeof(CharacterController), typeof(AudioSource));
		Transform model = Obj("Scratch", wrapper.transform, typeof(Animation)).transform;
		Obj("R01:root", Obj("R01:mover", Obj("R01:globalMover", model).transform).transform, typeof(SkinnedMeshRenderer));
		Obj("ScratchParticles", wrapper.transform, typeof(ParticleEmitter));
		Script(wrapper, "WalkScratch_script");
		Script(wrapper, "AttenuateScratch_script");
		return root;
	}

	// The Dungeon's final basket "Dungeon5": GB_Dungeon_Final_script (with AnswerInput_script and the dungeon sounds) and
	// what it and the final ogre look up: the pad the ogre rises on, the countdown picture, the wall door, the two exit
	// gates, the portal back to the top and the trigger volumes; the battle card as in baskets 1-4. The ogre waits in its
	// pit ahead of Scratch, on the pad at its rest height (49), and rises with it to his floor (65.6).
	static readonly string[] finalTriggers = { "Trigger_RoomA", "Trigger_RoomB", "Trigger_Pit", "Trigger_ShortcutToTop",
		"Trigger_LastDoor" };
	static readonly string[] finalPlaces = { "ScratchStartLocation", "ScratchStartLocationTop", "TorchMasterHighLOD",
		"TorchMasterLowLOD", "Dirt", "pad_c_", "walldoor0_c_", "gate0_c_", "gate1_c_", "Portalnew" };
	static void DungeonFinal() {
		Component mirror;
		Transform root = ScratchScene(out mirror);
		foreach (string n in finalPlaces) Obj(n, root);
		Obj("Countdown", root, typeof(GUITexture));
		foreach (string n in finalTriggers) {
			GameObject trigger = Obj(n, root, typeof(BoxCollider));
			trigger.collider.isTrigger = true;
			Script(trigger, "TriggerTest_Dungeon_script");
		}
		Transform card = Obj("BattleCardRoot", root).transform;
		foreach (string n in battleCard) Obj(n, card, typeof(MeshRenderer));
		Ogre(root, "OgreFinalWrapper", "OgreAI_Final_Dungeon_script");
		Transform ogre = GameObject.Find("OgreFinalWrapper").transform;
		GameObject.Find("ScratchStartLocation").transform.position = new Vector3(0, 65.6f, 0);
		GameObject.Find("pad_c_").transform.position = ogre.position = new Vector3(12, 49, 0);
		ogre.rotation = Quaternion.Euler(0, 180, 0);
		GameObject gb = Obj("GB_Dungeon_Final", root, typeof(GUIText), typeof(AudioSource));
		foreach (string s in new string[] { "GB_Dungeon_Final_script", "AnswerInput_script", "SoundAssets_Dungeon_script" })
			Script(gb, s);
	}

	// A basket's room triggers (TriggerTest_<level>_script), its key (Key_ and KeyCollision_<level>_script) and the
	// battle card's parts.
	static void RoomTriggersKeyAndCard(Transform root, string level, string[] triggers) {
		foreach (string n in triggers) {
			GameObject trigger = Obj(n, root, typeof(BoxCollider));
			trigger.collider.isTrigger = true;
			Script(trigger, "TriggerTest_" + level + "_script");
		}
		GameObject key = Obj("KeyWrapper", root, typeof(BoxCollider));
		key.collider.isTrigger = true;
		Script(key, "Key_" + level + "_script");
		Script(key, "KeyCollision_" + level + "_script");
		Obj("KeyForUnity", key.transform);
		Obj("KeyGlow", key.transform);
		Transform card = Obj("BattleCardRoot", root).transform;
		foreach (string n in battleCard) Obj(n, card, typeof(MeshRenderer));
	}

	// The Machine's baskets 1-4 "Machine1".."Machine4": GB_Machine_script (with BattleControl_script, AnswerInput_script,
	// the machine's textures, its sounds and the dungeon's, which the spiders hatch with) and what it, Key_Machine_script
	// and PlaceLights_Machine_script look up: the chopper template and its one place, the key, the trigger volumes, the
	// battle card, the three electric doors that a right answer on the card opens and the elevators behind them; each
	// card's bundle hatches a spider.
	static readonly string[] machineTriggers = { "Trigger_RoomA", "Trigger_RoomB", "Trigger_RoomC", "Trigger_RoomD",
		"Trigger_BattleA", "Trigger_BattleB", "Trigger_BattleC", "Trigger_Door0", "Trigger_Door1", "Trigger_Checkpoint" };
	static readonly string[] machinePlaces = { "ScratchStartLocation", "walldoor0_c_", "pad", "Chopper", "Chopper0" };
	static void Machine() {
		Component mirror;
		Transform root = ScratchScene(out mirror);
		foreach (string n in machinePlaces) Obj(n, root);
		Script(Obj("Doors", root), "Door_Machine_script");
		RoomTriggersKeyAndCard(root, "Machine", machineTriggers);
		// Each room's card and the elevator that ElevatorAI_Machine_script raises with its mini boss: its places a floor
		// (4 high) apart ahead of Scratch, the card on each floor before it (each turned 30 degrees more), its card. The
		// elevator ends at the next room's level.
		for (int i = 0; i < 3; i++) {
			At("BattleCardStartLocation" + (i + 1), root, new Vector3(0, 16 * i, 0));
			Obj("MiniBoss" + i + "_c_", root);
			for (int j = 0; j < 5; j++) At("MiniBossLocator_" + i + "_" + j, root, new Vector3(20 * i + 12, 16 * i + 4 * j, 0));
		}
		for (int i = 0; i < 12; i++)
			At("card" + i + "_c_", root, new Vector3(20 * (i / 4) + 10, 16 * (i / 4) + 4 * (i % 4), 2)).transform.rotation = Quaternion.Euler(0, 30 * (i % 4), 0);
		Transform miniCard = Obj("BattleCardMiniRoot", root).transform;
		foreach (string n in battleCard) Obj("M_" + n, miniCard, typeof(MeshRenderer));
		for (int i = 0; i < 3; i++) Set(Script(Obj("ElectricDoor_Placeholder" + i, root, typeof(MeshRenderer), typeof(BoxCollider)), "ElectricDoor_script"), "scriptIdx", i);
		Engine.RegisterPrefab("GB_Machine.pickupBundleTemplate", bundle => {
			bundle.AddComponent(typeof(AudioSource));
			GameObject spider = Obj("PickupWrapper", bundle.transform, typeof(CharacterController), typeof(AudioSource));
			Transform model = Obj("SpiderforUnity", spider.transform, typeof(Animation)).transform;
			Obj("R02:SpiderRoot", Obj("R02:Bones", Obj("R02:SpiderMainMover", model).transform).transform, typeof(MeshRenderer));
			Script(spider, "SpiderAI_Machine_script");
			GameObject ball = Obj("BallWrapper", bundle.transform, typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
			foreach (string n in new string[] { "ball_56", "TopLight", "explosion" }) Obj(n, ball.transform, typeof(MeshRenderer));
			Script(ball, "EnergyBallWrapper_Machine_script");
			Obj("Card", bundle.transform, typeof(MeshRenderer));
			Transform number = Obj("NumberBillboard", bundle.transform).transform;
			for (int i = 1; i <= 3; i++) Obj("Digit" + i, number, typeof(MeshRenderer));
			Script(bundle, "PickupBundle_Machine_script");
			Script(bundle, "AudioUtils_script");
		});
		GameObject gb = Obj("GB_Machine", root, typeof(GUIText), typeof(AudioSource));
		foreach (string s in new string[] { "SoundAssets_Machine_script", "SoundAssets_Dungeon_script", "Textures_Machine_script", "GB_Machine_script", "BattleControl_script", "AnswerInput_script" })
			Script(gb, s);
		Script(Obj("Elevator", root), "ElevatorAI_Machine_script");
		MachineDoorsAndRobot(root);
	}

	// An ogre: its body (animations, the fact sprites on its belly), its head with three faces, and the places it
	// starts from and trots through in each battle room.
	static void Ogre(Transform root, string name, string script) {
		GameObject ogre = Obj(name, root, typeof(CharacterController), typeof(AudioSource));
		Transform skin = Obj("RO1_ogreSkin", Obj("RO1_ogre", Obj("OgreForUnity", ogre.transform, typeof(Animation)).transform).transform).transform;
		Transform sprites = Obj("RO1_Sprites", skin).transform;
		foreach (string n in new string[] { "RO1_TimeZee1s", "RO1_TimeZee10s", "RO1_TimeZer1s", "RO1_Timezer10s", "RO1_Line", "RO1_x",
				"RO1_Answer1s", "RO1_Answer10s", "RO1_Answer100s" })
			Obj(n, sprites, typeof(MeshRenderer));
		Transform head = Obj("OgreHeadForUnity", Obj("GameObject", Obj("OgreHeadForUnityParent", ogre.transform).transform).transform, typeof(Animation)).transform;
		Transform headSkin = Obj("RO1_ogreSkin", Obj("RO1_ogre", head).transform).transform;
		Obj("RO1_head2", Obj("RO1_ogre2", headSkin).transform, typeof(MeshRenderer));
		Obj("RO1_head3", Obj("RO1_ogre3", headSkin).transform, typeof(MeshRenderer));
		Obj("RO1_neutral1", Obj("RO1_head1", Obj("RO1_ogre1", headSkin).transform).transform, typeof(MeshRenderer));
		GameObject places = Obj(name + "Locations", root);
		for (int i = 1; i <= 4; i++) {
			Obj("OgreStartLocation" + i, places.transform);
			for (int j = 1; j <= 3; j++) Obj("OgreWaypoint" + i + "_" + j, places.transform);
		}
		Set(Script(ogre, script), "ogreLocations", places);
	}

	// V2 boot: BootGameObject, a camera (App_Top_Root runs in OnPostRender) with the V2 globals, fonts and sounds.
	static void V2Boot() {
		GameObject boot = Camera("BootGameObject");
		Script(boot, "App_Top_Root");
		Script(boot, "G");
		FontMgr(boot);
		Script(boot, "Exc_Ctl_CameraControl");
		Script(boot, "SoundAssets_Common_script");
		((Behaviour)boot.AddComponent(typeof(Skybox))).enabled = false;      // the SpacePort turns it on
		V2Scratch();      // whom G creates on its first frame and keeps
	}

	// V2 Cell: Exc_Ctl_CellControl on "Control" (CellGame finds it there) and the objects its fields name; the rooms
	// that CellGame looks up as GB_Cell_script does.
	static void V2Cell() {
		Transform root = Obj("SceneRoot", null).transform;
		Component c = Script(Obj("Control", root), "Exc_Ctl_CellControl");
		Set(c, "sceneRoot", root.gameObject);
		Set(c, "cellRoot", CellRooms(root).gameObject);
		Set(c, "checkpointTrigger", Box("CheckpointTrigger", root, new Vector3(0, 0, 20), new Vector3(4, 40, 4)));
		foreach (string[] f in new string[][] { new[] { "scratchStartLocation", "ScratchStartLocation" }, new[] { "avaRoot", "Ava" }, new[] { "torchMasterLoLOD", "TorchMasterLowLOD" }, new[] { "torchMasterHiLOD", "TorchMasterHighLOD" }, new[] { "endAnchor", "EndAnchor" } })
			Set(c, f[0], Obj(f[1], root));
	}

	// V2 Lobby: Scratch beams in at the teleporter, the monoscope reports errors, the helper flies in and asks facts;
	// the trigger ahead of him leads to the next room.
	static void V2Lobby() {
		Transform root = Obj("SceneRoot", null).transform;
		Component lobby = Script(Obj("Lobby", root), "Lobby");
		GameObject teleporter = Obj("Teleporter", root, typeof(Animation));
		Component tp = Script(teleporter, "Teleporter");
		GameObject beam = Obj("Beam", teleporter.transform, typeof(MeshFilter), typeof(MeshRenderer));
		Transporter transporter = (Transporter)Script(beam, "Transporter");
		transporter.showing = true; transporter.brightness = 1; transporter.texSize = 8; transporter.gridSize = 4;
		transporter.numCylSegments = 8; transporter.radius = 1.5f; transporter.fullHeight = transporter.height = 6;
		Set(tp, "teleporterTop", Obj("TeleporterTop", teleporter.transform));
		Set(tp, "beamEffect", transporter);
		Set(tp, "offset", new Vector3(0, 2, 0));
		Set(lobby, "scratchStartLocation", Obj("ScratchStartLocation", root));
		Set(lobby, "sceneRoot", root.gameObject);
		Set(lobby, "teleporter", teleporter);
		Set(lobby, "triggerGOToNextRoom", Box("TriggerToNextRoom", root, new Vector3(0, 0, 20), new Vector3(4, 40, 4)));
		Monoscope scope = (Monoscope)Script(Obj("Monoscope", root, typeof(GUIText)), "Monoscope");
		scope.timeBetweenChars = 0.05f; scope.flashOnTime = 0.5f; scope.flashOffTime = 0.25f;
		LobbySupervisorParams p = new LobbySupervisorParams();
		p.startDelay = 1; p.scratchAppearTime = 1; p.beamFadeTime = 1; p.firstMessageDelay = 1; p.startCondition = 1;
		p.errorMessageTime = 2; p.startMessageTime = 2; p.helperLaunchDelay = 1;
		p.beam = transporter;
		p.textDisplay = scope;
		p.factScope = (Camera)Obj("FactScope", root, typeof(Camera)).camera;
		p.scopeFactOffset = new Vector3(0, 0, 2);
		p.helperStartLoc = Obj("HelperStart", root).transform;
		p.helperStartLoc.position = new Vector3(0, 8, 12);
		p.helperFormLoc = Obj("HelperForm", root).transform;
		p.helperFormLoc.position = new Vector3(0, 3, 6);
		p.helperBonusOffset = new Vector3(0, 1, 0);
		Set(lobby, "lobby", p);
	}

	// V2 Whack-a-mole: the ratchet trigger before the battle wheel, five goobers around it with their lights, the
	// battle gate and light tower; TrooperRoom beside Whack with its troopers' nav square, their numbered start, path,
	// wait and transition places (TrooperVisor reads the number off each name's last two digits), doors and exit, and
	// the floor they walk on. Eleven troopers, as TrooperRoom asks its supervisor for: four march out of the first
	// chamber behind Scratch's start (facing the wheel), four wait in the ante room, three in the transition room.
	static void V2Whackamole() {
		Transform root = Obj("SceneRoot", null).transform;
		GameObject whackGo = Obj("Whack", root);
		Component whack = Script(whackGo, "Whack");
		Component trooper = Script(whackGo, "TrooperRoom");
		Vector3 wheel = new Vector3(0, 0, 10);
		Set(whack, "scratchStartLocation", Obj("ScratchStartLocation", root));
		Set(whack, "sceneRoot", root.gameObject);
		Set(whack, "ratchetingTrigger", Box("RatchetTrigger", root, wheel, new Vector3(4, 40, 4)));
		Set(whack, "gooberRoom", Obj("GooberRoom", root));
		GameObject battleWheel = Obj("BattleWheel", root);
		battleWheel.transform.position = wheel;
		Set(whack, "battleWheel", battleWheel);
		GameObject[] starts = new GameObject[5], lights = new GameObject[5], glows = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// goober i sits where Scratch faces at the wheel's i-th stop: 180 + (i - 2) * 60 degrees
			starts[i] = Obj("GooberStart" + i, root);
			starts[i].transform.position = wheel + Quaternion.Euler(0, 180 + (i - 2) * 60, 0) * Vector3.forward * 8;
			lights[i] = Obj("GooberLight" + i, root, typeof(MeshRenderer));
			glows[i] = Obj("GooberLightGlow" + i, root);
		}
		Set(whack, "gooberStartLocations", starts);
		Set(whack, "gooberLights", lights);
		Set(whack, "gooberLightGlows", glows);
		foreach (string n in new string[] { "lightTowerParent", "lightTowerUpLocator", "lightTowerDownLocator", "battleGateParent", "battleGateUpLocator", "battleGateDownLocator" })
			Set(whack, n, Obj(char.ToUpper(n[0]) + n.Substring(1), root));
		Set(trooper, "sceneRoot", root.gameObject);
		Set(trooper, "nextRoomTriggerGO", Box("NextRoomTrigger", root, new Vector3(0, 0, 30), new Vector3(4, 40, 4)));
		TrooperVisorParams tp = new TrooperVisorParams();
		tp.navKeeperObject = NavSquare(root, 20, 0, -10, 45).gameObject;
		((BoxCollider)At("Floor", root, new Vector3(0, -0.5f, 17)).AddComponent(typeof(BoxCollider))).size = new Vector3(40, 1, 60);
		tp.numTroopers = 11;
		tp.trooperStartPointKeeper = Obj("TrooperStarts", root).transform;
		tp.trooperFormationPointKeeper = Obj("TrooperFormation", root).transform;
		tp.trooperWaitPointKeeper = Obj("TrooperWaits", root).transform;
		tp.trooperPathKeeper = Obj("TrooperPaths", root).transform;
		tp.trooperTransWaitKeeper = Obj("TrooperTransWaits", root).transform;
		for (int i = 0; i < 4; i++) {
			Vector3 start = At("TrooperStart" + i.ToString("00"), tp.trooperStartPointKeeper, new Vector3(-6 + 4 * i, 0, -8)).transform.position;
			Set(Script(Obj("TrooperPath" + i.ToString("00"), tp.trooperPathKeeper), "FormPath"), "points", new Vector3[] { start, start + new Vector3(0, 0, 6) });
			At("TrooperWait" + i.ToString("00"), tp.trooperWaitPointKeeper, new Vector3(-6 + 4 * i, 0, 24));
			if (i < 3) At("TrooperTransWait" + i.ToString("00"), tp.trooperTransWaitKeeper, new Vector3(-4 + 4 * i, 0, 36));
		}
		tp.anteRoomEntryMarker = Obj("AnteRoomEntry", root).transform;
		tp.anteRoomEntryMarker.position = new Vector3(0, 0, 20);
		tp.maxPlotWait = 1; tp.plotInterval = 1; tp.attackDistance = 3; tp.trooperPersonalSpace = 1; tp.firstChamberDoorOpenTime = 2;
		tp.missileDelay = 0.5f; tp.missileTimeOut = 10; tp.answerTime = 5;
		foreach (string n in new string[] { "firstChamberExit", "transRoomDoor" }) {
			GameObject doorGo = Obj(n, root);
			Door door = (Door)Script(doorGo, "Door");
			DoorVariables piece = new DoorVariables();
			piece.targetDoor = Obj("Panel", doorGo.transform);
			piece.offset = new Vector3(0, 4, 0);
			door.doorPieces = new DoorVariables[] { piece };
			typeof(TrooperVisorParams).GetField(n).SetValue(tp, door);
		}
		Set(trooper, "trooperParams", tp);
	}

	// ---- The later V2 rooms ----

	// An empty object at a place.
	static GameObject At(string name, Transform parent, Vector3 position) {
		GameObject go = Obj(name, parent);
		go.transform.position = position;
		return go;
	}

	// A room's nav mesh: a rectangle from -x to x and z0 to z1 at height y, of two triangles.
	static NavMeshKeeper NavSquare(Transform root, float x, float y, float z0, float z1) {
		NavMeshKeeper nav = (NavMeshKeeper)Script(Obj("NavKeeper", root), "NavMeshKeeper");
		GameObject[] v = new GameObject[4];
		for (int i = 0; i < 4; i++) v[i] = At("NavVert" + i, nav.transform, new Vector3(i % 3 == 0 ? -x : x, y, i < 2 ? z0 : z1));
		nav.triangles = new GameObject[] { v[0], v[1], v[2], v[0], v[2], v[3] };
		return nav;
	}

	// A V2 room: its script on an object of its name under SceneRoot, given the start place and the scene root it reads.
	static Component Room(string script, out Transform root) {
		root = Obj("SceneRoot", null).transform;
		Component room = Script(Obj(script, root), script);
		Set(room, "scratchStartLocation", Obj("ScratchStartLocation", root));
		Set(room, "sceneRoot", root.gameObject);
		return room;
	}

	// V2 DigDug: roaches come up one by one on the lift and wander the room's nav square (two triangles); four pillars
	// with a magnet and a power-up at each corner; the trigger ahead leads on once the room's facts are tried.
	static void V2Digdug() {
		Transform root;
		Component dig = Room("Dig", out root);
		Set(dig, "nextRoomTriggerGO", Box("NextRoomTrigger", root, new Vector3(0, 0, 20), new Vector3(4, 40, 4)));
		CockroachSupervisorParams c = new CockroachSupervisorParams();
		c.navKeeper = NavSquare(root, 15, 0, -15, 15);
		c.totalNumCockroaches = 12; c.numRoachesAtOnce = 3;
		c.roomCentre = At("RoomCentre", root, new Vector3(0, 0, 8)).transform;
		c.lift = At("Lift", root, new Vector3(0, 0, 12)).transform;
		c.liftDescent = 3; c.liftTravelTime = 1; c.liftDelay = 1; c.liftPause = 2;
		c.spawnPoints = new Transform[0];
		Set(dig, "cockroach", c);
		PowerUpSupervisorParams pu = new PowerUpSupervisorParams();
		pu.pillars = new Transform[4]; pu.magnetLocators = new Transform[4];
		for (int i = 0; i < 4; i++) {
			Vector3 corner = new Vector3(i % 3 == 0 ? -10 : 10, 0, i < 2 ? -2 : 18);
			pu.pillars[i] = At("Pillar" + i, root, corner).transform;
			pu.magnetLocators[i] = At("MagnetLocator" + i, root, corner + Vector3.up * 8).transform;
		}
		Set(dig, "powerUp", pu);
	}

	// V2 Stomach: six pods in a ring on the round platform that tentacles seed, the lift beside the path and its
	// trigger; the trigger ahead leads on once the room's facts are tried.
	static void V2Stomach() {
		Transform root;
		Component st = Room("Stomach", out root);
		Set(st, "nextRoomTriggerGO", Box("NextRoomTrigger", root, new Vector3(0, 0, 20), new Vector3(4, 40, 4)));
		Set(st, "liftTriggerGO", Box("LiftTrigger", root, new Vector3(-15, 0, 0), new Vector3(4, 40, 4)));
		Set(st, "liftGO", At("Lift", root, new Vector3(-15, 0, 0)));
		Set(st, "liftLocator1GO", At("LiftTop", root, new Vector3(-15, 10, 0)));
		StomachSupervisorParams p = new StomachSupervisorParams();
		p.podLocHolder = Obj("PodLocations", root).transform;
		for (int i = 0; i < 6; i++) At("PodLocation" + i, p.podLocHolder, Quaternion.Euler(0, i * 60, 0) * Vector3.forward * 12);
		p.platformCentreMark = At("PlatformCentre", root, Vector3.zero).transform;
		p.platformRadius = 25; p.landingRadius = 10; p.minPodSeparation = 13; p.tentOriginHeight = 15; p.dropHeight = 4; p.dropTime = 1;
		Set(st, "stomach", p);
	}

	// V2 Dodgeball: Scratch starts on the lift; four guns round the room (each a barrel and three lights, and its
	// wrecked twin) and the turning screen with its gears at the centre; the trigger ahead leads on once the room's
	// facts are tried.
	static void V2Dodgeball() {
		Transform root;
		Component dodge = Room("Dodge", out root);
		Set(dodge, "nextRoomTriggerGO", Box("NextRoomTrigger", root, new Vector3(0, 0, 20), new Vector3(4, 40, 4)));
		LiftControllerParams lift = new LiftControllerParams();
		lift.lift = Obj("Lift", root).transform;
		Set(dodge, "lift", lift);
		GunSupervisorParams g = new GunSupervisorParams();
		g.screen = At("Screen", root, new Vector3(0, 8, 0)).transform;      // over the lift, the guns round it at its height
		for (int i = 0; i < 4; i++) Obj("Gear" + i, g.screen);
		g.screenGearRadius = 1; g.screenPanelOffset = new Vector3(0, 4, 2); g.ballBarrelOffset = new Vector3(0, 0, 1);
		g.guns = new Transform[4]; g.deadGuns = new Transform[4];
		for (int i = 0; i < 4; i++) {
			Vector3 place = g.screen.position + Quaternion.Euler(0, i * 90, 0) * Vector3.forward * 10;
			g.guns[i] = At("Gun" + i, root, place).transform;
			Target(At("gun", g.guns[i], place));
			for (int l = 0; l < 3; l++) At("light" + "ABC"[l] + "_c_", g.guns[i], place + new Vector3(0, 2, 0.5f * l)).AddComponent(typeof(MeshRenderer));
			g.deadGuns[i] = At("DeadGun" + i, root, place).transform;
		}
		g.gunOnTexture = Inspector.Blank("GunOn"); g.gunOffTexture = Inspector.Blank("GunOff");
		Set(dodge, "gunSupervisor", g);
	}

	// V2 Tron: the two floating platforms with their ball dispensers, bridges and the trooper's door, the lights, the
	// octagonal arena; the transition's antennae (each a mount, Antenna, Middle, Top), its screen, wall and doors; the
	// trigger ahead leads on once the room's facts are tried.
	static void V2Tron() {
		Transform root;
		Component tron = Room("Tron", out root);
		Set(tron, "nextRoomTriggerGO", Box("NextRoomTrigger", root, new Vector3(0, 0, 20), new Vector3(4, 40, 4)));
		NewTronSupervisorParams n = new NewTronSupervisorParams();
		n.roomGraphics = new GameObject[] { Obj("RoomGraphics", root, typeof(MeshRenderer)) };
		n.lightsOnDelay = 1; n.lightRampTime = 1; n.bridgeWithdrawTime = 1;
		n.scratchPlatform = At("ScratchPlatform", root, new Vector3(0, 0, -15)).transform;
		n.trooperPlatform = At("TrooperPlatform", root, new Vector3(0, 0, -35)).transform;
		n.scratchPlatformRadius = n.trooperPlatformRadius = 5;
		n.trooperSpawnPoint = At("TrooperSpawn", root, new Vector3(0, 0, -45)).transform;
		n.scratchDispenserLoc = At("ScratchDispenser", n.scratchPlatform, new Vector3(4, 1, -15)).transform;
		Target(n.scratchDispenserLoc.gameObject);
		n.trooperDispenserLoc = At("TrooperDispenser", n.trooperPlatform, new Vector3(4, 1, -35)).transform;
		n.scratchBridge = At("ScratchBridge", root, new Vector3(0, 0, -25)).transform;
		n.trooperBridge = At("TrooperBridge", root, new Vector3(0, 0, -40)).transform;
		n.scratchBridgeWithdraw = n.trooperBridgeWithdraw = 5;
		GameObject doorGo = At("TrooperDoor", root, new Vector3(0, 0, -45));
		n.trooperDoor = (Door)Script(doorGo, "Door");
		DoorVariables piece = new DoorVariables();
		piece.targetDoor = Obj("Panel", doorGo.transform);
		piece.offset = new Vector3(0, 4, 0);
		n.trooperDoor.doorPieces = new DoorVariables[] { piece };
		n.gravity = -9.8f; n.ballAngSpeed = 180;
		Set(tron, "newTron", n);
		ArenaParams arena = new ArenaParams();
		arena.centre = new Vector3(0, 0, -25); arena.radius = 30; arena.numSides = 8;
		Set(tron, "arena", arena);
		ScratchTronManagerParams sm = new ScratchTronManagerParams();
		sm.platform = n.scratchPlatform; sm.platformRadius = 5; sm.fallHeight = 30;
		Set(tron, "scratchManager", sm);
		TransitionControllerParams t = new TransitionControllerParams();
		foreach (string side in new string[] { "left", "right" }) {
			GameObject mount = At(side + "AntennaMount", root, new Vector3(side == "left" ? -10 : 10, 0, 10));
			Component antenna = Script(Obj("Antenna", mount.transform), "Antenna");
			Set(antenna, "lift", 3f); Set(antenna, "extendTime", 1f);
			Obj("Top", Obj("Middle", antenna.transform).transform);
			typeof(TransitionControllerParams).GetField(side + "AntennaMount").SetValue(t, mount.transform);
		}
		t.screen = Obj("TransitionScreen", root, typeof(MeshRenderer)).transform;
		t.movie = new MovieTexture();
		t.movableWall = Obj("MovableWall", root).transform;
		t.firstDoor = Obj("FirstDoor", root).transform;
		t.secondDoor = Obj("SecondDoor", root).transform;
		Set(tron, "trans", t);
	}

	// ---- The last V2 rooms: Lab, Recycler, SpacePort ----

	// V2 Lab: the lift ahead raises Scratch to the first floor and the glass doors open; five crates fall on the
	// waypoint graph's spawn points (five spawns linked to the energy meter); the trigger ahead leads on once the
	// room's facts are tried.
	static void V2Lab() {
		Transform root;
		Component lab = Room("Lab", out root);
		Set(lab, "nextRoomTriggerGO", Box("NextRoomTrigger", root, new Vector3(0, 0, 20), new Vector3(4, 40, 4)));
		LabLiftParams lift = new LabLiftParams();
		lift.lift = At("Lift", root, new Vector3(0, 0, 8)).transform;
		lift.groundFloorMarker = At("GroundFloor", root, new Vector3(0, 0, 8)).transform;
		lift.firstFloorMarker = At("FirstFloor", root, new Vector3(0, 5, 8)).transform;
		lift.raiseTime = 1; lift.triggerDistance = 2;
		Set(lab, "liftParams", lift);
		LabSupervisorParams p = new LabSupervisorParams();
		p.navKeeper = NavSquare(root, 15, 5, 0, 30);
		p.waypointParent = Obj("Waypoints", root).transform;
		// the first floor, which CrateBrain drops the crates on (a ray down from their spawn points, a unit over it)
		((BoxCollider)At("FirstFloorSlab", root, new Vector3(0, 4.5f, 15)).AddComponent(typeof(BoxCollider))).size = new Vector3(30, 1, 30);
		GraphNode meter = (GraphNode)Script(At("EnergyMeter", p.waypointParent, new Vector3(0, 6, 28)), "GraphNode");
		meter.energyMeter = true;
		GameObject[] spawns = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			GraphNode n = (GraphNode)Script(spawns[i] = At("CrateSpawn" + i, p.waypointParent, new Vector3(-10 + 5 * i, 6, 20)), "GraphNode");
			n.crateSpawnPoint = true;
			n.linkedNodes = new GameObject[] { meter.gameObject };
		}
		meter.linkedNodes = spawns;
		p.floorPadParent = Obj("FloorPads", root).transform;
		Script(p.floorPadParent.gameObject, "FloorPadKeeper");
		p.crateEdgeLength = 1;
		p.glassDoors = new Transform[] { At("GlassDoorLeft", root, new Vector3(-2, 5, 14)).transform, At("GlassDoorRight", root, new Vector3(2, 5, 14)).transform };
		p.doorOpenTime = 1; p.doorOpenHeight = 4;
		p.botStartPos = At("BotStart", root, new Vector3(0, 5, 25)).transform;
		p.questionTime = 5;
		Set(lab, "lab", p);
	}

	// V2 Recycler: two gates ahead of Scratch, each a sliding top and bottom, a screen and a picture that plays a
	// movie and faces him, and its trigger; the first is ready (flashes, slides open), the second off (its picture
	// takes him in).
	static void V2Recycler() {
		Transform root;
		Component rec = Room("Recycler", out root);
		RecyclerSupervisorParams p = new RecyclerSupervisorParams();
		p.gates = new Transform[2]; p.gateTriggers = new GateTrigger[2];
		p.gateStates = new GateStates[] { GateStates.ready, GateStates.off };
		for (int i = 0; i < 2; i++) {
			p.gates[i] = At("Gate" + i, root, new Vector3(0, 0, 10 + 10 * i)).transform;
			At("top", p.gates[i], p.gates[i].position + Vector3.up * 4).AddComponent(typeof(MeshRenderer));
			At("bottom", p.gates[i], p.gates[i].position).AddComponent(typeof(MeshRenderer));
			Obj("screen", p.gates[i]);
			GameObject picture = At("picture", p.gates[i], p.gates[i].position + Vector3.up * 2);
			picture.transform.rotation = Quaternion.FromToRotation(Vector3.up, -Vector3.forward);
			picture.AddComponent(typeof(MeshRenderer)).renderer.material.mainTexture = new MovieTexture();
			Script(picture, "VideoScreen");
			p.gateTriggers[i] = (GateTrigger)Script(At("GateTrigger" + i, root, p.gates[i].position), "GateTrigger");
			((BoxCollider)p.gateTriggers[i].gameObject.AddComponent(typeof(BoxCollider))).isTrigger = true;      // Scratch walks into it (touch)
			p.gateTriggers[i].gateID = i;
		}
		p.gateBlue = Inspector.Blank("GateBlue"); p.gateRed = Inspector.Blank("GateRed"); p.gateOff = Inspector.Blank("GateOff");
		p.flashTime = 0.5f; p.topRaiseDist = p.bottomLowerDist = 3; p.openTime = 1; p.openEase = 0.5f;
		p.screenDist = 3; p.camAlignTime = 1; p.vortexOpenTime = 1; p.suckInTime = 1; p.suckRot = 180;
		Set(rec, "recycler", p);
	}

	// V2 Endgame (SpacePort): the ship ahead with its hatch, legs, lift engines and thrusters, the camera markers of
	// the take-off cinematic and the flight path.
	static void V2Endgame() {
		Transform root;
		Component port = Room("SpacePort", out root);
		PortSupervisorParams p = new PortSupervisorParams();
		p.ship = At("Ship", root, new Vector3(0, 0, 14)).transform;
		p.hatchMarker = At("Hatch", p.ship, new Vector3(0, 0, 10)).transform;
		p.hatchDetectRadius = 2; p.hatchDescent = 2; p.hatchDescentTime = 1;
		foreach (string leg in new string[] { "Landing1", "Landing2" }) Obj(leg, p.ship);
		foreach (string e in new string[] { "LeftLiftEngine", "RightLiftEngine", "LeftThruster", "RightThruster" }) {
			GameObject engine = Obj(e, p.ship, typeof(ParticleEmitter));
			Script(engine, "EngineEffect");
			typeof(PortSupervisorParams).GetField("ship" + e).SetValue(p, engine);
		}
		p.camWithdrawMarker = At("CamWithdraw", root, new Vector3(0, 10, -10)).transform;
		p.enginePanPosMarker = At("EnginePan", root, new Vector3(15, 3, 14)).transform;
		p.sunsetCamMarker = At("SunsetCam", root, new Vector3(-50, 20, -30)).transform;
		p.timesSymbolMarker = At("TimesSymbol", root, new Vector3(-200, 60, 14)).transform;
		p.camWithdrawTime = p.engineDelay = p.leftEngineViewTime = p.enginePanTime = p.rightEngineViewTime = 1;
		p.afterburnDelay = p.afterburnRampTime = p.hoverTime = p.legRaiseTime = p.sunsetViewTime = p.timesViewTime = p.timesZoomTime = 1;
		p.enginePanPullBack = 5; p.shipJudder = 0.05f; p.takeOffTime = 2; p.finalFlightTime = 5;
		p.legRaiseVec = new Vector3(0.5f, 1, 0);
		Set(port, "spacePort", p);
		Set(port, "flightPath", new Vector3[] { new Vector3(0, 20, 14), new Vector3(-20, 25, 14), new Vector3(-60, 30, 14), new Vector3(-120, 40, 14), new Vector3(-200, 50, 14) });
	}

	// The "FEB REDO" kernel: L0_Kernel on the camera starts L1_TimezAttack and its managers.
	static void Kernel() {
		Camera("Main Camera").AddComponent("L0_Kernel");
	}

	// ---- The Lava's final basket ----

	// "Lava5": GB_Final_Lava_script (with AnswerInput_script and the lava and dungeon sounds) and what it looks up: the
	// start places, the lavas it sets flowing (each gets steam from LavaSteamTemplate), the fire blasts where it copies
	// FlameThrowerForVents, the two closing platforms and their stops, the boss pad, BossForce, the countdown and the
	// portal; TriggerTest_Lava_script makes the trigger volumes of the objects it finds by name. The dragon heads of
	// Dragonhead_Lava_script, a sinking rock, the key, the final dragon (its head and body with the fact cards on its
	// belly, its fire breath) and the battle card. The dragon waits in its pit ahead of Scratch, on the boss pad, which
	// the script lowers to -20 and raises with it to Scratch's floor.
	static readonly string[] lavaFinalPlaces = { "ScratchStart0", "ScratchStartLocationTop", "movingLava0", "movingLava1",
		"GlowLava0", "lavaFountain0", "FireBlast0", "FireBlast1", "platform0_c_", "aMiniBossB5start0", "aMiniBossB4end0",
		"platform1_c_", "bMiniBossB5start1", "bMiniBossB5end1", "up_c_", "BossForce_c_", "Portalnew", "Trigger_DoorBoss",
		"Trigger_Jen", "Trigger_Checkpoint", "Trigger_Pit", "Trigger_ShortcutToTop", "Trigger_FireBlast0", "Trigger_FireBlast1" };
	static void LavaFinal() {
		Component mirror;
		Transform root = ScratchScene(out mirror);
		foreach (string n in lavaFinalPlaces) Obj(n, root, n.Contains("Lava") || n.Contains("Fountain") ? new Type[] { typeof(MeshRenderer) } : new Type[0]);
		Obj("LavaSteamTemplate", root, typeof(ParticleEmitter));
		Obj("FlameThrowerForVents", root, typeof(ParticleEmitter));
		Obj("Countdown", root, typeof(GUITexture));
		DragonHeads(root);
		GameObject rock = Obj("SinkRock0_c_", root);
		Component sink = Script(rock, "SinkRocks_Lava_script");
		Set(sink, "hiHgt", 2f); Set(sink, "sinkRate", 0.5f);
		GameObject key = Obj("KeyWrapper", root);
		Obj("KeyForUnity", key.transform);
		Obj("KeyGlow", key.transform);
		Transform card = Obj("BattleCardRoot", root).transform;
		foreach (string n in battleCard) Obj(n, card, typeof(MeshRenderer));
		GameObject dragon = Dragon(root, "DragonFinalWrapper");
		GameObject.Find("up_c_").transform.position = dragon.transform.position = new Vector3(12, -20, 0);
		dragon.transform.rotation = Quaternion.Euler(0, 180, 0);
		Set(Script(dragon, "DragonAI_Final_Lava_script"), "local_scratchWrapper", GameObject.Find("ScratchWrapper"));
		GameObject gb = Obj("GB_Final_Lava", root, typeof(GUIText), typeof(AudioSource));
		foreach (string s in new string[] { "SoundAssets_Lava_script", "SoundAssets_Dungeon_script", "GB_Final_Lava_script", "AnswerInput_script" })
			Script(gb, s);
	}
}
