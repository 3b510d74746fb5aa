/*
 * Holds ship view definitions keyed by code in a SortedDictionary. A later definition with the
 * same code replaces an earlier one, a lookup of an unknown code throws, and GetDefinitions
 * enumerates in ascending code order.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Ships.Definitions;

namespace Calnorex.Game.Settings.Ships
{
    public class ShipViewSettings : ISettings
    {
        private SortedDictionary<int, ShipViewDefinition> definitions = new SortedDictionary<int, ShipViewDefinition>();

        public ShipViewSettings(List<ShipViewDefinition> definitions)
        {
            foreach(ShipViewDefinition d in definitions)
            { 
                this.definitions[d.Code] = d;
            }
        }

        public ShipViewDefinition GeShipViewDefinition(int unitCode)
        {
            ShipViewDefinition value = null;

            if (definitions.TryGetValue(unitCode, out value))
            {
                return value;
            }

            throw new Exception("No ship for code " + unitCode);
        }

        public IEnumerable<ShipViewDefinition> GetDefinitions()
        {
            // Returns the dictionary's live value collection, not a copy.
            return definitions.Values;
        }

    }
}
