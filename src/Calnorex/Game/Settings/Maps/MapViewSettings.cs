/*
 * Holds mission view definitions keyed by code in a SortedDictionary, so GetDefinitions yields
 * them in ascending code order. A repeated code in the constructor's list replaces the earlier
 * entry. GetMissionViewDefinition throws for a missing code, so HasViewDefinition lets callers
 * check first.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;

namespace Calnorex.Game.Settings.Maps
{
    public class MapViewSettings : ISettings
    {
        private SortedDictionary<int, MissionViewDefinition> definitions = new SortedDictionary<int, MissionViewDefinition>();

        public MapViewSettings(List<MissionViewDefinition> definitions)
        {
            foreach (MissionViewDefinition definition in definitions)
            {
                this.definitions[definition.Code] = definition;
            }
        }

        public MissionViewDefinition GetMissionViewDefinition(int code)
        {
            MissionViewDefinition mission;
            if (definitions.TryGetValue(code, out mission))
            {
                return mission;
            }
            // The message points at the config file that supplies these views.
            throw new Exception("No view for mission code " + code + " check mission-view-config.xml");
        }

        public IEnumerable<MissionViewDefinition> GetDefinitions()
        {
            return definitions.Values;
        }

        public bool HasViewDefinition(int code)
        {
            return definitions.ContainsKey(code);
        }
    }
}
