using UnityEngine;

// An element of the in-game GUI, drawn each frame by InGameGUIManager
public class InGameGUIBase
{
    // Draws the element; true when it is done, and the manager drops it
    public virtual bool DoFrame()
    {
        return false;
    }
}
