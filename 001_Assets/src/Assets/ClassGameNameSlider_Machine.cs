/*
 * While the left mouse button is held inside a vertical strip beside the class-game frame, this
 * moves a 16-pixel slider thumb to the cursor height and clamps it to the track. It then turns the
 * thumb height into a first-row index and has ShellControl_script scroll the class game name list
 * to that row.
 */
using UnityEngine;

public class ClassGameNameSlider_script : MonoBehaviour
{
	private bool moving = false;
	
	public void Awake() {
		moving = false;
	}
	
	public void Update() {
	    if(Input.GetMouseButton(0)) {
	        Vector3 mousePos = Input.mousePosition - new Vector3(10.0f, -10.0f, 0.0f);
			// The cursor is shifted into a 640x480 layout centred on screen, so on a 1280-wide
			// screen x drops by a further 320.
			Vector3 mouseInGUI = mousePos - new Vector3(((Screen.width - 640) / 2), ((Screen.height - 480) / 2), 0);
			
			Rect sdf = GB.GUIT(ShellControl_script.SavedGamesFrame_SelectClassGame).pixelInset;
			Rect rect = new Rect(sdf.xMin + 216, sdf.yMin + 36, 48, 216);
	        if(rect.Contains(mouseInGUI)) {
	    		moving = true;
				Rect r = GB.GUIT(ShellControl_script.SliderHorz_ClassGameNames).pixelInset;
				r.yMin = mouseInGUI.y - 8;
				r.yMax = mouseInGUI.y + 8;
				if(r.yMin < sdf.yMin + 47) { r.yMin = sdf.yMin + 47; r.yMax = sdf.yMin + 47 + 16; }
				if(r.yMin > sdf.yMin + 216 - 16) { r.yMin = sdf.yMin + 216 - 16; r.yMax = sdf.yMin + 216; }
				GB.GUIT(ShellControl_script.SliderHorz_ClassGameNames).pixelInset = r;
				
				//-- compute idx as a percentage from slider
				float pct = (GB.GUIT(ShellControl_script.SliderHorz_ClassGameNames).pixelInset.yMin - sdf.yMin - 47) / 169.0f;
				// A thumb at the bottom of the track gives pct 0 and the last start index. For
				// example, with 30 names, 10 shown and pct 0.5, idx is (int)(20 * 0.5) = 10.
				int idx = (int)((ShellControl_script.classGameNameList.Count - ShellControl_script.maxNumClassGameNamesShown) * (1.0f - pct));
				ShellControl_script.PositionSchoolClassGameList(idx);
	        }
	    } else if(moving) {
	    	moving = false;
		}
	}
}
