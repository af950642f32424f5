/*
 * Adds a static L that SoundAssets_Lava_script.Awake sets to the instance that woke.
 */
using UnityEngine;

//================================================================================

public class SndL : SoundAssets_Lava_script
{
	public static SoundAssets_Lava_script L ;
}
