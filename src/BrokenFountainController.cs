/*
 * Drives a producer building through its waiting, purchase, producing and ready states, choosing
 * view animations, particle effects and popups for each. The per-state methods act on their first
 * frame in a state, start or stop looping idle-motion coroutines, and spawn gem particles when the
 * animator reports "left" or "right" events. All visual work goes to TaskConfiguredManager as a
 * task name plus an anonymous argument object, with anchors taken from viewController. On enter,
 * the Waiting state opens a try popup whose confirmation interacts with the facade and starts the
 * turn-on sequence, while WaitingPurchase opens a billing product instead.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Controller;
using Calnorex.Game.Facades.Billing;
using Calnorex.Game.Tasks.Misc;
using UnityEngine;

public class BrokenFountainController : ProducerController
{
    /// <summary>
    /// Transforms handed to the spawn tasks as the effects to create; ShowFinishAnimation removes
    /// what they produced by clearing their anchors.
    /// </summary>
    private Transform ShellFX;
    private Transform WaterFX;
    private Transform WaterSwoshFX;
    private Transform ActivationFx;
    private Transform GemFx;
    private Transform IdleFx;
    /// <summary>
    /// Assigned in ListenAnimationEvents; its callback routes gem events to SpawnGems.
    /// </summary>
    protected AnimationEventController eventController;
    protected GameBillingFacade BillingFacade { get; set; }
    protected TaskConfiguredManager TaskConfiguredManager { get; set; }
    protected PopupManager PopupManager { get; set; }

    public override Dictionary<string, object> LocReplaceObj
    {
        get
        {
            // Keeps the info card's replacement values but forces "infoId" to "Description",
            // overwriting whatever the card supplied.
            Dictionary<string, object> dictionary = CreateInfoCard().GetLocReplaceObject();
            dictionary["infoId"] = "Description";
            return dictionary;
        }
    }

    public override bool IsAccelerable { get { return false; } }
    public override bool IsEnterable { get { return false; } }

    public override void Enter()
    {
        base.Enter();
        // StateWaitingPurchase polls this trigger and calls OnEnter, which opens the buy popup in
        // that state.
        fsm.SetTrigger("enter");
    }

    private void SpawnGems(string side)
    {
        // Any side other than "right" or "left" leaves the anchor null, and the task below still
        // runs with it.
        Transform transform = null;
        switch (side)
        {
            case "right":
                transform = viewController.GetAnchor("gemFxRight");
                break;
            case "left":
                transform = viewController.GetAnchor("gemFxLeft");
                break;
        }

        TaskConfiguredManager.Execute("FountainSpawnParticles", new { anchor = transform, prefab = GemFx }, string.Empty);
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        // Only these two states open a popup; every other state gets just the base handling.
        if (CurrentStateName == "Waiting")
        {
            ShowTryPopup();
        }
        else if (CurrentStateName == "WaitingPurchase")
        {
            ShowBuyPopup();
        }
    }

    protected override ITask GetReadyTask()
    {
        var productInfo = GetProductInfo();
        // Floats the product icon, with the product-info quantity, from the "product" anchor.
        return new GameLevitateIconTask(productInfo.iconName, productInfo.atlasName, viewController.GetAnchor("product"), productInfo.quantity, InteractionStrategy);
    }

    protected override void Init()
    {
        base.Init();

        // Must run before animation events can be handled; it replaces any callback already set on
        // the event controller.
        this.ListenAnimationEvents();

        // A positive transformedCode plays the full turn-on sequence; otherwise the pose matches
        // the saved state, so Waiting gets "OffIdle01" and WaitingPurchase "OnIdle01".
        if (transformedCode > 0)
        {
            ShowStartAnimation();
        }
        else
        {
            if (CurrentStateName == "Waiting")
            {
                TaskConfiguredManager.Execute("FountainOff", new { animation = "OffIdle01", viewController }, string.Empty);
            }
            else if (CurrentStateName == "WaitingPurchase")
            {
                TaskConfiguredManager.Execute("FountainOff", new { animation = "OnIdle01", viewController }, string.Empty);
            }
        }
    }

    protected override void ItemConfigured()
    {
        base.ItemConfigured();

        if (CurrentStateName == "Waiting" || CurrentStateName == "WaitingPurchase")
        {
            viewController.PlayAnimation("OffIdle01");
        }
        else if (CurrentStateName == "Producing")
        {
            viewController.PlayAnimation("OnIdle01");
        }
    }

    private void CreateIdleFx()
    {
        // The child-count check keeps repeated calls from stacking a second effect on the same
        // anchor.
        if (viewController.GetAnchor("idleFx").childCount <= 0)
        {
            TaskConfiguredManager.Execute("FountainSpawnFx", new { path = "Particles/fountainIdleFx", anchor = viewController.GetAnchor("idleFx"), prefab = IdleFx }, string.Empty);
        }
    }

    private void CreateReady()
    {
        if (viewController.GetAnchor("producingFx").childCount <= 0)
        {
            TaskConfiguredManager.Execute("FountainSpawnFx", new { path = "Particles/fountainProducingFx", anchor = viewController.GetAnchor("producingFx"), prefab = IdleFx }, string.Empty);
        }
    }

    protected override void StateProducing()
    {
        if (fsm.FirstTimeInState())
        {
            // StopAllCoroutines ends an OffMovingAnimation loop left from Waiting, so only the
            // on-motion loop runs; effects from an earlier Ready pass are cleared first.
            StopAllCoroutines();
            UnityUtils.DestroyChildren(viewController.GetAnchor("producingFx"));
            CreateIdleFx();
            StartCoroutine("OnMovingAnimation");
        }
        // Runs on every frame in this state, polling the view for gem events alongside the
        // animator callback.
        if (viewController.GetAnimationEvent("left"))  SpawnGems("left");
        if (viewController.GetAnimationEvent("right")) SpawnGems("right");

        base.StateProducing();
    }

    protected override void StateWaiting()
    {
        if (fsm.GetTrigger("activate"))
        {
        }

        if (fsm.FirstTimeInState())
        {
            // Starts the off-motion loop once per entry into Waiting.
            StartCoroutine("OffMovingAnimation");
        }


        base.StateWaiting();
    }

    protected void StateReadyToWaitingPurchase()
    {
        ShowFinishAnimation();
    }

    protected void StateWaitingPurchase()
    {
        if (fsm.GetTrigger("enter"))
        {
            // On Enter
            OnEnter();
        }

        if (fsm.GetTrigger("activate"))
        {
        }

        if (fsm.FirstTimeInState())
        {
            // Once per entry, it clears the ready effect, tears down the turn-on effects and
            // starts the off-motion loop.
            UnityUtils.DestroyChildren(viewController.GetAnchor("producingFx"));
            ShowFinishAnimation();
            StartCoroutine("OffMovingAnimation");
        }

        if (viewController.GetAnimationEvent("left"))
        {
            SpawnGems("left");
        }

        if (viewController.GetAnimationEvent("right"))
        {
            SpawnGems("right");
        }


    }

    protected override void StateReady()
    {

        base.StateReady();

        // On the first frame, it stops the motion loop, shows the producing effect if none is
        // present and removes the idle effect.
        if (fsm.FirstTimeInState())
        {
            StopAllCoroutines();
            CreateReady();
            UnityUtils.DestroyChildren(viewController.GetAnchor("idleFx"));

        }

        if (fsm.GetTrigger("activate"))
        {
        }

        if (viewController.GetAnimationEvent("right"))
        {
            Debug.Log("triggerRight");
        }
    }

    protected override void ShowRewards(IEnumerable<ITradeValue> tradeValues)
    {
        // The base rewards are shown first, then the single pay animation "OnPay01" plays.
        base.ShowRewards(tradeValues);

        // Play onpay animation
        TaskConfiguredManager.Execute("FountainCollect", new { animation = "OnPay01", viewController }, string.Empty);
    }

    #region View animations

    private void ShowStartAnimation()
    {
        // Each anchor travels with its effect so the task can place it; ShowFinishAnimation later
        // clears these same five anchors.
        TaskConfiguredManager.Execute("FountainTurnOn", new
        {
            animation = "TurnOn",
            viewController,
            shellAnchor = viewController.GetAnchor("shellFx"),
            shellFx = ShellFX,
            waterAnchor = viewController.GetAnchor("waterFx"),
            waterFx = WaterFX,
            waterSwoshAnchor = viewController.GetAnchor("waterSwoshFx"),
            waterSwoshFx = WaterSwoshFX,
            idleAnchor = viewController.GetAnchor("idleFx"),
            idleFx = IdleFx,
            activationAnchor = viewController.GetAnchor("activationFx"),
            activationFx = ActivationFx
        }, string.Empty);
    }

    private void ShowFinishAnimation()
    {
        // The effect children are destroyed before the turn-off animation so none of the turn-on
        // effects outlive it.
        UnityUtils.DestroyChildren(viewController.GetAnchor("shellFx"));
        UnityUtils.DestroyChildren(viewController.GetAnchor("waterFx"));
        UnityUtils.DestroyChildren(viewController.GetAnchor("waterSwoshFx"));
        UnityUtils.DestroyChildren(viewController.GetAnchor("idleFx"));
        UnityUtils.DestroyChildren(viewController.GetAnchor("activationFx"));
        TaskConfiguredManager.Execute("FountainTurnOff", new { animation = "TurnOff", viewController }, string.Empty);
    }

    /// <summary>
    /// Every 60 seconds it plays the off-moving task and restarts itself by name, so the string
    /// must match the method name; StopAllCoroutines ends the loop.
    /// </summary>
    private IEnumerator OffMovingAnimation()
    {
        yield return new WaitForSeconds(60);
        TaskConfiguredManager.Execute("FountainOffMoving", new { viewController }, string.Empty);
        StartCoroutine("OffMovingAnimation");
    }

    private IEnumerator OnMovingAnimation()
    {
        yield return new WaitForSeconds(60);
        TaskConfiguredManager.Execute("FountainOnMoving", new { viewController }, string.Empty);
        StartCoroutine("OnMovingAnimation");
    }

    private void ListenAnimationEvents()
    {
        // Takes the first AnimationEventController on the animator or its children; if there is
        // none, the next line fails.
        eventController = viewController.Animator.GetComponentInChildren<AnimationEventController>();
        eventController.OnAnimationEvent = HandleOnAnimationEvent;

    }

    private void HandleOnAnimationEvent(string eventName)
    {
        // Event names other than "right" and "left" are ignored.
        switch (eventName)
        {
            case "right": SpawnGems("right"); break;
            case "left": SpawnGems("left"); break;
            default: break;
        }
    }

    #endregion View animations

    #region Popups

    protected void ShowBuyPopup()
    {
        // Rewards are read from the item this building transforms into, and the first non-XP stat
        // is passed to the billing product for Code.
        var transformedBuildingItemCode = Facade.GetTransformItemCode(Id);
        var stats = GetItemStatsRewards(transformedBuildingItemCode);
        BillingFacade.OpenProduct(Code, stats);
    }

    protected void ShowTryPopup()
    {
        var transformedBuildingItemCode = Facade.GetTransformItemCode(Id);
        var stats = GetItemStatsRewards(transformedBuildingItemCode);
        var popup = PopupManager.Create<BuyFountainPopup>("BuyFountainPopup", null);
        // OnApply is wired before Show, so confirming the popup runs OnConfirmTry.
        popup.OnApply = OnConfirmTry;
        popup.SetData(stats, true);
        PopupManager.Show(popup);
    }

    private void OnConfirmTry()
    {
        // Only a successful "press" interaction plays the turn-on sequence; on failure nothing
        // changes here.
        var result = Facade.TryInteract(Id, "press");

        if (result.Success)
        {
            ShowStartAnimation();
        }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Reads the rewards for state "Ready" and action "press" and returns the first stat reward
    /// that is not XP; for example, [XP stat, other stat] returns the other stat, while null, empty
    /// or XP-only rewards return null.
    /// </summary>
    private ItemInfo GetItemStatsRewards(int upgradedBuildingItemCode)
    {
        var itemRewards = Facade.GetItemRewards(upgradedBuildingItemCode, "Ready", "press");

        if (itemRewards != null && itemRewards.Count > 0)
        {
            foreach (var info in itemRewards)
            {
                if (info is StatTradeValueInfo)
                {
                    var tradeValue = info as StatTradeValueInfo;

                    if (tradeValue.name != StatUnit.Xp.Name)
                    {
                        return info;
                    }
                }
            }
        }

        return null;
    }

    #endregion
}
