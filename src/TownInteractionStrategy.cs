/*
 * Runs a town building's player interactions through a trigger-driven finite state machine. Input
 * overrides and context-menu handlers only set named triggers. Updating calls StateIdle every
 * frame, which reads each trigger and calls the FortressItemController. Taps usually first move
 * the camera to the building's interest point through a GoToCameraInterestPointTask. The task's
 * status and a follow-up callback are kept in fields, and StateIdle polls the status and runs the
 * callback once the move is complete. Init resolves the shared services from Context.Instance and
 * builds the machine, so it must run before any input arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Popups;
using Calnorex.Commons.Events.UI;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.Alerts;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.HUD;
using Calnorex.Game.Items;
using Calnorex.Game.Tasks.Camera;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Services;
using Calnorex.Commons.Services.Ads;
using Calnorex.Game.Popups;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Game.Facades.Reports;

public class TownInteractionStrategy : InteractionStrategy
{
	protected const int STATE_IDLE = 0;

	/// <summary>
	/// Action to run once the running focus task completes, such as ShowContextMenu,
	/// Controller.Activate or DoUpgrade. It is set only when no focus is already running, and
	/// OnFocusCompleted clears it after invoking it.
	/// </summary>
	protected TownInteractionStrategy.EndFocusCallbackDelegate focusCallback;

	protected PopupManager popupManager;

    protected NotificationManager notificationManager;

	protected TownHUDController hudController;

    protected FiniteStateMachine fsm;

    protected TaskManager taskManager;

    protected InteractionManager interactionManager;

    protected TaskConfiguredManager taskConfiguredManager;

    protected BasicEventManager eventManager;

    protected GameItemFacade itemFacade;

    protected GameStockFacade stockFacade;

    protected RewardingAdsService rewardingAdsService;

	protected WorldSwitcher worldSwitcher;

	protected TaskStatus dragStatus;

	/// <summary>
	/// Status of the camera focus task in progress; null means no focus is running. Focus(callback,
	/// ...) and several DoTap branches refuse to start a new focus while it is set. StateIdle
	/// resets it through OnFocusCompleted once Completed turns true.
	/// </summary>
	protected TaskStatus focusStatus;

	/// <summary>
	/// Context popup created by ShowContextMenu. While it is set, DoTap does not open another menu,
	/// and chainedAction focuses instead of entering. Only the no-mode path in ShowContextMenu sets
	/// it back to null.
	/// </summary>
	protected ContextPopup contextMenu;

	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Every Controller access casts the base controller, so a controller that is not a
	/// FortressItemController throws InvalidCastException.
	/// </summary>
	public new FortressItemController Controller
	{
		get
		{
			return (FortressItemController) base.Controller;
		}
	}

	protected delegate void EndFocusCallbackDelegate();

    public TownInteractionStrategy()
    {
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
        // The tap event is dispatched even when StateIdle later ignores the tap because the camera
        // is busy.
        eventManager.Dispatch(Controller.gameObject, new TapButtonEventArgs(Controller.Code.ToString()));
        fsm.SetTrigger("tap");
    }

	public override void ChainedAction()
	{
		fsm.SetTrigger("chainedAction");
	}

    public override void UpgradeAction()
	{
		fsm.SetTrigger("upgradeAction");
	}

    public override void StartSwipe()
    {
        base.StartSwipe();
		Debug.Log("start swipe");
	}

    public override void EndSwipe()
    {
        base.EndSwipe();
		Debug.Log("end swipe");
	}

	public override bool MatchFilter(InteractionFilter filter)
	{
		// Filtering is delegated to the filter, applied to this strategy's controller.
		return filter.MatchFilter(Controller);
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
        // Each service is looked up by its string key in the shared context. The key must match
        // the name the service was registered under.
        taskManager = Context.Instance.GetObject<TaskManager>("taskManager"); 

		popupManager = Context.Instance.GetObject<PopupManager>("popupManager");

        interactionManager = Context.Instance.GetObject<InteractionManager>("interactionManager");

		taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");

		eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");

		itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");

		stockFacade = Context.Instance.GetObject<GameStockFacade>("stockFacade");

        notificationManager = Context.Instance.GetObject<NotificationManager>("notificationManager");

		rewardingAdsService = Context.Instance.GetObject<RewardingAdsService>("rewardingAdsService");

        worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");

        // The machine is built last; Updating and every trigger setter dereference fsm.
        CreateFSM();
    }

    protected override void Updating()
    {
        fsm.Update();
    }

    /// <summary>
    /// The triggers are checked one after another in a fixed order, not as alternatives, so several
    /// actions can run in the same frame. Focus completion is checked at the end. A callback that
    /// only sets a trigger, such as DoUpgrade setting "upgrade", is therefore handled on the next
    /// update.
    /// </summary>
    protected virtual void StateIdle()
    {
        if (fsm.GetTrigger("accelerate"))
		{
			Controller.Accelerate();
		}

		if (fsm.GetTrigger("accelerateByAds"))
		{
			Controller.AccelerateByAds();
		}

		if (fsm.GetTrigger("startPress"))
		{
			Controller.Select();
		}

		if (fsm.GetTrigger("endPress"))
		{
			Controller.Unselect();
		}

		if (fsm.GetTrigger("upgrade"))
		{
            // The upgrade attempt goes through the facade's CanInteract check first. Success
            // upgrades. A LockedResult only shows a grid label, and only when its state-counter
            // condition is still unmet; otherwise it does nothing. Any other failure result still
            // calls Upgrade.
            ICanDoItResult result = itemFacade.CanInteract(Controller.Id, "upgrade");

            if (result.Success)
            {
                Controller.Upgrade();
            }
            else if (result is LockedResult)
            {
                var lockedResult = ((LockedResult)result);

                StateCounterUnlockCondition stateCounterUnlockCondition = lockedResult.Lock.GetUnlockCondition<StateCounterUnlockCondition>();
                    
                if (stateCounterUnlockCondition != null && lockedResult.UnaccomplishedConditions.Contains(stateCounterUnlockCondition))
                {
                    Dictionary<String, object> data = new Dictionary<String, object>();
                    // The label shows the level one above the condition's Quantity. For example,
                    // Quantity 2 gives buildingLevel 3, and the name comes from the condition's
                    // first tag, capitalised.
                    data.Add("buildingLevel", stateCounterUnlockCondition.Quantity + 1);
                    String firstTag = stateCounterUnlockCondition.Tags.FirstOrDefault();
                    firstTag = StringUtils.Capitalize(firstTag);
                    data.Add("buildingName", firstTag);

                    notificationManager.ShowGridLabel("BuildingUpgradeConstraint", Controller.GetPosition(), data);
                } 
            }
            else
            {
                Controller.Upgrade();
            }
		}

		if (fsm.GetTrigger("enter") && Controller.CanEnter)
		{
			Controller.Enter();
		}

		if (fsm.GetTrigger("info"))
		{
			Controller.Info();
		}

		if (fsm.GetTrigger("tap"))
		{
            ICameraController3D cameraController = (ICameraController3D) CameraControllerProxy.Instance.GetController();
            
            // Taps are dropped while the camera is animating toward an interest point or still
            // showing one.
            if (!cameraController.AnimatingInterestPoint && !cameraController.ShowingInterestPoint)
			{
				DoTap(cameraController);
			}
			
		}

		if (fsm.GetTrigger("chainedAction"))
        {
			// A building is entered directly only if it is enterable, not ready, not
			// upgrade-ready, not upgrading, and no context menu is open. In every other case the
			// camera focuses on the building without a follow-up action.
			if (Controller.IsEnterable &&
				!Controller.IsReady &&
				!Controller.IsUpgradeReady &&
				!Controller.IsUpgrading &&
			    contextMenu == null)
            {
                Controller.Enter();
            } 
            else
			{
				Focus(null, true, false);
			}
        }

		if (fsm.GetTrigger("upgradeAction"))
		{
			// Focuses with the offset. When the focus finishes, DoUpgrade raises "upgrade", and
			// the upgrade branch with its lock checks handles it on a later update.
			Focus(DoUpgrade, true, true);
		}

		if (focusStatus != null && focusStatus.Completed)
		{
			OnFocusCompleted();
		}
    }

    /// <summary>
    /// Plays the "Select" sound keyed by the view type's name plus ".Building", then picks one
    /// path. Activatable items activate at once if they are upgrade-ready, a units producer, a
    /// locked building or a chest; other activatable items focus first and then activate. A locked
    /// building whose upgrade is locked enters directly. An idle units producer focuses and then
    /// enters. Anything else opens the context menu, except a chest that cannot be entered.
    /// </summary>
    protected virtual void DoTap(ICameraController3D cameraController)
    {
        ViewDefinition viewDef = itemFacade.GetViewDefinitionById(Controller.Id);

        var interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        interpretSoundEvent.NotifyEvent("Select", viewDef.Type.Name + ".Building");

        if (Controller.CanActivate)
        {
            if (Controller.IsUpgradeReady || (Controller is UnitsProducerController)
                                          || (Controller is LockedBuildingController)
                                          || (Controller is ChestController))
            {
                Controller.Activate();
            }
            else if (focusStatus == null && !cameraController.AnimatingInterestPoint)
            {
                FocusAndAction(
                    Controller.Activate,
                    true);
            }
        }
        else if (Controller is LockedBuildingController &&
                 !Controller.IsUpgradeReady &&
                 !Controller.IsUpgrading &&
                 (Controller as LockedBuildingController).IsUpgradeLocked())
        {
            Controller.Enter();
        }
        else if (Controller is UnitsProducerController && !Controller.IsProducing)
        {
            if (focusStatus == null && !cameraController.AnimatingInterestPoint)
            {
                FocusAndAction(
                    Controller.Enter,
                    true);
            }
        }
        else if (focusStatus == null && !contextMenu)
        {
			if (!(Controller is ChestController) || Controller.CanEnter)
			{
				FocusAndShowContext();
			}
        }
    }

    public void FocusAndShowContext()
    {
        // Camera physics stays off until OnContextMenuClosed, or ShowContextMenu when it shows no
        // menu, sets IsKinematic back to false.
        CameraControllerProxy.Instance.IsKinematic = true;

        Focus(
            ShowContextMenu,
            true,
            false);
    }

    /// <summary>
    /// Always asks Focus to hide the HUD; the caller only chooses the camera offset.
    /// </summary>
    protected void FocusAndAction(EndFocusCallbackDelegate onEnded, bool useOffset)
    {
        Focus(onEnded, true, useOffset);
    }

    /// <summary>
    /// When a focus is already running, the call is dropped, and the callback passed in is never
    /// stored or run.
    /// </summary>
    protected virtual void Focus(EndFocusCallbackDelegate callback, bool hideHud, bool useOffset)
    {
        if (focusStatus == null)
        {
            focusCallback = callback;
            ExecuteFocusTask(useOffset);
        }
    }

    /// <summary>
    /// Unlike the overload above, this focus ignores focusStatus and sets no callback. It replaces
    /// the status of any focus already running.
    /// </summary>
    public override void Focus()
    {
        ExecuteFocusTask(false);
    }
	
	/// <summary>
	/// Hides the current HUD and starts the camera task toward the controller's interest point. The
	/// returned status is kept for StateIdle to poll. A "Focus" sound keyed by the view type is
	/// played afterwards.
	/// </summary>
	protected void ExecuteFocusTask(bool useOffset)
    {
        worldSwitcher.CurrentHud.Hide();

        TaskManager taskManager = Context.Instance.GetObject<TaskManager>("taskManager");

        focusStatus = taskManager.Execute(new GoToCameraInterestPointTask(
			Controller.InterestPointKey,
			Controller.InterestPointIsItemId,
			useOffset), string.Empty);

        ViewDefinition viewDef = itemFacade.GetViewDefinitionById(Controller.Id);
        var interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        interpretSoundEvent.NotifyEvent("Focus", viewDef.Type.Name + ".Building");
    }

    /// <summary>
    /// Counterpart of ExecuteFocusTask: shows the HUD again and moves the camera away from the
    /// interest point.
    /// </summary>
    protected void RestoreZoomFocusTask()
    {
        worldSwitcher.CurrentHud.Show();

        ICameraController3D cameraController = CameraControllerProxy.Instance.GetController() as ICameraController3D;
        cameraController.LeaveInterestPoint();
    }

    public void RestorePreviousZoom()
    {
        RestoreZoomFocusTask();
    }

    /// <summary>
    /// The status is cleared before the callback runs, so the callback sees no focus in progress.
    /// The callback runs once and is then cleared.
    /// </summary>
    protected virtual void OnFocusCompleted()
    {
        focusStatus = null;

        if (focusCallback != null)
        {
            focusCallback();
            focusCallback = null;
        }
    }

    public override void StartReady()
    {
        ItemAnimator.StartReady();
    }

    public override void EndReady()
    {
        ItemAnimator.EndReady();
    }


    #region Popups

    /// <summary>
    /// The ads acceleration itself runs on the next update through the "accelerateByAds" trigger.
    /// The menu is closed and the camera restored straight away.
    /// </summary>
    protected void HandleRewardingAds()
    {
        fsm.SetTrigger("accelerateByAds");
        CloseContextMenu();
        RestoreZoomFocusTask();
    }

    protected void HandleContextAccelerate()
    {
        fsm.SetTrigger("accelerate");
        CloseContextMenu();
        RestoreZoomFocusTask();
    }

	/// <summary>
	/// Unlike the accelerate handlers, the camera is not restored here. Restoring is left to the
	/// ClosePopupEventArgs handler registered in ShowContextMenu.
	/// </summary>
	protected void HandleContextInfo()
	{
		fsm.SetTrigger("info");
		CloseContextMenu();
	}

	private void HandleContextUpgrade()
	{
		fsm.SetTrigger("upgrade");
		CloseContextMenu();
	}

	private void HandleContextEnter()
	{
		fsm.SetTrigger("enter");
		CloseContextMenu();
	}

    protected void DoUpgrade()
    {
        fsm.SetTrigger("upgrade");
    }

    private void OpenPopup(TaskParameterList paramenters)
    {
        String popupName = paramenters.GetParameterValue<string>("popupName");
        String itemName = paramenters.GetParameterValue<string>("itemName");
        String storageName = paramenters.GetParameterValue<string>("storageName");

        ItemDefinition stockDef = stockFacade.GetStockeableByStorageName(storageName)[0];
        HUDStockResource hudStockResource = new HUDStockResource(stockDef.Code);

        if (stockFacade.GetStorageItem(storageName) != null)
        {
            if (stockFacade.IsStorageFull(storageName))
            {
                string key = hudStockResource.GetMaxValue() > 0 ? "StorageFull" : "StorageNotReady";

                notificationManager.ShowGridLabel(key, Controller.GetPosition());
            }
            else 
            {
                RefillStatsPopup popup = popupManager.Create<RefillStatsPopup>(popupName);
                popup.LocalizationID = itemName;
                popup.SetData(hudStockResource);

                GenericPostponementCommandDelegate postponementCommandDelegate = new GenericPostponementCommandDelegate(this.OpenPopup, paramenters);
                popup.PostponemetnCommadDelegate = postponementCommandDelegate;
                popup.OnApply = HandleRefill;

                popupManager.Show(popup);
            }
        }
    }

    /// <summary>
    /// Maps the resource code back to its storage name and that storage's item, then tries the Fill
    /// action on it. The postponement delegate is not used.
    /// </summary>
    public void HandleRefill(HUDStockResource resource, AbstractPostponementCommandDelegate commandDelegate)
    {
        String storageName = stockFacade.GetStorageNameByStockedCode(resource.Code);
        Item item = stockFacade.GetStorageItem(storageName);

        itemFacade.TryInteract(item.Id, ItemActions.Fill);
    }

    /// <summary>
    /// Builds the context menu and chooses its mode. A producing chest shows progress, upgraded to
    /// Accelerate when accelerable and to Accelerate2 when ads are also offered; an idle chest gets
    /// Clean with Enter. A locked building that is not upgrading gets Build with Enter. An idle
    /// upgradeable item gets Upgrade. An accelerable state shows upgrade or production progress,
    /// with Accelerate or Accelerate3, or for an altar Accelerate2 or Accelerate4. For example, an
    /// altar that is upgrading and accelerable, with ads on offer, ends on Accelerate4.
    /// </summary>
    protected virtual void ShowContextMenu()
    {
        contextMenu = popupManager.Create<ContextPopup>("ContextualPopup");
		contextMenu.SetItemInfo(Controller.LocReplaceObj, Controller.CurrentStateName);

		ContextPopup.Mode mode = ContextPopup.Mode.None;

		if (Controller is ChestController)
		{
			if (Controller.IsProducing)
			{
				mode = ContextPopup.Mode.ProgressOnly;
				contextMenu.SetItemProgressInfo(Controller.StateElapsedTime, Controller.ProducingTotalTime, String.Empty);

                if (Controller.IsAccelerable)
                {
                    contextMenu.SetAccelerateInfo(HandleContextAccelerate, Controller.GetCurrentAccelerateCost());
                    mode = ContextPopup.Mode.Accelerate;

                    if (Controller.IsAccelerableByAds)
                    {
                        mode = ContextPopup.Mode.Accelerate2;
                        Controller.OfferAccelerateByAds();
                        contextMenu.SetRewardingAdsInfo(HandleRewardingAds);
                    }
                }
			}
			else
			{
                contextMenu.SetActionInfo(HandleContextEnter);
				mode = ContextPopup.Mode.Clean;
			}
		}
		else if (Controller is LockedBuildingController && !Controller.IsUpgradeReady && !Controller.IsUpgrading)
		{
			contextMenu.SetActionInfo(HandleContextEnter);
			mode = ContextPopup.Mode.Build;
		}
		else if (Controller.IsUpgradeable && !Controller.IsUpgrading && !Controller.IsUpgradeReady)
		{
			mode = ContextPopup.Mode.Upgrade;
			contextMenu.SetActionInfo(HandleContextUpgrade);
		}
		else if (Controller.CanAccelerate)
        {
            mode = ContextPopup.Mode.ProgressOnly;

            if (Controller.IsUpgrading)
            {
                contextMenu.SetItemProgressInfo(Controller.StateElapsedTime, Controller.UpgradingTotalTime, Controller.ItemIcon);
            }
            else
            {
                contextMenu.SetItemProgressInfo(Controller.StateElapsedTime, Controller.ProducingTotalTime, String.Empty);
            }

            if (Controller.IsAccelerable)
            {
                bool isAltar = Controller is TownShogunAltarController;

                contextMenu.SetAccelerateInfo(HandleContextAccelerate, Controller.GetCurrentAccelerateCost());
                mode = isAltar ? ContextPopup.Mode.Accelerate2 : ContextPopup.Mode.Accelerate;

                if (Controller.IsAccelerableByAds)
                {
                    mode = isAltar ? ContextPopup.Mode.Accelerate4 : ContextPopup.Mode.Accelerate3;
                    Controller.OfferAccelerateByAds();
                    contextMenu.SetRewardingAdsInfo(HandleRewardingAds);
                }
            }
        }

		// With nothing to show, the popup is discarded rather than displayed. Camera physics is
		// turned back on and the zoom restored, which undoes what FocusAndShowContext set up.
		if (mode == ContextPopup.Mode.None)
		{
			contextMenu.Remove();
			contextMenu = null;
			CameraControllerProxy.Instance.IsKinematic = false;
			RestoreZoomFocusTask();
			return;
		}

		if (Controller is StorageBuildingController)
		{
			(Controller as StorageBuildingController).ShowSelection(true);
		}

		// Only building controllers pass their upgrade model to the menu; every other controller
		// passes null.
		if (Controller is BuildingController)
		{
			contextMenu.ChangeMode(mode, (Controller as BuildingController).GetUpgradeModel());
		}
		else
		{
			contextMenu.ChangeMode(mode, null);
		}

		// The menu uses two close hooks. The CloseCallback clears the storage selection and turns
		// camera physics back on. The event handler removes itself and restores the camera. The
		// handler is added each time a menu is shown.
		contextMenu.CloseCallback = OnContextMenuClosed;
        eventManager.AddHandler<ClosePopupEventArgs>(OnContextMenuClosed);
		popupManager.Show(contextMenu);
	}

    protected void RemoveContextMenuClosedHandler()
	{
        eventManager.RemoveHandler<ClosePopupEventArgs>(OnContextMenuClosed);
	}

	protected void OnContextMenuClosed()
	{
		if (Controller is StorageBuildingController)
		{
			(Controller as StorageBuildingController).ShowSelection(false);
		}

        CameraControllerProxy.Instance.IsKinematic = false;
	}

    protected void OnContextMenuClosed(System.Object sender, ClosePopupEventArgs e)
	{
		// Unregistering first makes each registration fire only once.
		RemoveContextMenuClosedHandler();

		// If other popups are still queued, the camera stays at the interest point.
		if (popupManager.PopupsQueued <= 0)
		{
			RestoreZoomFocusTask();
		}
	}

    protected void CloseContextMenu()
	{	
		// This assumes a menu is currently open, since contextMenu is dereferenced without a
		// check.
		contextMenu.Close();
	}

    #endregion Popups
}
