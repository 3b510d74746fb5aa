// Stands in for the Unity engine: UnityEngine.Time, a clock that advances one fixed step each frame.
namespace UnityEngine {
	public static class Time {
		/// <summary>Game time of one frame at timeScale 1.</summary>
		internal const float FrameStep = 1f / 30f;

		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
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
			realtimeSinceStartup += FrameStep;
			time += deltaTime;
		}

		internal static void Reset() {
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
