/*
 * Builds an OwnedUnlockCondition from a DTO's CSV list of integer codes and its zone type name.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Mappers.Locks;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Models.Locks.Conditions;
using System;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Settings.Parsers.Dtos.Locks;

namespace Calnorex.Game.Settings.Parsers.Mappers.Locks
{
	public class OwnedUnlockConditionMapper : UnlockConditionMapper<OwnedUnlockConditionDto>
	{
		protected override IUnlockCondition Map(OwnedUnlockConditionDto dto)
		{
			// Codes arrives as one CSV string, which CsvHelper splits into integers.
			int[] codes = CsvHelper.GetIntegers(dto.Codes);
			// Enum.Parse with ignoreCase true accepts the zone name in any letter case. An unknown
			// name throws ArgumentException and a null one throws ArgumentNullException, so a
			// malformed entry fails the mapping instead of falling back to a default zone.
			ZoneType zoneType = (ZoneType)Enum.Parse(typeof(ZoneType), dto.ZoneType, true);
			return new OwnedUnlockCondition(codes, zoneType);
		}
	}
}
