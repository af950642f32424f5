using UnityEngine;

// The dungeon scene's control object: where its torches go and what they are made of.
public class Exc_Ctl_DungeonControl: MonoBehaviour
{
  // One locator per torch, giving its place, turn and size
  public GameObject[] torchLocators;
  // The torch to copy at each locator, high and low LOD
  public GameObject torchPrefabHiLOD;
  public GameObject torchPrefabLoLOD;
  // The wall behind each torch, in the locators' order
  public GameObject[] torchWalls;
}
