using UnityEngine;

public class SndC : SoundAssets_Common_script {
	//// STATIC VARIABLES ////
	public static SoundAssets_Common_script C;
	//// STATIC VARIABLES ////
}
