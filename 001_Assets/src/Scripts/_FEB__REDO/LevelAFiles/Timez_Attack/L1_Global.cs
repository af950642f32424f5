using UnityEngine;

class L1_Global
{
}

/// <summary>
/// The global class, used to store links/data that couldn't be readily passed around otherwise.
/// </summary>
public class Global
{
    /// <summary>
    /// Which edition of the game this is
    /// </summary>
    public enum GameVersionEnum
    {
        FREE,												// Free game
        FULL,												// Full
        PILOT,												// Pilot
    }

    public static bool						debugBuild					= true;
    /// <summary>
    /// These statics hold these values at startup, and any code may reassign them.
    /// </summary>
    public static GameVersionEnum           gameVersion                 = GameVersionEnum.PILOT;
    public static bool						online						= true;

}
