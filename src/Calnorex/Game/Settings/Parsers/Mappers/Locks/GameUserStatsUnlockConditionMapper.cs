/*
 * Adds hero XP requirements on top of the user-stats unlock condition built by the common mapper.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
	public class GameUserStatsUnlockConditionMapper : UserStatsUnlockConditionMapper
	{
		protected override UserStatsUnlockCondition GetUserStatsUnlockCondition(UserStatsUnlockConditionDto dto)
		{
			// The base mapper builds the condition from the shared fields first, and hero XP is
			// added afterwards. Each part is added only when its nullable DTO field is set. Both
			// use StatUnit.HeroXp, but through AddRequiredValue and AddRequiredLevel, so a DTO can
			// require an XP amount, an XP level, both or neither.
			UserStatsUnlockCondition userStatsUnlockCondition = base.GetUserStatsUnlockCondition(dto);
			if (dto.HeroXp.HasValue)
			{
				userStatsUnlockCondition.AddRequiredValue(StatUnit.HeroXp, dto.HeroXp.Value);
			}
			if (dto.HeroXpLevel.HasValue)
			{
				userStatsUnlockCondition.AddRequiredLevel(StatUnit.HeroXp, dto.HeroXpLevel.Value);
			}
			return userStatsUnlockCondition;
		}
	}
}
