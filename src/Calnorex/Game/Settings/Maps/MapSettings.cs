/*
 * Indexes a set of map definitions by code for lookup. The constructor walks each map's
 * continents, their territories and those territories' missions, then the map's sea routes and
 * their missions. It copies every item into one flat dictionary per kind, keyed by its Code.
 * Missions from territories and from sea routes share a single dictionary. The int getters throw
 * when a code is missing, so callers test with the matching Exists method first; the name lookup
 * returns null instead.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Maps.Definitions;

namespace Calnorex.Game.Settings.Maps
{
    public class MapSettings : ISettings
    {
        public const int MainMapCode = 1;

        public const int DungeonCode = 20;

        private Dictionary<int, MapDefinition> maps = new Dictionary<int, MapDefinition>();

        private Dictionary<int, ContinentDefinition> continents = new Dictionary<int, ContinentDefinition>();

        private Dictionary<int, TerritoryDefinition> territories = new Dictionary<int, TerritoryDefinition>();

        private Dictionary<int, SeaRouteDefinition> seaRoutes = new Dictionary<int, SeaRouteDefinition>();

        private Dictionary<int, MissionDefinition> missions = new Dictionary<int, MissionDefinition>();

        public MapSettings(IEnumerable<MapDefinition> maps)
        {
            // Indexer assignment, not Add, so a repeated code replaces the earlier entry instead
            // of throwing, and the last one walked wins.
            foreach (MapDefinition map in maps)
            {
                this.maps[map.Code] = map;
                foreach (ContinentDefinition continent in map.GetContinents())
                {
                    continents[continent.Code] = continent;
                    foreach (TerritoryDefinition territory in continent.GetTerritories())
                    {
                        territories[territory.Code] = territory;
                        foreach (MissionDefinition mission in territory.GetMissions())

                            missions[mission.Code] = mission;
                    }
                }
                // Sea routes are walked after the map's territories, so a sea-route mission with
                // the same code as a territory mission of that map replaces it.
                foreach (SeaRouteDefinition seaRoute in map.GetSeaRoutes())
                {
                    seaRoutes[seaRoute.Code] = seaRoute;
                    foreach (MissionDefinition mission in seaRoute.GetMissions())

                        missions[mission.Code] = mission;
                }
            }
        }

        /// <summary>
        /// Returns the dictionary's live value collection, in no guaranteed order.
        /// </summary>
        public IEnumerable<MapDefinition> GetMaps()
        {
            return maps.Values;
        }

        public bool ExistsMap(int code)
        {
            return maps.ContainsKey(code);
        }

        public MapDefinition GetMap(int code)
        {
            MapDefinition map;
            if (maps.TryGetValue(code, out map))
            {
                return map;
            }
            // A missing code throws a plain Exception naming the code.
            throw new Exception("No map for code " + code);
        }

        public MapDefinition GetMap(string name)
        {
            // A linear scan comparing lower-cased names, so "North" matches "north"; if two maps
            // differ only in case, whichever the dictionary enumerates first is returned.
            foreach (var pair in maps)
            {
                if (pair.Value.Name.ToLower() == name.ToLower())
                {
                    return pair.Value;
                }
            }

            // No match gives null rather than an exception, unlike the code lookups.
            return null;
        }

        public bool ExistsContinent(int code)
        {
            return continents.ContainsKey(code);
        }

        public ContinentDefinition GetContinent(int code)
        {
            ContinentDefinition continent;
            if (continents.TryGetValue(code, out continent))
            {
                return continent;
            }
            throw new Exception("No continent for code " + code);
        }

        public bool ExistsTerritory(int code)
        {
            return territories.ContainsKey(code);
        }

        public TerritoryDefinition GetTerritory(int code)
        {
            TerritoryDefinition territory;
            if (territories.TryGetValue(code, out territory))
            {
                return territory;
            }
            throw new Exception("No territory for code " + code);
        }

        public bool ExistsSeaRoute(int code)
        {
            return seaRoutes.ContainsKey(code);
        }

        public SeaRouteDefinition GetSeaRoute(int code)
        {
            SeaRouteDefinition seaRoute;
            if (seaRoutes.TryGetValue(code, out seaRoute))
            {
                return seaRoute;
            }
            throw new Exception("No sea route for code " + code);
        }

        /// <summary>
        /// Includes missions from both territories and sea routes.
        /// </summary>
        public IEnumerable<MissionDefinition> GetMissions()
        {
            return missions.Values;
        }

        public bool ExistsMission(int code)
        {
            return missions.ContainsKey(code);
        }

        public MissionDefinition GetMission(int code)
        {
            MissionDefinition mission;
            if (missions.TryGetValue(code, out mission))
            {
                return mission;
            }
            throw new Exception("No mission for code " + code);
        }
    }
}
