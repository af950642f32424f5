/*
 * Builds the map screen pieces. MapEnvironmentWindow shows a large world screenshot with a
 * translucent timeser overlay, and it keeps static references so any option can update it. Each
 * MapWorldOption is a world cell with gray and colour textures, a timeser thumbnail child and a
 * skip-marker child nested inside that thumbnail. A mouse press does different things depending on
 * MapFrame's static flags. In reorder mode it starts dragging the thumbnail through
 * MapFrame.dragObject. In skip mode it toggles the timeser's skipped flag through the parent
 * MapFrame. Otherwise it shows the cell's screenshot. Hovering moves MapFrame.dragTarget, and
 * releasing swaps the dragged and targeted timesers. Only timesers 2 to 12 take part in dragging
 * and skipping.
 */
using UnityEngine;

public class TAMapFrame
{
	public TAMapFrame()
	{		
	}
}

public class MapEnvironmentWindow : TextureWindow
{
	// First GUITexture: static is the background picture. 
	// Container for the env thumbnails.
	public static GUITexture s_guiTexture;
	
	// Second GUITexture: static is the full-screenshot of the timeser you're in.
	// Gets drawn behind the frame, at 50% opacity
	public static GUITexture s_guiTextureChild;
	
	/// <summary>
	/// The static fields are set here, so the most recently built instance is the one SetTimeser
	/// and MapWorldOption update. SetTimeser needs an instance built first.
	/// </summary>
	public MapEnvironmentWindow(int x, int y, int w, int h, string name) : base(x, y, w, h, name)
	{
		s_guiTexture = guiTexture;

		// The overlay child has the frame's full size at 0,0, so it covers the background picture.
		TextureWindow windowChild = new TextureWindow(0,0,w,h,"Environment Timeser Child");
		AddChild(windowChild);		
		s_guiTextureChild = windowChild.guiTexture;
	}
	
	public static void SetTimeser(int timeser)
	{
		// Timesers 1 and 13 make the overlay fully transparent; every other value shows it white
		// at 50% opacity.
		if(timeser == 1 || timeser == 13) s_guiTextureChild.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		else s_guiTextureChild.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		
		// Values with no case, including 10, 1 and 13, fall to the default texture.
		switch(timeser)
		{
			case 2: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig2Asset;
				break;
			case 3: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig3Asset;
				break;
			case 4: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig4Asset;
				break;
			case 5: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig5Asset;
				break;
			case 6:
				s_guiTextureChild.texture = WA.S.mapAlphaBig6Asset;
				break;
			case 7: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig7Asset;
				break;
			case 8: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig8Asset;
				break;
			case 9: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig9Asset;
				break;
			case 11: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig11Asset;
				break;
			case 12: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig12Asset;
				break;
			default: 
				s_guiTextureChild.texture = WA.S.mapAlphaBig2Asset;
				break;
		}
	}
}

public class MapWorldOption : TextureWindow
{
	public Texture2D textureOn;
	public Texture2D textureOff;
	public Texture2D textureScreenshot;
	public Texture2D textureTimeserBig;
	
	/// <summary>
	/// The skip marker is a child of the timeser thumbnail, so it is positioned with it.
	/// </summary>
	private TextureWindow skipMarkerChild;
	private TextureWindow timeserChild;
	
	public int timeser;
	public int optionIdx;
	private MapFrame mapFrameParent;
	
	public MapWorldOption(int x, int y, int w, int h, string name, int _optionIdx, int _timeser, MapFrame _mapFrameParent) : base(x, y, w, h, name)
	{
		timeser = _timeser;
		optionIdx = _optionIdx;
		mapFrameParent = _mapFrameParent;
		
		timeserChild = new TextureWindow(0,0,80,60,"Timeser Marker " + _timeser);
		timeserChild.guiTexture.texture = WA.S.mapSkipTimeserAsset;
		AddChild(timeserChild);
		
		skipMarkerChild = new TextureWindow(0,0,80,60,"Skip Marker " + _timeser);
		skipMarkerChild.guiTexture.texture = WA.S.mapSkipTimeserAsset;
		timeserChild.AddChild(skipMarkerChild);
		
		// Order matters: AssignTimeserTextures sets guiTexture.texture to textureOff, which
		// AssignWorldTextures must have filled first.
		AssignWorldTextures();
		AssignTimeserTextures();
	}
	
	public void Skip()
	{
		// The marker's texture is fixed. Skipping shows it at 25% alpha and unskipping hides it
		// with alpha 0.
		skipMarkerChild.guiTexture.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
	}
	
	public void Unskip()
	{
		skipMarkerChild.guiTexture.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}
	
	public void AssignTimeserTextures()
	{
		switch(timeser)
		{
			case 1: 
				// Timesers 1, 13 and any unlisted value hide the thumbnail through zero alpha, but
				// still get a big texture so textureTimeserBig is never left unset.
				timeserChild.guiTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				textureTimeserBig = WA.S.mapAlphaBig2Asset;
				break;
			case 2: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs2Asset;
				textureTimeserBig = WA.S.mapAlphaBig2Asset;
				break;
			case 3: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs3Asset;
				textureTimeserBig = WA.S.mapAlphaBig3Asset;
				break;
			case 4: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs4Asset;
				textureTimeserBig = WA.S.mapAlphaBig4Asset;
				break;
			case 5: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs5Asset;
				textureTimeserBig = WA.S.mapAlphaBig5Asset;
				break;
			case 6:
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs6Asset;
				textureTimeserBig = WA.S.mapAlphaBig6Asset;
				break;
			case 7: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs7Asset;
				textureTimeserBig = WA.S.mapAlphaBig7Asset;
				break;
			case 8: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs8Asset;
				textureTimeserBig = WA.S.mapAlphaBig8Asset;
				break;
			case 9: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs9Asset;
				textureTimeserBig = WA.S.mapAlphaBig9Asset;
				break;
			case 11: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs11Asset;
				textureTimeserBig = WA.S.mapAlphaBig11Asset;
				break;
			case 12: 
				timeserChild.guiTexture.texture = WA.S.mapAlphaThumbs12Asset;
				textureTimeserBig = WA.S.mapAlphaBig12Asset;
				break;
			case 13: 
				timeserChild.guiTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				textureTimeserBig = WA.S.mapAlphaBig2Asset;
				break;
			default:
				timeserChild.guiTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				textureTimeserBig = WA.S.mapAlphaBig2Asset;
				break;
		}
		
		guiTexture.texture = textureOff;
		Unskip();
		
		// timeserSkipped is indexed by timeser-1, so timesers 2..12 read entries 1..11. If the
		// array is null, the cell stays unskipped.
		if(MapFrame.timeserSkipped != null && timeser >= 2 && timeser <= 12)
		{
			if(MapFrame.timeserSkipped[timeser-1]) Skip();
			else Unskip();
		}
	}
	
	public void AssignWorldTextures()
	{
		// optionIdx 0 to 11 picks a world's colour, gray and screenshot textures; any other index
		// falls back to the set for 0.
		switch(optionIdx)
		{
		case 0:
			textureOn =  WA.S.mapWorldCellColorAsset;
			textureOff =  WA.S.mapWorldCellGrayAsset;
			textureScreenshot =  WA.S.mapWorldCellBigAsset;
			break;
		case 1:
			textureOn =  WA.S.mapWorldDungeonColorAsset;
			textureOff =  WA.S.mapWorldDungeonGrayAsset;
			textureScreenshot =  WA.S.mapWorldDungeonBigAsset;
			break;
		case 2:
			textureOn =  WA.S.mapWorldMachineColorAsset;
			textureOff =  WA.S.mapWorldMachineGrayAsset;
			textureScreenshot =  WA.S.mapWorldMachineBigAsset;
			break;
		case 3:
			textureOn =  WA.S.mapWorldLavaColorAsset;
			textureOff =  WA.S.mapWorldLavaGrayAsset;
			textureScreenshot = WA.S.mapWorldLavaBigAsset;
			break;
		case 4:
			textureOn =  WA.S.mapWorldRuinsColorAsset;
			textureOff =  WA.S.mapWorldRuinsGrayAsset;
			textureScreenshot =  WA.S.mapWorldRuinsBigAsset;
			break;
		case 5:
			textureOn =  WA.S.mapWorldDesertColorAsset;
			textureOff =  WA.S.mapWorldDesertGrayAsset;
			textureScreenshot =  WA.S.mapWorldDesertBigAsset;
			break;
		case 6:
			textureOn =  WA.S.mapWorldAtlantisColorAsset;
			textureOff =  WA.S.mapWorldAtlantisGrayAsset;
			textureScreenshot =  WA.S.mapWorldAtlantisBigAsset;
			break;
		case 7:
			textureOn =  WA.S.mapWorldSwampColorAsset;
			textureOff =  WA.S.mapWorldSwampGrayAsset;
			textureScreenshot =  WA.S.mapWorldSwampBigAsset;
			break;
		case 8:
			textureOn =  WA.S.mapWorldTechColorAsset;
			textureOff =  WA.S.mapWorldTechGrayAsset;
			textureScreenshot =  WA.S.mapWorldTechBigAsset;
			break;
		case 9:
			textureOn =  WA.S.mapWorldSkeetColorAsset;
			textureOff =  WA.S.mapWorldSkeetGrayAsset;
			textureScreenshot =  WA.S.mapWorldSkeetBigAsset;
			break;
		case 10:
			textureOn =  WA.S.mapWorldArenaColorAsset;
			textureOff =  WA.S.mapWorldArenaGrayAsset;
			textureScreenshot =  WA.S.mapWorldArenaBigAsset;
			break;
		case 11:
			textureOn =  WA.S.mapWorldEndColorAsset;
			textureOff =  WA.S.mapWorldEndGrayAsset;
			textureScreenshot =  WA.S.mapWorldEndBigAsset;
			break;
		default:
			textureOn =  WA.S.mapWorldCellColorAsset;
			textureOff =  WA.S.mapWorldCellGrayAsset;
			textureScreenshot =  WA.S.mapWorldCellBigAsset;
			break;
		}
		
		guiTexture.texture = textureOff;
	}
	
	protected override bool HandleMouseOver(EventData eventData)
	{

		guiTexture.texture = textureOn;
		
		// While a drag is in progress, hovering a valid cell moves the drop target onto it and
		// records that cell's timeser for the swap on mouse up.
		if(timeser >= 2 && timeser <= 12)
		{
			if(MapFrame.dragging)
			{
				MapFrame.dragTarget.SetPosition(this.X, this.Y);
				MapFrame.dragTarget.timeserBeingTargeted = timeser;
			}
		}
		
		return true;
	}

	protected override bool HandleMouseExit(EventData eventData)
	{
		guiTexture.texture = textureOff;
		
		if(timeser >= 2 && timeser <= 12)
		{
			// Leaving a valid cell during a drag parks the drop target.
			if(MapFrame.dragging) MapFrame.dragTarget.Park();
		}
		
		return true;
	}

	protected override bool HandleMouseDown(EventData eventData)
	{
		return HandleMouseDown();
	}
	
	/// <summary>
	/// Event-driven presses play the click sound; the bool overload lets the caller select a cell
	/// silently.
	/// </summary>
	public bool HandleMouseDown()
	{
		return HandleMouseDown(true);
	}
	
	public bool HandleMouseDown(bool playSound)
	{
		if(MapFrame.reorderMode)
		{
			if(timeser >= 2 && timeser <= 12)
			{
				MapFrame.dragging = true;
				// This stores the cell's offset from the pointer so HandleDraw keeps the same grab
				// point. For example, a cell at X 100 grabbed at mouse x 130 gives -30, and at
				// mouse x 200 the dragged copy is at 170.
				MapFrame.mouseDragDelta = new Vector2(X - Input.mousePosition.x, Y - Input.mousePosition.y);
				MapFrame.dragObject.timeserBeingDragged = timeser;
				MapFrame.dragObject.guiTexture.texture = timeserChild.guiTexture.texture;
				MapFrame.dragObject.SetPosition(X, Y);
			}
		}
		else if(MapFrame.skipMode)
		{
			if(timeser >= 2 && timeser <= 12)
			{
				// Passes the opposite of the current skipped state, then refreshes textures so the
				// marker reflects the change.
				mapFrameParent.SkipTimeser(timeser, !MapFrame.timeserSkipped[timeser-1]);
				AssignTimeserTextures();
			}
		}
		else
		{
			MapEnvironmentWindow.s_guiTexture.texture = textureScreenshot;
			MapEnvironmentWindow.SetTimeser(timeser);
		}
		
		// The sound plays in every mode, even for cells outside 2..12 that do nothing.
		if(playSound) AudioUtils_script.PlayDelayedAtCamera(WA.S.buttonPress1Asset, Time.time, 0.75f);
		
		return true;
	}

    protected override bool HandleMouseUp(EventData eventData)
    {
        if (MapFrame.reorderMode)
        {
            if (MapFrame.dragging)
            {
                // The swap happens only if a drag was started. The flags and both markers are
                // reset afterwards either way.
                mapFrameParent.SwapTimesers(MapFrame.dragObject.timeserBeingDragged, MapFrame.dragTarget.timeserBeingTargeted);
            }
            MapFrame.dragging = false;
            MapFrame.dragObject.Park();
            MapFrame.dragTarget.Park();
        }
		
		return true;
	}

	protected override bool HandleDraw(EventData eventData)
	{
		// Every option runs this and sets the shared drag object to the same pointer-based
		// position, so it does not matter which option draws.
		if(MapFrame.dragging)
		{
			int newTimeserX = (int)(Input.mousePosition.x + MapFrame.mouseDragDelta.x);
			int newTimeserY = (int)(Input.mousePosition.y + MapFrame.mouseDragDelta.y);
			
			MapFrame.dragObject.SetPosition(newTimeserX, newTimeserY);
		}
		
		return true;
	}
}
