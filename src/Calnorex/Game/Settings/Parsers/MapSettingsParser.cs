/*
 * Turns the map config into map settings and unit level settings, as a coroutine that yields once
 * after each continent. For each map it maps the continents, their territories and the
 * territories' missions, then the sea routes and their missions. Every mission is also registered
 * as an item definition in the item settings that the context already holds. Once every map is
 * built, the context's settings are set to the map settings and then to the unit level settings
 * built from the config's unit levels.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Items;
using Calnorex.Commons.Settings.Parsers.Mappers.States;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Parsers.Dtos.Maps;
using Calnorex.Game.Settings.Parsers.Dtos.Units;
using Calnorex.Game.Settings.Parsers.Mappers.Maps;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers
{
    public class MapSettingsParser : BaseSettingsParser<MapConfigDto>
    {
        public MapSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// Nothing is stored in the context until the whole map loop has run, so the caller must
        /// drive the iterator to its end to get both settings.
        /// </summary>
        protected override IEnumerator Map(MapConfigDto config, ParserContext context)
        {
            List<MapDefinition> maps = new List<MapDefinition>();

            // Each mapper is fetched from MapperFactory once and reused for every element of every
            // map.
            var mapper = MapperFactory.Get<MapDefinitionMapper>();
            var continentMapper = MapperFactory.Get<ContinentDefinitionMapper>();
            var territoryMapper = MapperFactory.Get<TerritoryDefinitionMapper>();
            var seaRouteMapper = MapperFactory.Get<SeaRouteDefinitionMapper>();
            var missionMapper = MapperFactory.Get<MissionDefinitionMapper>();

            // Each mission is an item of the mission's code (the player's one sits in the rack),
            // so the item settings, read before, get its definition.
            ItemSettings itemSettings = context.SettingsModel.GetSettings<ItemSettings>();

            foreach (MapDefinitionDto mapDto in config.Maps)
            {
                // The map goes into the list before its continents and sea routes are filled in,
                // so the list holds the same object that is then populated.
                MapDefinition map = mapper.Map(mapDto);
                maps.Add(map);

                foreach (ContinentDefinitionDto continentDto in mapDto.Continents)
                {
                    ContinentDefinition continent = continentMapper.Map(continentDto);
                    map.AddContinent(continent);

                    foreach (TerritoryDefinitionDto territoryDto in continentDto.Territories)
                    {
                        TerritoryDefinition territory = territoryMapper.Map(territoryDto);

                        // The missions go in first: the continent reads the territory's main
                        // mission when the territory is added.
                        foreach (MissionDefinitionDto missionDto in territoryDto.Missions)
                        {
                            MissionDefinition mission = missionMapper.Map(missionDto);
                            territory.AddMission(mission);
                            itemSettings.AddItemDefinition(MapMissionItem(missionDto, mission));
                        }
                        continent.AddTerritory(territory);
                    }
                    // One step per continent: a map with 3 continents takes 3 steps, and sea
                    // routes add none.
                    yield return null;
                }

                // Sea route missions are mapped and registered as items the same way as territory
                // missions, but without a yield.
                foreach (SeaRouteDefinitionDto seaRouteDto in mapDto.SeaRoutes)
                {
                    SeaRouteDefinition seaRoute = seaRouteMapper.Map(seaRouteDto);
                    map.AddSeaRoute(seaRoute);

                    foreach (MissionDefinitionDto missionDto in seaRouteDto.Missions)
                    {
                        MissionDefinition mission = missionMapper.Map(missionDto);
                        seaRoute.AddMission(mission);
                        itemSettings.AddItemDefinition(MapMissionItem(missionDto, mission));
                    }
                }
            }
            // The same property is set a second time below; the map settings always come first and
            // the unit level settings second.
            context.Settings = new MapSettings(maps);

            // The units' default stats are keyed by code; a repeated code throws.
            var unitLevels = new Dictionary<string, UnitLevelDefinition>();
            var unitLevelMapper = MapperFactory.Get<UnitLevelMapper>();
            foreach (UnitLevelDto unitLevelDto in config.UnitsLevels)
            {
                unitLevels.Add(unitLevelDto.Code, unitLevelMapper.Map(unitLevelDto));
            }
            context.Settings = new UnitLevelSettings(unitLevels);
        }

        /// <summary>
        /// The mission's item: its tags and states, and the mission itself, which gives each item
        /// its battle state.
        /// </summary>
        private ItemDefinition MapMissionItem(MissionDefinitionDto dto, MissionDefinition mission)
        {
            // The item's code is the mission code and its second argument is "Mission" followed by
            // that code, so code M1 gives "MissionM1".
            var item = new ItemDefinition(mission.Code, "Mission" + mission.Code);
            // Taggable is optional; without it the item gets no tag capability.
            if (dto.Taggable != null)
            {
                item.AddCapability(MapperFactory.Get<TaggableMapper>().Map(dto.Taggable));
            }
            var statefulMapper = MapperFactory.Get<StatefulDefinitionMapper>();
            // The states are mapped only when IsStateful accepts them; otherwise the item has no
            // state capability.
            if (statefulMapper.IsStateful(dto.States))
            {
                item.AddCapability(statefulMapper.Map(dto.States));
            }
            // The mission is added last, so every mission item carries at least this one
            // capability.
            item.AddCapability(mission);
            return item;
        }
    }
}
