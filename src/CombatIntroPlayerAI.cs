/*
 * Scripted AI for an intro combat. It picks the available squad with the lowest definition code to
 * attack with, and for opponent-targeted attacks it takes targets in ascending code order up to
 * the attack's target count. Ally and self attacks use the base AI, and basicAIRandomChance is set
 * to 100 at each turn start before the base logic runs.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;

public class CombatIntroPlayerAI : CombatPlayerAI
{
    public CombatIntroPlayerAI() : base()
    {
    }

    public override void TurnStart()
    {
        basicAIRandomChance = 100;
        base.TurnStart();
    }

    protected override CombatSquad SelectAttackingSquad(List<CombatSquad> availableSquads)
    {
        return GetLowestCodeSquad(availableSquads);
    }

    public override List<CombatSquad> GetTargetSquads(Attack attack, CombatSquad attacker)
    {
        if (attack.Definition.TargetType == TargetType.Ally || attack.Definition.TargetType == TargetType.Self)
        {
            return base.GetTargetSquads(attack, attacker);
        }

        List<CombatSquad> targets = new List<CombatSquad>();
        List<CombatSquad> availableSquads = combatManager.SquadsManager.GetSquads(attacker.OpponentTeam, false).ToList();

        CombatSquad firstTarget = GetLowestCodeSquad(availableSquads);
        targets.Add(firstTarget);
        availableSquads.Remove(firstTarget);

        // Stops at the attack's target count or when no opponent squads remain; a one-target
        // attack skips the loop, since the first target is already added.
        while (targets.Count < attack.Definition.TargetsCount && availableSquads.Count > 0)
        {
            CombatSquad target = GetLowestCodeSquad(availableSquads);
            targets.Add(target);
            availableSquads.Remove(target);
        }

        return targets;
    }

    /// <summary>
    /// A linear scan returns the squad with the smallest code, and ties keep the earlier squad. For
    /// example, codes 5, 2, 2 return the squad at index 1. Null or empty input returns null.
    /// </summary>
    private CombatSquad GetLowestCodeSquad(List<CombatSquad> squads)
    {
        if (squads == null || squads.Count == 0)
        {
            return null;
        }

        CombatSquad lowestCodeSquad = squads[0];
        foreach (CombatSquad squad in squads)
        {
            if (squad.SquadUnit.Definition.Code < lowestCodeSquad.SquadUnit.Definition.Code)
            {
                lowestCodeSquad = squad;
            }
        }

        return lowestCodeSquad;
    }
}
