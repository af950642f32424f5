using UnityEngine;

// On a torch's point light: the shadow that the light casts of a character on the torch's wall. The torch placers
// give it the torch's index, the wall's material (then the low LOD wall's, once the low LOD torches are switched
// in) and the character; without one it shadows Scratch. The FPS controls trade its two limits against the frame
// rate.
public class CharacterShadow : MonoBehaviour
{
  // Torches nearer the character than this are pixel lights, the others vertex lights
  public static float pixelLightsDist = 90.0f;
  // The shadow is cast while the character is within this part of the light's range; 0 turns it off
  public static float shadowDistanceCutoff = 0.9f;

  public int idx;
  public GameObject target;
  public Material torchWallMaterial;
  public Material torchWallMaterialLo;

  public int textureSize = 64;
  public float radiusMultiplier = 1.05f;

  protected GameObject child;
  protected Camera shadowCam;
  protected RenderTexture shadowmap;

  void Start()
  {
    if (target == null)
    {
      target = GameObject.Find("ScratchWrapper");
    }

    // A camera at the light sees only the character, black on white, into the shadow map
    child = new GameObject("CharacterShadowCam" + idx);
    shadowCam = (Camera)child.AddComponent(typeof(Camera));
    shadowCam.clearFlags = CameraClearFlags.SolidColor;
    shadowCam.backgroundColor = Color.white;
    shadowCam.cullingMask = 1 << target.layer;
    shadowCam.isOrthoGraphic = true;

    child.transform.parent = transform;
    child.transform.localPosition = Vector3.zero;
    child.transform.localRotation = Quaternion.identity;

    shadowmap = new RenderTexture(textureSize, textureSize, 16);
    shadowmap.isPowerOfTwo = true;
    shadowCam.targetTexture = shadowmap;
  }

  void Update()
  {
    float distanceToTarget = (target.transform.position - transform.position).magnitude;

    if (distanceToTarget < pixelLightsDist)
    {
      light.renderMode = LightRenderMode.ForcePixel;
    }
    else
    {
      light.renderMode = LightRenderMode.ForceVertex;
    }

    bool casting = distanceToTarget < light.range * shadowDistanceCutoff;
    shadowCam.enabled = casting;
    if (casting)
    {
      OrientToEncloseTarget();
    }

    // The wall darkens under the shadow map; a white shadow colour leaves it as it is
    Material wall = torchWallMaterial;
    if (torchWallMaterialLo != null)
    {
      wall = torchWallMaterialLo;
    }
    wall.SetTexture("_ShadowTex", shadowmap);
    if (casting)
    {
      wall.SetColor("_ShadowColor", new Color(0.5f, 0.5f, 0.5f, 0.0f));
    }
    else
    {
      wall.SetColor("_ShadowColor", Color.white);
    }
  }

  void OrientToEncloseTarget()
  {
    Vector3 center = target.transform.position;
    float radius = 2;
    if (target.renderer)
    {
      Bounds b = target.renderer.bounds;
      center = b.center;
      radius = b.extents.magnitude;
    }
    radius *= radiusMultiplier;

    float distanceToTarget = (center - child.transform.position).magnitude;
    child.transform.LookAt(center);

    shadowCam.orthographicSize = radius;
    shadowCam.nearClipPlane = distanceToTarget - radius;
    shadowCam.farClipPlane = distanceToTarget + radius;
  }
}
