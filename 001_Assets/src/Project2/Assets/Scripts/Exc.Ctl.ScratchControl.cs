using UnityEngine;

public class Exc_Ctl_ScratchControl: MonoBehaviour
{
	// Scratch's own sounds, played through TASound.
	public AudioClip jumpGruntClip;
	public AudioClip jumpLandConcClip;
	public AudioClip ouchClip;
	public AudioClip runLeftClip;
	public AudioClip runRightClip;
	public AudioClip scratchingClip;
}
