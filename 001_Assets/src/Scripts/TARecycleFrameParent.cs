/*
 * Builds the world-selection screen: an environment preview, three WorldOption buttons, a name
 * label, a load button, its own mouse pointer and a black cover used for fading. Static worldIdx,
 * worldName, fadeIn and fadeOut are shared with the child windows in the sibling file. HandleDraw
 * fades the cover out on open and, when a child sets fadeOut, fades it back in, then stops the
 * movies, lowers the frame and sets CheckpointText.mode.
 */
using UnityEngine;

public class RecycleFrame : TextureWindow {
	protected float startTime;
	
	protected EnvironmentWindow environmentWindow;
	
	protected WorldOption worldOptionDungeon;
	protected WorldOption worldOptionMachine;
	protected WorldOption worldOptionLava;
	
	protected RecyclerLoadButton loadButton;
	
	public static TextWindow worldName;
	
	protected TextureWindow cover;
	
	public static int worldIdx;
	
	public static bool fadeIn;
	public static bool fadeOut;
	
	public RecycleFrame(int x, int y, int w, int h, string name, float z) : base(x, y, w, h, name, z) {
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.SHELL;

        //  start time of recycling
		startTime = Time.time;
		guiTexture.texture = WA.S.recycleFrameAsset;
		
		environmentWindow = new EnvironmentWindow(79, 150, 360, 256, "EnvironmentWindow");
		AddChild(environmentWindow);
		// The preview and buttons get negative z offsets relative to the frame, with the preview
		// 0.1 further than the buttons.
		environmentWindow.AddZ(-2.1f);
		
		worldOptionDungeon = new WorldOption(410, 43, 100, 75, "Dungeon Option", WA.S.recycleButtonDungeonOnAsset, WA.S.recycleButtonDungeonOffAsset, WA.S.recycleScreenshotDungeonAsset, 0);
		AddChild(worldOptionDungeon);
		worldOptionDungeon.AddZ(-2.0f);
		
		worldOptionMachine = new WorldOption(474, 138, 100, 75, "Machine Option", WA.S.recycleButtonMachineOnAsset, WA.S.recycleButtonMachineOffAsset, WA.S.recycleScreenshotMachineAsset, 1);
		AddChild(worldOptionMachine);
		worldOptionMachine.AddZ(-2.0f);
		
		worldOptionLava = new WorldOption(476, 243, 100, 75, "Lava Option", WA.S.recycleButtonLavaOnAsset, WA.S.recycleButtonLavaOffAsset, WA.S.recycleScreenshotLavaAsset, 2);
		AddChild(worldOptionLava);
		worldOptionLava.AddZ(-2.0f);
		
		worldName = new TextWindow("World Name");
		AddChild(worldName);
		worldName.SetPos(285, 130, TextWindow.TAWindowAnchorPoint.CENTER);
		worldName.SetText("", TextWindow.TAWindowFontType.TA_HALFSIZE);
		
		loadButton = new RecyclerLoadButton(456, 362, 133, 39, "Load Button", WA.S.recycleButtonLoadOnAsset, WA.S.recycleButtonLoadOffAsset);
		AddChild(loadButton);
		loadButton.AddZ(-2.0f);
		
		Recycle_MOUSE mouse = new Recycle_MOUSE(0, 0, 20, 20, "Recycle_MOUSE Mouse");
		AddChild(mouse);
		
		// The cover is full-frame and added after the other children.
		cover = new TextureWindow(0, 0, w, h, "Fade Cover");
		AddChild(cover);
		cover.guiTexture.texture = WA.S.solidColorBlackAsset;
		// The cover starts at alpha 0.5, so at 1.5 alpha per second the fade-in lasts about 0.33
		// s.
		cover.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		// Starts with no world chosen, so the load button ignores clicks until a WorldOption is
		// pressed.
		worldIdx = -1;
		GB.noUpdate = true;
		
		fadeIn = true;
		fadeOut = false;
	}
	
	protected override bool HandleDraw(EventData eventData) {
		if (fadeIn) {
			float a = cover.guiTexture.color.a;
			a -= Time.deltaTime * 1.5f;
			if (a < 0f) {
				a = 0f;
				fadeIn = false;
			}
			cover.guiTexture.color = new Color(.5f, .5f, .5f, a);
		}
		if (fadeOut) {
			float a = cover.guiTexture.color.a;
			a += Time.deltaTime * 1.5f;
			// At 60 fps alpha rises by 0.025 per frame, so the fade-out reaches 0.5 in about 20
			// frames before the frame is lowered.
			if (a >= .5f) {
				a = .5f;
				fadeOut = false;
				
				WA.S.movieTexture_Dungeon.Stop();
				WA.S.movieTexture_Machine.Stop();
				WA.S.movieTexture_Lava.Stop();
				
				TAWindowBase.LowerRecycleFrame();
				
				CheckpointText.mode = 4;
			}
			cover.guiTexture.color = new Color(.5f, .5f, .5f, a);
		}
		return true;
	}
}

/// <summary>
/// Draws a 20x20 pointer that follows the mouse inside the frame. It derives local X and Y from the
/// parent's world position and sets wX and wY directly. The pixel inset is offset by 10 so the
/// image is centred on the cursor.
/// </summary>
public class Recycle_MOUSE : TextureWindow {
	public Recycle_MOUSE(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		guiTexture.texture = WA.S.mousePointerAsset;
	}

	protected override bool HandleDraw(EventData eventData) {
		X = (int)eventData.pos.x - parent.wX;
		Y = (int)eventData.pos.y - parent.wY;
		wX = X + parent.wX;
		wY = Y + parent.wY;
		
		guiTexture.pixelInset = new Rect(eventData.pos.x - 10, eventData.pos.y - 10, W, H);
		
		return true;
	}
}
