/*
 * Runs the spell tower through its waiting, producing and ready states, switching the idle,
 * producing and collect effect anchors whenever the animation state changes. Applying a card from
 * the spell selector popup tries a build interaction for that item code; on success production
 * starts and the popup closes, and the start sound is queued for the next animation state change.
 * In the ready state an "activate" trigger tries a "press" interaction, whose rewards fly as icons
 * to a row centred on the HUD while the collect effect is armed. The selected card index is
 * static, so all towers share it.
 */
using Calnorex.Commons.Contexts;
 using Calnorex.Commons.Facades.Results;
 using Calnorex.Commons.Facades.Items;
 using Calnorex.Commons.Sounds;
 using Calnorex.Game.Facades.Stocks;
 using Calnorex.Game.Items;
 using Calnorex.Game.Models.Cards;
 using Calnorex.Game.Models.Users;
 using Calnorex.Game.UI;
 using Calnorex.Game.UI.Parts.Cards;
 using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Facades.Commands.Delegate;

public class SpellsTowerController : WorkshopController
{
    /// <summary>
    /// Static, so every spell tower instance shares one remembered card index, which starts at 0
    /// and persists between popups.
    /// </summary>
    private static int lastCardId;
    /// <summary>
    /// Raised by ActivateSuccesfull and cleared by the next SetAnimPlayerState, so the collect
    /// effect is switched on for one state change only.
    /// </summary>
    private bool showCollect = false;
    /// <summary>
    /// Raised just before the build interaction is tried, and cleared once SetAnimPlayerState has
    /// played the start sound.
    /// </summary>
    private bool shouldPlayStartSound = false;
    private InterpretSoundEvent interpretSoundEvent;
    private TaskConfiguredManager taskConfiguredManager; 

    protected override void Init()
    {
        base.Init();
        buttonActionType = ButtonType.Prepare;
        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
    }

    /// <summary>
    /// This override and the next two have empty bodies, so these steps do nothing for this tower.
    /// </summary>
    protected override void SetVisibleAnchors()
    {
    }

    protected override void TestAnchors()
    {

    }

    protected override void ProduceUnits(int itemCode, int quantity, bool fromInit)
    {
    }

    protected override void StateWaiting()
    {
        base.StateWaiting();

        if (fsm.FirstTimeInState())
        {
            SetAnimPlayerState(STATE_IDLE);
        }
    }

    protected override void SetAnimPlayerState(int state)
    {
        base.SetAnimPlayerState(state);

        // IdleFx is on only in STATE_IDLE; both producing effects are on in any other state,
        // including STATE_OPEN.
        viewController.GetAnchor("IdleFx").gameObject.SetActive(state == STATE_IDLE);
        viewController.GetAnchor("ProducingFx").gameObject.SetActive(state != STATE_IDLE);
        viewController.GetAnchor("ProducingBaseFx").gameObject.SetActive(state != STATE_IDLE);
        // The collect effect follows showCollect, which is then reset, so the following state
        // change turns it off again.
        viewController.GetAnchor("CollectFx").gameObject.SetActive(showCollect);
        showCollect = false;

        if (shouldPlayStartSound)
        {
            interpretSoundEvent.NotifyEvent("Select", "SpellTower.Start");
            shouldPlayStartSound = false;
        }
    }

    protected override void StateProducing()
    {
        base.StateProducing();

        if (fsm.FirstTimeInState())
        {
            SetAnimPlayerState(STATE_OPEN);
        }
    }

    protected override void StateReady()
    {
        if (fsm.FirstTimeInState())
        {
            SetAnimPlayerState(STATE_OPEN);
        }

        // StartReady runs only while isReadyForAction is false, so repeated calls in the ready
        // state start it once.
        if (!isReadyForAction)
        {
            isReadyForAction = true;
            InteractionStrategy.StartReady();
        }

        // A new ready icon task is started when none exists or the previous one has stopped
        // running; it runs in LateUpdate for the current world.
        if (readyIcon == null || !readyIcon.Running)
        {
            readyIcon = this.TaskManager.Execute(GetReadyTask(), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate, worldSwitcher.CurrentWorldId);
        }

        if (fsm.GetTrigger("activate"))
        {
            // Rewards and icon removal happen only when the press succeeds; a failed press leaves
            // the icon running.
            var result = Facade.TryInteract(Id, "press", new OperationFlag[0]);
            if (result.Success)
            {
                ActivateSuccesfull(result.Rewards);
                if (readyIcon != null)
                {
                    readyIcon.Cancel();
                    readyIcon = null;
                }
            }
        }
    }

    protected override void ActivateSuccesfull(IEnumerable<ITradeValue> tradeValues)
    {
        ShowRewards(tradeValues);
        interpretSoundEvent.NotifyEvent("Select", "UnitProducer.Ready");
        showCollect = true;
    }

    protected override void ShowRewards(IEnumerable<ITradeValue> tradeValues)
    {
        var items = new List<ItemInfo>(Facade.GetRewardsItemInfos(tradeValues));    
        var replacement = new Dictionary<string, string>();
        replacement.Add("teamId", Team.Blue.ToString());
        ShowRewards(viewController.GetAnchor("center").position, items.ToArray(), replacement);        
    }

    /// <summary>
    /// Places icons in a row centred on the HUD, 0.5 apart: with three items the offset is
    /// -0.5*(3-1)/2 + 0.5*i, giving -0.5, 0 and 0.5. Items with a null icon name are skipped
    /// without advancing i, while length still counts them.
    /// </summary>
    private void ShowRewards(Vector3 sourcePosition, ItemInfo[] itemsInfo, Dictionary<string, string> teamReplacement)
    {
        var layerManager = CameraControllerProxy.Instance.GetLayerManager();
        var worldSwitcher = Calnorex.Commons.Injection.Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
        var localHUD = worldSwitcher.CurrentHud;
        int i = 0;
        int length = itemsInfo.Length;
        const float deltaX = 0.5f;
        foreach (var itemInfo in itemsInfo)
        {
            if (itemInfo.iconName == null)
            {
                continue;
            }
            var iconName = NameResolver.Resolve(itemInfo.iconName, teamReplacement);
            var targetScreenPosition = localHUD.GetCenterPosition() + Vector3.right * (-deltaX * (length-1) / 2 + deltaX * i);
            Vector3 localizedPosition = Vector3.zero;

            // Each icon starts the configured FlySpellReward task from the center anchor's world
            // position to its HUD slot, with the Collect sound.
            taskConfiguredManager.Execute("FlySpellReward", new
                {
                    icon = iconName,
                    atlas = itemInfo.atlasName,
                    amount = itemInfo.quantity.ToString(),
                    source = sourcePosition,
                    target = targetScreenPosition,
                    position = localizedPosition,
                    uiPanel = layerManager.hudPanel,
                    particleName = "xp_particle_explosion",
                    collectSound = "Collect",
                    localizedName = itemInfo.name
                }
            );
            i++;
        }        
    }

    /// <summary>
    /// Starts from the info card's replacements, adds the producing unit's name only while
    /// producing, and always sets infoId to Description, replacing any existing value.
    /// </summary>
    public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
            var replaceObject = CreateInfoCard().GetLocReplaceObject();

            if (IsProducing)
            {
                var replaceObj = GetProductionRewardReplaceObj();
                replaceObject.Add("unitName", replaceObj["unitName"]);
            }
            
            replaceObject["infoId"] = "Description";

            return replaceObject;
        }
    }

    protected override Dictionary<string, object> GetProductionRewardReplaceObj()
    {
        string stateSuffix;
        // The current state's suffix names the production type: it selects the matching Ready
        // state and is parsed as an int, so a non-numeric suffix makes int.Parse throw.
        ItemStates.TryGetStateSufix(CurrentStateName, out stateSuffix);
        var readyState = ItemStates.GetState("Ready", stateSuffix);
        var productionType = int.Parse(stateSuffix);
        var definition = Facade.GetItemDefinitionById(Id);
        var buildingValue = Facade.GetRewardByCode(definition, readyState, ItemActions.Press, productionType);
        string stockableName = string.Empty;
        // Only stock and depot rewards supply a name; any other reward type leaves unitName as an
        // empty string.
        if (buildingValue is StockTradeValue)
        {
            stockableName = Facade.GetViewDefinition((buildingValue as StockTradeValue).Code).Name;
        }
        else if (buildingValue is DepotTradeValue)
        {
            stockableName = Facade.GetViewDefinition((buildingValue as DepotTradeValue).Code).Name;
        }

        Dictionary<string, object> replaceObject = new Dictionary<string, object>();
        replaceObject.Add("unitName", stockableName);

        return replaceObject;
    }

    protected override SelectorPopup CreatePopup()
    {
        return popupManager.Create<SpellSelectorPopup>("SpellSelector");
    }

    /// <summary>
    /// Lists unlocked units as Producing cards followed by locked ones as Locked cards, all tagged
    /// with the current building item code, and opens at the stored card index.
    /// </summary>
    protected override void ShowUnitsPopup()
    {
        LoadUnitsList();

        cardsPopup = CreatePopup();
        cardsPopup.OnApply = HandleOnApplyCard;
        cardsPopup.OnClose = HandleOnCloseCard;

        int currentBuildingItemCode = GetCurrentBuildingItemCode();

        foreach (var unit in unitsItemCodes)
        {
            var viewDefinition = Facade.GetViewDefinition(unit);
            cardsPopup.AddCardModel(CreateCardModel(unit, viewDefinition, StockableCardMode.Producing, currentBuildingItemCode));
        }

        foreach (var unit in lockedUnitsItemCodes)
        {
            var viewDefinition = Facade.GetViewDefinition(unit);
            cardsPopup.AddCardModel(CreateCardModel(unit, viewDefinition, StockableCardMode.Locked, currentBuildingItemCode));
        }

        cardsPopup.InitialCardIndex = GetStoredCardIndex();
        popupManager.Show(cardsPopup);
    }

    protected ICardStockable CreateCardModel(int itemCode, ViewDefinition viewDefinition,
                                                        StockableCardMode viewMode, int buildingCode)
    {
        return new InventoryCardModel(itemCode, viewDefinition, viewMode, ButtonType.Prepare, buildingCode);
    }

    protected override void HandleOnApplyCard(ICard card)
    {
        ICardStockable model = (ICardStockable)card;

        string action = ItemActions.GetAction(ItemActions.Build, model.ItemCode.ToString());

        var parameterList = new TaskParameterList();
        parameterList.AddParameter(new TaskParameter("itemCode", model.ItemCode));
        // Both postponement delegates use the same handler and item code, and that handler only
        // closes the popup.
        AbstractPostponementCommandDelegate postponementDelegate = new GenericPostponementCommandDelegate(HandlePostponementApplyCard, parameterList);
        AbstractPostponementCommandDelegate postponementNoResourcesDelegate = new GenericPostponementCommandDelegate(HandlePostponementApplyCard, parameterList);
        shouldPlayStartSound = true;

        InteractResult result = Facade.TryInteract(Id, action, postponementDelegate, postponementNoResourcesDelegate);

        if (result.Success)
        {
            HandleUnitsProduction(model.ItemCode);
            cardsPopup.Close();
        }
    }

    protected override void HandlePostponementApplyCard(TaskParameterList paramenters)
    {
        cardsPopup.Close();
    }

    protected override void SetStoredCardIndex(int cardId)
    {
        lastCardId = cardId;
    }

    protected override int GetStoredCardIndex()
    {
        return lastCardId;
    }

    protected override void ChangeCenterPosition()
    {

    }

    /// <summary>
    /// Keeps the vertical position the base gave the object but moves it to the center anchor's
    /// local x and z.
    /// </summary>
    protected override void PositionTopCenterAnchor(GameObject go)
    {
        base.PositionTopCenterAnchor(go);
        Vector3 position = viewController.GetAnchor("center").localPosition;
        position.y = go.transform.localPosition.y;
        go.transform.localPosition = position;
    }
}
