/*
 * Pairs a unit code with an integer weight and a tag set, for use by weighted unit selection
 * elsewhere.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class WeightedUnitDefinition
    {
        public WeightedUnitDefinition(int unitCode, int weight, HashSet<string> tags)
        {
            UnitCode = unitCode;
            Weight = weight;
            Tags = tags;
        }

        public int UnitCode { get; private set; }

        public int Weight { get; private set; }

        public HashSet<string> Tags { get; private set; }
    }
}
