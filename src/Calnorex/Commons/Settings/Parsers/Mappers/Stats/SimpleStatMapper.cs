/*
 * Builds a SimpleStatDefinition from the unit that GetUnit finds for the stat's name and from the
 * stat's initial value.
 */
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Stats;
using log4net;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Stats
{
	public class SimpleStatMapper : StatDefinitionMapper, IMapper<SimpleStatDefinition, SimpleStatDto>
	{
		public SimpleStatMapper(ILog log) : base(log)
		{
		}

		public SimpleStatDefinition Map(SimpleStatDto dto)
		{
			return new SimpleStatDefinition(GetUnit(dto.Name), dto.Initial);
		}
	}
}
