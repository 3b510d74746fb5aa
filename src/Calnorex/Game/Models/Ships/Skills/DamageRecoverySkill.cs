using Calnorex.Commons.Tasks;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Ships;
using UnityEngine;

namespace Calnorex.Game.Models.Ships.Skills
{
    /// <summary>
    /// Skill that gradually restores a ship's health while its normalized health sits between the
    /// definition's MinHP and full.
    /// </summary>
    public class DamageRecoverySkill : IShipSkill
    {
        public IShipSkillDefinition Definition { get; set; }

        public void Update(BaseShipController ship)
        {
            // Definition is expected to be a DamageRecoveryDefinition; the cast uses 'as'.
            DamageRecoveryDefinition d = Definition as DamageRecoveryDefinition;
            // No recovery happens at full health or once health drops below MinHP.
            if (ship.NormalizedHp < 1 && ship.NormalizedHp >= d.MinHP)
            {
                // The rate covers the gap from MinHP to full over Duration seconds: with MinHP
                // 0.5, Hp 100 and Duration 10 it is (1 - 0.5) * 100 / 10 = 5 per second.
                float healthPercSec = (1.0f - d.MinHP) * ship.Hp / d.Duration;
                // The amount is scaled by Time.fixedDeltaTime and passed as negative damage; with
                // a rate of 5 and a 0.02 s step, ApplyDamage receives -0.1.
                ship.ApplyDamage(-healthPercSec * Time.fixedDeltaTime);
            }
        }
    }
}
