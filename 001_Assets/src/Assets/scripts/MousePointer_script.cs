/*
 * Moves the pointer object with the mouse and sends hover and click events to the shell's buttons
 * each frame. CheckMouse hit-tests one button in shell coordinates, keeps its hover flag in
 * MouseState_script, and calls GUIButton_script handlers on enter, exit and left press. Update
 * checks the four message-box buttons first; when any of them returns true, all other buttons are
 * skipped that frame. The main menu row is also skipped while the keep-resolution prompt is up.
 */
using UnityEngine;

public class MousePointer_script : MonoBehaviour {

    public void Start() {
        // The system cursor is hidden except in debug builds; Update moves this object with the
        // mouse instead.
        if (!GB.debugBuild) {
            Screen.showCursor = false;
        }
		ShellControl_script.ResetShellTransform();
    }

    /// <summary>
    /// Returns false for a null or inactive button, and when the mouse is outside and was not
    /// hovering; returns true while hovering and on the frame the mouse leaves.
    /// </summary>
    public bool CheckMouse(GameObject Button, bool isAddButton) {
        if (Button == null) {
            return false;
        }
        if (Button.active == false) {
            return false;
        }
        MouseState_script MouseState = (MouseState_script) Button.GetComponent(typeof(MouseState_script));
        GUIButton_script MouseControl = (GUIButton_script) Button.GetComponent(typeof(GUIButton_script));

        bool isAdd = false;
        if (isAddButton) {
            Rect buttonRect = GB.GUIT(Button).pixelInset;
            // The Add button's hit area drops its rightmost 30 pixels; for example, width 100
            // tests only xMin to xMin+70.
            Rect buttonRect2 = new Rect(buttonRect.xMin, buttonRect.yMin, buttonRect.width - 30, buttonRect.height);
            // The tip is the mouse moved left 10 and up 10; subtracting half of the screen's
            // excess over 640x480 maps it into the centered shell, so a 1024x768 screen subtracts
            // (192, 144).
            Vector3 tipPosition = (Vector3) Input.mousePosition - new Vector3(10, -10, 0);
            Vector3 shellOffset = new Vector3((Screen.width - 640) / 2, (Screen.height - 480) / 2, 0);
            if (buttonRect2.Contains(tipPosition - shellOffset)) {
                isAdd = true;
            }
        }

        bool isMouseInside = false;
        if (isAddButton) {
            if (isAdd) {
                isMouseInside = true;
            }
        } else {
            Rect buttonRect = GB.GUIT(Button).pixelInset;
            Vector3 tipPosition = (Vector3) Input.mousePosition - new Vector3(10, -10, 0);
            Vector3 shellOffset = new Vector3((Screen.width - 640) / 2, (Screen.height - 480) / 2, 0);
            if (buttonRect.Contains(tipPosition - shellOffset)) {
                isMouseInside = true;
            }
        }

        bool isButtonShowing = true;
        if (isMouseInside) {
            if (!MouseState.mouseOver) {
                if (MouseControl) {
                    MouseControl.OnMouse2Enter();
                }
            }
            MouseState.mouseOver = true;
            // Clicks fire only for objects carrying GUIButton_script; objects without one still
            // get their hover flag updated.
            if (Input.GetMouseButtonDown(0)) {
                if (MouseControl) {
                    MouseControl.OnMouse2Down();
                } else {
                    if (MouseControl) {
                        MouseControl.OnMouse2Over();
                    }
                }
            }
        } else {
            if (MouseState.mouseOver) {
                if (MouseControl) {
                    MouseControl.OnMouse2Exit();
                }
            } else {
                isButtonShowing = false;
            }
            MouseState.mouseOver = false;
        }

        return isButtonShowing;
    }


    public void Update() {
        float newX = Input.mousePosition.x;
        float newY = Input.mousePosition.y;
        Vector3 tempPosition = transform.localPosition;
        // Position is normalized to 0..1 of the screen; for example, mouse (512, 384) on 1024x768
        // gives (0.5, 0.5).
        tempPosition.x = newX / Screen.width;
        tempPosition.y = newY / Screen.height;
        transform.localPosition = tempPosition;

        bool isOkaySeen = false;
        // All four message buttons are checked every frame, so each hover flag stays current even
        // while another is hovered.
        if (CheckMouse(ShellControl_script.Button_Okay, false) == true) {
            isOkaySeen = true;
        }
        if (CheckMouse(ShellControl_script.Button_Yes, false) == true) {
            isOkaySeen = true;
        }
        if (CheckMouse(ShellControl_script.Button_No, false) == true) {
            isOkaySeen = true;
        }
        if (CheckMouse(ShellControl_script.Button_ReallyDelete, false) == true) {
            isOkaySeen = true;
        }
		// The remaining buttons are checked only when no message-box button is hovered or was just
		// left.
		if (!isOkaySeen) {
			if (!TAWindowBase.isActiveKeepRes) {
				CheckMouse(ShellControl_script.Button_Play, false);
		        CheckMouse(ShellControl_script.Button_Tutorial, false);
				CheckMouse(ShellControl_script.Button_Map, false);
		        CheckMouse(ShellControl_script.Button_Options, false);
                // The upgrade button is ignored in the online version.
                if (GB.gameVersion != GB.GameVersionEnum.online) {
                    CheckMouse (ShellControl_script.Button_Upgrade, false);
                }
		        CheckMouse(ShellControl_script.Button_Quit, false);
			}
	        CheckMouse(ShellControl_script.Button_ReallyQuit, false);
	        CheckMouse(ShellControl_script.Button_Go, false);
	        CheckMouse(ShellControl_script.Button_Apply, false);
	        CheckMouse(ShellControl_script.Button_Reset, false);
	        CheckMouse(ShellControl_script.NewGameTextBase, false);
	        CheckMouse(ShellControl_script.SliderVert_ScreenRes, false);
	        CheckMouse(ShellControl_script.SliderVert_Window, false);
	        CheckMouse(ShellControl_script.SliderVert_Camera, false);
	        CheckMouse(ShellControl_script.SliderVert_Sound, false);
	        CheckMouse(ShellControl_script.SliderVert_Brightness, false);
	        CheckMouse(ShellControl_script.SavedGamesTextBase[0], false);
	        CheckMouse(ShellControl_script.SavedGamesTextBase[1], false);
	        CheckMouse(ShellControl_script.SavedGamesTextBase[2], false);
	        CheckMouse(ShellControl_script.SavedGamesTextBase[3], false);
	        CheckMouse(ShellControl_script.SavedGamesTextBase[4], false);
	        CheckMouse(ShellControl_script.Padlock, false);
	        // Only the Add button uses the narrowed hit area.
	        CheckMouse(ShellControl_script.Button_Add, true);
	        CheckMouse(ShellControl_script.Button_Rename, false);
	        CheckMouse(ShellControl_script.Button_NewGame, false);
	        CheckMouse(ShellControl_script.Button_Restart, false);
	        CheckMouse(ShellControl_script.Button_Home2, false);
	        CheckMouse(ShellControl_script.Button_Close, false);
	        CheckMouse(ShellControl_script.Button_Select, false);
	        CheckMouse(ShellControl_script.Button_Delete, false);
            CheckMouse(ShellControl_script.ButtonBig_TutorialGraphic, false);
		}
    }
}
