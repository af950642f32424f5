using UnityEngine;

/// <summary>
/// Plain holder with no constructor or checks, so unset fields keep C# defaults: null, zero or
/// false.
/// </summary>
public class DelayedSoundClip
{
	public AudioSource 	source;
	public AudioClip   	clip;
	public float       	volume;
	public Vector3       point;
	
	// This time will be initialized to Time.time, and will help you synchronize an audio clip that currently playing, but
	// may not reach the time when you want to play this audio clip. The code will pause the currently playing clip, play yours
	// and then resume your clip after yours has played ( if yours starts playing before your clip is finished )
	public float timeToPlay;
	public bool playClipAtPoint;
}
