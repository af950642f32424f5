using UnityEngine;

[System.Serializable]
public enum GateStates { open, closed, ready }; //0 = open, 1 = closed, 2 = ready
