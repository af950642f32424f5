using UnityEngine;

partial class BrainWaves
{
    protected void _BrainWaves()
    {
        // The prefab must sit under a Resources folder at this path; Load returns null otherwise.
        brainWavesObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/BrainWaves"));
        // the square that carries the scrolling wave texture
        Renderer squareRenderer = (Renderer)brainWavesObj.GetComponentInChildren(typeof(Renderer));
        squareObj = squareRenderer.gameObject;
    }
}
