// Stands in for the Unity engine: UnityEngine.SceneManagement, scene loads handed to the player's scene builder.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode {
		Single,
		Additive
	}

	public static class SceneManager {
		sealed class Load {
			internal string name;
			internal LoadSceneMode mode;
			internal int frame;
			internal AsyncOperation operation;
		}

		static readonly List<Load> pending = new List<Load>();

		public static void LoadScene(string sceneName) {
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		/// <summary>Loads in the next frame, as Unity does.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) {
			LoadSceneAsync(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) {
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
			AsyncOperation operation = new AsyncOperation();
			operation.progress = 0.9f;
			pending.Add(new Load { name = sceneName, mode = mode, frame = Time.frameCount, operation = operation });
			return operation;
		}

		/// <summary>Runs the loads asked for in an earlier frame: a Single load destroys what is not kept
		/// with DontDestroyOnLoad; then the scene builder makes the scene's objects.</summary>
		internal static void RunLoads() {
			foreach (Load load in pending.ToArray()) {
				if (load.frame >= Time.frameCount) {
					continue;
				}
				pending.Remove(load);
				if (load.mode == LoadSceneMode.Single) {
					foreach (GameObject root in World.Roots()) {
						if (!root.dontDestroyOnLoad) {
							World.DestroyNow(root);
						}
					}
					Time.levelLoadTime = Time.time;
				}
				if (EngineHost.SceneBuilder != null) {
					EngineHost.SceneBuilder(load.name);
				} else {
					Debug.LogError("Scene '" + load.name + "' couldn't be loaded: no scene builder.");
				}
				load.operation.Complete();
			}
		}

		internal static void Reset() {
			pending.Clear();
		}
	}
}
