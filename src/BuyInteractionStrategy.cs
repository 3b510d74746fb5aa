/*
 * Drives an item that is being bought and placed. On the first update the init state hides the
 * item's shadow, listens for taps anywhere, zooms the camera onto the item and starts its drag,
 * then settles in idle. A tap on any other interactive cancels the purchase: it unsubscribes and
 * sets a cancel trigger, which the idle state turns into removing the item. Input callbacks only
 * record triggers for the state machine, and Removing drops the subscriptions if the object goes
 * away first.
 */
using Calnorex.Commons.Tasks.Cam;
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Events.Interaction;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Popups;

public class BuyInteractionStrategy : InteractionStrategy
{
    private const int STATE_INIT = 0;
    private const int STATE_IDLE = 1;
    private const int STATE_MOVING = 2;
    private const int STATE_DRAGGING = 3;
    private BasicEventManager basicEventManager;
    private InteractionManager interactionManager;

    public int itemCode;
	public string itemStrategy;
    protected FiniteStateMachine fsm;

	public ItemController<Calnorex.Game.Facades.Items.GameItemFacade> Controller {
		get { return (ItemController<Calnorex.Game.Facades.Items.GameItemFacade>) base.Controller; }
	}

    private void CreateFSM()
    {
        fsm = new FiniteStateMachine();
        fsm.AddState(STATE_INIT, "Init").SetInStateMethod(StateInit);
        fsm.AddState(STATE_IDLE, "Idle").SetInStateMethod(StateIdle);
        // Starting in init rather than idle makes StateInit run on the first fsm.Update, before
        // idle handling begins.
        fsm.SetInitialState(STATE_INIT);
    }

    public override void StartPress(Vector3 hitPos)
    {
        fsm.SetTrigger("startPress");
    }

    public override void EndPress()
    {
        fsm.SetTrigger("endPress");
    }

    public override void Tap(Vector3 hitPos)
    {
        fsm.SetTrigger("tap");
    }

    protected override void Init()
    {
        
        // Services are fetched by name from the shared context; the Tapped subscription itself
        // waits for StateInit.
        interactionManager = Context.Instance.GetObject<InteractionManager>("interactionManager");
		basicEventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
        basicEventManager.AddHandler<ShowPopupEventArgs>(PopupShownHandler);
        CreateFSM();
    }

    protected override void Updating()
    {
        fsm.Update();
    }

    private void StateInit()
    {
        Controller.viewController.SetShadowVisible(false);
        interactionManager.Tapped += HandleTapped;
		
		Focus();
		this.ItemAnimator.StartDrag();
        // Leaving init right away keeps the subscription and the drag start from repeating on
        // later updates.
        fsm.ChangeToState(STATE_IDLE);
    }

    public override void Focus()
    {
        TaskManager taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
		taskManager.Execute(new ZoomAndFocus(Controller.Center, GetTargetZoom(), 0, 0.3f));
    }

    protected float GetTargetZoom()
    {
        // A constant 10, so every bought item is focused at the same zoom.
        return 10;
    }

    private void StateIdle()
    {
        if (fsm.GetTrigger("startPress"))
        {
        }
        if (fsm.GetTrigger("cancel"))
        {
            Controller.Remove();
        }
        if (fsm.GetTrigger("ok"))
        {
        }
    }

    private void CancelBuy()
    {
        Controller.Remove();
        Cancel();
    }

    private void HandleCreateContextCancel()
    {
		basicEventManager.RemoveHandler<ShowPopupEventArgs>(PopupShownHandler);
        fsm.SetTrigger("cancel");
        interactionManager.Tapped -= HandleTapped;

        CloseContextMenu();
    }

    private void HandleCreateContextOk()
    {
    }

    private void CloseContextMenu()
    {
    }

    private void PopupShownHandler(object sender, ShowPopupEventArgs args)
    {
    }

    private void Cancel()
    {
        // Cancel unregisters this object's handlers and the Tapped listener, so a cancelled
        // purchase stops reacting to later taps.
        basicEventManager.RemoveHandlers(this);
        fsm.SetTrigger("cancel");
        interactionManager.Tapped -= HandleTapped;

        CloseContextMenu();
    }

    private void HandleTapped(object sender, TapEventArgs evt) {
        // Taps on this item keep the purchase going; a tap on anything else cancels it.
        if (evt.Interactive != this)
            Cancel();
    }

    protected override void Removing()
    {
        base.Removing();
        // The null checks cover removal before Init has fetched the managers.
        if (interactionManager != null)
            interactionManager.Tapped -= HandleTapped;
        if (basicEventManager != null)
            basicEventManager.RemoveHandlers(this);

    }
}
