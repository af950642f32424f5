// Plain stand-in for the Unity engine: legacy animation that records what plays, and for how long, and moves nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4 }

	public class TrackedReference {}

	public sealed class AnimationClip : Object {
		float clipLength = 1f;
		public float length { get { return clipLength; } internal set { clipLength = value; } }
	}

	public sealed class AnimationState : TrackedReference {
		public float time;
		public float length = 1f;
		public WrapMode wrapMode;
		public float normalizedTime { get { return time / length; } }
	}

	// Every state that a script asks for exists; the one last played is "playing" until Stop, or, when it does not
	// loop (its own wrap mode, else the component's), until its length has passed.
	public sealed class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float startTime;
		public WrapMode wrapMode;

		internal override void Reset() { states = new Dictionary<string, AnimationState>(); }

		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		bool Running() {
			if (playing == null) return false;
			AnimationState s = this[playing];
			WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			return mode == WrapMode.Loop || mode == WrapMode.PingPong || Time.time - startTime < s.length;
		}
		void Start(string animation) { playing = animation; startTime = Time.time; }
		public bool isPlaying { get { return Running(); } }
		public bool IsPlaying(string name) { return playing == name && Running(); }
		public bool Play(string animation) { Start(animation); return true; }
		public void CrossFade(string animation) { Start(animation); }
		public void Blend(string animation) { Start(animation); }
		public void Blend(string animation, float targetWeight) { Start(animation); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
	}
}
