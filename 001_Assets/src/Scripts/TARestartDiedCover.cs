using UnityEngine;

/// <summary>
/// Declares an empty TARestartDiedCover class with no members.
/// </summary>
public class TARestartDiedCover {
}
