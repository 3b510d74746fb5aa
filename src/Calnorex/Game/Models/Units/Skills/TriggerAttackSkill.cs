/*
 * A triggered attack that can be restricted to a named triggering attack and never fires in
 * response to its own main attack.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Units.Skills
{
    public class TriggerAttackSkill : AttackSkill
    {
        public TriggerAttackSkill()
        {
        }

        public override bool CanTrigger(Unit triggerer, AttackResult result)
        {
            var triggerAttackOk = true;
            if (Definition.HasParameter("triggerAttack"))
            {
                // Name matching here is case-insensitive. Without the parameter, any attack
                // qualifies.
                triggerAttackOk = result.SelectedAttack.Definition.Name.ToLower() == Definition.GetParameter("triggerAttack").ToLower();
            }
			if (triggerAttackOk && Definition.MainAttack != null) 
			{
				// This comparison is case-sensitive. It stops the skill's own main attack from
				// triggering the skill again.
				triggerAttackOk = result.SelectedAttack.Definition.Name != Definition.MainAttack.Name;
			}
            return triggerAttackOk && base.CanTrigger(triggerer, result);
        }
    }
}
