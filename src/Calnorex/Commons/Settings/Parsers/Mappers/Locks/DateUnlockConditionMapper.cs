/*
 * Maps a date unlock condition DTO to a DateUnlockCondition. Both the From and To text go through
 * the shared DateTimeMapper, giving nullable bounds.
 */
using System;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class DateUnlockConditionMapper : UnlockConditionMapper<DateUnlockConditionDto>
	{
		protected override IUnlockCondition Map (DateUnlockConditionDto dto)
		{
			// At least one bound must be given, so a DTO with neither fails here. A DTO with only
			// From or only To is accepted.
			if (dto.From == null && dto.To == null) {
				throw new Exception ("Date UnlockCondition is empty");
			}

			var map = MapperFactory.Get<DateTimeMapper> ();
			
			DateTime? from = map.Map (dto.From);
			DateTime? to = map.Map (dto.To);
			
			return new DateUnlockCondition (from, to);;
		}
	}
}
