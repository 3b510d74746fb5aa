/*
 * Splits the Platform, Profile and Market CSV strings into string arrays and builds an
 * EnvironmentUnlockCondition from them. No case change or validation is applied here.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Locks
{
	public class EnvironmentUnlockConditionMapper : UnlockConditionMapper<EnvironmentUnlockConditionDto>
	{
		protected override IUnlockCondition Map (EnvironmentUnlockConditionDto dto)
		{
			string[] platforms = CsvHelper.GetStrings (dto.Platform);
			string[] profiles = CsvHelper.GetStrings (dto.Profile);
			string[] markets = CsvHelper.GetStrings (dto.Market);

			var cond = new EnvironmentUnlockCondition (platforms, profiles, markets);

			return cond;
		}
	}
}
