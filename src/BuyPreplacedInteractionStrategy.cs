/*
 * Handles buying an item that has a preplaced spot. The init state casts the controller to
 * IPreplacedController, shows its fake view, hides the shadow, listens for taps and focuses the
 * camera, then moves to idle. A tap on another interactive, or a shown popup named
 * Warehouse/WarehousePopup, cancels; the cancel trigger makes the idle state hide the fake view
 * and destroy this component. Input callbacks only set triggers, which fsm.Update handles when run
 * from Updating.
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

public class BuyPreplacedInteractionStrategy : InteractionStrategy
{
    private const int STATE_INIT = 0;
    private const int STATE_IDLE = 1;
    private BasicEventManager basicEventManager;
    private InteractionManager interactionManager;

    public int itemCode;
	public string itemStrategy;
    protected FiniteStateMachine fsm;
	private IPreplacedController preplacedController;

	public ItemController<Calnorex.Game.Facades.Items.GameItemFacade> Controller {
		get { return (ItemController<Calnorex.Game.Facades.Items.GameItemFacade>) base.Controller; }
	}

    private void CreateFSM()
    {
        fsm = new FiniteStateMachine();
        fsm.AddState(STATE_INIT, "Init").SetInStateMethod(StateInit);
        fsm.AddState(STATE_IDLE, "Idle").SetInStateMethod(StateIdle);
        // Init is the initial state, so preplacedController is assigned before idle reads it in
        // the cancel branch.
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
		// Throws InvalidCastException if the controller does not implement IPreplacedController.
		preplacedController = (IPreplacedController) Controller;
		preplacedController.ShowFakeView();
        Controller.viewController.SetShadowVisible(false);
        interactionManager.Tapped += HandleTapped;
		
		Focus();
        fsm.ChangeToState(STATE_IDLE);
    }

    public override void Focus()
    {
        TaskManager taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
		taskManager.Execute(new ZoomAndFocus(Controller.Center, GetTargetZoom(), 0, 0.3f));
    }

    protected float GetTargetZoom()
    {
        return 10;
    }

    private void StateIdle()
    {
        if (fsm.GetTrigger("cancel"))
        {
			preplacedController.HideFakeView();
			// Destroy(this) removes this strategy component, not the item's game object.
			Destroy(this);
        }
        if (fsm.GetTrigger("ok"))
        {
        }
    }

    private void HandleCreateContextCancel()
    {
		// Removes only the popup handler, unlike Cancel, which calls RemoveHandlers for this
		// object.
		basicEventManager.RemoveHandler<ShowPopupEventArgs>(PopupShownHandler);
        fsm.SetTrigger("cancel");
        interactionManager.Tapped -= HandleTapped;

        CloseContextMenu();
    }

    private void HandleCreateContextOk()
    {
        fsm.SetTrigger("ok");
        interactionManager.Tapped -= HandleTapped;

        CloseContextMenu();
    }

    private void CloseContextMenu()
    {
    }

    private void PopupShownHandler(object sender, ShowPopupEventArgs args)
    {
		// Showing the warehouse popup cancels placement, and Cancel also stops listening for
		// popups.
		if (args.Popup.PopUpName == "Warehouse/WarehousePopup")
		{
			Cancel();
		}
    }

    private void Cancel()
    {
        basicEventManager.RemoveHandlers(this);
        fsm.SetTrigger("cancel");
        interactionManager.Tapped -= HandleTapped;

        CloseContextMenu();
    }

    private void HandleTapped(object sender, TapEventArgs evt) {
        // A tap on this item leaves placement running; any other tap cancels it.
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
