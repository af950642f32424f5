/*
 * Provides the three widgets of the resolution picker. CurrentResolutionDisplay shows the pending
 * resolution held in OptionsSlider_script.tempNewResX and tempNewResY, and toggles the list by
 * messaging its parent area. ResolutionListDisplay builds six rows from GameResolutions_script for
 * the current widescreen setting and highlights the row matching the pending resolution. A row, on
 * mouse release, copies its resolution and index into OptionsSlider_script and asks the area two
 * levels up to close the list.
 */
using UnityEngine;

public class CurrentResolutionDisplay : TextureWindow {
	public Texture2D normalTex;
	public Texture2D overTex;
	public AudioClip soundOver;
	public AudioClip soundDown;
	
	public TextWindow childTextWindow;
	
	public CurrentResolutionDisplay(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		// The normal and pressed looks are one-pixel textures of flat colour, built in code.
		normalTex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
		normalTex.SetPixel(0, 0, new Color(0.7f, 1.0f, 0.8f, 1.0f));
		normalTex.Apply(false);
		
		overTex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
		overTex.SetPixel(0, 0, new Color(0.5f, 1.0f, 0.8f, 1.0f));
		overTex.Apply(false);
		
		soundOver = WA.S.overButton2Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
		
		childTextWindow = new TextWindow("CurrentResolutionText");
		AddChild(childTextWindow);
		childTextWindow.SetPos(-1, 15, TextWindow.TAWindowAnchorPoint.CENTER);
	}
	
	protected override bool HandleMouseExit(EventData eventData) {
		guiTexture.texture = normalTex;
		audio.Stop();
		
		return true;
	}
	
	protected override bool HandleMouseDown(EventData eventData) {
		guiTexture.texture = overTex;
		audio.loop = false;
		audio.clip = soundDown;
		audio.Play();
		
		// Opening and closing depend on whether the static list exists, so each press toggles the
		// list.
		if (ResolutionsDlgArea.childWindow2 == null) {
			parent.InformParent(1);
		}
		else {
			parent.InformParent(2);
		}
		
		return true;
	}
	
	protected override bool HandleDraw(EventData eventData) {
		// The text is rebuilt on every draw, so a choice made in the list shows up here on the
		// next frame.
		int width = OptionsSlider_script.tempNewResX;
		int height = OptionsSlider_script.tempNewResY;
		string msg = "" + width + " x " + height;
		
		childTextWindow.SetText(msg, TextWindow.TAWindowFontType.TA_HALFSIZE);
		
		return true;
	}
}

public class ResolutionListDisplay : TextureWindow {
	public ResolutionListDisplay(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		TextureWindow child = new TextureWindow(x, y, w, h, "ResolutionListTextureFrame");
		child.guiTexture.texture = WA.S.resolutionFrameBAsset;
		child.AddZ(1.0f);
		AddChild(child);
		
		// Builds exactly six rows; each slot is filled with
		// GameResolutions_script.GetResolution(i, widescreen).
		for (int i = 0; i < 6; ++i) {
			int buttonW = w - 16;
			int buttonH = 30;
			int buttonX = 8;
			// Rows are 30 pixels apart: i = 0 gets y = 158 and i = 5 gets y = 8. With a 196-pixel
			// list this leaves an 8-pixel margin at both ends.
			int buttonY = buttonH * (6 - i - 1) + 8;
			ResolutionListSingleDisplay widow = new ResolutionListSingleDisplay(buttonX, buttonY, buttonW, buttonH, "ResolutionListDisplay" + i);
			widow.resolution = GameResolutions_script.GetResolution(i, FileIO_script.IsWidescreen());
			widow.idx = i;
			// Only a row whose width and height both equal the pending resolution gets the
			// selected colours.
			if (widow.resolution.width == OptionsSlider_script.tempNewResX && widow.resolution.height == OptionsSlider_script.tempNewResY) {
				widow.MakeSelectedColor();
			}
			AddChild(widow);
		}
	}
}

public class ResolutionListSingleDisplay : TextureWindow {
	public int idx;
	public Resolution resolution;
	public Texture2D normalTex;
	public Texture2D overTex;
	public AudioClip soundOver;
	public AudioClip soundDown;
	
	public TextWindow childTextWindow;
	
	public ResolutionListSingleDisplay(int x, int y, int w, int h, string name) : base(x, y, w, h, name) {
		resolution = new Resolution();
		// A width of -1 marks a row with no resolution; HandleDraw then shows empty text and
		// HandleMouseUp stores nothing.
		resolution.width = -1;
		
		normalTex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
		normalTex.SetPixel(0, 0, new Color(0.9f, 1.0f, 1.0f, 1.0f));
		normalTex.Apply(false);
		
		overTex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
		overTex.SetPixel(0, 0, new Color(0.7f, 1.0f, 1.0f, 1.0f));
		overTex.Apply(false);
		
		soundOver = WA.S.overButton2Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
		childTextWindow = new TextWindow("ResolutionListText");
		AddChild(childTextWindow);
		childTextWindow.SetPos(-1, 12, TextWindow.TAWindowAnchorPoint.CENTER);
	}
	
	/// <summary>
	/// Replaces both textures with the same greens that CurrentResolutionDisplay uses, so the
	/// selected row matches the current-resolution display.
	/// </summary>
	public void MakeSelectedColor() {
		normalTex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
		normalTex.SetPixel(0, 0, new Color(0.7f, 1.0f, 0.8f, 1.0f));
		normalTex.Apply(false);
		
		overTex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
		overTex.SetPixel(0, 0, new Color(0.5f, 1.0f, 0.8f, 1.0f));
		overTex.Apply(false);
		
		guiTexture.texture = normalTex;
	}
	
	protected override bool HandleDraw(EventData eventData) {
		string msg = "" + resolution.width + " x " + resolution.height;
		if (resolution.width == -1) {
			msg = "";
		}
		
		childTextWindow.SetText(msg, TextWindow.TAWindowFontType.TA_HALFSIZE);
		
		return true;
	}

	protected override bool HandleMouseEnter(EventData eventData) {
		guiTexture.texture = overTex;
		audio.loop = false;
		audio.clip = soundOver;
		audio.Play();
		
		return true;
	}
	
	protected override bool HandleMouseExit(EventData eventData) {
		guiTexture.texture = normalTex;
		audio.Stop();

		return true;
	}
	
	/// <summary>
	/// Press does nothing; the selection happens on release.
	/// </summary>
	protected override bool HandleMouseDown(EventData eventData) {
		return true;
	}
	
	protected override bool HandleMouseUp(EventData eventData) {
		guiTexture.texture = overTex;
		audio.loop = false;
		audio.clip = soundDown;
		audio.Play();
		
		// Only a positive width is stored, so an unset row still closes the list but leaves the
		// pending resolution unchanged; the close message goes to the parent's parent because this
		// row's parent is the list.
		if (resolution.width > 0) {
			OptionsSlider_script.tempNewResX = resolution.width;
			OptionsSlider_script.tempNewResY = resolution.height;
			OptionsSlider_script.currentResolutionIdx = idx;
		}
		
	    //  ListDisplay -> ResolutionsArea
		parent.parent.InformParent(2);
		
		return true;
	}
}
