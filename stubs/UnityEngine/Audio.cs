// Plain stand-in for the Unity engine: sound that keeps its state and plays nothing; the clips that would be heard
// are listed on the screen.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AudioClip : Object {
		float clipLength = 1f;
		public float length { get { return clipLength; } internal set { clipLength = value; } }
	}

	public sealed class AudioSource : Behaviour {
		bool playing;
		float startTime;
		List<KeyValuePair<AudioClip, float>> shots = new List<KeyValuePair<AudioClip, float>>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;

		// A clip that does not loop has stopped once its length has passed.
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { if (clip != null) shots.Add(new KeyValuePair<AudioClip, float>(clip, Time.time)); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
		internal override void Reset() { shots = new List<KeyValuePair<AudioClip, float>>(); }

		// The clips heard now: the source's own and the one-shots that have not ended.
		internal List<AudioClip> Heard() {
			shots.RemoveAll(s => Time.time - s.Value >= s.Key.length);
			List<AudioClip> heard = shots.ConvertAll(s => s.Key);
			if (isPlaying) heard.Insert(0, clip);
			return heard;
		}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {}
	}

	public sealed class AudioListener : Behaviour {
		public static float volume = 1f;
	}
}
