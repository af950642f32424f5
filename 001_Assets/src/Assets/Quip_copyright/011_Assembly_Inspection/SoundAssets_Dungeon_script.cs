/*
 * Holds the dungeon's sound clips, assigned in the inspector, and on Awake publishes itself
 * through the static SndD.D so scripts such as the snail AI can read clips like snailWalk without
 * holding a reference.
 */
using UnityEngine;

public class SoundAssets_Dungeon_script : MonoBehaviour {


	public AudioClip bulletImpact;
	public AudioClip doorHeavyStone1;
	public AudioClip doorHeavyStone1Begin;
	public AudioClip doorHeavyStone1End;
	public AudioClip doorMetal2;
	public AudioClip locked1;
	public AudioClip ogreBirth;
	public AudioClip ogreBreathe;
	public AudioClip ogreDie;
	public AudioClip ogreGrunt2;
	public AudioClip ogreGrunt3;
	public AudioClip ogreShoot;
	public AudioClip ogreStep;
	public AudioClip ogreThud;
	public AudioClip river1;
	public AudioClip snailBirth;
	public AudioClip snailWalk;
	public AudioClip jumpLandConc;
	public AudioClip level4LiftStart;
	public AudioClip level4LiftLoop;
	public AudioClip level4LiftEnd;
	public AudioClip portalSuck;
	public AudioClip ogreSplatGun;

	
	public void Awake() {
		
		// If several instances wake, the last one to do so is the one SndD.D keeps.
		SndD.D = this;
		
	}
}
