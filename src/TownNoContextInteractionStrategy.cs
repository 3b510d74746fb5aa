/*
 * Town building interaction without the upgrade-lock checks and the ad offers. It reuses the
 * parent's trigger machine, focus task and context-menu handlers. A tap on a producing building
 * focuses and then shows a reduced context menu. A ready or upgrade-ready building activates, and
 * anything else focuses and then enters. The chained action follows the same choice but enters
 * without focusing.
 */
using UnityEngine;
using Calnorex.Commons.Events.Popups;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.Alerts;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Items;
using Calnorex.Game.Tasks.Camera;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Services;
using Calnorex.Commons.Services.Ads;


public class TownNoContextInteractionStrategy : TownInteractionStrategy
{
	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Returns the parent's FortressItemController, typed here as
	/// ItemController&lt;GameItemFacade&gt;.
	/// </summary>
	public new ItemController<GameItemFacade> Controller
	{
		get
		{
			return base.Controller;
		}
	}


    public TownNoContextInteractionStrategy()
    {
    }

    protected override void StateIdle()
	{
		if (fsm.GetTrigger("startPress"))
		{
			Controller.Select();
		}

		if (fsm.GetTrigger("endPress"))
		{
			Controller.Unselect();
		}

		if (fsm.GetTrigger("accelerate"))
		{
			Controller.Accelerate();
		}

        // The upgrade runs only when the controller is in its upgrade state. The facade's lock
        // check used by the parent is not applied.
        if (fsm.GetTrigger("upgrade") && Controller.InUpgradeState)
		{
            Controller.Upgrade();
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
            ViewDefinition viewDef = itemFacade.GetViewDefinitionById(Controller.Id);

            var interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
            interpretSoundEvent.NotifyEvent("Select", viewDef.Type.Name + ".Building");

			if (Controller.IsProducing)
			{
				// Open context
				Focus(ShowContextMenu, true, false);
			}
			else if (Controller.IsReady || Controller.IsUpgradeReady)
			{
                Controller.Activate();
			}
			else
			{
				ICameraController3D cameraController = (ICameraController3D) CameraControllerProxy.Instance.GetController();
				
				if (focusStatus == null && !cameraController.AnimatingInterestPoint)
				{
					FocusAndAction(
						Controller.Enter,
						true);
				}
			}
		}

		if (fsm.GetTrigger("chainedAction"))
		{
			if (Controller.IsProducing)
			{
				// Open context
				Focus(ShowContextMenu, true, false);
			}
			else if (Controller.IsReady || Controller.IsUpgradeReady)
			{
                Controller.Activate();
			}
			else
			{
				Controller.Enter();
			}
		}

		if (focusStatus != null && focusStatus.Completed)
		{
			OnFocusCompleted();
		}
	}

	/// <summary>
	/// The mode starts at InfoOnly, so a menu is always shown. An upgrading or producing building
	/// shows progress against the matching total time, and Accelerate when accelerable. No
	/// CloseCallback is set, so only the ClosePopupEventArgs handler reacts to closing.
	/// </summary>
	protected override void ShowContextMenu()
	{
		ContextPopup.Mode mode = ContextPopup.Mode.InfoOnly;

		contextMenu = popupManager.Create<ContextPopup>("ContextualPopup");
		contextMenu.SetItemInfo(Controller.LocReplaceObj, Controller.CurrentStateName);

		if (Controller.IsUpgrading || Controller.IsProducing)
		{
			mode = ContextPopup.Mode.ProgressOnly;
			contextMenu.SetItemProgressInfo(
				Controller.StateElapsedTime,
				Controller.IsUpgrading ? Controller.UpgradingTotalTime : Controller.ProducingTotalTime,
				Controller.ItemIcon);

			if (Controller.IsAccelerable)
			{
                contextMenu.SetAccelerateInfo(HandleContextAccelerate, Controller.GetCurrentAccelerateCost());
				mode = ContextPopup.Mode.Accelerate;
			}
		}

		contextMenu.ChangeMode(mode, (Controller as BuildingController).GetUpgradeModel());
        eventManager.AddHandler<ClosePopupEventArgs>(OnContextMenuClosed);
		popupManager.Show(contextMenu);
    }

	public override void StartReady()
	{
		ItemAnimator.StartReady();
	}

	public override void EndReady()
	{
		ItemAnimator.EndReady();
    }
}
