/*
 * Maps a unit code and a user level to the level a unit should have. It uses one range dictionary
 * per unit code, filled by AddEntry, and falls back to a fixed default.
 */
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitLevelDefinition
    {
        /// <summary>
        /// Keyed by unit code. Each value maps user levels to unit levels.
        /// </summary>
        private Dictionary<int, RangeDictionary<int, int>> entries = new Dictionary<int, RangeDictionary<int, int>>();

        public UnitLevelDefinition(string code, int defaultValue)
        {
            Code = code;
            DefaultValue = defaultValue;
        }

        public string Code { get; private set; }

        public int DefaultValue { get; private set; }

        public int GetUnitLevel(int unitCode, int userLevel)
        {
            RangeDictionary<int, int> unitRange;
            // A unit with no entries, or a lookup that yields zero or less, both resolve to
            // DefaultValue.
            if (entries.TryGetValue(unitCode, out unitRange))
            {
                int unitLevel = unitRange.Get(userLevel);
                if (unitLevel > 0)
                {
                    return unitLevel;
                }
            }
            return DefaultValue;
        }

        public void AddEntry(int unitCode, int userLevel, int unitLevel)
        {
            RangeDictionary<int, int> unitRange;

            // The per-unit range dictionary is created on the first entry for that unit and reused
            // for later ones.
            if (!entries.TryGetValue(unitCode, out unitRange))
            {
                unitRange = new RangeDictionary<int, int>(true);
                entries.Add(unitCode, unitRange);
            }

            unitRange.Add(userLevel, unitLevel);
        }
    }
}
