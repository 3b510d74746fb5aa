/*
 * Stores tournament definitions by id and holds the given dictionary rather than copying it, so
 * changes the caller makes later are visible here. GetDefinition throws for unknown ids; call
 * ExistsDefinition first when an id may be absent.
 */
using System;
using System.Collections.Generic;
using Calnorex.Game.Models.Tournaments.Definitions;
using Calnorex.Commons.Settings;

namespace Calnorex.Game.Settings.Tournaments
{
    public class TournamentSettings : ISettings
    {
        private Dictionary<int, TournamentDefinition> definitions;

        public TournamentSettings(Dictionary<int, TournamentDefinition> definitions)
        {
            this.definitions = definitions;
        }

        public IEnumerable<TournamentDefinition> GetDefinitions()
        {
            // Values come out in Dictionary enumeration order, not by id.
            return definitions.Values;
        }

        public bool ExistsDefinition(int id)
        {
            return definitions.ContainsKey(id);
        }

        public TournamentDefinition GetDefinition(int id)
        {
            TournamentDefinition value;
            if (definitions.TryGetValue(id, out value))
            {
                return value;
            }

            throw new Exception("There is no tournament definition for the id " + id);
        }
    }
}
