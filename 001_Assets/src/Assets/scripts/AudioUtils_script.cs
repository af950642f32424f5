using System.Collections;
using UnityEngine;

public class AudioUtils_script : MonoBehaviour
{
	// variables to track audio queue
	protected int numClipsToPlay;
	protected AudioClip clip1;
	protected AudioClip clip2;
	protected AudioClip clip3;
	/// <summary>
	/// Static so the PlayDelayed methods need no instance, but it exists only after some Awake has
	/// run. Queuing before that throws a NullReferenceException, and every later Awake drops all
	/// pending clips.
	/// </summary>
	protected static ArrayList soundQueue;
	
	public void Awake()
	{
		// for queueing 
		soundQueue = new ArrayList();
	}

	// Unity built in method... this function is called every frame
	public void Update()
	{
		// current time
		float now = Time.time;
		
		// must handle events even if they are scheduled with the same time
		// and in sequence (ie. at the same frame number)
		
		bool keepLooking = true;
		while (keepLooking)
		{
			keepLooking = false;
			// Each pass plays at most one due event, then rescans from the start, so every event
			// due this frame plays now, in the order it was queued. Events not yet due stay
			// queued.
			for (int i = 0; i < soundQueue.Count; ++i) // for each event queued
			{
				// prepare accessor
				DelayedSoundClip soundClipScriptElement = (DelayedSoundClip) soundQueue[i];
				if (now >= soundClipScriptElement.timeToPlay)
				{
					if (soundClipScriptElement.playClipAtPoint)
						// if it's an AudioSource.PlayClipAtPoint call
					{
						AudioSource.PlayClipAtPoint (soundClipScriptElement.clip, soundClipScriptElement.point, soundClipScriptElement.volume);
					}
					else // an AudioSource.PlayOneShot call
					{
						soundClipScriptElement.source.PlayOneShot (soundClipScriptElement.clip, soundClipScriptElement.volume);
					}
					// get rid of the event that just played from the list
					soundQueue.RemoveAt(i);
					keepLooking = true;
					// stop, because the arraylist is modified,
					// skipping an element would be bad...
					// (not everything might get handled on the
					// first Update call of multiple, overlapping events) 
					break;
				}
			}
		}
	}

	//--------------------------------------------------------------
	//					static members
	//--------------------------------------------------------------

	// call this from within the system
	public static void PlayDelayed(AudioSource _audio, AudioClip _clip, float timeToPlay)
	{
		PlayDelayed(_audio, _clip, timeToPlay, 1f);
	}
	
	// OVERLOADED version to support volume
	public static void PlayDelayed(AudioSource _audio, AudioClip _clip, float timeToPlay, float volume)
	{
		DelayedSoundClip _soundClipScript = new DelayedSoundClip();
		_soundClipScript.source = _audio;
		_soundClipScript.clip = _clip;
		// timeToPlay is an absolute Time.time value, not a delay, so callers pass Time.time plus
		// the delay.
		_soundClipScript.timeToPlay = timeToPlay;
		_soundClipScript.volume = volume;
		_soundClipScript.playClipAtPoint = false; // need a normal PlayOneShot
		soundQueue.Add(_soundClipScript);
	}

	// version to support volume & point
	public static void PlayDelayedAtPoint(AudioClip _clip, float timeToPlay, float volume, Vector3 point)
	{
		DelayedSoundClip _soundClipScript = new DelayedSoundClip();
		_soundClipScript.clip = _clip;
		_soundClipScript.timeToPlay = timeToPlay;
		_soundClipScript.volume = volume;
		_soundClipScript.point = point;
		_soundClipScript.playClipAtPoint = true; // need a AudioSource.PlayClipAtPoint
		soundQueue.Add(_soundClipScript);
	}
	
	public static void PlayDelayedAtCamera(AudioClip _clip, float timeToPlay, float volume)
	{
		PlayDelayedAtCamera(_clip, timeToPlay, volume, 10f); 
	}
	public static void PlayDelayedAtCamera(AudioClip _clip, float timeToPlay, float volume, float distAbove)
	{
		DelayedSoundClip _soundClipScript = new DelayedSoundClip();
		_soundClipScript.clip = _clip;
		_soundClipScript.timeToPlay = timeToPlay;
		_soundClipScript.volume = volume;
		// The point is fixed when queued, so a later camera move does not shift it.
		_soundClipScript.point = Camera.main.transform.position + new Vector3(0, distAbove, 0);
		_soundClipScript.playClipAtPoint = true; // need a AudioSource.PlayClipAtPoint
		soundQueue.Add(_soundClipScript);
	}

	// Plays a stored number through the queue system, one clip after the other.
	// Numbers are closed between 1-144 (eg. 0 and 145 do not work); the clips
	// come from GetClips() with the num param.
	// GetClips() is static, so it can also be used on its own to look up the
	// clips that make up a number.
	public void PlayNumber(int num)
	{
		GetClips(num, out numClipsToPlay, out clip1, out clip2, out clip3);

		if (numClipsToPlay > 0)
		{
			PlayDelayedAtPoint(clip1, Time.time + 0.0f, 1.0f, Camera.main.transform.position);
		}
		if (numClipsToPlay > 1)
		{
			// Start times are absolute, so each clip begins as the earlier ones end. With clip1 at
			// 0.4 s and clip2 at 0.3 s the clips start at now, now+0.4 and now+0.7.
			PlayDelayedAtPoint(clip2, Time.time + clip1.length, 1.0f, Camera.main.transform.position);
		}
		if (numClipsToPlay > 2)
		{
			PlayDelayedAtPoint(clip3, Time.time + clip1.length+clip2.length, 1.0f, Camera.main.transform.position);
		}
	}

	// Splits a number (1-144) into up to three spoken clips:
	//   1-20, 30, 40 ... 100      : one clip
	//   21-99                     : tens + units
	//   101-109                   : "hundred and" + units
	//   110-120, 130, 140         : "hundred" + number
	//   121-129, 131-139, 141-144 : "hundred" + tens + units
	// Out of range numbers give no clips.
	public static void GetClips(int num, out int numClipsToPlay, out AudioClip c1, out AudioClip c2, out AudioClip c3)
	{
		c1 = null;
		c2 = null;
		c3 = null;
		numClipsToPlay = 0;
		if (num <= 0 || num > 144)
			return;

		// Branch order matters: this test takes 100 and round tens like 40, so the next branch
		// only sees 21-99 with a nonzero unit. 57 gives TensClip(5) then NumberClip(7).
		if (num <= 20 || (num <= 100 && num % 10 == 0))
		{
			numClipsToPlay = 1;
			c1 = NumberClip(num);
		}
		else if (num < 100)
		{
			numClipsToPlay = 2;
			c1 = TensClip(num / 10);
			c2 = NumberClip(num % 10);
		}
		else if (num < 110)
		{
			numClipsToPlay = 2;
			c1 = SndC.C.x100;
			c2 = NumberClip(num - 100);
		}
		else if (num <= 120 || num % 10 == 0)
		{
			numClipsToPlay = 2;
			c1 = SndC.C.y100;
			c2 = NumberClip(num - 100);
		}
		else
		{
			// Only 121-129, 131-139 and 141-144 reach here; 137 plays y100, TensClip(3),
			// NumberClip(7).
			numClipsToPlay = 3;
			c1 = SndC.C.y100;
			c2 = TensClip((num - 100) / 10);
			c3 = NumberClip(num % 10);
		}
	}

	// clip for a number said as a single word (1-20, 30, 40 ... 100)
	private static AudioClip NumberClip(int num)
	{
		switch (num)
		{
			case 1: return SndC.C.n001;
			case 2: return SndC.C.n002;
			case 3: return SndC.C.n003;
			case 4: return SndC.C.n004;
			case 5: return SndC.C.n005;
			case 6: return SndC.C.n006;
			case 7: return SndC.C.n007;
			case 8: return SndC.C.n008;
			case 9: return SndC.C.n009;
			case 10: return SndC.C.n010;
			case 11: return SndC.C.n011;
			case 12: return SndC.C.n012;
			case 13: return SndC.C.n013;
			case 14: return SndC.C.n014;
			case 15: return SndC.C.n015;
			case 16: return SndC.C.n016;
			case 17: return SndC.C.n017;
			case 18: return SndC.C.n018;
			case 19: return SndC.C.n019;
			case 20: return SndC.C.n020;
			case 30: return SndC.C.n030;
			case 40: return SndC.C.n040;
			case 50: return SndC.C.n050;
			case 60: return SndC.C.n060;
			case 70: return SndC.C.n070;
			case 80: return SndC.C.n080;
			case 90: return SndC.C.n090;
			case 100: return SndC.C.n100;
		}
		return null;
	}

	// clip for the tens part that leads a compound number (20 ... 90)
	private static AudioClip TensClip(int tens)
	{
		switch (tens)
		{
			case 2: return SndC.C.x020;
			case 3: return SndC.C.x030;
			case 4: return SndC.C.x040;
			case 5: return SndC.C.x050;
			case 6: return SndC.C.x060;
			case 7: return SndC.C.x070;
			case 8: return SndC.C.x080;
			case 9: return SndC.C.x090;
		}
		// Callers only pass 2 to 9; any other value gives null.
		return null;
	}
}
