/*
 * Keeps a trigger's object and the world-space box of its renderer.
 */
using UnityEngine;

partial class Trigger
{
    protected void _Trigger(GameObject _triggerGameObject)
    {
        triggerGameObject = _triggerGameObject;
        // Bounds is a struct, so the box is copied once here.
        bounds = triggerGameObject.renderer.bounds;
    }
}
