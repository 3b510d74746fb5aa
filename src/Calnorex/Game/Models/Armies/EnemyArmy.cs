using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Models.Armies
{
    /// <summary>
    /// An Enemy NPC army, could be a monster, an alien or a city defenses.
    /// </summary>
    public class EnemyArmy
    {
        /// <summary>
        /// Keyed by unit Id and kept in insertion order, so Units and GetUnitsIds follow wave
        /// order.
        /// </summary>
        private readonly LinkedDictionary<int, EnemyUnit> unitsIndex = new LinkedDictionary<int, EnemyUnit>();

        /// <summary>Gets the random chance of this army appears.</summary>
        /// <remarks>This value is an integer between 0 and 100 inclusive.</remarks>
        public int RandomChance { get; private set; }

        /// <summary>Gets the waves of this army, grouped by code.</summary>
        public IList<EnemyWave> Waves { get; private set; }

        /// <summary>The units composing this army.</summary>
        public IList<EnemyUnit> Units
        {
            get { return unitsIndex.Values; }
        }

        /// <summary>The amount of units that composes this army.</summary>
        public int Size
        {
            get { return unitsIndex.Count; }
        }

        public EnemyArmy(int randomChance, IList<EnemyWave> waves)
        {
            RandomChance = randomChance;
            Waves = waves;

            // Units are indexed wave by wave; a repeated Id overwrites the earlier unit in the
            // index, while Waves still holds both.
            foreach (EnemyWave wave in waves)
            {
                foreach (EnemyUnit unit in wave.Units)
                {
                    unitsIndex[unit.Id] = unit;
                }
            }
        }

        /// <summary>Gets the unit of this army by his id in the order it are assigned in this army.</summary>
        /// <param name="id">The unit id.</param>
        /// <returns>The enemy unit with given id.</returns>
        public EnemyUnit GetUnitById(int id)
        {
            // Lookup of an absent id depends on LinkedDictionary.Get.
            return unitsIndex.Get(id);
        }

        public IList<int> GetUnitsIds()
        {
            return unitsIndex.Keys;
        }

        /// <summary>
        /// Check if this army contains a particular unit.
        /// </summary>
        /// <param name="code">The unit code.</param>
        /// <returns>True if this army contains the unit.</returns>
        public bool ContainsUnit(int code)
        {
            // Linear scan by Code, unlike GetUnitById which uses the Id index; several units can
            // share a Code.
            foreach (EnemyUnit unit in Units)
            {
                if (unit.Code == code)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calculates the hash code of this army and its waves and units.
        /// </summary>
        /// <returns>The army checksum.</returns>
        public int GetChecksum()
        {
            // Sort the units to garantees a sequence that result on a consistent checksum
            List<EnemyUnit> sortedUnits =
                new List<EnemyUnit>(unitsIndex.Values);

            // Subtracting ids can overflow when they differ by more than int range; ids from
            // EnemyArmyBuilder start at the offset and grow by one.
            sortedUnits.Sort((x, y) =>
            {
                return x.Id - y.Id;
            });

            // Polynomial hash in ascending Id order: with unit checksums 5 then 7 the result is
            // 31*(31*1+5)+7 = 1123; overflow wraps silently.
            int checksum = 1;
            foreach (EnemyUnit unit in sortedUnits)
            {
                checksum = 31 * checksum + unit.GetChecksum();
            }

            return checksum;
        }

        /// <summary>
        /// Copy this army.
        /// </summary>
        /// <returns>The deep copy of this army.</returns>
        public EnemyArmy Clone()
        {
            // Waves are cloned and the index is rebuilt by the constructor, so the copy shares no
            // list with this army.
            return new EnemyArmy(RandomChance, Waves.Select(wave => wave.Clone()).ToList());
        }

        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("[");
            // Set true after the first wave so commas go only between waves, for output like
            // [{3-1, 4-2},{5-1}].
            bool firstWave = false;
            foreach (EnemyWave wave in Waves)
            {
                if (firstWave)
                {
                    strb.Append(",");
                }
                else
                {
                    firstWave = true;
                }
                strb.Append("{");
                bool first = false;
                foreach (EnemyUnit unit in wave.Units)
                {
                    if (first)
                    {
                        strb.Append(", ");
                    }
                    else
                    {
                        first = true;
                    }
                    strb.AppendFormat("{0}-{1}", unit.Code, unit.Level);
                }
                strb.Append("}");
            }
            strb.Append("]");
            return strb.ToString();
        }
    }
}
