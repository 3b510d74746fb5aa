/*
 * Passes the DTO's Flag, Type and Enabled values unchanged into a new FlagUnlockCondition.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Models.Goals;
using Calnorex.Commons.Utils.Csv;
using System;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class FlagUnlockConditionMapper : UnlockConditionMapper<FlagUnlockConditionDto>
	{
		protected override IUnlockCondition Map (FlagUnlockConditionDto dto)
		{
			return new FlagUnlockCondition (dto.Flag, dto.Type, dto.Enabled);
		}
	}
}
