/*
 * Runs a production building's ready and producing states: producing passes the activate and
 * accelerate triggers to the item facade and handles upgrades, while ready floats an icon of the
 * product over the product anchor until activation. The icon task is kept in a field so it starts
 * once and is cancelled on activation or removal.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Tasks.Misc;

public class ProducerController : BuildingController {
    protected TaskStatus levitateIcon;

    protected override void Init() {
        base.Init();
        // GetReadyTask places the icon on the product anchor.
        viewController.TestHasAnchors("product");
    }

    protected override void StateProducing() {
        // The flag makes EndReady run once on entering this state, not on every call.
        if (isReadyForAction) {
            isReadyForAction = false;
            InteractionStrategy.EndReady();
        }

        if (fsm.GetTrigger("activate"))
            Facade.TryInteract(Id, "upgrade");

        if (fsm.GetTrigger("accelerate"))
            Facade.TryInteract(Id, "accelerate");

        if (fsm.GetTrigger("upgrade"))
            OnUpgrade();
    }

    protected override void StateReady() {
        if (!isReadyForAction) {
            isReadyForAction = true;
            InteractionStrategy.StartReady();
        }

        // Starting the task only while the field is null keeps one icon per ready period.
        if (levitateIcon == null)
            levitateIcon = TaskManager.Execute(GetReadyTask(), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate,
                                               string.Empty);

        if (fsm.TestTrigger("activate")) {
            // The icon is cancelled before the base ready handling, so the floating icon ends when
            // the building is activated.
            if (levitateIcon != null) {
                levitateIcon.Cancel();
                levitateIcon = null;
            }

            base.StateReady();
        }
    }

    protected override ITask GetReadyTask() {
        List<ItemInfo> rewards = Facade.GetItemRewards(Id, "press");

        // Throws when the building has no rewards for the press action, naming its item code.
        if (rewards.Count == 0)
            throw new Exception(string.Format("ProducerController with code '{0}' has not visual rewards.",
                                              Facade.GetItem(Id).Definition.Code));

        ItemInfo itemInfo = GetProductInfo();

        return new GameLevitateIconTask(itemInfo.iconName, itemInfo.atlasName, viewController.GetAnchor("product"),
                                        itemInfo.quantity, InteractionStrategy);
    }

    protected virtual void ReadyToProducing() {}

    protected ItemInfo GetProductInfo() {
        return GetProductInfo(GetCurrentBuildingItemCode());
    }
    
    /// <summary>
    /// Returns the first reward that is an item, or a stat other than XP. A list holding only XP
    /// yields null, as does an empty or null list.
    /// </summary>
    protected ItemInfo GetProductInfo(int itemCode) {
        List<ItemInfo> rewards = Facade.GetItemRewards(itemCode, "Ready", "press");

        if (rewards != null && rewards.Count > 0) {
            foreach (ItemInfo itemInfo in rewards) {
                if (itemInfo is ItemTradeValueInfo) {
                    return itemInfo;
                } else if (itemInfo is StatTradeValueInfo) {
                    StatTradeValueInfo stat = itemInfo as StatTradeValueInfo;

                    if (stat.stat.Name != StatUnit.Xp.Name)
                        return itemInfo;
                }
            }
        }

        return null;
    }

    public override List<ItemInfo> GetUpgradeCost() {
        int itemCode = GetCurrentBuildingItemCode();
        return Facade.GetItemCosts(itemCode, "Producing", "upgrade",
                                   new Calnorex.Commons.Contexts.BasicOperationContext());
    }

    protected override void Removing() {
        base.Removing();

        if (levitateIcon != null) {
            levitateIcon.Cancel();
            levitateIcon = null;
        }
    }
}
