using UnityEngine;

/// <summary>
/// A class, so assignment shares one node instead of copying it.
/// </summary>
public class maNode {
    public string name;       // within 1 map
    public Color color;       // for gl brush for line
    public float intensity;
}//end maNode
