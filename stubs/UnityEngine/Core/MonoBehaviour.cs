// Plain stand-in for the Unity engine (UnityEngine.MonoBehaviour, coroutines and Invoke): scripts' timing helpers,
// driven by the frame loop in Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction {}
	public sealed class WaitForEndOfFrame : YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	/// <summary>
	/// isDone is always true in this stub, so a yielded operation never waits, unlike Unity, where
	/// it reports real progress.
	/// </summary>
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal bool atEndOfFrame;
		internal int resumeFrame;
		internal float resumeTime;
		internal object waitingOn;

		// Runs the routine up to its next yield and works out when it resumes.
		internal void Step() {
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.ReportException(e); more = false; }
			if (!more) { done = true; return; }
			object y = routine.Current;
			atEndOfFrame = y is WaitForEndOfFrame;
			resumeFrame = Engine.frameCount + 1;
			resumeTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0f;
			waitingOn = y is WWW || y is Coroutine ? y : null;
		}
		internal bool Ready(bool endOfFrame) {
			if (done) return false;
			if (atEndOfFrame) return endOfFrame;
			if (endOfFrame || Engine.frameCount < resumeFrame || Time.time < resumeTime) return false;
			if (waitingOn is WWW) return ((WWW)waitingOn).isDone;
			if (waitingOn is Coroutine) return ((Coroutine)waitingOn).done;
			return true;
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<Invocation> invokes = new List<Invocation>();
		public bool useGUILayout = true;

		internal class Invocation {
			public string method;
			public float when;
			public float rate;
		}

		internal override void Reset() {
			started = false;
			coroutines = new List<Coroutine>();
			invokes = new List<Invocation>();
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine();
			c.routine = routine;
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			Coroutine c = StartCoroutine(routine);
			c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in coroutines) if (c.methodName == methodName) c.done = true;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Invocation i = new Invocation();
			i.method = methodName;
			i.when = Time.time + time;
			i.rate = repeatRate;
			invokes.Add(i);
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(delegate(Invocation i) { return i.method == methodName; }); }
		public bool IsInvoking(string methodName) { return invokes.Exists(delegate(Invocation i) { return i.method == methodName; }); }

		// Called by the frame loop: due invokes, then the coroutines that may resume now.
		internal void RunTimers(bool endOfFrame) {
			if (!endOfFrame) {
				foreach (Invocation i in invokes.ToArray()) {
					if (Time.time < i.when || !invokes.Contains(i)) continue;
					if (i.rate > 0f) i.when += i.rate; else invokes.Remove(i);
					Engine.Call(this, i.method, null, false);
				}
			}
			foreach (Coroutine c in coroutines.ToArray()) if (!destroyed && c.Ready(endOfFrame)) c.Step();
			coroutines.RemoveAll(delegate(Coroutine c) { return c.done; });
		}
	}
}
