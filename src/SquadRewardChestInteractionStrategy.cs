/*
 * Opens a combat reward chest on tap through a one-state machine, and lets reward-chest filters
 * match it by chest id; other filters use their parameterless match.
 */
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Interaction;

public class SquadRewardChestInteractionStrategy : InteractionStrategy {

    protected const int STATE_IDLE = 0;

	[HideInInspector]
	public System.Action OnRemove;
    protected FiniteStateMachine fsm;

    public override bool RequiresContext {
		get { return false; }
	}

    public SquadRewardChestController Controller {
        get {
            return (SquadRewardChestController)base.Controller;
        }
    }

    protected override void Init() {
        base.Init();
        CreateFSM();
    }

    public override bool MatchFilter(InteractionFilter filter) {
        if (filter is Calnorex.Game.Interaction.Combat.SquadRewardChestInteractionFilter)
        {
            // Delegates to the filter, which compares the chest's Id with its own and returns
            // false while locked.
            return ((Calnorex.Game.Interaction.Combat.SquadRewardChestInteractionFilter)filter).MatchFilter(Controller);
        }
        return (filter.MatchFilter());
    }

    private void CreateFSM() {
        fsm = new FiniteStateMachine();
        fsm.AddState(STATE_IDLE, "Idle").SetInStateMethod(StateIdle);
        fsm.SetInitialState(STATE_IDLE);
    }

    private void StateIdle() {
        // Taps are not acted on while the view has interaction disabled.
        if ((fsm.GetTrigger("tap")) && Controller.View.InteractionEnabled) {
            Controller.Open();
        }
    }

    public override void Tap(Vector3 hitPos) {
        fsm.SetTrigger("tap");
    }

    protected override void Updating() {
		// The null check skips updates that arrive before Init has built the machine.
		if (fsm != null) fsm.Update();
    }
}
