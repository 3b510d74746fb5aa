/*
 * Holds one equipment level's stat bonuses, resistances, attacks, skills and matching view data,
 * and turns the bonuses into display strings. GetBonusesLocalization builds a dictionary of signed
 * values keyed for localization, with GetComposedStat adding the plus sign.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions {
   public class EquipmentStatsDefinition {
      public EquipmentStatsDefinition(int level, int hp, int minDamageBonus, int maxDamageBonus, int criticalBonus, ResistancesDefinition resistances, 
         List<AttackDefinition> attacks, List<SkillDefinition> skills, EquipmentViewStatsDefinition viewStatsDefinition) {
         Level = level;
         Hp = hp;
         MinDamageBonus = minDamageBonus;
         MaxDamageBonus = maxDamageBonus;
         CriticalBonus = criticalBonus;
         Resistances = resistances;
         Attacks = attacks;
         Skills = skills;
         View = viewStatsDefinition;
      }

      public int Level{ get; private set; }

      public int Hp { get; private set; }

      public int MinDamageBonus { get; private set; }

      public int MaxDamageBonus { get; private set; }

      public int CriticalBonus { get; private set; }

      public ResistancesDefinition Resistances { get; private set; }

      public List<AttackDefinition> Attacks { get; private set; }

      public List<SkillDefinition> Skills { get; private set; }

      public EquipmentViewStatsDefinition View { get; private set; }

      /// <summary>
      /// Linear scan returning the first attack whose Name equals attackName exactly
      /// (case-sensitive), or null when none matches.
      /// </summary>
      public AttackDefinition GetAttackDefinition(string attackName) {
         foreach (AttackDefinition attackDef in Attacks) {
            if (attackDef.Name == attackName) return attackDef;
         }
         return null;
      }

      public Dictionary<string, object> GetBonusesLocalization() {
         var obj = new Dictionary<string, object>();
         obj["hpBonus"] = GetComposedStat(Hp);
         // The damage bonus shown is the midpoint of the range with integer division: min 2 and
         // max 7 give 2 + 5/2 = 4.
         obj["damageBonus"] = GetComposedStat(MinDamageBonus + (MaxDamageBonus - MinDamageBonus)/2);
         // An immune resistance shows the literal "{#immune}" token instead of a number.
         obj["physicalResistance"] = Resistances.Physical.IsImmune ? "{#immune}" : GetComposedStat(Resistances.Physical.Value);
         obj["magicalResistance"] = Resistances.Magic.IsImmune ? "{#immune}" : GetComposedStat(Resistances.Magic.Value);
         // The critical bonus gets a percent sign after the signed value, so 5 becomes "+5%".
         obj["criticalBonus"] = GetComposedStat(CriticalBonus)+"%";
         return obj;
      }
      
      private string GetComposedStat(int stat) {
         // Positive values get a leading plus, zero stays "0" and negatives keep their own minus:
         // 3 gives "+3", -2 gives "-2".
         return stat > 0 ? "+"+stat : stat.ToString();
      }

   }
}
