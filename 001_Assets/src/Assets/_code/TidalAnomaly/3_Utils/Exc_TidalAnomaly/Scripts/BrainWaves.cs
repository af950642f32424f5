/*
 * Keeps the brainWavesObj effect 3.5 units above the player, turned to face away from the player's
 * yaw, and scrolls the texture on squareObj every frame. Both objects must be assigned before
 * DoFrame runs.
 */
using UnityEngine;

public class Exc_Utils_BrainWaves
{
    public Exc_Utils_BrainWaves() { }
}

partial class BrainWaves
{
    protected GameObject brainWavesObj;
    protected GameObject squareObj;

    public BrainWaves() { _BrainWaves(); }
    public void DoFrame() { _DoFrame(); }
    public void SetIsActive(bool isActive) { brainWavesObj.SetActiveRecursively(isActive); }
    public void Destroy() { _Destroy(); }

    protected void _DoFrame()
    {
        Transform brainWavesTransform = brainWavesObj.transform;
        Vector3 playerPos = G.player.GetPosition();
        Vector3 heightOffset = new Vector3(0, 3.5f, 0);
        brainWavesTransform.localPosition = playerPos + heightOffset;

        float yRot = G.player.GetRotation().eulerAngles.y;
        // Adding 180 to the player's yaw turns the effect to face the other way.
        brainWavesObj.transform.localRotation = Quaternion.Euler(0, yRot + 180f, 0);

        float time = Time.time * 1f;
        // The texture offset is minus Time.time, so the texture scrolls one unit per second along
        // V.
        Vector2 UVPos = new Vector2(0.0F, -(time));
        squareObj.renderer.material.mainTextureOffset = UVPos; 
    }

    protected void _Destroy()
    {
        // Unity's bool conversion is false for null or destroyed objects, so calling Destroy twice
        // does nothing the second time.
        if ((bool)brainWavesObj)
        {
            UnityEngine.Object.Destroy(brainWavesObj);
        }
    }
}
