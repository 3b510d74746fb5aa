/*
 * Initializes the summon ball facade in one loading step. The facade is injected, and the task
 * reports that it needs a context.
 */
using System.Collections;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Loading;
using Calnorex.Game.Facades.SummonBalls;

namespace Calnorex.Game.Loading
{
	/// <summary>
	/// Initializes the summon ball facade.
	/// </summary>
	public class InitSummonBallsLoadingTask : BaseLoadingTask
	{
		#region Constructors
		public InitSummonBallsLoadingTask(float weight = 1.0f) : base(weight)
		{

		}
		#endregion

		#region Protected properties overrides BaseLoadingTask
		public override bool RequiresContext
		{
			get { return true; }
		}
		#endregion

		#region Private properties
		[Inject]
		private SummonBallFacade SummonBallFacade { get; set; }
		#endregion

		#region Other methods
		public override IEnumerator Update()
		{
			// Initialize runs on the first MoveNext, and yield break ends the task right after, so
			// it never spans more than one step.
			this.SummonBallFacade.Initialize();
			yield break;
		}
		#endregion

	}
}
