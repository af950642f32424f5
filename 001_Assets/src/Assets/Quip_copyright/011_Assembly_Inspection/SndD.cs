using UnityEngine;

/// <summary>
/// Exists only to hold D. D stays null until a SoundAssets_Dungeon_script runs Awake.
/// </summary>
public class SndD : SoundAssets_Dungeon_script {
	
	//statics refered to using SndD.D
	
	public static SoundAssets_Dungeon_script D;
}
