/*
 * Passes goal requests to CommandService; the collect and buy methods discard the command's
 * result, so their callers get no outcome.
 */
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Services.Goals;

namespace Calnorex.Commons.Facades.Items {
	public class GoalFacade : BaseFacade {
		public GoalFacade() {
		}
		
		protected IGoalService GoalService { get; set; }
		
		protected ICommandService CommandService { get; set; }

		public OperationResult ShowGoal(int goalCode) {
			return CommandService.ShowGoal(goalCode);
		}
		
		public void TryCollectGoal(int goalCode) {
			CommandService.CollectGoal(goalCode);
		}
		
		public void TryBuyGoalTask(int goalCode, int taskCode, string buyMethod, OperationFlag[] flags) {
			CommandService.BuyGoalTask(goalCode, taskCode, buyMethod, flags);
		}
	}
}
