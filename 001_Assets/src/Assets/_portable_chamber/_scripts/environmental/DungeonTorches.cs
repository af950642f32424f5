/*
 * Creates two sets of torches at the dungeon control's torch locators, one from the high-detail
 * prefab and one from the low-detail prefab, each under a new parent object. High-detail copies
 * get mesh colliders, a configured shadow script on their light and a TorchFlame driver.
 * Low-detail copies only record their light and flame location children, and that whole set is
 * then switched off. DoFrame advances each flame driver.
 */
using UnityEngine;

class DungeonTorches
{
  protected GameObject torchParentHighLOD;
  protected GameObject torchParentLowLOD;

  /// <summary>
  /// Every array is indexed by torch locator index, and the slots for null locators stay null.
  /// </summary>
  protected GameObject[]        torchesLo;
  protected GameObject[]        torchLightsHigh;
  protected GameObject[]        torchAnimationsHigh;
  protected GameObject[]        torchLightsLocationsLo;
  protected GameObject[]        torchAnimationsLocationsLo;
  protected GameObject[]        wallLo;
  protected TorchFlame[]        flames;

  protected int                 NumTorches;

  protected Exc_Ctl_DungeonControl control;

  public DungeonTorches(Exc_Ctl_DungeonControl control, GameObject target)
  {
    _DungeonTorches(control, target);
  }

  public void SwitchInLowLODLights()
  {
    _SwitchInLowLODLights();
  }

  public void DoFrame()
  {
    _DoFrame();
  }

  protected void _DungeonTorches(Exc_Ctl_DungeonControl _control, GameObject target)
  {
    control = _control;
    // All arrays are sized from torchLocators, and torchWalls is read with the same index, so
    // torchWalls must be at least as long.
    NumTorches = control.torchLocators.Length;
    torchesLo = new GameObject[NumTorches];
    torchLightsHigh = new GameObject[NumTorches];
    torchAnimationsHigh = new GameObject[NumTorches];
    torchLightsLocationsLo= new GameObject[NumTorches];
    torchAnimationsLocationsLo = new GameObject[NumTorches];
    wallLo = new GameObject[NumTorches];
    flames = new TorchFlame[NumTorches];

    // The roots and direct children of both prefabs are deactivated before cloning, so the
    // Instantiate copies carry these inactive flags.
    foreach(Transform tempTransform in control.torchPrefabHiLOD.transform)
    {
      tempTransform.gameObject.active = false;
    }
    control.torchPrefabHiLOD.active = false;

    foreach(Transform tempTransform in control.torchPrefabLoLOD.transform)
    {
      tempTransform.gameObject.active = false;
    }
    control.torchPrefabLoLOD.active = false;

    _PlaceTorchLights(true, target);
    _PlaceTorchLights(false, target);

    // This must come after both placements, because torchParentLowLOD exists only once the second
    // call has run.
    torchParentLowLOD.SetActiveRecursively(false);
  }

  protected void _PlaceTorchLights(bool useHighLOD, GameObject target)
  {
    GameObject prefab = control.torchPrefabLoLOD;
    if (useHighLOD)
    {
      prefab = control.torchPrefabHiLOD;
      torchParentHighLOD = new GameObject();
      torchParentHighLOD.name = "torchParentHighLOD";
    }

    if (!useHighLOD)
    {
      torchParentLowLOD = new GameObject();
      torchParentLowLOD.name = "torchParentLowLOD";
    }

    for (int i = 0; i < NumTorches; i++)
    {
      GameObject torchLocator = control.torchLocators[i];
      if (torchLocator == null)
      {
        continue;
      }
      GameObject thisTorch;

      thisTorch = (GameObject)GameObject.Instantiate(prefab);
      // The index in the name keeps clones of the same prefab distinguishable in the hierarchy.
      thisTorch.name = "TorchMaster(Clone" + i.ToString() + ")";
      thisTorch.transform.parent = useHighLOD ? torchParentHighLOD.transform :
                                                torchParentLowLOD.transform;
      thisTorch.transform.position = torchLocator.transform.position;
      thisTorch.transform.rotation = torchLocator.transform.rotation;
      thisTorch.transform.localScale = torchLocator.transform.localScale;

      torchesLo[i] = thisTorch;

      if (!useHighLOD)
      {
        // TransformDirection turns local +Z into world space without scale, so the low-detail copy
        // moves 0.1 world units along the torch's facing.
        thisTorch.transform.position += thisTorch.transform.TransformDirection(new Vector3(0.0f, 0.0f, 0.1f));
      }

      if (useHighLOD)
      {
        // Find collision meshes...
        GameObject torchFrame;
        // The prefab needs children named TorchFrame1 and TorchHolder; if FindChild returns null,
        // the .gameObject access throws.
        torchFrame = thisTorch.transform.FindChild("TorchFrame1").gameObject;
        torchFrame.AddComponent(typeof(MeshCollider));
        GameObject torchBlocker;
        torchBlocker = thisTorch.transform.FindChild("TorchHolder").gameObject;
        torchBlocker.AddComponent(typeof(MeshCollider));
      }
      else
      {
        if (control.torchPrefabLoLOD.GetComponent(typeof(MeshCollider)) == null)
        {
          control.torchPrefabLoLOD.AddComponent(typeof(MeshCollider));
        }
      }


      if (useHighLOD)
      {
        // ...Find the light, and cache its shadow script...
        GameObject thisLight;
        CharacterShadow scriptShadow;
        thisLight = thisTorch.transform.FindChild("PointLight").gameObject;
        // The PointLight child must carry a CharacterShadow, and idx ties that script to this
        // torch's slot.
        scriptShadow = (CharacterShadow)thisLight.GetComponent(typeof(CharacterShadow));
        scriptShadow.idx = i;
        torchLightsHigh[i] = thisLight;

        // ...Find the flame emitter...
        GameObject thisFlame;
        thisFlame = thisTorch.transform.FindChild("TorchFlame").gameObject;
        torchAnimationsHigh[i] = thisFlame;
        flames[i] = new TorchFlame(thisLight, thisFlame);

        // ...Find the wall mesh...
        GameObject thisWall;
        // The wall at this index goes on layer 12 and its material goes to the shadow script;
        // OR-ing bit 13 into the light's culling mask below adds layer 13 to what it lights.
        thisWall = control.torchWalls[i];
        thisWall.layer = 12;
        scriptShadow.torchWallMaterial = thisWall.renderer.material;

        // ... And store the target so the light will shadow it
        scriptShadow.target = target;

        // ...Add this light to the culling mask
        thisLight.light.cullingMask |= (1 << 13);
      }
      else
      {
        GameObject thisLight;
        thisLight = thisTorch.transform.FindChild("PointLightLocation").gameObject;
        torchLightsLocationsLo[i] = thisLight;

        GameObject thisFlame;
        thisFlame = thisTorch.transform.FindChild("TorchFlameLocation").gameObject;
        torchAnimationsLocationsLo[i] = thisFlame;

        wallLo[i] = control.torchWalls[i];
        wallLo[i].layer = 12;

      }
    }
  }

  protected void _SwitchInLowLODLights()
  {
  }


  protected void _DoFrame()
  {
    for (int i = 0; i < NumTorches; i++)
    {
      // The null check covers skipped locators, which leave no flame driver.
      if (flames[i] != null)
      {
        flames[i].DoFrame();
      }
    }
  }
};
