using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Dtos.Chances;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Settings.Parsers.Mappers.Items;
using Calnorex.Commons.Settings.Parsers.Mappers.States;
using Calnorex.Commons.Utils.Math;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;
using Calnorex.Game.Settings.Parsers.Mappers.Maps;

namespace Calnorex.Game.Settings.Parsers
{
    public class MapSettingsParser : BaseSettingsParser<MapConfigDto>
    {
        public MapSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// Runs as a coroutine. Each yield hands control back for a frame, so a large config is
        /// spread over several frames instead of stalling one.
        /// </summary>
        protected override IEnumerator Map(MapConfigDto config, ParserContext context)
        {
            List<MapDefinition> maps = new List<MapDefinition>();

            MapDefinitionMapper mapper = new MapDefinitionMapper();
            ContinentDefinitionMapper continentMapper = new ContinentDefinitionMapper();
            TerritoryDefinitionMapper territoryMapper = new TerritoryDefinitionMapper();
            SeaRouteDefinitionMapper seaRouteMapper = new SeaRouteDefinitionMapper();
            StatefulDefinitionMapper statefulMapper = new StatefulDefinitionMapper();
            MissionDefinitionMapper missionMapper = new MissionDefinitionMapper();

            TaggableMapper taggableMapper = new TaggableMapper();

            ItemSettings itemSettings = context.GetItemSettings(ChanceMapper.ITEM_ID);
            // Item settings are fetched once, before the loop, and shared by every mission item
            // mapped below.
            yield return null;

            foreach (MapDefinitionDto mapDto in config.Maps)
            {
                MapDefinition map = mapper.Map(mapDto);
                maps.Add(map);

                foreach (ContinentDefinitionDto continentDto in mapDto.Continents)
                {
                    ContinentDefinition continent = continentMapper.Map(continentDto);
                    map.AddContinent(continent);

                    foreach (TerritoryDefinitionDto territoryDto in continentDto.Territories)
                    {
                        TerritoryDefinition territory = territoryMapper.Map(territoryDto);
                        continent.AddTerritory(territory);

                        // A state machine is attached only when the mission DTO passes IsStateful;
                        // otherwise StateMachineDefinition is left as the mapper set it.
                        foreach (MissionDefinitionDto missionDto in territoryDto.Missions)
                        {
                            ItemDefinition item = missionMapper.ItemDefinitionMapper.Map(missionDto.Item, itemSettings);
                            MissionDefinition mission = missionMapper.Map(missionDto, item);
                            if (statefulMapper.IsStateful(missionDto))
                            {
                                mission.StateMachineDefinition = statefulMapper.Map(missionDto);
                            }
                            territory.AddMission(mission);
                        }
                    }
                    // Yields once per continent, so one frame handles at most one continent and
                    // its territories and missions.
                    yield return null;
                }

                // Linking must run after every continent is added, so that GetAllTerritories sees
                // all territories of this map. The query is lazy and is re-evaluated on each use
                // below.
                IEnumerable<MissionDefinition> missions = map.GetAllTerritories().Select(x => x.MainMission);
                foreach (TerritoryDefinition territory in map.GetAllTerritories())
                {
                    MissionDefinition mission = territory.MainMission;
                    // Each main mission gets the codes of every other territory's main mission on
                    // the same map. For example, codes 1, 2 and 3 give mission 1 the list [2, 3].
                    // Missions that share a code drop each other.
                    IEnumerable<MissionDefinition> linkedMissions = missions.Where(x => x.Code != mission.Code);
                    int[] missionCodes = linkedMissions.Select(x => x.Code).ToArray();
                    mission.MissionCodes = missionCodes;
                }
                yield return null;

                // Sea routes are added after the linking step, so their missions never appear in
                // any MissionCodes list.
                foreach (SeaRouteDefinitionDto seaRouteDto in mapDto.SeaRoutes)
                {
                    SeaRouteDefinition seaRoute = seaRouteMapper.Map(seaRouteDto);
                    map.AddSeaRoute(seaRoute);

                    foreach (MissionDefinitionDto missionDto in seaRouteDto.Missions)
                    {
                        ItemDefinition item = missionMapper.ItemDefinitionMapper.Map(missionDto.Item, itemSettings);
                        MissionDefinition mission = missionMapper.Map(missionDto, item);
                        if (statefulMapper.IsStateful(missionDto))
                        {
                            mission.StateMachineDefinition = statefulMapper.Map(missionDto);
                        }
                        seaRoute.AddMission(mission);
                    }
                }
            }
        }
    }
}
