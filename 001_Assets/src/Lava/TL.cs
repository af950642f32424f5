/*
 * Holds the static T that Textures_Lava_script.Awake fills with its own instance.
 */
using UnityEngine;

//================================================================================

public class TL
{
	public static Textures_Lava_script T ;
}
