// Stands in for the Unity engine: coroutines and what they yield (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction {
	}

	/// <summary>A running coroutine: a stack of nested routines and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Root;
		internal readonly string MethodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool finished;
		internal bool stopped;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName) {
			Owner = owner;
			Root = root;
			MethodName = methodName;
			stack.Push(root);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public sealed class WaitForFixedUpdate : YieldInstruction {
	}

	/// <summary>A wait that lasts while <see cref="keepWaiting"/> is true, checked each frame.</summary>
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }

		public object Current {
			get { return null; }
		}

		public bool MoveNext() {
			return keepWaiting;
		}

		public virtual void Reset() {
		}
	}

	/// <summary>A load that completes over frames; a coroutine yielding it resumes once it is done.</summary>
	public class AsyncOperation : YieldInstruction {
		internal bool done;
		float progressValue;

		public bool isDone {
			get { return done; }
		}

		public float progress {
			get { return done ? 1f : progressValue; }
			internal set { progressValue = value; }
		}

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }

		public event Action<AsyncOperation> completed;

		internal void Complete() {
			done = true;
			if (completed != null) {
				completed(this);
			}
		}
	}

	internal static class Coroutines {
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(owner, routine, methodName);
			running.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which) {
			foreach (Coroutine c in running.ToArray()) {
				if (c.Owner == (object)owner && which(c)) {
					c.stopped = true;
					running.Remove(c);
				}
			}
		}

		internal static void Clear() {
			running.Clear();
		}

		/// <summary>Resumes each coroutine whose wait is over; at the end of the frame, those waiting for it.</summary>
		internal static void Resume(bool endOfFrame) {
			foreach (Coroutine c in running.ToArray()) {
				if (!c.stopped && !c.finished && Ready(c, endOfFrame)) {
					Advance(c);
				}
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame) {
			object wait = c.waitingFor;
			if (wait is WaitForEndOfFrame) {
				return endOfFrame;
			}
			if (endOfFrame) {
				return false;
			}
			if (wait is WaitForSeconds) {
				return Time.time >= c.resumeTime;
			}
			if (wait is Coroutine other) {
				return other.finished;
			}
			if (wait is AsyncOperation operation) {
				return operation.isDone;
			}
			// Every other yield, null and WaitForFixedUpdate included, resumes in the next frame's
			// coroutine pass. Unity resumes WaitForFixedUpdate after the physics step instead.
			return Time.frameCount >= c.resumeFrame;
		}

		/// <summary>Runs the top routine until it yields something still to wait for, or the coroutine ends.</summary>
		static void Advance(Coroutine c) {
			while (true) {
				if (c.stopped) {
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e, c.Owner);
					Finish(c);
					return;
				}
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) {
						Finish(c);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) {
					c.stack.Push(nested);
					continue;
				}
				if (yielded is Coroutine other && other.finished) {
					continue;
				}
				c.waitingFor = yielded;
				c.resumeFrame = Time.frameCount + 1;
				if (yielded is WaitForSeconds wait) {
					c.resumeTime = Time.time + wait.seconds;
				}
				return;
			}
		}

		static void Finish(Coroutine c) {
			c.finished = true;
			running.Remove(c);
			foreach (Coroutine waiting in running.ToArray()) {
				if (waiting.waitingFor == c && !waiting.stopped) {
					Advance(waiting);
				}
			}
		}

		internal static bool Any(MonoBehaviour owner, Predicate<Coroutine> which) {
			return running.Exists(c => c.Owner == (object)owner && which(c));
		}
	}
}
