/*
 * Adds nothing to AttackSkill, so it behaves as a plain attack skill.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Combat.Definitions;

namespace Calnorex.Game.Models.Units.Skills
{
    public class SamuraiBattleHungerSkill : AttackSkill
    {
        public SamuraiBattleHungerSkill()
        {
        }
    }
}
