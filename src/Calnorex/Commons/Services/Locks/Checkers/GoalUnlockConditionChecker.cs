using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Goals;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Goals;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Met when the player has the goal and it is in one of the condition's states; a goal the
	/// player does not have yet is in none.
	/// </summary>
	public class GoalUnlockConditionChecker : UnlockConditionChecker<GoalUnlockCondition>
	{
		protected IGoalService GoalService { get; set; }

		protected override bool CheckCondition (GoalUnlockCondition condition, IOperationContext context)
		{
			Goal goal = GoalService.FindGoal (condition.Code);
			return goal != null && Array.IndexOf (condition.States, goal.State) >= 0;
		}
	}
}
