/*
 * An equipment item at a given level. Its stats and attack type come from its definition.
 */
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Models.Units
{
    public class Equipment
    {
        public Equipment(EquipmentDefinition definition, int level)
        {
            Definition = definition;
            Level = level;
        }

        public EquipmentDefinition Definition { get; private set; }

        public int Level { get; private set; }

        /// <summary>
        /// The stats are looked up in Definition.Levels by Level on every read, so Level must be a
        /// key there.
        /// </summary>
        public CombatStatsDefinition LevelStatsDefinition { get { return Definition.Levels[Level]; } }

        /// <summary>
        /// Virtual so that subclasses can override the definition's attack type.
        /// </summary>
        public virtual AttackType AttackType
        {
            get
            {
                return Definition.AttackType;
            }
        }
    }
}
