/*
 * Builds a string from the characters TAInput.InputString returns each frame. It inserts at a
 * cursor, caps the text at 16 characters, lets backspace remove the character before the cursor,
 * and treats a newline as finished. displayableText adds an underscore in alternating
 * quarter-second spans to show a blinking cursor.
 */
using UnityEngine;

public class App_Shl_StringInput
{
}

class ShellStringInput
{
    protected int CursorPos;
    public string text;
    public string displayableText;
    /// <summary>
    /// Once the limit is reached, further characters are dropped until a backspace frees room.
    /// </summary>
    protected int MaxNameSize = 16;

    // ShellStringInput stuff
    public ShellStringInput() { _ShellStringInput();}
    public void Restart() { _Restart();}

    // Returns true if user is finished typing name
    public bool DoFrame() { return _DoFrame();}

    //***********************************************************

    protected void _ShellStringInput()
    {
        _Restart();
    }

    protected void _Restart()
    {
        CursorPos = 0;
        text = "";
    }

    //***********************************************************

    protected bool _DoFrame()
    {
        bool finished = false;

        string allHitKeys = TAInput.InputString();
        foreach (char c in allHitKeys) {
            // Do backspace
            if (c == '\b') {
                if (CursorPos > 0) {
                    --CursorPos;
                    text = RemoveChar(text, CursorPos);
                }
                continue;
            }

            // Do carriage return
            if (c == '\n') {
                // Characters after the newline in the same frame are still applied to the text.
                finished = true;
                continue;
            }

            // Do all other characters
            if (text.Length < MaxNameSize) {
                text = InsertChar(text, CursorPos, c);
                CursorPos++;
            }
        }

        displayableText = text;
        int cycleRate = 4;
        // For example, t=1.3 gives 5, which is odd, so no underscore is shown. t=1.6 gives 6,
        // which is even, so the underscore is shown.
        int blinkAdj = (int)(Time.time*cycleRate);
        int mod = blinkAdj % 2;
        if (mod > 0) return finished;

        displayableText = text + "_";

        return finished;
    }

    //***********************************************************

    protected string RemoveChar(string str, int idx)
    {
        // An index out of range leaves the string unchanged.
        if (idx < 0 || idx >= str.Length) return str;
        if (idx == 0) return str.Substring(1);
        if (idx == str.Length-1) return str.Substring(0, str.Length-1);
        return str.Substring(0, idx) + str.Substring(idx+1);
    }

    protected string InsertChar(string str, int idx, char c)
    {
        // idx equal to Length is allowed and appends the character at the end.
        if (idx < 0 || idx > str.Length) return str;
        return str.Substring(0, idx) + c + str.Substring(idx);
    }
}
