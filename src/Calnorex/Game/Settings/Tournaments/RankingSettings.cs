/*
 * Wraps a ranking dictionary keyed by id and keeps the caller's instance rather than a copy, so
 * later changes to it show through. ExistsDefinition lets callers test an id before GetDefinition,
 * which throws for missing ids.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Rankings.Definitions;

namespace Calnorex.Game.Settings.Tournaments
{
    public class RankingSettings : ISettings
    {
        private Dictionary<int, RankingDefinition> definitions;

        public RankingSettings(Dictionary<int, RankingDefinition> definitions)
        {
            this.definitions = definitions;
        }

        public IEnumerable<RankingDefinition> GetDefinitions()
        {
            // Enumeration follows Dictionary order, which is not sorted by id.
            return definitions.Values;
        }

        public bool ExistsDefinition(int id)
        {
            return definitions.ContainsKey(id);
        }

        public RankingDefinition GetDefinition(int id)
        {
            RankingDefinition value;

            if (definitions.TryGetValue(id, out value))
            {
                return value;
            }

            throw new Exception("There is no ranking definition for the id " + id);
        }
    }
}
