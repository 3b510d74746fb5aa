/*
 * Routes taps and tap-and-holds on a combat squad. The callbacks set triggers, and the idle state,
 * run from Updating, decides what a tap means from the combat state, the auto-combat toggle, whose
 * turn it is, any selected spell and the squad's team. The cheat flag is read once in Init; when
 * it is set, each update asks the user's current attacking squad to try a cheat attack.
 */
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Tutorial.Combat;

public class SquadInteractionStrategy : InteractionStrategy
{
	protected const int STATE_IDLE = 0;

	protected FiniteStateMachine fsm;
	private TutorialCombatReporter tutorialCombatReporter;
	private bool cheatsEnabled;

	public override bool RequiresContext { 
		get { return false; }
	}

	public CombatSquad Controller {
        get { return (CombatSquad)base.Controller; }
        set { base.Controller = value; }
	}

    private SquadsManager SquadsManager
    {
        get { return Controller.SquadsManager; }
    }

    private CombatManager CombatManager
    {
        get { return Controller.CombatManager; }
    }

    protected override void Init() {
        base.Init();
		tutorialCombatReporter = Context.Instance.GetObject<TutorialCombatReporter>("tutorialCombatReporter");
		// Read only here, so toggling the switch later has no effect on this squad.
		cheatsEnabled = Context.Instance.GetObject<SwitchService>("switchService").IsEnabled("combat.cheatsEnabled");
        CreateFSM();
    }

    public override bool MatchFilter(InteractionFilter filter) {
        if (filter is Calnorex.Game.Interaction.Combat.SquadInteractionFilter)
        {
            return ((Calnorex.Game.Interaction.Combat.SquadInteractionFilter)filter).MatchFilter(Controller);
        }
        // Squad filters check team and slot; any other filter uses its own parameterless match.
        return (filter.MatchFilter());
    }

    private void CreateFSM() {
        fsm = new FiniteStateMachine();
        fsm.AddState(STATE_IDLE, "Idle").SetInStateMethod(StateIdle);
        fsm.SetInitialState(STATE_IDLE);
    }

    private void StateIdle() {
        // Squads with interaction disabled or marked non-combatant ignore taps, but the cheat
        // check below still runs.
        if (Controller.View.InteractionEnabled && !Controller.SquadUnit.Definition.IsNonCombatant) {
            // Because of the else-if, when a hold trigger is seen in an update, the tap trigger is
            // not examined in that update.
            if (fsm.GetTrigger("tap&Hold")) {
                if (CombatManager.State == CombatState.Deploying || CombatManager.State == CombatState.Fighting) {
                    CombatManager.ShowSquadInfo(Controller);
                }
            }else if (fsm.GetTrigger("tap")) {
				if (CombatManager.State == CombatState.Deploying) {
				    // During deployment a tap only pulls back the player's own squads.
				    if (Controller.IsUserTeam) Controller.Undeploy();
                } else if (CombatManager.State == CombatState.Fighting) {
					if (CombatManager.AutoCombat) //si tengo el toggle de auto-combate activado
					{
						if(!Controller.IsUserTeam && Controller.SquadUnit.CanBeAttacked) //solo puedo seleccionar unidades enemigas a las que pueda atacar el jugador
						{
							SquadsManager.SelectAutoCombatTarget(Controller);
						}
					}
					else
					{
						// Manual combat acts only on the player's turn and only when a combat
						// action may be chosen.
						if (CombatManager.IsUserTurn && CombatManager.CanSelectCombatAction) {
							if (CombatManager.SelectedSpell != null && CombatManager.SelectedSpell.MustSelectTarget) {
								// A targeted spell is cast only on a squad of its target team; a
								// tap on the other team does nothing.
								if (Controller.Team == CombatManager.SelectedSpell.TargetTeam) {
	                                tutorialCombatReporter.SpellTargetSelected(CombatManager.SelectedSpell, Controller.SquadUnit);
	                                SquadsManager.SetTargetSquad(Controller, true);
	                                CombatManager.CastSelectedSpell();
	                            }
							} else if (Controller.IsUserTeam) {
	                            // A squad that can be resurrected with gems gets the resurrect
	                            // balloon press before any attack selection.
	                            if(Controller.SquadUnit.CanResurrectByGems)
								{
									if(Controller.View.ResurrectBalloon != null)
									{
										Controller.View.ResurrectBalloon.OnResurrectPressed();
									}
								}
								else if(Controller.SquadUnit.CanAttack)
								{
									tutorialCombatReporter.AttackerSelected(Controller.SquadUnit);
		                            SquadsManager.SetAttackingSquad(Controller);
								}
	                        } else {
								// A tap on an enemy attacks only after one of the player's squads
								// has been chosen as attacker.
								if (Controller.SquadUnit.CanBeAttacked && SquadsManager.AttackingSquad != null) {
		                            tutorialCombatReporter.AttackTargetSelected(SquadsManager.AttackingSquad.SquadUnit,  Controller.SquadUnit);
		                            SquadsManager.SetTargetSquad(Controller, true);
		                            CombatManager.PerformAttack(SquadsManager.AttackingSquad);
		                        }
							}
						}
					}
				}
            }
        }

        if (cheatsEnabled) {
            // Only the user's selected attacker tries a cheat attack, on every update while it
            // stays selected.
            if(SquadsManager.AttackingSquad == Controller && Controller.IsUserTeam) Controller.SquadUnit.TrySelectCheatAttack();
        }
    }

    public override void Tap(Vector3 hitPos) {
		fsm.SetTrigger("tap");
    }

    public override void PressHeld(){
        fsm.SetTrigger("tap&Hold");
    }

    protected override void Updating() {
		fsm.Update();
    }
}
