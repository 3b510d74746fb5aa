using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Statuses;
using Calnorex.Game.Combat;
using UnityEngine;

/// <summary>
/// Representa la IA usada para el player, ya sea por un jugador real controlado o el Control AI usado
/// en el modo auto batallas.
/// </summary>
/// <para>
/// El CombatManager crea uno e indica a cada Client del Player si puede o no hacer ataques, y es el resultado de la
/// AI el que determina qué ataca; es decir el Client crea los mensajes del player para cada turno y estos son
/// procesados a través de esta AI. Claramente el flag CanAttack funciona para restringir la producción de
/// mensajes de este tipo, de forma tal que sólo se pueden crear mensajes cuando el CanAttackFlag está prendido.
/// </para>
public class CombatPlayerAI : Actor
{
    private UnitTeam team;
    protected int basicAIRandomChance;
    protected CombatManager combatManager;

    public CombatPlayerAI()
    {
    }

    public override bool RequiresContext { get { return false; } }

    /// <summary>
    /// aiName must resolve to a CombatPlayerAI subtype; otherwise the "as" cast gives null and the
    /// field assignments below throw.
    /// </summary>
    public static CombatPlayerAI Create(CombatManager combatManager, UnitTeam team, string aiName, int basicAIRandomChance)
    {
        CombatPlayerAI ai = combatManager.gameObject.AddComponent(ReflectionHelper.GetCustomType(aiName)) as CombatPlayerAI;

        ai.team = team;
        ai.basicAIRandomChance = basicAIRandomChance;
        ai.combatManager = combatManager;

        return ai;
    }

    private RandomService CombatRandom { get { return combatManager.CombatRandomService; } }

    private SquadsManager SquadsManager { get { return combatManager.SquadsManager; } }

    public bool AlreadyAttacked { get; private set; }

    private ISwitchService SwitchService { get { return Context.Instance.GetObject<ISwitchService>("switchService"); } }

    /// <summary>
    /// AlreadyAttacked goes true as soon as the turn starts, before the delayed attack runs, and
    /// stays true until TurnEnded.
    /// </summary>
    public virtual void TurnStart()
    {
        AlreadyAttacked = true;
        StartCoroutine(WaitToAttack(0.8f));
    }

    public virtual void TurnEnded()
    {
        AlreadyAttacked = false;
    }

    /// <summary>
    /// Pause is checked only before the delay starts; the fixed wait itself is not paused.
    /// </summary>
    private IEnumerator WaitToAttack(float waitTime)
    {
        while (combatManager.Paused)
        {
            yield return null;
        }

        yield return new WaitForSeconds(waitTime);

        // Only squads that can attack are candidates; if none can, no attack is performed this
        // turn.
        List<CombatSquad> teamSquads = CombatUtils.FilterSquadsByTeam(SquadsManager.Squads, team).ToList();
        List<CombatSquad> availableAttackers = GetAvailableSquads(teamSquads);

        if (availableAttackers.Count > 0)
        {
            CombatSquad attacker = null;

            // When no idea, use as fallback basicAI. This mean, if I can't think pro, I take a random attack and go!
            if (basicAIRandomChance > 0 && CombatRandom.Between(1, 100) <= basicAIRandomChance)
            {
                attacker = SelectAttackingSquad(availableAttackers);
                Log("1.- RANDOM BASIC SelectAttackingSquad");
            }
            else
            {
                // Targets are the other team's squads that are attackable and still alive.
                List<CombatSquad> opponentSquads = CombatUtils.GetAliveSquads(CombatUtils.FilterNonAttackableSquads(
                    CombatUtils.FilterSquadsByTeam(SquadsManager.Squads, team == UnitTeam.Attacker ? UnitTeam.Defender : UnitTeam.Attacker))).ToList();

                // 1) Deck with Hero with DeadlyFirstStrike: 5505 & L3 
                attacker = DeadlyFirstStrike(availableAttackers, opponentSquads, 5505, 3);

                // Each rule sets the target as a side effect and returns its attacker; the first
                // non-null result wins, so the order of these calls is the priority order.
                if (attacker == null)
                {
                    // 4) Desperate Atack FOE target, finish last turn. 
                    attacker = DoTDesperateAttack(availableAttackers, opponentSquads);

                    if (attacker == null)
                    {
                        // Copied so that sorting does not reorder opponentSquads.
                        List<CombatSquad> dmgSortedOpponentSquads = new List<CombatSquad>(opponentSquads); 
                        // Highest average damage first, with squads that can attack pushed ahead
                        // by a bonus.
                        dmgSortedOpponentSquads.Sort(SquadsGreatestDamageSorter);

                        // 5) Find a "cheap one" to kill 
                        attacker = CheapKill(availableAttackers, dmgSortedOpponentSquads);

                        if (attacker == null)
                        {
                            //6) Advantage by category or element
                            attacker = AdvantageAttack(availableAttackers, dmgSortedOpponentSquads);

                                if (attacker == null)
                                {
                                    //7a) We not have advantage. Use 50% of cases, the stronger available for most damage
                                    if (CombatRandom.Between(1, 100) > 50) //50%
                                    {
                                        attacker = DamageVsDamageAttack(availableAttackers, dmgSortedOpponentSquads);
                                    }
                                    //7b) We not have advantage. The other 50% we use the weakest to deal with the weakest
                                    else
                                    {
                                        attacker = WeakVsWeakAttack(availableAttackers, dmgSortedOpponentSquads);
                                    }
                                }
                            }
                        }
                    }

                }

            // Select a random attack for the chosen attacker and perform it
            if (attacker != null)
            {
                // Whatever rule chose the attacker, the attack itself is picked at random.
                attacker.SquadUnit.SelectRandomAttack();
                combatManager.PerformAttack(attacker);
            }

        }
    }

    protected virtual CombatSquad SelectAttackingSquad(List<CombatSquad> availableSquads)
    {
        return availableSquads[CombatRandom.Between(0, availableSquads.Count - 1)];
    }

    private List<CombatSquad> GetAvailableSquads(List<CombatSquad> teamSquads)
    {
        return teamSquads.Cast<CombatSquad>().Where(squad => squad.SquadUnit.CanAttack).ToList();
    }

    /// <summary>
    /// Gets the target squads for the specified attack and spell
    /// </summary>
    /// <param name="attack">Attack</param>
    /// <param name="spell">Spell</param>
    /// <returns>Target squads</returns>
    public List<CombatSquad> GetTargetSquads(Attack attack, Spell spell)
    {
        return attack.GetTargetSquads(spell);
    }

    /// <summary>
    /// Gets the target squads for the specified attack and attacker
    /// </summary>
    /// <param name="attack">Attack</param>
    /// <param name="attacker">Attacker</param>
    /// <returns>Target squads</returns>
    public virtual List<CombatSquad> GetTargetSquads(Attack attack, CombatSquad attacker)
    {
        // En AI si estoy en autoCombat VIP == true y lo eligieron, ataco al VIP
        if (attacker.IsUserTeam && combatManager.AutoCombat && SquadsManager.AutoCombatTarget != null &&
            !SquadsManager.AutoCombatTarget.Dead && SquadsManager.AutoCombatTarget.SquadUnit.CanBeAttacked)
        {
            SquadsManager.SetTargetSquad(SquadsManager.AutoCombatTarget, false);
        }

        return attack.GetTargetSquads(attacker);
    }

    //2) Deadif FirsStrik: Hero + Bufx1 Opponent, I have a squad with DeadlyFirstStrike: 5505 & L3 => Target always most powerfull enemy
    private CombatSquad DeadlyFirstStrike(List<CombatSquad> availableAttackers, List<CombatSquad> opponentSquads, int unitCode, int? unitLevel)
    {
        // A null unitLevel matches any level; the first squad in list order that matches is used.
        CombatSquad deadlyFirstStriker = GetSquad(availableAttackers, unitCode, unitLevel);

        if (deadlyFirstStriker != null)
        {

            // Targets the highest GeneralPower enemy.
            SquadsManager.SetTargetSquad(GetMostPowerfulSquad(opponentSquads), false);

            Log("2.- DeadlyFirstStrike");
            return deadlyFirstStriker;

        }

        return null;
    }

    private CombatSquad GetSquad(List<CombatSquad> squads, int unitCode, int? unitLevel)
    {
        foreach (CombatSquad squad in squads)
        {
            if (squad.SquadUnit.Definition.Code == unitCode)
            {
                if (unitLevel == null || squad.SquadUnit.Level == (int)unitLevel)
                {
                    return squad;
                }
            }
        }

        return null;
    }

    //3) DoT as a last turn desperate collback: , I have a squad with a DoT => Target always weakest enemy
    private CombatSquad DoTDesperateAttack(List<CombatSquad> availableAttackers, List<CombatSquad> opponentSquads)
    {
        // The first attacker carrying any DamageOverTimeStatus is used, aimed at the enemy with
        // the lowest Hp.
        CombatSquad deadlyFirstStriker = GetSquadWithStatus<DamageOverTimeStatus>(availableAttackers);

        if (deadlyFirstStriker != null)
        {
            SquadsManager.SetTargetSquad(GetWeakestSquad(opponentSquads), false);

            Log("3.- DoTDesperateAttack");
            return deadlyFirstStriker;
        }

        return null;
    }

    private CombatSquad GetSquadWithStatus<T>(List<CombatSquad> squads) where T : Status
    {
        foreach (CombatSquad squad in squads)
        {
            // A null status list counts as no statuses.
            if (squad.SquadUnit.Statuses != null)
            {
                foreach (var status in squad.SquadUnit.Statuses)
                {
                    if (status is T)
                    {
                        return squad;
                    }
                }
            }
        }

        return null;
    }

    //4) Find a "cheap one" to kill 
    private CombatSquad CheapKill(List<CombatSquad> availableAttackers, List<CombatSquad> dmgSortedOpponentSquads)
    {

        // Sorting from smallest to highest
        availableAttackers.Sort(SquadsLowestMinDamageSorter);

        //Loop possible targets enemies in order to kill
        foreach (var opponentSquad in dmgSortedOpponentSquads)
        {
            //Loop my squads to find who can hit at my oponent after it dmg
            foreach (var squad in availableAttackers)
            {
                // Damage is computed from the attacker's total minimum damage with a multiplier of
                // 1 and compared to current Hp; the lowest-damage attacker that reaches the Hp is
                // chosen, so stronger squads stay free.
                if (squad.SquadUnit.BaseAttack.ComputeAttackDamage(squad.SquadUnit, opponentSquad.SquadUnit, squad.SquadUnit.TotalMinDamage, 1f) >= opponentSquad.SquadUnit.Hp)
                {
                    SquadsManager.SetTargetSquad(opponentSquad, false);

                    Log("4.- CheapKill");
                    return squad;
                }
            }
        }
        return null;
    }

    //5) Advantage In Category, Elment
    private CombatSquad AdvantageAttack(List<CombatSquad> availableAttackers, List<CombatSquad> dmgSortedOpponentSquads)
    {
        // Targets y attackers ya están soertados por dmg
        foreach (CombatSquad squad in dmgSortedOpponentSquads)
        {
            // Targets are tried strongest first; for each pair the category modifier is checked
            // before the element one, and any positive flat or ratio damage bonus counts as an
            // advantage.
            foreach (var availableSquad in availableAttackers)
            {
                //Advantage Category ... 
                if (availableSquad.SquadUnit.CategoryMod != null)
                {
                    var mod = availableSquad.SquadUnit.CategoryMod.GetModifier(squad.SquadUnit.CategoryMod);

                    if (mod.Damage > 0 || mod.DamageRatio > 0)
                    {
                        SquadsManager.SetTargetSquad(squad, false);

                        Log("5.- AdvantageAttack by Category");
                        return availableSquad;
                    }
                }
                //Advantage Element ... 
                if (availableSquad.SquadUnit.ElementMod != null)
                {
                    var mod = availableSquad.SquadUnit.ElementMod.GetModifier(squad.SquadUnit.ElementMod);

                    if (mod.Damage > 0 || mod.DamageRatio > 0)
                    {
                        SquadsManager.SetTargetSquad(squad, false);

                        Log("5.- AdvantageAttack by Element");
                        return availableSquad;
                    }
                }
            }
        }

        return null;
    }

    //6) Damage vs Damage
    private CombatSquad DamageVsDamageAttack(List<CombatSquad> availableAttackers, List<CombatSquad> dmgSortedOpponentSquads)
    {
        //50% Attack the most powerful of attackers to the most powerful of enemy 

        // Attackers sorted descending, selecting the strongest to attack first
        List<CombatSquad> attackersList = new List<CombatSquad>(availableAttackers);
        attackersList.Sort(SquadsGreatestDamageSorter);

        // Targets sorted descending too but skipping the HERO when there are other targets
        CombatSquad target = dmgSortedOpponentSquads[dmgSortedOpponentSquads.Count > 1 && dmgSortedOpponentSquads[0].IsHero ? 1 : 0];

        SquadsManager.SetTargetSquad(target, false);

        Log("7a.- DamageVsDamageAttack");
        // attackersList is non-empty because the caller only runs this when attackers exist.
        return attackersList[0];
    }

    //7) Weak vs Weak Attack
    private CombatSquad WeakVsWeakAttack(List<CombatSquad> availableAttackers, List<CombatSquad> dmgSortedOpponentSquads)
    {
        //50% Attack the weakest of attackers to the weakest target hopping to get advantage or kill 

        // Targets y attackers ya están soertados por dmg
        SquadsManager.SetTargetSquad(GetWeakestSquad(dmgSortedOpponentSquads), false);

        Log("7b.- WeakVsWeakAttack");
        // Weakest means lowest current Hp; ties keep the earliest squad in list order.
        return GetWeakestSquad(availableAttackers);
    }

    private CombatSquad GetMostPowerfulSquad(List<CombatSquad> squads)
    {
        if (squads != null && squads.Count > 0)
        {
            CombatSquad attacker = squads[0];

            foreach (var squad in squads)
            {
                // A strict comparison, so on equal GeneralPower the earliest squad is kept.
                if (squad.SquadUnit.GeneralPower > attacker.SquadUnit.GeneralPower)
                {
                    attacker = squad;
                }
            }

            return attacker;
        }

        return null;
    }

    // Sort Functions
    private int SquadsGreatestDamageSorter(CombatSquad squadA, CombatSquad squadB)
    {
        float aDmg = squadA.SquadUnit.LevelStatsDefinition.GetAttackAverageDamage();
        float bDmg = squadB.SquadUnit.LevelStatsDefinition.GetAttackAverageDamage();

        // The bonus is added only for squads that can attack, so they sort ahead of squads with
        // similar damage that cannot.
        int dmgExtraToPreferUnits = 10;

        aDmg += squadA.SquadUnit.CanAttack ? dmgExtraToPreferUnits : 0;
        bDmg += squadB.SquadUnit.CanAttack ? dmgExtraToPreferUnits : 0;

        // Sorting is descending. For example, A averages 12 and can attack (22) while B averages
        // 15 and cannot (15): Round(15 - 22) = -7, so A comes first. Gaps under 0.5 round to 0 and
        // count as equal.
        return Mathf.RoundToInt(bDmg - aDmg);
    }

    private int SquadsLowestMinDamageSorter(CombatSquad squadA, CombatSquad squadB)
    {
        // Sorting is ascending by TotalMinDamage.
        return squadA.SquadUnit.TotalMinDamage - squadB.SquadUnit.TotalMinDamage;
    }

    private CombatSquad GetWeakestSquad(List<CombatSquad> squads)
    {
        if (squads != null && squads.Count > 0)
        {
            CombatSquad defender = squads[0];

            foreach (var squad in squads)
            {
                if (squad.SquadUnit.Hp < defender.SquadUnit.Hp)
                {
                    defender = squad;
                }
            }

            return defender;
        }

        return null;
    }

    private void Log(string message)
    {
        // Output appears only while the combat.logAI switch is on.
        if (SwitchService.IsEnabled("combat.logAI"))
        {
            Debug.Log(team.ToString() + " AI " + message);
        }
    }
}
