using UnityEngine;

/// <summary>
/// Underlying values follow declaration order, so reordering changes them.
/// </summary>
[System.Serializable]
public enum GateStates { open, closed, ready, off }; //0 = open, 1 = closed, 2 = ready, 3 = off
