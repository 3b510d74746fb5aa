/*
 * Holds the display side of a unit's combat stats at one level: attack and skill view definitions
 * plus an optional view level, with lookups by name. Empty builds an instance for a level that has
 * no view data.
 */
using System.Collections.Generic;
using Calnorex.Game.Models.Units.Definitions;
using System;

namespace Calnorex.Game.Models.Combat.Definitions {
    public class CombatStatsViewDefinition {

        public CombatStatsViewDefinition(int level, int? viewLevel, List<AttackViewDefinition> attacks, List<SkillViewDefinition> skills){
            this.Level = level;
            this.ViewLevel = viewLevel;
            this.Attacks = attacks;
            this.Skills = skills;
        }

        public int Level { get; private set; }
        public int? ViewLevel { get; private set; }
        public List<AttackViewDefinition> Attacks { get; private set; }
        public List<SkillViewDefinition> Skills { get; private set; }

        /// <summary>
        /// Returns the first attack whose Name equals attackName, or null when none matches;
        /// Attacks must be non-null for the lookup to run.
        /// </summary>
        public AttackViewDefinition GetAttack(String attackName)
        {
            return Attacks.Find(x => x.Name == attackName);
        }

        public SkillViewDefinition GetSkill(String skillName)
        {
            return Skills.Find(x => x.Name == skillName);
        }

        public static CombatStatsViewDefinition Empty(int level) {
            // ViewLevel, Attacks and Skills are all null here, so only Level carries a value.
            return new CombatStatsViewDefinition(level, null, null, null);
        }

    }
}
