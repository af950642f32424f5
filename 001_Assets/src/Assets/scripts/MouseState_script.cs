/*
 * Holds one object's hover flag between frames, cleared on Awake.
 */
using UnityEngine;

public class MouseState_script : MonoBehaviour
{
    public bool mouseOver;

	public void Awake () {
        mouseOver = false;
    }

}
