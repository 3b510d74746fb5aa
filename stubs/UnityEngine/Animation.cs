// Stands in for the Unity engine: Animator, AnimatorStateInfo, AnimationCurve and ParticleSystem. They keep the
// state the code sets and let it run its course in game time; nothing is drawn. The clips are missing art, so the
// animation events a state's clip raises are named in its prefab file (a line `child/path.events = State:
// Function(text), Function(text); State: ...`); the Animator raises them in order, spread evenly over the state's
// length, after each frame's Update. The controller's transitions are named there too (a line `child/path.transitions =
// parameter value: State; ...`): setting that integer parameter to that value plays that state.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>The animator's controller: it holds the events of its states' clips, so an Animator given this controller
	/// raises them (not a Unity member).</summary>
	public class RuntimeAnimatorController : Object {
		internal string events;
		internal string transitions;
	}

	public struct AnimatorStateInfo {
		readonly string state;

		internal AnimatorStateInfo(string state, float length, float normalizedTime) {
			this.state = state;
			this.length = length;
			this.normalizedTime = normalizedTime;
		}

		public float length { get; }
		public float normalizedTime { get; }

		/// <summary>True for the state's name, alone or after its layer's ("Base Layer.Idle").</summary>
		public bool IsName(string name) {
			return state != null && (name == state || name.EndsWith("." + state));
		}
	}

	/// <summary>A state played lasts <see cref="StateLength"/> seconds of game time at speed 1, then the animator
	/// goes back to its entry state (no name). The n events of a state's clip fall at 1/(n+1), 2/(n+1), ... of it.</summary>
	public class Animator : Behaviour {
		internal const float StateLength = 1f;

		static readonly List<Animator> raising = new List<Animator>();

		/// <summary>The events of the states' clips, as a prefab file names them: <c>State: Function(text), Function; State: ...</c>.
		/// Each calls that function with its text on the scripts of the animator's object, as a clip's AnimationEvent does.</summary>
		[SerializeField]
		internal string events;

		/// <summary>The controller's transitions on its integer parameters, as a prefab file names them: <c>parameter value: State; ...</c>.</summary>
		[SerializeField]
		internal string transitions;

		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		string state;
		float stateStart;
		int raised;
		bool listed;

		RuntimeAnimatorController controller;

		/// <summary>The controller holds the events of its clips: set on another Animator, it brings them along (a controller
		/// loaded as art has none, and leaves the animator's own).</summary>
		public RuntimeAnimatorController runtimeAnimatorController {
			get { return controller ?? (controller = new RuntimeAnimatorController { events = events, transitions = transitions }); }
			set {
				controller = value;
				if (value != null && value.events != null) {
					events = value.events;
				}
				if (value != null && value.transitions != null) {
					transitions = value.transitions;
				}
			}
		}

		public bool applyRootMotion { get; set; }
		public float speed { get; set; } = 1f;

		public void Play(string stateName) {
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime) {
			PlayInFixedTime(stateName, layer, (float.IsInfinity(normalizedTime) ? 0f : normalizedTime) * StateLength);
		}

		public void PlayInFixedTime(string stateName, int layer, float fixedTime) {
			state = stateName;
			stateStart = Time.time - (float.IsInfinity(fixedTime) ? 0f : fixedTime) / Mathf.Max(speed, 1E-4f);
			raised = Due();
			if (events != null && !listed) {
				listed = true;
				raising.Add(this);
			}
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration) {
			Play(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			float elapsed = (Time.time - stateStart) * speed;
			if (state != null && elapsed >= StateLength && speed > 0f) {
				state = null;
			}
			return new AnimatorStateInfo(state, StateLength, state == null ? 0f : elapsed / StateLength);
		}

		/// <summary>Raises the events whose time has come in each animator's state; called by the frame after Update.</summary>
		internal static void RaiseEvents() {
			Animator[] all = raising.ToArray();
			raising.Clear();
			foreach (Animator animator in all) {
				animator.listed = false;
				if (animator != null && animator.state != null) {
					string playing = animator.state;
					string[] clip = animator.Clip(playing);
					for (int due = animator.Due(); animator.raised < due && animator.state == playing;) {
						string e = clip[animator.raised++].Trim();
						int open = e.IndexOf('(');
						Messages.Send(animator.gameObject, open < 0 ? e : e.Substring(0, open).Trim(), open < 0 ? null : e.Substring(open + 1).TrimEnd(')').Trim());
					}
					if (!animator.listed && animator.raised < animator.Clip(animator.state).Length) {
						animator.listed = true;
						raising.Add(animator);
					}
				}
			}
		}

		/// <summary>The events of that state's clip as the prefab file names them.</summary>
		string[] Clip(string stateName) {
			foreach (string clip in (events ?? string.Empty).Split(';')) {
				int colon = clip.IndexOf(':');
				if (colon > 0 && new AnimatorStateInfo(stateName, 0f, 0f).IsName(clip.Substring(0, colon).Trim())) {
					return clip.Substring(colon + 1).Split(',');
				}
			}
			return new string[0];
		}

		/// <summary>How many of the state's events its time has passed.</summary>
		int Due() {
			int count = Clip(state).Length;
			return Mathf.Clamp((int)((Time.time - stateStart) * speed / StateLength * (count + 1)), 0, count);
		}

		/// <summary>Sets the parameter; a transition that the controller takes on that value plays its state.</summary>
		public void SetInteger(string name, int value) {
			integers[name] = value;
			foreach (string transition in (transitions ?? string.Empty).Split(';')) {
				int colon = transition.IndexOf(':');
				if (colon > 0 && transition.Substring(0, colon).Trim() == name + " " + value) {
					Play(transition.Substring(colon + 1).Trim());
					return;
				}
			}
		}

		public int GetInteger(string name) {
			return integers.TryGetValue(name, out int value) ? value : 0;
		}
	}

	[Serializable]
	public struct Keyframe {
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) {
		}

		public Keyframe(float time, float value, float inTangent, float outTangent) {
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve {
		public Keyframe[] keys;

		public AnimationCurve() : this(new Keyframe[0]) {
		}

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		/// <summary>The value at that time: Hermite between the keys around it, the end keys' values outside them.</summary>
		public float Evaluate(float time) {
			if (keys == null || keys.Length == 0) {
				return 0f;
			}
			if (time <= keys[0].time) {
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++) {
				Keyframe a = keys[i - 1], b = keys[i];
				if (time <= b.time) {
					float dt = b.time - a.time;
					if (dt <= 0f) {
						return b.value;
					}
					float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
						+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public enum ParticleSystemSimulationSpace {
		Local,
		World,
		Custom
	}

	/// <summary>Plays on creation: it emits for <c>duration</c> seconds and its particles live <c>startLifetime</c>
	/// more; Stop ends the emission.</summary>
	public class ParticleSystem : Component {
		float playedAt;
		float stoppedAt = float.PositiveInfinity;
		float simulated;
		bool paused;

		public ParticleSystem() {
			playedAt = Time.time;
		}

		public float duration { get; set; } = 1f;
		public float startLifetime { get; set; } = 1f;
		public bool loop { get; set; }
		public ParticleSystemSimulationSpace simulationSpace { get; set; }

		float Now {
			get { return Time.time + simulated; }
		}

		public bool isPlaying {
			get { return !paused && Now >= playedAt && Now < stoppedAt && (loop || Now < playedAt + duration); }
		}

		public void Play() {
			Play(true);
		}

		public void Play(bool withChildren) {
			ForEach(withChildren, ps => {
				ps.playedAt = ps.Now;
				ps.stoppedAt = float.PositiveInfinity;
				ps.paused = false;
			});
		}

		/// <summary>Freezes it and its particles where they are, until it plays again.</summary>
		public void Pause(bool withChildren) {
			ForEach(withChildren, ps => ps.paused = true);
		}

		public void Stop() {
			Stop(true);
		}

		public void Stop(bool withChildren) {
			ForEach(withChildren, ps => ps.stoppedAt = Mathf.Min(ps.stoppedAt, ps.Now));
		}

		public void Simulate(float t, bool withChildren, bool restart) {
			ForEach(withChildren, ps => {
				if (restart) {
					ps.playedAt = ps.Now;
				}
				ps.simulated += t;
			});
		}

		/// <summary>True while it emits or its last particles live.</summary>
		public bool IsAlive(bool withChildren) {
			bool alive = false;
			ForEach(withChildren, ps => {
				float end = ps.loop ? ps.stoppedAt : Mathf.Min(ps.stoppedAt, ps.playedAt + ps.duration);
				alive |= ps.paused || ps.Now < end + ps.startLifetime;
			});
			return alive;
		}

		void ForEach(bool withChildren, Action<ParticleSystem> action) {
			if (withChildren) {
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) {
					action(ps);
				}
			} else {
				action(this);
			}
		}
	}
}
