/*
 * Turns a tap on an item into Controller.Activate through a one-state finite state machine. Tap
 * only raises the "tap" trigger. Updating advances the machine every frame, and StateIdle reads
 * the trigger there. Init must build the machine before Tap or Updating run, since both
 * dereference fsm.
 */
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.Alerts;
using Calnorex.Game.Facades.Items;

public class TapInteractionStrategy : InteractionStrategy
{
	private const int STATE_IDLE = 0;

    protected FiniteStateMachine fsm;

	/// <summary>
	/// Reinterprets the base controller as ItemController&lt;GameItemFacade&gt;; any other
	/// controller type makes this cast throw InvalidCastException.
	/// </summary>
	public new ItemController<GameItemFacade> Controller
	{
		get
		{
			return (ItemController<GameItemFacade>) base.Controller;
		}
	}

    public TapInteractionStrategy()
    {
    }

    public override void Tap(Vector3 hitPos)
    {
        // Nothing happens here directly; the trigger is acted on in StateIdle during the next
        // Updating call.
        fsm.SetTrigger("tap");
    }

    #region FSMs

    private void CreateFSM()
    {
        fsm = new FiniteStateMachine();

        FSMState state = fsm.AddState(STATE_IDLE, "Idle");
        state.SetInStateMethod(StateIdle);

        fsm.SetInitialState(STATE_IDLE);
    }

    #endregion

    protected override void Init()
    {
        CreateFSM();
    }

    protected override void Updating()
    {
        base.Updating();
        fsm.Update();
    }

    protected virtual void StateIdle()
    {
        // The trigger is only read while the controller is waiting, ready or upgrade-ready. In any
        // other state, a tap never reaches Activate.
        if (Controller.IsWaiting || Controller.IsReady || Controller.IsUpgradeReady)
        {
            if (fsm.GetTrigger("tap"))
            {
                Controller.Activate();
            }
        }
    }
}
