// Stands in for the Unity engine: UnityEngine.Random.
namespace UnityEngine {
	public static class Random {
		static System.Random random = new System.Random();

		public static float value {
			get { return (float)random.NextDouble(); }
		}

		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}

		/// <summary>An int in [min, max), or min when max is not above it.</summary>
		public static int Range(int min, int max) {
			return max > min ? random.Next(min, max) : min;
		}

		public static Vector3 onUnitSphere {
			get {
				Vector3 v;
				do {
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				} while (v.sqrMagnitude < 1E-4f || v.sqrMagnitude > 1f);
				return v.normalized;
			}
		}

		public static Vector2 insideUnitCircle {
			get {
				Vector2 v;
				do {
					v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
				} while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}
	}
}
