/*
 * Serves as the base controller for buildings that produce units. On configuration it reads the
 * current state's "build" actions, splits their unit codes into unlocked and locked lists sorted
 * by the card sorter, and shows any unit already in production. Entering opens a card selector
 * with unlocked cards first and locked cards after. Applying a card tries a "build" interaction;
 * on success it resets the production time and hands the unit code and reward quantity to
 * ProduceUnits. In Ready, a "press" interaction collects the units and shows the rewards.
 * Production state names carry a suffix holding the unit code, from which the level and reward are
 * resolved; subclasses fill in the virtual hooks.
 */
using System;
using System.Collections.Generic;
using Calnorex.Game.Items;
using UnityEngine;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Settings;
using Calnorex.Game;
using Calnorex.Game.Facades;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Facades.Results;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Settings.Units;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Game.UI.Parts.Cards;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Facades.Dungeons;
using Calnorex.Commons.Contexts;

public class UnitsProducerController : BuildingController
{
    protected const string UNIT_ANCHOR = "unitAnchor";
    protected const string FX_ANCHOR = "FxAnchor";
    /// <summary>
    /// Passed into every unit card model created by this controller.
    /// </summary>
    public ButtonType buttonActionType;

    protected SelectorPopup cardsPopup;
	protected List<int> unitsItemCodes;
    protected List<int> lockedUnitsItemCodes;

    /// <summary>
    /// Set by SetUnitsSourceStateName, which gives "Waiting" unless a subclass overrides it.
    /// </summary>
    protected string stateUnitSourceName;

    int lastTransformCode;

    protected UnitFacade unitFacade;
    protected CombatViewSettings combatViewSettings;
    protected ItemSortSettings itemSortSettings;

    /// <summary>
    /// Uses Contains rather than equality, so state names carrying a suffix after "Producing" still
    /// count as producing.
    /// </summary>
    public override bool IsProducing
    {
        get
        {
            return base.IsProducing || CurrentStateName.Contains("Producing");
        }
    }

    /// <summary>
    /// Uses Contains for the same reason as IsProducing: suffixed Ready states count as ready.
    /// </summary>
    public override bool IsReady
    {
        get
        {
            return base.IsReady || CurrentStateName.Contains("Ready");      
        }
    }

    protected virtual string unitDoneMessageId
    {
        get;
        set;
    }

    /// <summary>
    /// Takes the name from the current state's suffix; that suffix must parse as an int, or
    /// int.Parse throws.
    /// </summary>
    protected string currentProductName
    {
        get
        {
            return GetProductionRewardReplaceObj()["unitName"] as string;
        }
    }

    /// <summary>
    /// While producing, adds the unit's name and switches infoId to "Description", so the info text
    /// can name the unit being made.
    /// </summary>
    public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
            var rep = CreateInfoCard().GetLocReplaceObject();

            if (IsProducing)
            {
                var productionObj = GetProductionRewardReplaceObj();
                rep.Add("unitName", productionObj["unitName"]);

                rep["infoId"] = "Description";
            }
            return rep;
        }
    }

    /// <summary>
    /// The unit facade and sort settings are set before base.Init rather than after it, so they
    /// already exist when base.Init runs.
    /// </summary>
    protected override void Init()
    {
		unitFacade = Calnorex.Commons.Injection.Context.Instance.GetObject<UnitFacade>("unitFacade");
        combatViewSettings = SettingsModel.Instance.GetSettings<CombatViewSettings>();

        itemSortSettings = (ItemSortSettings)SettingsModel.Instance.GetSettings<ItemSortSettings>();

        base.Init();
    }

    /// <summary>
    /// On the first frame of a producing state, shows the unit being made, using the code in the
    /// state suffix.
    /// </summary>
    protected override void StateProducing()
    {
        base.StateProducing();

        if (fsm.FirstTimeInState())
            ShowUnitsInProduction();
    }

    /// <summary>
    /// Starts the ready icon task only when none is running, so repeated frames do not stack icons.
    /// On "activate" it cancels the icon before pressing. The rewards and the ReadyUnitCollected
    /// hook run only if the press succeeds. base.StateReady runs last, after the trigger has been
    /// handled.
    /// </summary>
    protected override void StateReady()
    {
        if (readyIcon == null || !readyIcon.Running)
            readyIcon = TaskManager.Execute(GetReadyTask(), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate, worldSwitcher.CurrentWorldId);

        if (fsm.GetTrigger("activate"))
        {
            if (readyIcon != null)
            {
                readyIcon.Cancel();
                readyIcon = null;
            }

            var result = Facade.TryInteract(Id, "press");
            if (result.Success)
            {
                ShowRewards(result.Rewards);

                ReadyUnitCollected();
            }
        }

        base.StateReady();
    }

    /// <summary>
    /// Left empty here; subclasses react to a collected unit.
    /// </summary>
    protected virtual void ReadyUnitCollected()
    {

    }


    /// <summary>
    /// The order matters: the source state name and the unit lists come first, then the production
    /// display, and finally the total time for the current state overwrites the one
    /// ShowUnitsInProduction set.
    /// </summary>
    protected override void ItemConfigured()
    {
        base.ItemConfigured();

        SetUnitsSourceStateName();
        LoadUnitsList();
        ShowUnitsInProduction();
        ProducingTotalTime = Facade.StateTransitionTimeById(Id, CurrentStateName);

    }
        
    protected virtual void SetUnitsSourceStateName()
    {
        stateUnitSourceName = "Waiting";
    }
		
    /// <summary>
    /// Load unlocked and locked units codes in state, sorting them the same as in UI
    /// </summary>
    protected virtual void LoadUnitsList()
    {
        unitsItemCodes = new List<int>();
        lockedUnitsItemCodes = new List<int>();

        var actions = Facade.GetCurrentStateActions(Id);

        foreach (string key in actions.Keys)
        {
            if (key.Contains("build"))
            {
                string itemCodeParam;

                if (ItemActions.TryGetActionParam(key, out itemCodeParam))
                {
                    int itemCode = int.Parse(itemCodeParam);

                    if (unitFacade.IsUnitUnlocked(itemCode))
                        unitsItemCodes.Add(itemCode);
                    else
                        lockedUnitsItemCodes.Add(itemCode);
                }

            }
        }

        unitsItemCodes.Sort(itemSortSettings.CardsSorter);
        lockedUnitsItemCodes.Sort(itemSortSettings.CardsSorter);
    }




    protected override void OnEnter()
    {
        base.OnEnter();
        ShowUnitsPopup();
    }

    /// <summary>
    /// By default this is the "CharSelector" popup; subclasses can supply another SelectorPopup.
    /// </summary>
    protected virtual SelectorPopup CreatePopup()
    {
        return popupManager.Create<CharacterSelectorPopup>("CharSelector", null);
    }

    /// <summary>
    /// Reloads the lists first, so units unlocked since configuration show as unlocked. Cards are
    /// added in list order, unlocked before locked, and the starting card comes from
    /// GetStoredCardIndex, which is 0 unless overridden.
    /// </summary>
    protected virtual void ShowUnitsPopup()
    {
        LoadUnitsList();
        
        cardsPopup = CreatePopup();
        cardsPopup.OnApply = HandleOnApplyCard;
        cardsPopup.OnClose = HandleOnCloseCard;

        int itemCode = Facade.GetItemCode(Id);

		ViewDefinition viewDefinition;

		foreach (int unitCode in unitsItemCodes)
        {
            viewDefinition = Facade.GetViewDefinition(unitCode);          
            cardsPopup.AddCardModel(CreateUnitCardModel(GetUnitDefinition(unitCode), viewDefinition, itemCode, StockableCardMode.Producing));
        }

        foreach (int unitCode in lockedUnitsItemCodes)
        {
            viewDefinition = Facade.GetViewDefinition(unitCode);      
            cardsPopup.AddCardModel(CreateUnitCardModel(GetUnitDefinition(unitCode), viewDefinition, itemCode, StockableCardMode.Locked));
        }
		cardsPopup.InitialCardIndex = GetStoredCardIndex();
        popupManager.Show(cardsPopup);

    }

    /// <summary>
    /// Every card is built for Team.Blue with this controller's buttonActionType and the building's
    /// item code.
    /// </summary>
    protected ICardStockable CreateUnitCardModel(UnitDefinition unitDefinition, ViewDefinition viewDefinition, int buildingItemCode, StockableCardMode viewMode)
    {
        return new UnitCardModel(unitDefinition, viewDefinition, Team.Blue, buttonActionType, viewMode, false, buildingItemCode);
    }

    protected virtual UnitDefinition GetUnitDefinition(int unitItemCode)
    {
        return unitFacade.GetUnitDefinition(unitItemCode);
    }

    /// <summary>
    /// Reads the "press" reward of the Ready state suffixed with this unit's code. The reward is
    /// cast with "as", so a reward that is not a QuantityTradeValue gives null, and reading
    /// Quantity then throws.
    /// </summary>
    protected virtual int GetProductionRewardCount(int unitItemCode)
    {
		// The press reward for this unit may be a StockTradeValue or a DepotTradeValue.
		string resolvedState = ItemStates.GetState("Ready", unitItemCode.ToString());
		var buildingDefinition = Facade.GetItemDefinitionById(this.Id);
		var tradeValue = Facade.GetRewardByCode(buildingDefinition, resolvedState, "press", unitItemCode) as QuantityTradeValue;
        return tradeValue.Quantity;
    }

    /// <summary>
    /// Takes the unit code from the current state's suffix; for example, suffix "12" looks up the
    /// "press" reward of Ready suffixed with 12. The unit name comes from the view definition of
    /// the reward's Code for stock or depot rewards, and it stays empty for any other reward type.
    /// </summary>
    protected virtual Dictionary<string, object> GetProductionRewardReplaceObj()
    {
        string stateSufix;
        ItemStates.TryGetStateSufix(CurrentStateName, out stateSufix);

        string resolvedState = ItemStates.GetState("Ready", stateSufix);
        int unitItemCode = int.Parse(stateSufix);

        var buildingDefinition = Facade.GetItemDefinitionById(this.Id);                
        
        var tradeValue = Facade.GetRewardByCode(buildingDefinition, resolvedState, "press", unitItemCode);

        string unitName = string.Empty;
        if (tradeValue is StockTradeValue)
        {
            unitName = Facade.GetViewDefinition((tradeValue as StockTradeValue).Code).Name;
        }
        else if (tradeValue is DepotTradeValue)
        {
            unitName = Facade.GetViewDefinition((tradeValue as DepotTradeValue).Code).Name;
        }

        var ret = new Dictionary<string, object>();
        ret.Add("unitName", unitName);

        return ret;
    }
        
    /// <summary>
    /// Stores the card index before anything else, so the selection survives whether or not the
    /// build succeeds. Both postponement slots use the same delegate, which only closes the
    /// selector. On success, production starts and the selector closes. A LockedResult shows a
    /// one-button "RarityStockLimit" confirmation over the selector, and any other failure does
    /// nothing here.
    /// </summary>
    protected virtual void HandleOnApplyCard(ICard card)
    {
        SetStoredCardIndex(cardsPopup.CardIndex );
        var unit = (ICardStockable)card;

        var action = ItemActions.GetAction("build", unit.ItemCode.ToString());

        TaskParameterList parameters = new TaskParameterList();
        parameters.AddParameter(new TaskParameter("itemCode", unit.ItemCode));
        var postponementInteraction = new GenericPostponementCommandDelegate(HandlePostponementApplyCard, parameters);

        var secondPostponementInteraction = new GenericPostponementCommandDelegate(HandlePostponementApplyCard, parameters);

        var result = Facade.TryInteract(Id, action, postponementInteraction, secondPostponementInteraction);
        if (result.Success)
        {
            
            HandleUnitsProduction(unit.ItemCode);
            cardsPopup.Close();
        }
        else if (result.CanInteractResult is LockedResult)
        {
            var popup = popupManager.Create<GenericConfirmationPopup>("ConfirmationPopup", null);
            popup.SetMessageId("RarityStockLimit");
            popup.SetData(ConfirmationLayout.OneButton, null);

            popupManager.Show(popup, PopupShowOption.Over);
        }    
    }

    protected virtual void HandlePostponementApplyCard(TaskParameterList paramenters)
    {
        cardsPopup.Close();
    }

    /// <summary>
    /// Closing the selector without applying still stores the current card index.
    /// </summary>
    protected virtual void HandleOnCloseCard()
    {
        SetStoredCardIndex(cardsPopup.CardIndex);
    }

    /// <summary>
    /// A unit without a leveler counts as level 1. The producing state is suffixed with
    /// "code-level", so unit 12 at level 3 gives suffix "12-3", and that state's transition time
    /// becomes the total time.
    /// </summary>
    protected virtual void HandleUnitsProduction(int code)
    {
		int unitLevel;

		if (unitFacade.HasLeveler(code))
			unitLevel = unitFacade.GetUnitLevel(code);
		else
			unitLevel = 1;

        ProducingTotalTime = Facade.StateTransitionTimeById(Id, ItemStates.GetState("Producing", code.ToString() + "-" + unitLevel));
        ShowUnitsInProduction(code, false);
    }
    /// <summary>
    /// Shows the units in production if we enter on 'Producing' state.
    /// </summary>
    protected void ShowUnitsInProduction()
    {
        if (IsProducing)
        {
            string result;
            if (ItemStates.TryGetStateSufix(CurrentStateName, out result))
            {
                
                ShowUnitsInProduction(int.Parse(result), true);
            }
        }
        else if (IsReady) {            
            string result;
            if (ItemStates.TryGetStateSufix(CurrentStateName, out result))
            {
                ShowUnitsInProductionComplete(int.Parse(result), true);
            }
        }
        
    }

    /// <summary>
    /// By default, finished units are shown exactly like units in production.
    /// </summary>
    protected virtual void ShowUnitsInProductionComplete(int itemCode, bool fromInit) {
        
        ShowUnitsInProduction(itemCode, fromInit);
    }
     
    /// <summary>
    /// Shows the units in production with a unit id.
    /// </summary>
    /// <param name="itemCode">Item code.</param>
    protected void ShowUnitsInProduction(int itemCode, bool fromInit)
    { 
        
        int unitLevel;     

		if (unitFacade.HasLeveler(itemCode))
			unitLevel = unitFacade.GetUnitLevel(itemCode);
		else
			unitLevel = 1;

		ProducingTotalTime = Facade.StateTransitionTimeById(Id, ItemStates.GetState("Producing", itemCode.ToString() + "-" + unitLevel));
        
        int quantity = GetProductionRewardCount(itemCode);
        

        ProduceUnits(itemCode, quantity, fromInit);
    }

    /// <summary>
    /// Reads "itemCode", the key HandleOnApplyCard puts into its TaskParameterList; unlike the
    /// overload above, it always passes fromInit as false.
    /// </summary>
    protected virtual void ShowUnitsInProduction(TaskParameterList parameters)
    {
        int itemCode = parameters.GetParameterValue<int>("itemCode");

        int unitLevel;

		if (unitFacade.HasLeveler(itemCode))
			unitLevel = unitFacade.GetUnitLevel(itemCode);
		else
			unitLevel = 1;

		ProducingTotalTime = Facade.StateTransitionTimeById(Id, ItemStates.GetState("Producing", itemCode.ToString() + "-" + unitLevel));
        
        int quantity = GetProductionRewardCount(itemCode);

        ProduceUnits(itemCode, quantity, false);

    }



    /// <summary>
    /// Left empty here; subclasses place the produced units.
    /// </summary>
    protected virtual void ProduceUnits(int itemCode, int quantity, bool fromInit)
    {
    }

    protected virtual int GetUnitUnlockLevel(int unitItemCode)
    {
        return -1;
    }

    protected string GetUnitUnlockBuilding(int unitItemCode)
    {
        return string.Empty;
    }

    /// <summary>
    /// Gets the next level unlock item codes.
    /// </summary>
    protected List<int> GetNextLevelUnlockItemCodes()
    {
        var unlockedActions = Facade.GetCurrentStateActions(Id);

        int transformItemCode = Facade.GetTransformItemCode(Id);
        var transformActions = Facade.GetStateActionsByCode(transformItemCode, "Waiting");

        List<int> result = new List<int>();

        foreach (string key in transformActions.Keys)
        {
            if (key.Contains("build") && !unlockedActions.ContainsKey(key))
            {
                string itemCodeParam;
                if (ItemActions.TryGetActionParam(key, out itemCodeParam))
                    result.Add(int.Parse(itemCodeParam));
             
            }
        }

        return result;
    }
	
    protected virtual int GetUnitMaxLevel(int code)
    {
        return Facade.GetUnitMaxLevel(code);
    }

    /// <summary>
    /// Defaults to the first card; subclasses can remember a position across popups.
    /// </summary>
    protected virtual int GetStoredCardIndex()
    {
        return 0;
    }

    protected virtual void SetStoredCardIndex(int cardId)
    {
    }

    /// <summary>
    /// Removes the no-interaction component if present, then enables the first collider found in
    /// the unit's children, counting inactive ones.
    /// </summary>
    protected void ActivateUnitCollider(GameObject unit)
    {
        TownNoInteractionStrategy noInteraction = unit.GetComponent<TownNoInteractionStrategy>();
        if (noInteraction != null)
        {
            UnityEngine.Object.Destroy(noInteraction);
        }

        // reactivate the collider
        Collider collider = unit.GetComponentInChildren<Collider>(true);
        if (collider != null)
        {
            collider.enabled = true;
        }
    }
}
