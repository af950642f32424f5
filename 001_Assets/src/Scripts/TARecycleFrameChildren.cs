/*
 * Child windows of the recycle frame's world picker. EnvironmentWindow shows a prompt and, once a
 * world is chosen, plays that world's looping movie; its static fields let the static
 * AssignMovieIdx reach the most recently built instance. WorldOption buttons choose a world by
 * setting the name label, the movie and RecycleFrame.worldIdx, and by hiding the upgrade notice.
 * RecyclerLoadButton checks access for the chosen world, then either sets the current world and
 * starts RecycleFrame's fade-out, or shows the upgrade notice.
 */
using UnityEngine;

public class EnvironmentWindow : TextureWindow {
	protected static TextWindow message;
	/// <summary>
	/// The statics are overwritten by each constructor, so an EnvironmentWindow must exist before
	/// AssignMovieIdx or any access to availableInUpgrade.
	/// </summary>
	protected static GUITexture s_guiTexture;
	protected static int movieIdx;
	
	public static TextureWindow availableInUpgrade;
	
	public EnvironmentWindow(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		s_guiTexture = guiTexture;
		
		guiTexture.texture = WA.S.recycleBackgroundAsset;
		guiTexture.color = new Color(0.117647058f, 0.274509803f, 0.274509803f, 0.5f);
		
		availableInUpgrade = new TextureWindow(40, 40, 250, 180, "Available in upgrade");
		availableInUpgrade.guiTexture.texture = WA.S.mapAvailableInUpgradeAsset;
		AddChild(availableInUpgrade);
		availableInUpgrade.AddZ(2.0f);
		// Alpha 0 hides the notice until the load button refuses a world.
		availableInUpgrade.guiTexture.color = new Color(0f, 0f, 0f, 0f);
		
		message = new TextWindow("Select an Environment");
		AddChild(message);
		message.SetPos(155, 75, TextWindow.TAWindowAnchorPoint.CENTER);
		string msg = "Select an\n\nenvironment\n\nfor your\n\nnext number";
		message.SetText(msg, TextWindow.TAWindowFontType.TA_FULLSIZE);
		
		// A value of -1 means no world has been chosen yet.
		movieIdx = -1;
	}
	
	protected override bool HandleDraw(EventData eventData) {
		if (movieIdx >= 0 && movieIdx <= 2) {
			// nothing
		}
		
		return true;
	}
	
	/// <summary>
	/// Clamps the index, so 5 becomes 2 and -3 becomes 0. All three movies are stopped first, so
	/// only the chosen one plays, and the prompt text is cleared.
	/// </summary>
	public static void AssignMovieIdx(int idx) {
		movieIdx = idx;
		if (movieIdx < 0) movieIdx = 0;
		if (movieIdx > 2) movieIdx = 2;
		
		WA.S.movieTexture_Dungeon.Stop();
		WA.S.movieTexture_Machine.Stop();
		WA.S.movieTexture_Lava.Stop();
		
		MovieTexture texture;
		switch (movieIdx) {
		    case 0 :
        		texture = WA.S.movieTexture_Dungeon;
				break;
		    case 1 :
        		texture = WA.S.movieTexture_Machine;
				break;
		    case 2 :
        		texture = WA.S.movieTexture_Lava;
				break;
			default :
				texture = WA.S.movieTexture_Dungeon;
				break;
		}
		s_guiTexture.texture = texture;
		s_guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		texture.loop = true;
		texture.Play();
		
		message.SetText("", TextWindow.TAWindowFontType.TA_FULLSIZE);
	}
}

public class WorldOption : TextureWindow {
	private Texture2D textureOn;
	private Texture2D textureOff;
	
	private int worldIdx;
	
	public WorldOption(int x, int y, int w, int h, string name, Texture2D _textureOn, Texture2D _textureOff, Texture2D _textureScreenshot, int _worldIdx) : base(x, y, w, h, name) {
		textureOn = _textureOn;
		textureOff = _textureOff;
		guiTexture.texture = textureOff;
		
		worldIdx = _worldIdx;
	}
	
	protected override bool HandleMouseEnter(EventData eventData) {
		guiTexture.texture = textureOn;
		AudioUtils_script.PlayDelayedAtCamera(WA.S.overButton1Asset, Time.time, 0.75f);
		
		return true;
	}
	
	protected override bool HandleMouseExit(EventData eventData) {
		guiTexture.texture = textureOff;
		
		return true;
	}
	
	protected override bool HandleMouseDown(EventData eventData) {
		// Index 1 maps to Machine, 2 to Lava, and any other value to Dungeon.
		string worldName = "Dungeon";
		if (worldIdx == 1) worldName = "Machine";
		if (worldIdx == 2) worldName = "Lava";
		RecycleFrame.worldName.SetText(worldName, TextWindow.TAWindowFontType.TA_HALFSIZE);
		EnvironmentWindow.AssignMovieIdx(worldIdx);
		RecycleFrame.worldIdx = worldIdx;
		// Choosing a world hides any upgrade notice left from a previous refused load.
		EnvironmentWindow.availableInUpgrade.guiTexture.color = new Color(0f, 0f, 0f, 0f);
		
		AudioUtils_script.PlayDelayedAtCamera(WA.S.buttonPress1Asset, Time.time, 0.75f);
		
		return true;
	}
}

public class RecyclerLoadButton : TextureWindow {
	private Texture2D textureOn;
	private Texture2D textureOff;
	
	public RecyclerLoadButton(int x, int y, int w, int h, string name, Texture2D _textureOn, Texture2D _textureOff) : base(x, y, w, h, name) {
		textureOn = _textureOn;
		textureOff = _textureOff;
		guiTexture.texture = textureOff;
	}
	
	protected override bool HandleMouseEnter(EventData eventData) {
		guiTexture.texture = textureOn;
		AudioUtils_script.PlayDelayedAtCamera(WA.S.overButton1Asset, Time.time, 0.75f);
		
		return true;
	}
	
	protected override bool HandleMouseExit(EventData eventData) {
		guiTexture.texture = textureOff;
		
		return true;
	}
	
	protected override bool HandleMouseDown(EventData eventData) {
		// Clicks do nothing until a world is chosen, while worldIdx is still -1.
		if (RecycleFrame.worldIdx >= 0 && RecycleFrame.worldIdx <= 2) {
			// Access is granted for world 0 in every version, for any world in the full version,
			// and for any world in a pilot version that has not expired.
			bool fullAccess = false;
			
			// dungeon always available
			if (RecycleFrame.worldIdx == 0) fullAccess = true;
			
			if (GB.gameVersion == GB.GameVersionEnum.FULL) fullAccess = true;
			
			// pilot not expired
			if (GB.gameVersion == GB.GameVersionEnum.PILOT && GB.ExpiredVersion() == false) fullAccess = true;
			
			if (fullAccess == true) {
				FileIO_script.SetCurrentWorld(RecycleFrame.worldIdx);
				// Clears the checkpoint and congratulations texts only when those windows exist.
				if (CheckpointText.childCheckpoint != null) CheckpointText.childCheckpoint.guiText.text = "";
				if (CheckpointText.childCongratulations != null) CheckpointText.childCongratulations.guiText.text = "";
				AudioUtils_script.PlayDelayedAtCamera(WA.S.buttonPress2Asset, Time.time, 0.75f);
				// RecycleFrame.HandleDraw picks up this flag and closes the frame once the fade
				// completes.
				RecycleFrame.fadeOut = true;
			}
			else {
				// The refusal is shown by raising the notice's alpha to 0.5 and playing a
				// different press sound.
				EnvironmentWindow.availableInUpgrade.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				AudioUtils_script.PlayDelayedAtCamera(WA.S.buttonPress3Asset, Time.time, 0.75f);
			}
		}
		
		return true;
	}
}
