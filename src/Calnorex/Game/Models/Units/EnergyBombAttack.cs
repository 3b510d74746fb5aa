/*
 * An attack whose base damage grows with the number of living units on the attacker's team.
 */
using UnityEngine;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Models.Units
{
    public class EnergyBombAttack : Attack
    {
        public EnergyBombAttack()
        {
        }

        protected override int GetBaseDamage(Unit attacker, Unit attackTarget, float attackDamage)
        {
            float multiplier = 1;
            // Adds 0.1 for each living teammate. For example, three living units give 1.3, so a
            // base of 100 becomes 130. The result is floored.
            foreach (var unit in CombatUtils.GetLivingUnits(attacker.Team))
            {
                multiplier = multiplier + 0.1f;
            }
            return Mathf.FloorToInt(base.GetBaseDamage(attacker, attackTarget, attackDamage)*multiplier);
        }
    }
}
