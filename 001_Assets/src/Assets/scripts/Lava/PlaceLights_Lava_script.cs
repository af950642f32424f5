/*
 * Part of a Unity component that holds one shared static flag.
 */
using UnityEngine;

public partial class PlaceLights_Lava_script : MonoBehaviour {

    /// <summary>
    /// Starts false, and one value is shared by all instances.
    /// </summary>
    public static bool READFILES;

}
