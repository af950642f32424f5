/*
 * Animates one torch flame. Each frame it picks a tile from a horizontal sprite sheet by elapsed
 * time, then turns the flame toward the main camera about the vertical axis.
 */
using UnityEngine;
using System;

class TorchFlame
{
  protected int uvAnimationTileX = 24;
  protected int uvAnimationTileY = 1;
  protected float framesPerSecond = 24.0f;
  protected int startIdx;

  protected GameObject            flameGameObject;
  protected GameObject            lightGameObject;
  protected bool                  startedLightSound;

  public TorchFlame(GameObject _lightGameObject, GameObject _flameGameObject)
  {
    _TorchFlame(_lightGameObject, _flameGameObject);
  }

  public void DoFrame()
  {
    _DoFrame();
  }

  protected void _TorchFlame(GameObject _lightGameObject, GameObject _flameGameObject)
  {
    // The random start tile keeps torches created together from showing the same frame.
    startIdx = UnityEngine.Random.Range(0, uvAnimationTileX * uvAnimationTileY);
    lightGameObject = _lightGameObject;
    flameGameObject = _flameGameObject;
    startedLightSound = false;
  }

  protected void _DoFrame()
  {
    // For example, Time.time 2.5 and startIdx 5 give 60 + 5 = 65, which wraps to tile 17: u offset
    // 17/24, v offset 0.
    int intHiggs = (int)(Time.time * framesPerSecond) + startIdx;    
    intHiggs %= uvAnimationTileX * uvAnimationTileY;    
    Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
    Vector3 sv3Size = (Vector3)size;
    int uIndex = intHiggs % uvAnimationTileX;
    int vIndex = intHiggs / uvAnimationTileX;
    Vector2 offset = new Vector2(uIndex * sv3Size.x, 1.0f - sv3Size.y - vIndex * sv3Size.y);

    // renderer.material gives this renderer its own material copy, so each flame's offset stays
    // separate.
    flameGameObject.renderer.material.SetTextureOffset("_MainTex", offset);
    flameGameObject.renderer.material.SetTextureScale("_MainTex", (Vector2)sv3Size);

    // Billboard
    Vector3 NeitherVector = Camera.main.transform.position - flameGameObject.transform.position;
    // The aim point is the camera position moved to the flame's height, so LookAt turns only about
    // the vertical axis, and a further 90 degrees about local Y follows.
    NeitherVector.x = 0.0f;
    NeitherVector.z = 0.0f;
    flameGameObject.transform.LookAt((Camera.main.transform.position - NeitherVector));
    flameGameObject.transform.Rotate(new Vector3(0.0f, 90.0f, 0.0f));
	}
};
