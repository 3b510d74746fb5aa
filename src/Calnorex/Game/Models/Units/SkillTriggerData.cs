/*
 * Trigger payloads for skills that react to taking damage or being hit.
 */
using System.Collections.Generic;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units.Skills;

namespace Calnorex.Game.Models.Units
{
    public class OnGetDamagedSkillTriggerData : SkillTriggerData
    {
        public OnGetDamagedSkillTriggerData(int? damage)
        {
            // A null damage value is stored as 0.
            Damage = (damage == null) ? 0 : (int)damage;
        }

        public int Damage { get; private set; }
    }

    public class OnGetHitSkillTriggerData : SkillTriggerData
    {
        public OnGetHitSkillTriggerData(Unit attacker, HitResult hit)
        {
            Attacker = attacker;
            Hit = hit;
        }

        public Unit Attacker { get; private set; }

        public HitResult Hit { get; private set; }

        /// <summary>
        /// Skills fired by this trigger aim only at the attacker's squad, so a counter strikes
        /// whoever landed the hit.
        /// </summary>
        public override List<CombatSquad> GetTargetSquads(Attack attack)
        {
            List<CombatSquad> list = new List<CombatSquad>();
            list.Add(Attacker.squad);
            return list;
        }
    }
}
