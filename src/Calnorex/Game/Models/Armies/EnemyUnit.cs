using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Models.Armies
{
    /// <summary>
    /// A unit of an enemy army: its id in the army, its unit code and level, and what it carries.
    /// </summary>
    public class EnemyUnit
    {
        /// <summary>Gets the id of this unit in its army.</summary>
        public int Id { get; private set; }

        /// <summary>Gets the unit code.</summary>
        public int Code { get; private set; }

        /// <summary>Gets the unit level.</summary>
        public int Level { get; private set; }

        /// <summary>Gets the codes of the equipments the unit wears, or null.</summary>
        public IList<int> Equipments { get; private set; }

        /// <summary>Gets the look of the unit.</summary>
        public CustomizationInfo Customization { get; private set; }

        /// <summary>Gets the reward the unit drops in a chest when it falls, or null.</summary>
        public StockTradeValue ChestReward { get; private set; }

        /// <summary>Gets whether the mission is won by defeating this unit.</summary>
        public bool MissionTarget { get; private set; }

        public EnemyUnit(int id, int code, int level, IList<int> equipments, CustomizationInfo customization, StockTradeValue chestReward, bool missionTarget)
        {
            Id = id;
            Code = code;
            Level = level;
            Equipments = equipments;
            Customization = customization;
            ChestReward = chestReward;
            MissionTarget = missionTarget;
        }

        /// <summary>
        /// Calculates the hash code of the unit's id, code, level and equipments.
        /// </summary>
        /// <returns>The unit checksum.</returns>
        public int GetChecksum()
        {
            int checksum = 1;
            checksum = 31 * checksum + Id;
            checksum = 31 * checksum + Code;
            checksum = 31 * checksum + Level;
            if (Equipments != null)
            {
                foreach (int equipment in Equipments)
                {
                    checksum = 31 * checksum + equipment;
                }
            }
            return checksum;
        }

        /// <summary>
        /// Copy this unit.
        /// </summary>
        /// <returns>The copy, with its own equipments list and customization.</returns>
        public EnemyUnit Clone()
        {
            return new EnemyUnit(Id, Code, Level, Equipments == null ? null : new List<int>(Equipments),
                Customization == null ? null : Customization.Clone(), ChestReward, MissionTarget);
        }
    }
}
