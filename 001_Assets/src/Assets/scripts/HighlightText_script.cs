/*
 * Makes one row of the school class list, or of a class's game list, clickable. Update runs its
 * own pointer hit test each frame, fires the enter, exit and down handlers, and tints the row's
 * GUITexture while it is hovered. Clicking a class row stores idx as the selected class and
 * rebuilds the game list; clicking a game row raises the selected-game frame with the text of a
 * sibling Text object. Hover state between frames lives in a MouseState_script on the same object.
 */
using UnityEngine;

public class HighlightText_script : MonoBehaviour {

	public int idx;
    public bool isClassEntry;
	public AudioClip OverSound;
	public AudioClip ClickSound;

    public void OnMouse2Down() {
        ShellControl_script.LowerNewGame();
        ShellControl_script.LowerSelectedGame();
        audio.clip = ClickSound;
        audio.Play();
        if (isClassEntry) {
            ShellControl_script.currentSelectedClassIdx = idx;
            ShellControl_script.LowerSchoolGameList();
            ShellControl_script.RaiseSchoolGameList();
        } else {
            // The game name is read from a child named Text under this row's parent, so rows must
            // keep that hierarchy.
            GameObject TextBase = transform.parent.transform.FindChild("Text").gameObject;
            ShellControl_script.RaiseSelectedGame(TextBase.guiText.text);
        }
    }

    public void OnMouse2Over() {

    }

    public void OnMouse2Enter() {
        GB.GUIT(gameObject).color = new Color(1, 1, 1, 0.25f);
        audio.clip = OverSound;
        audio.Play();
    }
    

    public void OnMouse2Exit() {
        GB.GUIT(gameObject).color = new Color(1, 1, 1, 0);
    }

    public void Update() {
        if (!gameObject.active) {
            return;
        }
        
        MouseState_script MouseState = (MouseState_script)gameObject.GetComponent(typeof(MouseState_script));

        Rect buttonRect = GB.GUIT(gameObject).pixelInset;
        // Same hit test as MousePointer_script.CheckMouse: the pointer is moved by (-10, +10),
        // then shifted into the centered 640x480 shell frame.
        Vector3 tipPosition = (Vector3) Input.mousePosition - new Vector3(10, -10, 0);
        Vector3 shellOffset = new Vector3((Screen.width - 640) / 2, (Screen.height - 480) / 2, 0);

        if (buttonRect.Contains(tipPosition - shellOffset)) {
            if (!MouseState.mouseOver) {
                OnMouse2Enter();
            }
            MouseState.mouseOver = true;

            if (Input.GetMouseButtonDown(0)) {
                OnMouse2Down();
            } else {
                OnMouse2Over();
            }
        } else {
            if (MouseState.mouseOver) {
                OnMouse2Exit();
            }
            MouseState.mouseOver = false;
        }
        // check if I'm a highlight on, but the mouse is elsewhere
        if (!MouseState.mouseOver && isClassEntry) {
            // The selected class row stays tinted at alpha 0.25 even without hover; other rows go
            // back to fully transparent.
            if (idx == ShellControl_script.currentSelectedClassIdx) {
                GB.GUIT(gameObject).color = new Color (1, 1, 1, 0.25f);
            } else {
                GB.GUIT(gameObject).color = new Color(1, 1, 1, 0);
            }
        }
    }
}
