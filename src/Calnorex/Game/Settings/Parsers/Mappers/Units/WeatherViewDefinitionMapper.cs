/*
 * Maps a weather view DTO to a WeatherViewDefinition that holds its code and the stats built by
 * CombatStatsViewMapper. WeatherDefinitionMapper later finds this view by code through
 * CombatViewSettings.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	public class WeatherViewDefinitionMapper : IMapper, IMapper<WeatherViewDefinition,WeatherViewDefinitionDto>
	{
        public WeatherViewDefinition Map(WeatherViewDefinitionDto source)
        {
            CombatStatsViewMapper statsMapper = MapperFactory.Get<CombatStatsViewMapper>();
            CombatStatsViewDefinition stats = statsMapper.Map(source.Stats);

			return new WeatherViewDefinition(
				source.Code,
                stats);
        }
    }
}
