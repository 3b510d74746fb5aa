/*
 * Opens a reward chest on tap through a one-state machine: Tap only sets a trigger, and the idle
 * state, run by fsm.Update in Updating, opens the controller's chest when it sees that trigger and
 * the view allows interaction.
 */
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Interaction;

public class BasicRewardChestInteractionStrategy : InteractionStrategy {

    protected const int STATE_IDLE = 0;

    [HideInInspector]
    public System.Action OnRemove;
    protected FiniteStateMachine fsm;

    public override bool RequiresContext {
		get { return false; }
	}

    public BasicRewardChestController Controller {
        get {
            return (BasicRewardChestController)base.Controller;
        }
        set {
            base.Controller = value;
        }
    }

    protected override void Init() {
        base.Init();
        CreateFSM();
    }

    private void CreateFSM() {
        fsm = new FiniteStateMachine();
        fsm.AddState(STATE_IDLE, "Idle").SetInStateMethod(StateIdle);
        fsm.SetInitialState(STATE_IDLE);
    }

    /// <summary>
    /// A tap while the view has interaction disabled does nothing here.
    /// </summary>
    private void StateIdle() {
        if ((fsm.GetTrigger("tap")) && (Controller.View.InteractionEnabled)) {
            Controller.Open();
        }
    }

    public override void Tap(Vector3 hitPos) {
        fsm.SetTrigger("tap");
    }

    protected override void Updating() {
        fsm.Update();
    }
}
