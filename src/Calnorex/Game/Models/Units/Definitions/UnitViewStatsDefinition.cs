/*
 * Holds the display-side stats of a unit: its level, an optional view level, defense category
 * names and lists of attack and skill view entries. The two getters search those lists with
 * List.Find and return the first entry whose name exactly equals the argument, or the type's
 * default value when none does.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitViewStatsDefinition
    {
        public UnitViewStatsDefinition(int level, int? viewLevel, List<string> defenseCategories, List<AttackViewDefinition> attacks, List<SkillViewDefinition> skills)
        {
            Level = level;
            ViewLevel = viewLevel;
            DefenseCategories = defenseCategories;
            Attacks = attacks;
            Skills = skills;
        }

        public int Level { get; private set; }
        public int? ViewLevel { get; private set; }
        public List<string> DefenseCategories;
        public List<AttackViewDefinition> Attacks { get; private set; }
        public List<SkillViewDefinition> Skills { get; private set; }

        public AttackViewDefinition GetAttack(string attackName)
        {
            return Attacks.Find(x => x.Name == attackName);
        }

        public SkillViewDefinition GetSkill(string skillName)
        {
            return Skills.Find(x => x.Name == skillName);
        }
    }
}
