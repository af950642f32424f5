using System.Collections.Generic;
using UnityEngine;

// The input of one frame, latched by DoFrame at the start of the frame (App_Top_Root.Update), so that
// every script and every draw of the frame (OnPostRender) sees the same keys, buttons and mouse.
public class TAInput
{
    protected static Dictionary<string, bool> keys = new Dictionary<string, bool>();       // held, by key name
    protected static Dictionary<string, bool> keysDown = new Dictionary<string, bool>();   // went down this frame
    protected static bool[] mouseButtonsDown = new bool[3];
    protected static bool[] mouseClicksUntaken = new bool[3];
    protected static bool anyInput;
    protected static bool anyInputDown;
    protected static Vector3 mousePosition;
    protected static string inputString = "";

    public static void DoFrame()
    {
        _DoFrame();
    }

    public static bool GetKey(string name)
    {
        return _GetKey(name);
    }

    public static bool GetKeyDown(string name)
    {
        return _GetKeyDown(name);
    }

    public static bool GetEscapeDown()
    {
        return _GetKeyDown("escape");
    }

    // A key or a mouse button is held
    public static bool AnyInput()
    {
        return anyInput;
    }

    // A key or a mouse button went down this frame
    public static bool AnyInputDown()
    {
        return anyInputDown;
    }

    public static bool GetMouseButtonDown(int button)
    {
        return mouseButtonsDown[button];
    }

    // The GUI's click: the first GUI element that asks takes it, so that one click does not act on two elements
    public static bool GetMouseButtonDown2(int button)
    {
        bool taken = mouseClicksUntaken[button];
        mouseClicksUntaken[button] = false;
        return taken;
    }

    // The mouse in GUI coordinates: pixels from the top left of the screen, as TAG draws
    public static Vector2 GUIMousePosition()
    {
        return new Vector2(mousePosition.x, Screen.height - mousePosition.y);
    }

    public static string InputString()
    {
        return inputString;
    }

    protected static void _DoFrame()
    {
        List<string> names = new List<string>(keys.Keys);
        foreach (string name in names)
        {
            LatchKey(name);
        }

        for (int i = 0; i < mouseButtonsDown.Length; i++)
        {
            mouseButtonsDown[i] = Input.GetMouseButtonDown(i);
            mouseClicksUntaken[i] = mouseButtonsDown[i];
        }

        anyInput = Input.anyKey;
        anyInputDown = Input.anyKeyDown;
        mousePosition = Input.mousePosition;
        inputString = Input.inputString;
    }

    // A key is latched from the first frame it is asked for
    protected static void LatchKey(string name)
    {
        keys[name] = Input.GetKey(name);
        keysDown[name] = Input.GetKeyDown(name);
    }

    protected static bool _GetKey(string name)
    {
        if (!keys.ContainsKey(name))
        {
            LatchKey(name);
        }
        return keys[name];
    }

    protected static bool _GetKeyDown(string name)
    {
        if (!keys.ContainsKey(name))
        {
            LatchKey(name);
        }
        return keysDown[name];
    }
}
