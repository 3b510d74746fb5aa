/*
 * Builds a UserStatsUnlockCondition with one comparison operator shared by all its requirements,
 * adding only the stats the DTO gives values for.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Matchers;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	/// <summary>
	/// Maps a "stats" condition: a required value for each stat given, and a required level for
	/// the xp.
	/// </summary>
	public class UserStatsUnlockConditionMapper : UnlockConditionMapper<UserStatsUnlockConditionDto>
	{
		protected override IUnlockCondition Map (UserStatsUnlockConditionDto dto)
		{
			return GetUserStatsUnlockCondition (dto);
		}

		protected virtual UserStatsUnlockCondition GetUserStatsUnlockCondition (UserStatsUnlockConditionDto dto)
		{
			var condition = new UserStatsUnlockCondition (MapperFactory.Get<RelationalOperatorMapper<int>> ().Map (dto.Operator));
			if (dto.Coins.HasValue) {
				condition.AddRequiredValue (StatUnit.Coins, dto.Coins.Value);
			}
			if (dto.Credits.HasValue) {
				condition.AddRequiredValue (StatUnit.Credits, dto.Credits.Value);
			}
			// Energy is looked up by name and skipped when no such unit exists, even if a value
			// was given.
			if (dto.Energy.HasValue && StatUnit.GetByName ("energy") != null) {
				condition.AddRequiredValue (StatUnit.GetByName ("energy"), dto.Energy.Value);
			}
			if (dto.Xp.HasValue) {
				condition.AddRequiredValue (StatUnit.Xp, dto.Xp.Value);
			}
			// XpLevel adds a required level for the xp unit, separate from a required xp value: xp
			// 500 and xpLevel 5 add both.
			if (dto.XpLevel.HasValue) {
				condition.AddRequiredLevel (StatUnit.Xp, dto.XpLevel.Value);
			}
			return condition;
		}
	}
}
