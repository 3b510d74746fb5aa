/*
 * View-side data for an equipment level: its level, an optional view level, and lists of attack
 * and skill view definitions with lookups by name.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions {
   public class EquipmentViewStatsDefinition {
      public EquipmentViewStatsDefinition(int level, int? viewLevel, List<AttackViewDefinition> attacks, 
         List<SkillViewDefinition> skills) {
         Level = level;
         ViewLevel = viewLevel;
         Attacks = attacks;
         Skills = skills;
      }

      public int Level{ get; private set; }
      public int? ViewLevel { get; private set; }
      public List<AttackViewDefinition> Attacks { get; private set; }
      public List<SkillViewDefinition> Skills { get; private set; }

      public AttackViewDefinition GetAttack(string attackName) {
         // List.Find returns the first exact Name match, or null when none matches; GetSkill works
         // the same way on Skills.
         return Attacks.Find(x => x.Name == attackName);
      }

      public SkillViewDefinition GetSkill(string skillName) {
         return Skills.Find(x => x.Name == skillName);
      }
   }
}
