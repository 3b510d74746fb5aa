/*
 * Maps a no-popups DTO to a NoPopupsUnlockCondition.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Game.Models.Locks.Conditions;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
	public class NoPopupsUnlockConditionMapper : UnlockConditionMapper<NoPopupsUnlockConditionDto>
	{
		protected override IUnlockCondition Map(NoPopupsUnlockConditionDto dto)
		{
			// No DTO field is read, so every entry produces an identical new condition.
			return new NoPopupsUnlockCondition();
		}
	}
}
