// Stands in for the Unity engine: UnityEngine.Time, a clock that advances one fixed step each frame.
using System.Diagnostics;

namespace UnityEngine {
	public static class Time {
		/// <summary>Game time of one frame at timeScale 1.</summary>
		internal const float FrameStep = 1f / 30f;

		static float scale = 1f;
		static float realtime;
		static float frameRealtime;
		static readonly Stopwatch frameWatch = Stopwatch.StartNew();

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }

		/// <summary>A fixed step each frame and, within a frame, the real time its work takes (code that shares out
		/// a frame's time reads it), never going back.</summary>
		public static float realtimeSinceStartup {
			get {
				realtime = Mathf.Max(realtime, frameRealtime + (float)frameWatch.Elapsed.TotalSeconds);
				return realtime;
			}
		}

		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale {
			get { return scale; }
			set { scale = Mathf.Max(0f, value); }
		}

		internal static float levelLoadTime;

		internal static void Advance() {
			frameCount++;
			unscaledDeltaTime = FrameStep;
			deltaTime = FrameStep * scale;
			unscaledTime += FrameStep;
			frameRealtime = Mathf.Max(frameRealtime + FrameStep, realtimeSinceStartup);
			frameWatch.Restart();
			time += deltaTime;
		}

		/// <summary>Real time passes with no frame, as while the application is in the background.</summary>
		internal static void Suspend(float seconds) {
			frameRealtime = realtimeSinceStartup + seconds;
		}

		internal static void Reset() {
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtime = frameRealtime = levelLoadTime = 0f;
			frameWatch.Restart();
			frameCount = 0;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
