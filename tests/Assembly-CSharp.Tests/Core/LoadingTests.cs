/*
 * Checks that the game's loading container starts a task only after the tasks it depends on
 * complete. It also checks that progress is weighted by task and that the completion callback runs
 * once every task is done.
 */
using System.Collections;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Loading;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Core
{
	public class LoadingTests : CoreTest
	{
		/// <summary>
		/// Waits, inside a nested routine, for a result that the test fills.
		/// </summary>
		private class WaitingTask : BaseLoadingTask
		{
			public readonly AsyncResult<bool> Result = new AsyncResult<bool>();

			public WaitingTask(float weight) : base(weight)
			{
			}

			public override IEnumerator Update()
			{
				// Waits inside a nested routine, so the test also covers a task whose wait sits in
				// an inner enumerator.
				yield return Wait();
			}

			private IEnumerator Wait()
			{
				yield return Result;
			}
		}

		[Fact]
		public void ATaskRunsOnlyAfterItsDependenciesAndProgressIsWeighted()
		{
			bool done = false;
			GameLoadingTaskContainer container = new GameLoadingTaskContainer(() => done = true);
			WaitingTask first = new WaitingTask(1f);
			WaitingTask second = new WaitingTask(3f);
			// The dependency names a task that is added only on the next line, and the run shows
			// that adding order does not matter.
			container.AddTask("second", second).AddDependencies("first");
			container.AddTask("first", first);
			container.Start();
			EngineHost.Frame();

			Assert.True(first.IsStarted);
			Assert.False(second.IsStarted);
			Assert.Equal(0f, container.Progress);

			first.Result.FillData(true);
			EngineHost.Frame();
			Assert.True(first.IsCompleted);
			Assert.True(second.IsStarted);
			// Only the first task is done, weight 1 out of 1 + 3, so progress is 1 / 4 = 0.25.
			Assert.Equal(0.25f, container.Progress);
			Assert.False(done);

			second.Result.FillData(true);
			EngineHost.Frame();
			Assert.Equal(1f, container.Progress);
			Assert.True(done);
		}
	}
}
