// Plain stand-in for the Unity engine: sound that keeps its state and plays nothing.
namespace UnityEngine {
	public sealed class AudioClip : Object {
		float clipLength = 1f;
		public float length { get { return clipLength; } internal set { clipLength = value; } }
	}

	public sealed class AudioSource : Behaviour {
		bool playing;
		float startTime;
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;

		// A clip that does not loop has stopped once its length has passed.
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length); } }
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) {}
		public void PlayOneShot(AudioClip clip, float volumeScale) {}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {}
	}

	public sealed class AudioListener : Behaviour {
		public static float volume = 1f;
	}
}
