/*
 * Opens a reward chest on tap through a one-state machine. Tap only sets a "tap" trigger, Updating
 * advances the machine each frame, and the idle state opens the chest when the trigger is read
 * while the chest view accepts interaction.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Interaction;
using Calnorex.Game.Interaction.Combat;
using Calnorex.Commons.FSM;

public class RewardChestInteractionStrategy : InteractionStrategy
{
    protected const int STATE_IDLE = 0;
    [HideInInspector]
    public Action OnRemove;
    protected FiniteStateMachine fsm;

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    public RewardChestController Controller
    {
        get
        {
            return (RewardChestController)base.Controller;
        }
    }

    protected override void Init()
    {
        base.Init();
        this.CreateFSM();
    }

    public override bool MatchFilter(InteractionFilter filter)
    {
        // Chest filters are checked against this chest's controller; any other filter is matched
        // on its own.
        if (filter is RewardChestInteractionFilter)
        {
            RewardChestInteractionFilter chestFilter = (RewardChestInteractionFilter)filter;
            return chestFilter.MatchFilter(this.Controller);
        }
        return filter.MatchFilter();
    }

    private void CreateFSM()
    {
        this.fsm = new FiniteStateMachine();
        this.fsm.AddState(STATE_IDLE, "Idle").SetInStateMethod(new StateMethod(this.StateIdle));
        this.fsm.SetInitialState(STATE_IDLE);
    }

    private void StateIdle()
    {
        // A tap that arrives while the view has interaction disabled does not open the chest.
        if (this.fsm.GetTrigger("tap") && this.Controller.View.InteractionEnabled)
        {
            this.Controller.Open();
        }
    }

    public override void Tap(Vector3 hitPos)
    {
        this.fsm.SetTrigger("tap");
    }

    protected override void Updating()
    {
        this.fsm.Update();
    }
}
