/*
 * This uses the same drag logic as the class-game slider, but for the class name list. While the
 * left button is held in the strip beside the select-class frame, the 16-pixel thumb follows the
 * cursor within a track 58 to 215 pixels above the frame's bottom, and its height sets the list's
 * first row.
 */
using UnityEngine;

public class ClassNameSlider_script : MonoBehaviour
{
	private bool moving = false;
	
	public void Awake() {
		moving = false;
	}
	
	public void Update() {
	    if(Input.GetMouseButton(0)) {
	        Vector3 mousePos = Input.mousePosition - new Vector3(10.0f, -10.0f, 0.0f);
			Vector3 mouseInGUI = mousePos - new Vector3(((Screen.width - 640) / 2), ((Screen.height - 480) / 2), 0);
			
			Rect sdf = GB.GUIT(ShellControl_script.SavedGamesFrame_SelectClass).pixelInset;
			Rect rect = new Rect(sdf.xMin + 213, sdf.yMin + 58, 28, 157);
	        if(rect.Contains(mouseInGUI)) {
	    		moving = true;
				Rect r = GB.GUIT(ShellControl_script.SliderHorz_ClassNames).pixelInset;
				r.yMin = mouseInGUI.y - 8;
				r.yMax = mouseInGUI.y + 8;
				if(r.yMin < sdf.yMin + 58) { r.yMin = sdf.yMin + 58; r.yMax = sdf.yMin + 58 + 16; }
				if(r.yMin > sdf.yMin + 215 - 16) { r.yMin = sdf.yMin + 215 - 16; r.yMax = sdf.yMin + 215; }
				GB.GUIT(ShellControl_script.SliderHorz_ClassNames).pixelInset = r;
				
				//-- compute idx as a percentage from slider
				float pct = (GB.GUIT(ShellControl_script.SliderHorz_ClassNames).pixelInset.yMin - sdf.yMin - 58) / 141.0f;
				int idx = (int)((ShellControl_script.classNameList.Count - ShellControl_script.maxNumClassNamesShown) * (1.0f - pct));
				ShellControl_script.PositionSchoolClassList(idx);
	        }
	    } else if(moving) {
	    	moving = false;
		}
	}
}
