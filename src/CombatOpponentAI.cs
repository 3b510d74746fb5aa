/*
 * Runs the opponent's turn in combat. TurnStart waits 0.8 seconds, then picks a random squad whose
 * unit can attack and passes it to CombatManager.PerformAttack. If no squad can attack, the turn
 * does nothing here. SetSquads must be called before the first turn, because the squad filter
 * reads that list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Game.Combat;
using UnityEngine;

public class CombatOpponentAI : Actor
{
	[HideInInspector]
	public CombatManager CombatManager;
	private List<CombatSquad> squads;

	private Calnorex.Commons.Services.Randoms.RandomService CombatRandom
	{
		get { return CombatManager.CombatRandomService; }
	}

	public CombatOpponentAI() : base()
	{ 
	}

	public void SetSquads(List<CombatSquad> squads)
	{
		this.squads = squads;
	}

	public void TurnStart()
	{
        StartCoroutine(WaitToAttack(0.8f));
	}

	private IEnumerator WaitToAttack(float waitTime)
    {
		yield return new WaitForSeconds(waitTime);

        var availableSquads = GetAvailableSquads();
        if (availableSquads.Count > 0)
        {
			// The index comes from the combat's own random service and not from
			// UnityEngine.Random.
			CombatManager.PerformAttack(availableSquads[CombatRandom.Between(0, availableSquads.Count - 1)]);
        }
    }

	private List<CombatSquad> GetAvailableSquads()
    {
        return squads.Cast<CombatSquad>().Where(squad => squad.SquadUnit.CanAttack).ToList();
	}

}
