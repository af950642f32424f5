/*
 * Holds the lava audio clips set on the component; Awake publishes the instance in SndL.L, and a
 * later instance overwrites it.
 */
using UnityEngine;

//-------------------------------------------------------------------------------

public class SoundAssets_Lava_script : MonoBehaviour
{
	public	AudioClip crane1;
	
	public	AudioClip dragonBirth;
	public	AudioClip dragonDie;
	public	AudioClip dragonDisgust;
	public	AudioClip dragonflyBirth;
	public	AudioClip dragonflyFly;
	public	AudioClip dragonGrunt;
	public	AudioClip dragonShoot;
	public	AudioClip dragonTeethDoor;
	
	public	AudioClip flameThrower;
	
	public	AudioClip lavaFlow1;
	public	AudioClip lavaFlowBubbly;
		
	public	AudioClip steam;
	
	public	AudioClip doorStoneBig;
	
	public	SoundAssets_Lava_script()
	{
	}
	
	public void Awake()
	{
		SndL.L = this;
	}
}
