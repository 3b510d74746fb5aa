/*
 * Maps the mission view config into MapViewSettings, one MissionViewDefinition per mission DTO in
 * config order. It runs as a coroutine that yields after each mission and stores the settings in
 * the context only after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;
using Calnorex.Game.Settings.Parsers.Mappers.Maps;

namespace Calnorex.Game.Settings.Parsers
{
    public class MapViewSettingsParser : BaseSettingsParser<MissionViewConfigDto>
    {
        public MapViewSettingsParser(string path) : base(path)
        {
        }

        protected override IEnumerator Map(MissionViewConfigDto config, ParserContext context)
        {
            List<MissionViewDefinition> missionViews = new List<MissionViewDefinition>();

            // A new mapper is created for this call rather than taken from MapperFactory.
            MissionViewDefinitionMapper mapper = new MissionViewDefinitionMapper();

            foreach (MissionViewDefinitionDto missionViewDto in config.Missions)
            {
                missionViews.Add(mapper.Map(missionViewDto));
                yield return null;
            }
            context.Settings = new MapViewSettings(missionViews);
        }
    }
}
