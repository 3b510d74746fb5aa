using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Stats;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Compares each stat the condition names to its value, and each leveled stat's level to
	/// its level, by the operator; a stat the player has not counts as 0.
	/// </summary>
	public class UserStatsUnlockConditionChecker : UnlockConditionChecker<UserStatsUnlockCondition>
	{
		protected IUserStatsService UserStatsService { get; set; }

		protected override bool CheckCondition (UserStatsUnlockCondition condition, IOperationContext context)
		{
			UserStats stats = UserStatsService.GetStats ();
			foreach (KeyValuePair<StatUnit, int> required in condition.RequiredValues) {
				IStat stat = stats.GetStat<IStat> (required.Key);
				if (!condition.Operator.Operate (stat != null ? stat.Value : 0, required.Value)) {
					return false;
				}
			}
			foreach (KeyValuePair<StatUnit, int> required in condition.RequiredLevels) {
				LeveledStat stat = stats.GetStat<LeveledStat> (required.Key);
				if (!condition.Operator.Operate (stat != null ? stat.GetLevel ().Num : 0, required.Value)) {
					return false;
				}
			}
			return true;
		}
	}
}
