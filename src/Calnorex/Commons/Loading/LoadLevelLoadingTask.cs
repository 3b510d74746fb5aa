/*
 * Loading task that picks the combat or the fortress scene, waits until that scene can be loaded
 * if it is still streaming, then loads it additively and reports progress. SetUp must run before
 * Update, because it chooses the scene and decides whether streaming must be waited on.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Calnorex.Game.Loading;

namespace Calnorex.Commons.Loading
{
	public class LoadLevelLoadingTask : BaseLoadingTask
	{
		private const float LoadWeight = 0.5f;
		private const float StreamWeight = 0.5f;

		private AsyncOperation loadLevelOperation;
		private string scene;
		private bool streamed;

		public LoadLevelLoadingTask() : this(1f) {}

		public LoadLevelLoadingTask(float weight) : base(weight) {}

		public override void SetUp()
		{
			base.SetUp();
			scene = ShowIntroTask.ShouldShowIntro() ? "Resources/Scenes/Combat" : "Resources/Scenes/Fortress";
			// Streaming is only tracked when the scene is not yet loadable at setup time; only in
			// that case is progress split between streaming and loading.
			streamed = !Application.CanStreamedLevelBeLoaded(scene);
		}

		public override IEnumerator Update()
		{
			if (streamed)
			{
				while(!Application.CanStreamedLevelBeLoaded(scene))
				{
					yield return null;
				}
			}

			// The operation is stored before being yielded so Progress can read it while it runs.
			// Additive mode keeps the scenes that are already open.
			yield return loadLevelOperation = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
		}

		public override float Progress
		{
			get
			{
				float opProgress = loadLevelOperation == null ? 0f : loadLevelOperation.progress;
				
				if(streamed)
				{
					float streamProgress = Application.GetStreamProgressForLevel(scene);
					// Example: stream progress 1.0 and load progress 0.4 give 0.5 + 0.2 = 0.7.
					return streamProgress*StreamWeight + opProgress*LoadWeight;
				}

				return opProgress;
			}
		}

	}
}
