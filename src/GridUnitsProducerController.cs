/*
 * Controls a grid machine that produces units and keeps one produced unit in a depot. When the
 * item is configured it asks the depot for the stored unit code; a nonzero code spawns that unit's
 * view at the machine's "unitAnchor". Entering the machine opens the base card only while the
 * depot is empty; otherwise it shows a produced-unit popup that a subclass must supply.
 * State-machine triggers drive upgrades, entering and info. The production reward count is read
 * from the machine definition's press reward in the ready state.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views;
using Calnorex.Game.Facades.Depots;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Items;
using UnityEngine;

public class GridUnitsProducerController : UnitsProducerController
{
	protected ItemViewFactory itemViewFactory;
	protected UnitFacade unitFacade;

	/// <summary>
	/// When a level change is seen, this id is used to remove the state-change handler.
	/// rewardUnitLevel is the level compared against the unit's current level.
	/// </summary>
	private int rewardUnitLevelerId;
	private int rewardUnitLevel;
	private TownUnitController rewardUnitController;

	public GridUnitsProducerController() : base() {}

	protected override void Init() 
	{
		itemViewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
		unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
		base.Init();
	}

	protected override void ItemConfigured() 
	{
		base.ItemConfigured();

		// A code of 0 means the depot holds nothing, so no reward view is created.
		int unitCode = GetDepositedUnitCode();
		if (unitCode != 0) {
			CreateRewardView(unitCode);
		}
	}

	protected override void StateWaiting() 
	{
		// "upgrade" is checked on its own and can fire in the same frame as any other trigger.
		// Among the rest, "upgraded" takes precedence over "enter", and "enter" over "info".
		if (fsm.GetTrigger("upgrade"))
		{
			OnUpgrade();
		}
		if (fsm.GetTrigger("upgraded"))
		{
			// Success is only logged. A failed upgrade interaction has no other effect here.
			if (Facade.TryInteract(Id, ItemActions.Upgrade)
				.Success)
			{
				Debug.Log("Upgraded");
			}
		}
		else if (fsm.GetTrigger("enter"))
		{
			OnEnter();
		}
		else if (fsm.GetTrigger("info"))
		{
			OnInfo();
		}
	}

	protected override void OnEnter()
	{
		// Only open the Card if the machine is empty
		if (GetDepositedUnitCode() == 0) {
			base.OnEnter();
		} else {
			ShowProducedUnitInfoCard();
		}
	}

	protected int GetDepositedUnitCode() 
	{
		GameDepotFacade depotFacade = Context.Instance.GetObject<GameDepotFacade>("depotFacade");
		return depotFacade.GetDepositedCode(Id);
	}

	protected void CreateRewardView(int code) 
	{
		// The code is wrapped as a trade value of quantity 1, and the overload below reads the
		// code back from it.
		CreateRewardView((ItemInfo)Facade.GetItemTradeValueInfo(code, 1));
	}

	private void HandleUnitStateChanged(object sender, ChangeStateEventArgs e) {
		// If the deposited unit's level differs from rewardUnitLevel, the handler is removed and
		// the old view destroyed before a new view is built for the current code.
		int unitCode = GetDepositedUnitCode();
		int newLevel = unitFacade.GetUnitLevel(unitCode);

		if (rewardUnitLevel != newLevel) {
			EventManager.RemoveHandler<ChangeStateEventArgs>(HandleUnitStateChanged, rewardUnitLevelerId);
			Destroy(rewardUnitController.gameObject);
			CreateRewardView(unitCode);
		}
	}

	protected void CreateRewardView(ItemInfo itemInfo) 
	{
		// The argument must be an ItemTradeValueInfo. Any other ItemInfo makes the cast yield null
		// and the code read fail.
		int rewardCode = (itemInfo as ItemTradeValueInfo).code;
		Dictionary<string, string> extraActions = new Dictionary<string, string>();
		// The unit's current level is passed to the view factory as the string extra action
		// "unitLevel", for example "3".
		int rewardLevel = Context.Instance.GetObject<UnitFacade>("unitFacade").GetCurrentLevel(rewardCode);
		extraActions.Add("unitLevel", rewardLevel.ToString());
		// Handle position
		Index2 index = new Index2(GetTilePosition().x, GetTilePosition().y);
		// Create View
		rewardUnitController = itemViewFactory.CreateUnitViewByCode(rewardCode, index, extraActions) as TownUnitController;
		// If the factory returns nothing, or something that is not a TownUnitController, no view
		// is attached.
		if (rewardUnitController != null) {
			// Parenting to the anchor and resetting the local position and rotation places the
			// unit exactly on "unitAnchor".
			rewardUnitController.transform.parent = viewController.GetAnchor("unitAnchor");
			rewardUnitController.transform.localPosition = Vector3.zero;
			rewardUnitController.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Looks up the reward for pressing this machine while in the "ready" state for the given unit,
	/// a stock or depot trade value.
	/// </summary>
	protected override int GetProductionRewardCount(int unitItemCode) 
	{
		// The reward comes from the machine definition's Press action in the Ready state for this
		// unit code. It must be a QuantityTradeValue, or reading Quantity fails.
		string state = ItemStates.GetState(ItemStates.Ready, unitItemCode.ToString());
		ItemDefinition machineDefinition = Facade.GetItemDefinitionById(Id);
		QuantityTradeValue rewardedUnitDepotTradeValue = Facade.GetRewardByCode(machineDefinition, state, ItemActions.Press, unitItemCode) as QuantityTradeValue;
		return rewardedUnitDepotTradeValue.Quantity;
	}

	protected void ShowProducedUnitInfoCard()
	{
		Popup popup = CreateProducedUnitPopup();
		if (popup != null)
		{
			_popupManager.Show(popup);
		}
	}

	protected virtual Popup CreateProducedUnitPopup()
	{
		// The base version throws, so every subclass that can reach ShowProducedUnitInfoCard must
		// override this.
		throw new Exception("Must be overrided");
	}

	public override bool MoveTo(Index2 position) 
	{
		// The placement effect plays before the move is attempted, even if the move fails. The
		// return value is the facade's result.
		ShowPlaceFX();
		return Facade.MoveItemStackTo(Id, new TilePosition(position));
	}

	protected override void Removing()
	{
		// All of this controller's event handlers are unregistered before base removal.
		EventManager.RemoveHandlers(this);		
		base.Removing();
	}
}
