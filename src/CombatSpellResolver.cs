/*
 * Turns a cast spell into an attack. The casting side's AI picks the targets, and the resolver
 * waits until each target stands idle at its combat position before attacking. It then plays the
 * attack's view and reports the cast's start and end to the tutorial, holding on each report while
 * combat is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Commons.Events;
using Calnorex.Commons.Actors;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Combat;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Geometry;
using Calnorex.Game.Settings.Units;
using Calnorex.Commons.Settings;
using Calnorex.Game.Tutorial.Combat;

public class CombatSpellResolver : Actor 
{
	private CombatManager combatManager;
	private TutorialCombatReporter tutorialCombatReporter;
    
    public CombatSpellResolver(){}
    
    public override bool RequiresContext
	{
		get { return false; }
	}
	
	private CombatAttackResolver AttackResolver
	{
		get { return combatManager.AttackResolver; }
	}
    
	protected override void Init()
	{
		base.Init();
        
        combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
        tutorialCombatReporter = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
	}
    
    /// <summary>
    /// The casting spell is cleared first, even when there is no attack or no target.
    /// </summary>
    public IEnumerator ResolveSpellAttack(Spell spell)
    {
        Attack attack = Attack.Create(spell.Definition.Attack);
        
		combatManager.ClearCastingSpell();
		
		if(null != attack)
        {
			// A spell whose team differs from the user's side uses the opponent's AI.
			CombatPlayerAI attackerAI = (spell.Team != combatManager.User.Side) ? combatManager.Opponent.AI : combatManager.User.AI;
            List<CombatSquad> targetSquads = attackerAI.GetTargetSquads(attack, spell);
			combatManager.SquadsManager.ClearTargetSquad();
            if(null != targetSquads && targetSquads.Count > 0)
            {
				List<CombatSquad> unattackableTargets = new List<CombatSquad>(targetSquads);
                // Only the first entry is checked each frame, so targets are waited on one by one,
                // at least one frame each.
                while(unattackableTargets.Count > 0)
                {
                    CombatSquad unnatackableSquad = unattackableTargets[0];
                    if (unnatackableSquad.InCombatPosition && !unnatackableSquad.Animating())
                    {
                        unattackableTargets.Remove(unnatackableSquad);
                    }
                    yield return null;
                }
	            
	            AttackResult result = attack.PerformAttack(null,targetSquads,null,null);
	            tutorialCombatReporter.SpellCastStarted(spell,result);
	            while(combatManager.Paused)
				{
					yield return null;
				}
	            
				if(null != result)
                {
	                TaskStatus attackTask = AttackResolver.PerformViewAttack(result, targetSquads);
	                // Waits for the view attack to end through a nested coroutine.
	                yield return StartCoroutine(AttackResolver.TestViewAttackEnd(result, attackTask));
				}
	            tutorialCombatReporter.SpellCastEnded(spell,result);
	            while(combatManager.Paused)
				{
					yield return null;
				}
            }
        }
    }
}
