/*
 * Storage buildings cache the storage name, its limit counter and the stockable item definitions
 * once the item is configured. One can be entered only when the facade allows it and that cached
 * list is non-empty, and it cannot be entered while producing. Entering shows the storage popup, a
 * no-op here that subclasses such as SpellsStorageController override, only if some stocked item
 * has a positive quantity; otherwise an IsEmpty grid label appears. The info card reports the used
 * and full capacity of the named storage.
 */
using Calnorex.Commons.Controllers;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Events.Stocks;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.UI.Parts.Cards;
using UnityEngine;
using System.Collections.Generic;

public class StorageBuildingController : BuildingController
{
    protected IList<ItemDefinition> stockedItems;
    protected int storageCounter;
    protected string storageName;
        
    public GameStockFacade StockFacade { protected get; set; }
        
    
    public override bool IsEnterable
    {
        get
        {
            return Facade.IsEnterable(Id) && HasMultipleStockedItems;
        }
    }

    /// <summary>
    /// True for a list with at least one item; a null list before ItemConfigured runs counts as
    /// false.
    /// </summary>
    protected bool HasMultipleStockedItems
    {
        get
        {
            return stockedItems != null && stockedItems.Count > 0;
        }
    }

    public override bool CanEnter
    {
        get { return !IsProducing; }
    }
    
        
    protected override void SetAnimPlayerState(int state)
    {
        // The base animation call runs only when an animator exists, but the SELECTED anchor, if
        // present, is toggled either way and is active only in STATE_OPEN.
        if (viewController.Animator != null)
        {
            base.SetAnimPlayerState(state);
        }

        var selectedAnchor = viewController.TryGetAnchor(SELECTED);
        if (selectedAnchor != null)
        {
            selectedAnchor.gameObject.SetActive(state == STATE_OPEN);
        }
    }

    public void ShowSelection(bool enabled)
    {
        SetAnimPlayerState(!enabled ? STATE_IDLE : STATE_OPEN);
    }

    protected override void ItemConfigured()
    {
        base.ItemConfigured();

        // The storage name is fetched first because the counter and stocked-item lookups are keyed
        // by it.
        storageName = StockFacade.GetStorageNameById(Id);
        storageCounter = StockFacade.GetStorageLimitCounter(storageName);
        stockedItems = StockFacade.GetStockeableByStorageName(storageName);
        ShowSelection(false);
    }


        
    protected override void OnEnter()
    {
        if (CanShow())
        {
            base.OnEnter();
            ShowStoragePopup();
        }
    }

    private bool CanShow()
    {
        var stockableItems = StockFacade.GetStockeableByStorageName(storageName);

        var total = 0;
        // Returns as soon as the running total becomes positive; for example, quantities 0, 0, 3
        // return true at the third item, and an empty list goes straight to the IsEmpty label.
        foreach (ItemDefinition item in stockableItems)
        {
            total += Facade.GetItemStockQuantityByCode(item.Code);
            if (total > 0)
            {
                return true;
            }
        }

        var notificationManager = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Game.Alerts.NotificationManager>("notificationManager");
        string viewName = Facade.GetViewDefinitionById(Id).Name;
        notificationManager.ShowGridLabel(viewName + "IsEmpty", GetPosition());
        return false;
    }

    protected override void OnTransform()
    {
        base.OnTransform();

        // After the base transform, an IncreaseStorageEventArgs event is dispatched with this
        // controller as sender.
        Context.Instance.GetObject<BasicEventManager>("basicEventManager").Dispatch(this, new IncreaseStorageEventArgs());
    }

    protected virtual void ShowStoragePopup()
    {
    }

    protected virtual ICardStockable CreateCardModel(int itemCode, ViewDefinition viewDefinition)
    {
        return new InventoryCardModel(itemCode, viewDefinition, StockableCardMode.Storage, Calnorex.Game.Models.Cards.ButtonType.Prepare, 0);
    }
        
    protected override ICard CreateInfoCard()
    {
        var usedCapacity = StockFacade.GetStorageUsedCapacity(storageName);
        int? maxStock = GetMaxStock();

        // Value throws InvalidOperationException if GetMaxStock returns null.
        int maxStockValue = maxStock.Value;

        var viewDef = Facade.GetViewDefinitionById(Id);
        var lastTransform = Facade.GetViewDefinition(Facade.GetLastTransformItemCode(Id));
        var lastTransformLevel = lastTransform.Level;

        return BuildingInfoCard.Create(null, viewDef, Facade.GetCurrentLevelUpgrade(Id), lastTransformLevel, usedCapacity, maxStockValue);
    }

    protected override int? GetMaxStock()
    {
        return StockFacade.GetStorageFullCapacity(storageName);
    }

    protected override int? GetUpgradedMaxStock()
    {
        return StockFacade.GetStorageNextLevelCapacity(GetCurrentBuildingItemCode());
    }
}   
