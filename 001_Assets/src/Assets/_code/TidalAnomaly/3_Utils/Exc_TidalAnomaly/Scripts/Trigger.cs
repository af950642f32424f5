/*
 * Holds a trigger object's bounds and tests whether Scratch's bounds overlap them using
 * TAUtils.Intersects.
 */
using UnityEngine;

public class Exc_Utils_Trigger
{
    public Exc_Utils_Trigger() { }
}

partial class Trigger
{
    protected GameObject triggerGameObject;
    protected Bounds bounds;

    public Trigger(GameObject _triggerGameObject)
    { _Trigger(_triggerGameObject); }

    public bool IsScratchInTrigger(Scratch scratch)
    { return _IsScratchInTrigger(scratch); }
    public Bounds GetBounds() { return bounds; }

    protected bool _IsScratchInTrigger(Scratch scratch)
    {
        return TAUtils.Intersects(bounds, scratch.GetBounds());
    }
}
