/*
 * Provides the base controller for town buildings, driven by a state machine. Each state handler
 * reads fsm triggers, forwards them to the item facade through TryInteract or to the rewarding ads
 * facade, and toggles the interaction strategy's ready mode through the shared isReadyForAction
 * flag. Upgrading and upgrade-ready states show construction fences. Finishing an upgrade cancels
 * the ready icon, removes the fences, plays the upgrade effect, waits, then presses to transform
 * and shows the rewards. The class also supplies camera targeting, localization maps and cost
 * lists, with virtual hooks for subclasses.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Ads;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Town;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Effects;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils;

using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Stats;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Town;


public class BuildingController : FortressItemController, IScreenTargetable, IWorldTargetable
{
    //Injections
    protected PopupManager popupManager;
    protected GameUserStatsFacade userStatsFacade;
    protected ISwitchService SwitchService;
    protected RewardingAdsFacade RewardingAdsFacade;
    protected TutorialFacade TutorialFacade;

    //Local
    private BuildingFenceManager fenceManager;
    /// <summary>
    /// Status of the levitating ready icon; when it is null or no longer running, StateUpgradeReady
    /// launches a new one.
    /// </summary>
    protected TaskStatus readyIcon;
    /// <summary>
    /// Set by WaitAndTransform so StateUpgradeReady stops relaunching the ready icon during the
    /// transform delay.
    /// </summary>
    protected bool transforming;
    private TaskStatus selectedParticleStatus;
    protected TaskManager taskManager;

    /// <summary>
    /// Static, so one lazily built map is shared by every building instance.
    /// </summary>
    private static Dictionary<string, string> particlesMap = null;
    /// <summary>
    /// Unselect reads the "materials" parameter from this status.
    /// </summary>
    TaskStatus status;

    public Vector3 WorldPosition
    {
        get { return Center; }
    }

    public Vector2 GetScreenPosition(Vector3 offset)
    {
        ICameraController controller = CameraControllerProxy.Instance.GetController();
        // With no camera controller there is nothing to project through, so the origin is
        // returned.
        if (controller == null)
        {
            return Vector2.zero;
        }

        // The cast to Vector2 drops the depth component of the projected point.
        Vector2 output = (Vector2)controller.GetScreenPosition(WorldPosition + offset);
        return output;
    }

    public override bool IsInformable
    {
        get { return false; }
    }

    protected virtual bool UseFences
    {
        get { return true; }
    }

    /// <summary>
    /// Created on first use; fences attach to the "fences" anchor when the view has one, otherwise
    /// to the building's own GameObject.
    /// </summary>
    private BuildingFenceManager FenceManager
    {
        get
        {
            if (fenceManager == null)
            {
                var fencesTransform = viewController.TryGetAnchor("fences");
                fenceManager = new BuildingFenceManager((fencesTransform != null ? fencesTransform.gameObject : gameObject));
            }
            return fenceManager;
        }
    }

    private ViewDefinition ViewDefinition
    {
        get { return Facade.GetViewDefinition(Code); }
    }

    public override int Width
    {
        // Size is truncated toward zero, so a size of 2.9 gives a width of 2; Depth does the same
        // with Size.z.
        get { return (int)ViewDefinition.Size.x; }
    }

    public override int Depth
    {
        get { return (int)ViewDefinition.Size.z; }
    }

    /// <summary>
    /// Built on first read; the keys are item codes as strings plus the Credits stat name, each
    /// mapped to a collect particle name. The setter replaces the cache for all instances.
    /// </summary>
    private static Dictionary<string, string> ParticlesMap
    {
        get
        {
            if (particlesMap == null)
            {
                particlesMap = new Dictionary<string, string>();
                particlesMap.Add("5100", "Collect_Coin");
                particlesMap.Add(StatUnit.Credits.Name, "Collect_Gem");
                particlesMap.Add("5103", "Collect_Metal");
                particlesMap.Add("5101", "Collect_Food");
                particlesMap.Add("5102", "Collect_Wood");
            }
            return particlesMap;
        }
        set { particlesMap = value; }
    }

    public override Dictionary<string, object> ContextLocalizationObject
    {
        get
        {
            var context = new Dictionary<string, object>();
            context.Add("infoId", "Building");
            context.Add("itemName", ItemName);
            context.Add("level", ItemLevel);
            return context;
        }
    }

    public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
            // Extends the info card's map with the upgraded max stock (null in this class), an
            // action verb for the next view definition, and the upgrade time rounded down and
            // formatted with i18n. Dictionary.Add throws if the card map already holds one of
            // these keys.
            var context = CreateInfoCard().GetLocReplaceObject();
            context.Add("ugradedMaxStock", GetUpgradedMaxStock());
            context.Add("actionName", GetActionName(GetUpgradedViewDefinition().Name));

            I18n i18n = Context.Instance.GetObject<I18n>("i18n");
            var time = DateTimeHelper.RoundFloorFormat(UpgradingTotalTime, i18n);
            context.Add("upgradeTime", time);

            return context;
        }
    }

    /// <summary>
    /// The "Chest" check comes first, so a chest gets "Digup" even when broken. The name passed in
    /// is the upgraded definition's, while GetIsBroken checks the current Code.
    /// </summary>
    string GetActionName(string itemName)
    {
        if (itemName == "Chest")
        {
            return "Digup";
        }
        else if (GetIsBroken())
        {
            return "Build";
        }
        return "Upgrade";
    }

    public override bool IsAccelerable
    {
        get { return Facade.IsAccelerable(Id); }
    }

    public override bool IsAccelerableByAds
    {
        get
        {
            // When the initial tutorial is not complete or the switch is off, the result is false
            // without asking the facade.
            return TutorialFacade.InitialTutorialCompleted() && SwitchService.IsEnabled("rewardingAds.accelerateBuildings") ? Facade.IsAccelerableByAds(Id) : false;
        }
    }

    protected TownCharactersManager TownCharactersManager
    {
        get { return Context.Instance.GetObject<TownCharactersManager>("townCharactersManager");}
    }

    /// <summary>
    /// Seconds that WaitAndTransform waits between the upgrade effect and the press.
    /// </summary>
    protected virtual float waitForTransformTime 
    {
        get { return 1.5f; }
    }

    public override void Select()
    {
    }

    public override void Unselect()
    {
        // Only acts when selected. The "materials" parameter from status is passed on to the
        // Unhighlight task together with this GameObject.
        if (IsSelected)
        {
            base.Unselect();

            var parameters = new TaskParameterList();
            parameters.AddParameter(new TaskParameter("gameObject", gameObject));
            parameters.AddParameter(status.Parameters.GetParameter("materials"));
            taskManager.Execute(new Unhighlight(parameters), worldSwitcher.CurrentWorldId);
        }
    }

    public override float GetTargetZoom()
    {
        // Worked example: width 3, depth 3, height 3 give value 3 and t = 3 / 15 = 0.2, so the
        // zoom is 5 + 0.2 × 15 = 8. Lerp clamps t, so an average size of 15 or more yields 20, and
        // the zoom is 5 plus the average below that.
        float value = (Width + Depth + Height) / 3f;

        float minRange = 5f;
        float maxRange = 20f;
        float t = value / (maxRange - minRange);
        float result = Mathf.Lerp(minRange, maxRange, t);

        return result;
    }

    protected override void Init()
    {
        base.Init();

        taskManager = Context.Instance.GetObject<TaskManager>("taskManager");

        // A positive transformedCode plays the upgraded animation as soon as the building is set
        // up.
        if (transformedCode > 0)
        {
            ShowUpgradedFX();
        }
    }

    protected virtual void ChangeCenterPosition()
    {
        // Default behaviour, center is on the center of the defintion lot area (an x, z factor on the ground of the building)
        viewController.GetAnchor("center").localPosition = Vector3.zero;
    }

    protected override void ItemConfigured()
    {
        base.ItemConfigured();

        // The center anchor is reset before the top-center anchor is added under the view. Fences
        // are created when the item is configured already upgrading or upgrade-ready, so a
        // building loaded mid-upgrade shows them; HasFence prevents duplicates.
        ChangeCenterPosition();
        AttachTopCenterAnchor();

        if (IsUpgrading)
        {
            if (!FenceManager.HasFence && UseFences)
            {
                FenceManager.CreateFences(Width, Depth);
            }
        }
        else if (IsUpgradeReady)
        {
            if (!FenceManager.HasFence && UseFences)
            {
                FenceManager.CreateFences(Width, Depth);
            }
        }
    }

    protected void AttachTopCenterAnchor()
    {
        // Each call adds a new child named "topCenterAnchor" and registers it as "topCenter",
        // which GetReadyTask later looks up.
        var anchorGO = new GameObject("topCenterAnchor");
        anchorGO.transform.parent = viewController.transform;
        PositionTopCenterAnchor(anchorGO);
        ViewAnchor anchor = anchorGO.AddComponent<ViewAnchor>();
        anchor.Name = "topCenter";
        viewController.SetAnchor(anchor.Name, anchor.transform);
    }

    protected virtual void PositionTopCenterAnchor(GameObject go)
    {
        ViewDefinition def = Facade.GetViewDefinitionById(Id);
        // The anchor's height comes from the view definition for this Id.
        go.transform.localPosition = new Vector3(0, def.GetHeight(Id), 0);
    }

    #region State handlers

    protected virtual void StateWaiting()
    {
        // Ready mode is left once per entry, and the flag keeps EndReady from being called again.
        if (isReadyForAction)
        {
            isReadyForAction = false;
            InteractionStrategy.EndReady();
        }

        // Upgrade is checked first; the enter trigger is only read when upgrade is not set.
        if (fsm.GetTrigger(Trigger.upgrade))
        {
            OnUpgrade();
        }
        else if (fsm.GetTrigger(Trigger.enter))
        {
            OnEnter();
        }
    }

    protected virtual void OnUpgrade()
    {
        // The result arrives through the callback, so this method returns before the upgrade is
        // known to succeed.
        if (InUpgradeState)
        {
            Facade.TryInteract(Id, Trigger.upgrade, HandleTryUpgradeResult);
        }
    }

    protected void HandleTryUpgradeResult(bool success) 
    {
        // Only a successful upgrade plays the hammer sound; a failure is silent.
        if(success)
        {
            var interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
            interpretSoundEvent.NotifyEvent("FX", "Hammer");
        }
    }

    protected virtual void OnEnter()
    {
    }

    protected virtual void StateUpgrading()
    {
        // Construction characters are started only on the first pass through this state.
        if (fsm.FirstTimeInState())
        {
            TownCharactersManager.StartConstructing(this);
        }

        if (isReadyForAction)
        {
            isReadyForAction = false;
            InteractionStrategy.EndReady();
        }

        // Checked on every pass, so fences reappear if they are missing while upgrading.
        if (!FenceManager.HasFence && UseFences)
        {
            FenceManager.CreateFences(Width, Depth);
        }

        // These triggers are checked independently, so several can act in one pass.
        if (fsm.GetTrigger(Trigger.activate))
        {
            Debug.Log("upgrading activate");
        }
        if (fsm.GetTrigger(Trigger.accelerate))
        {
            Facade.TryInteract(Id, Trigger.accelerate);
        }
        if (fsm.GetTrigger(Trigger.accelerateByAds))
        {
            RewardingAdsFacade.DoRewardingAdsAction(Id);
        }
        if (fsm.GetTrigger(Trigger.enter))
        {
            OnEnter();
        }
    }

    protected virtual void StateUpgradeReady()
    {
        if (!transforming)
        {
            // While a transform is under way the icon is not relaunched. The icon task runs in the
            // LateUpdate loop of the current world.
            if (readyIcon == null || !readyIcon.Running)
            {
                readyIcon = TaskManager.Execute(GetReadyTask(), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate, worldSwitcher.CurrentWorldId);
            }
        }

        if (!isReadyForAction)
        {
            isReadyForAction = true;
            InteractionStrategy.StartReady();
        }

        // The icon is cancelled and fences are removed before the press check, so they are gone
        // even when CanInteract fails.
        if (fsm.GetTrigger(Trigger.activate))
        {
            if (readyIcon != null)
            {
                readyIcon.Cancel();
                readyIcon = null;
            }
            FenceManager.RemoveFences();

            if (Facade.CanInteract(Id, Trigger.press).Success)
            {
                // The coroutine is started by name. The press is checked here and then attempted
                // again after the wait.
                StartCoroutine("WaitAndTransform");
            }
        }
    }

    protected virtual IEnumerator WaitAndTransform()
    {
        // The upgrade effect plays before the delay, and the flag is set so the ready icon is not
        // relaunched meanwhile. Rewards and OnTransform follow only a successful press.
        ShowUpgrade();

        transforming = true;
        yield return new WaitForSeconds(waitForTransformTime);
        InteractResult result = Facade.TryInteract(Id, Trigger.press);
        if (result.Success)
        {
            ShowRewards(result.Rewards);
            OnTransform();
        }
    }

    protected virtual void OnTransform() // called by WaitAndTransform(), after a successful transform
    {
    }

    protected virtual void StateProducing()
    {
        // Behaves like the upgrading state but without fences, character construction or the enter
        // trigger.
        if (isReadyForAction)
        {
            isReadyForAction = false;
            InteractionStrategy.EndReady();
        }

        if (fsm.GetTrigger(Trigger.activate))
        {
            Debug.Log("producing activate");
        }
        if (fsm.GetTrigger(Trigger.accelerate))
        {
            Facade.TryInteract(Id, Trigger.accelerate);
        }
        if (fsm.GetTrigger(Trigger.accelerateByAds))
        {
            RewardingAdsFacade.DoRewardingAdsAction(Id);
        }
    }

    public override void OfferAccelerateByAds()
    {
        RewardingAdsFacade.OfferRewardingAds(Id);
    }
    
    protected virtual void StateReady()
    {
        // Ready mode is entered once per entry. Activating presses the building, and on success
        // shows the rewards and returns the camera.
        if (!isReadyForAction)
        {
            isReadyForAction = true;
            InteractionStrategy.StartReady();
        }

        if (fsm.GetTrigger(Trigger.activate))
        {
            InteractResult result = Facade.TryInteract(Id, Trigger.press);
            if(result.Success)
            {
                ShowRewards(result.Rewards);
                RestoreFocus();
            }
        }
    }

    /// <summary>
    /// The camera that focused on the building to act on it goes back where it was.
    /// </summary>
    protected void RestoreFocus()
    {
        // The as-cast means strategies of other types are skipped silently.
        TownInteractionStrategy strategy = InteractionStrategy as TownInteractionStrategy;
        if (strategy != null)
            strategy.RestorePreviousZoom();
    }

    protected virtual ITask GetReadyTask()
    {
        // Requires the "topCenter" anchor that ItemConfigured attaches.
        var anchor = viewController.GetAnchor("topCenter");
        return new GameLevitateReadyIconTask(anchor, InteractionStrategy);
    }

    protected virtual void ShowRewards(IEnumerable<ITradeValue> tradeValues)
    {
        // Shows the reward burst at the center anchor's position for the blue team, then a
        // CollectFX particle on that anchor.
        var itemInfos = new List<ItemInfo>(Facade.GetRewardsItemInfos(tradeValues));

        var parameters = new Dictionary<string, string>();
        parameters.Add("teamId", Team.Blue.ToString());

        var effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
        effectsManager.ShowRewards(viewController.GetAnchor("center").position, itemInfos.ToArray(), parameters);
        effectsManager.SpawnSingleParticle("CollectFX", viewController.GetAnchor("center"));
    }

    protected virtual void ShowUpgrade()
    {
        var effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
        // Falls back to "Building_Upgrade15" when the definition has no UpgradeFx. The effect is
        // spawned under the items root at the center position with a five-second duration, and an
        // upgrade sound follows.
        var selectedParticleStatus = effectsManager.SpawnSingleParticle(ViewDefinition.UpgradeFx == null ? "Building_Upgrade15" : ViewDefinition.UpgradeFx,
                ItemsRootController.Instance.transform,
                viewController.GetAnchor("center").position,
                false,    // tempParticle
                string.Empty,   // layer
                0,      // startDelay
                1,      // size
                5,      // duration
                true);  // animationAutoStart

        var interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        interpretSoundEvent.NotifyEvent("Upgrade", "Building");
    }

    protected virtual void ShowUpgradedFX()
    {
        itemAnimator.Upgraded();
    }

    protected virtual void WaitingToProducing()
    {
        Debug.Log("building WaitingToProducing");
    }

    protected virtual void ProducingToReady()
    {
        Debug.Log("building ProducingToReady");
    }

    #endregion

    protected virtual ICard CreateInfoCard()
    {
        // The level shown on the card comes from GetBuildingLevel, and the upgrade from the
        // facade's current level.
        int level = GetBuildingLevel();

        return BuildingInfoCard.
            Create(null, 
            Facade.GetViewDefinitionById(Id),
            Facade.GetCurrentLevelUpgrade(Id),
            level);
    }

    protected virtual int GetBuildingLevel() 
    {
        // Reads the level from the definition of the last transform item code, not the current
        // Code.
        return Facade.GetViewDefinition(Facade.GetLastTransformItemCode(Id)).Level;
    }

    public virtual BuildingUpgradeModel GetUpgradeModel()
    {
        return new BuildingUpgradeModel(this);
    }

    protected virtual ViewDefinition GetUpgradedViewDefinition() 
    {
        // Code of the item this building would transform into.
        var code = Facade.GetTransformItemCode(Id); ;

        return Facade.GetViewDefinition(code);
    }

    protected virtual void SetAnimPlayerState(int state)
    {
        viewController.Animator.SetInteger("state", state);
    }

    /// <summary>
    /// This class has no stock and returns null; subclasses with stock override this and
    /// GetUpgradedMaxStock.
    /// </summary>
    protected virtual int? GetMaxStock()
    {
        return null;
    }

    protected virtual int? GetUpgradedMaxStock() 
    {
        return null;
    }

    protected virtual bool GetIsBroken() 
    {
        return Facade.GetViewDefinition(Code).IsBroken;
    }

    protected virtual List<ItemInfo> GetUpgradeMissingCost()
    {
        return GetActionMissingCost("upgrade");
    }

    public virtual List<ItemInfo> GetUpgradeCost()
    {
        // The upgrade cost with builder entries removed.
        return RemoveBuilders(GetActionCost("upgrade"));
    }

    protected List<ItemInfo> RemoveBuilders(List<ItemInfo> costs) 
    {
        // Builds a new list in the original order and leaves the input unchanged; entries whose
        // type is "constructor" are dropped.
        var removedConstructosList = new List<ItemInfo>();
        foreach(var cost in costs)
        {
            if(cost.type != "constructor")
            {
                removedConstructosList.Add(cost);
            }
        }
        return removedConstructosList;
    }

    protected virtual List<ItemInfo> GetActionCost(string action) 
    {
        var code = this.GetCurrentBuildingItemCode();

        // Always uses the "Waiting" state key, whereas GetActionMissingCost uses the current state
        // name.
        var costList = Facade.GetItemCosts(code, "Waiting", action, new BasicOperationContext());
        return costList;
    }

    protected virtual int GetCurrentBuildingItemCode() 
    {
        return Facade.GetItemCode(Id);
    }

    protected virtual List<ItemInfo> GetActionMissingCost(string action) 
    {
        var code = this.GetCurrentBuildingItemCode();
        var itemDef = Facade.GetItemDefinition(code);
        var state = this.CurrentStateName;
        var costList = Facade.GetItemCosts(code, this.CurrentStateName, action, new BasicOperationContext());

        var missingTradeValueList = new List<ItemInfo>();
        // Item costs are compared with stock by code, and stat costs with the user's stat value;
        // other cost types are never reported. An entry is added whole: a cost of 10 against a
        // stock of 7 adds the entry with quantity 10, not 3.
        foreach(var cost in costList)
        {
            if(cost is ItemTradeValueInfo)
            {
                var itemTradeValueInfo = cost as ItemTradeValueInfo;
                var stock = Facade.GetItemStockQuantityByCode(itemTradeValueInfo.code);
                if(stock < itemTradeValueInfo.quantity)
                {
                    missingTradeValueList.Add(itemTradeValueInfo);
                }
            }
            else if(cost is StatTradeValueInfo)
            {
                var statTradeValueInfo = cost as StatTradeValueInfo;
                var value = userStatsFacade.GetValue(statTradeValueInfo.stat);
                if(value < statTradeValueInfo.quantity)
                {
                    missingTradeValueList.Add(statTradeValueInfo);
                }
            }
        }
        return missingTradeValueList;
    }
}
