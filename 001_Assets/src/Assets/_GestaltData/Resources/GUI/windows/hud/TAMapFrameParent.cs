/*
 * Builds the map window and runs reorder and skip editing on it. The constructor loads the skip
 * flags, creates an environment window, and lays out twelve world options in two rows of six on
 * that window. It then adds a drag target and a drag object above them, and three mode buttons.
 * The drag and mode state is held in public statics, so the mode buttons change it without a
 * MapFrame reference. SwapTimesers writes both the saved order and the two affected options, and
 * SkipTimeser writes both the array and the save, which keeps screen and file in step.
 */
using UnityEngine;

// The map of the game: the twelve worlds, from the cell to the end, with the timeser (times table)
// that is played in each (FileIO_script's timeser order). In reorder mode a timeser is dragged onto
// another to swap the two; in skip mode a click marks a timeser to skip or not.
public class MapFrame : TextureWindow
{
	public static bool dragging;
	public static MapDragObject dragObject;
	public static MapDragTarget dragTarget;
	public static Vector2 mouseDragDelta;
	public static bool reorderMode;
	public static bool skipMode;
	
	// by timeser - 1
	public static bool[] timeserSkipped;
	
	protected MapEnvironmentWindow environmentWindow;
	
	// 0 the cell (timeser 1), 1-10 the timeser order, 11 the end (timeser 13)
	protected MapWorldOption[] worldOptions;
	
	public MapFrame(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		guiTexture.texture = WA.S.mapFrameAsset;
		
		dragging = false;
		reorderMode = false;
		skipMode = false;
		
		// Twelve entries indexed by timeser - 1; only timesers 2 to 12 are loaded, so entry 0
		// (timeser 1) stays false.
		timeserSkipped = new bool[12];
		for(int t = 2; t <= 12; t++)
		{
			timeserSkipped[t-1] = FileIO_script.GetTimeserStats_Skip(t);
		}
		
		environmentWindow = new MapEnvironmentWindow(0, 0, w, h, "MapEnvironmentWindow");
		AddChild(environmentWindow);
		// The options, drag target and drag object are all children of this window, so they share
		// its z offset of -2.1.
		environmentWindow.AddZ(-2.1f);
		
		int currentTimeser = LevelControl_script.GetTimeser();
		MapEnvironmentWindow.SetTimeser(currentTimeser);
		
		worldOptions = new MapWorldOption[12];
		MapWorldOption currentOption = null;
		for(int i = 0; i < 12; i++)
		{
			int timeser = 1;
			// Option 1 takes order slot 0 and option 10 takes slot 9; option 11 is then forced to
			// 13, so the lookup it made is discarded.
			if(i > 0) timeser = FileIO_script.GetTimeserOrderForMap(i-1);
			if(i == 11) timeser = 13;
			
			// For example, i = 7 gives x = 25 + 1 * 100 = 125 and y = 250 - 1 * 90 = 160, the
			// second option of the lower row.
			int optionX = 25 + (i % 6) * 100;
			int optionY = 250 - (i / 6) * 90;
			worldOptions[i] = new MapWorldOption(optionX, optionY, 80, 60, "World Option " + i, i, timeser, this);
			environmentWindow.AddChild(worldOptions[i]);
			
			// If the current timeser matches no option, the world of option 0 is shown instead.
			if(timeser == currentTimeser) currentOption = worldOptions[i];
		}
		
		dragTarget = new MapDragTarget(0, 0, 80, 60, "Map Drag Target");
		environmentWindow.AddChild(dragTarget);
		dragTarget.AddZ(1.0f);
		
		dragObject = new MapDragObject(0, 0, 80, 60, "Map Drag Object");
		environmentWindow.AddChild(dragObject);
		dragObject.AddZ(2.0f);
		
		// show the world of the timeser we are in
		if(currentOption == null) currentOption = worldOptions[0];
		currentOption.HandleMouseDown(false);
		
		AddChild(new MapFrame_NORMAL(170 - GB.buttonW / 2, 40));
		AddChild(new MapFrame_REORDER(320 - GB.buttonW / 2, 40));
		AddChild(new MapFrame_SKIP(470 - GB.buttonW / 2, 40));
	}
	
	// swap where two timesers come in the timeser order
	public void SwapTimesers(int timeserA, int timeserB)
	{
		// -1 marks not found, since only the ten order slots are searched.
		int idxA = -1;
		int idxB = -1;
		for(int i = 0; i < 10; i++)
		{
			int timeser = FileIO_script.GetTimeserOrderForMap(i);
			if(timeser == timeserA) idxA = i;
			if(timeser == timeserB) idxB = i;
		}
		
		// Timesers 1 and 13 are never in the order, so swaps involving them, and a timeser swapped
		// with itself, change nothing.
		if(idxA < 0 || idxB < 0 || idxA == idxB) return;
		
		FileIO_script.SetTimeserOrderForMap(idxA, timeserB);
		FileIO_script.SetTimeserOrderForMap(idxB, timeserA);
		
		// Slot idx belongs to option idx + 1 because option 0 is the cell; if slots 1 and 5 are
		// swapped, options 2 and 6 change textures.
		worldOptions[idxA+1].timeser = timeserB;
		worldOptions[idxA+1].AssignTimeserTextures();
		worldOptions[idxB+1].timeser = timeserA;
		worldOptions[idxB+1].AssignTimeserTextures();
	}
	
	public void SkipTimeser(int timeser, bool skip)
	{
		// timeser must be 1 to 12 here, or the array index is out of range.
		timeserSkipped[timeser-1] = skip;
		FileIO_script.SetTimeserStats_Skip(timeser, skip);
	}
	
	public override void Disable(bool unlinkFromParent)
	{
		// Clears the shared flag so a drag under way when the map is disabled is not left set.
		dragging = false;
		
		base.Disable(unlinkFromParent);
	}
}

// the timeser that follows the mouse while it is dragged
public class MapDragObject : TextureWindow
{
	public int timeserBeingDragged;
	
	public MapDragObject(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		Park();
	}
	
	public void SetPosition(int x, int y)
	{
		X = x;
		Y = y;
		PropogateResize();
		// A half-grey, half-transparent tint makes it visible; Park sets alpha 0 to hide it.
		guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
	
	public void Park()
	{
		// 0 means nothing is dragged, since timesers are numbered from 1.
		timeserBeingDragged = 0;
		guiTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}
}

// marks the world that a dragged timeser would be swapped with
public class MapDragTarget : TextureWindow
{
	public int timeserBeingTargeted;
	
	public MapDragTarget(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		guiTexture.texture = WA.S.mapDragTargetSelectAsset;
		Park();
	}
	
	public void SetPosition(int x, int y)
	{
		X = x;
		Y = y;
		PropogateResize();
		guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
	
	public void Park()
	{
		timeserBeingTargeted = 0;
		guiTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}
}

public class MapFrame_NORMAL : ButtonWindow
{
	public MapFrame_NORMAL(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "MapFrame_NORMAL Button")
	{
		normalTex = WA.S.button_NormalAsset;
		overTex = WA.S.button_NormalOverAsset;
		downTex = WA.S.button_NormalDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}

	protected override bool HandleMouseUp(EventData eventData)
	{
		// Each mode button sets both flags, so at most one mode is on at a time.
		MapFrame.reorderMode = false;
		MapFrame.skipMode = false;
		
		return true;
	}
}

public class MapFrame_REORDER : ButtonWindow
{
	public MapFrame_REORDER(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "MapFrame_REORDER Button")
	{
		normalTex = WA.S.button_ReorderAsset;
		overTex = WA.S.button_ReorderOverAsset;
		downTex = WA.S.button_ReorderDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}

	protected override bool HandleMouseUp(EventData eventData)
	{
		MapFrame.reorderMode = true;
		MapFrame.skipMode = false;
		
		return true;
	}
}

public class MapFrame_SKIP : ButtonWindow
{
	public MapFrame_SKIP(int x, int y) : base(x, y, GB.buttonW, GB.buttonH, "MapFrame_SKIP Button")
	{
		normalTex = WA.S.button_SkipAsset;
		overTex = WA.S.button_SkipOverAsset;
		downTex = WA.S.button_SkipDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
		
		guiTexture.texture = normalTex;
	}

	protected override bool HandleMouseUp(EventData eventData)
	{
		// Skip mode clears reorder mode, as the reorder button clears skip mode.
		MapFrame.reorderMode = false;
		MapFrame.skipMode = true;
		
		return true;
	}
}
