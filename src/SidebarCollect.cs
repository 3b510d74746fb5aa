/*
 * Shows a slide-in panel with one slot per resource producer, where the player moves produced
 * resources into storage. Init fetches the shared services and parks the panel 850 units to the
 * right. Setup anchors the panel to the right screen edge, binds the four slot views and starts an
 * auto-close timer. BeforeShow slides the panel in and refreshes the slots. A collect press comes
 * back from a slot through OnCollectPressed, which either collects and animates that slot or
 * reports full storage through events. Close runs once per showing, stops the timer and invokes
 * OnClose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Facades.Producers;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Commons.Events;
using System;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Items;

public class SidebarCollect : Popup
{
    /// <summary>
    /// Seconds for both the slide-in tween (BeforeShow) and the slide-out tween (BeforeClose).
    /// </summary>
    private const float TWEEN_DURATION                              = 0.3f;
    /// <summary>
    /// Seconds without a collect press before WaitAndClose closes the popup. OnCollectPressed sets
    /// the counter back to zero.
    /// </summary>
    private const float TIME_TO_CLOSE                               = 30f;
    /// <summary>
    /// InitSlots binds index 0 to 3 to the slot objects named Gold, Food, Wood and Metal.
    /// UpdateSlots walks the same array, so the two stay aligned only while this order holds.
    /// </summary>
    public static readonly int[] PRODUCER_CODES                     = { 5100, 5101, 5102, 5103 };

    private ProducerFacade producerFacade;
    public GameObject Panel;
    public GameObject ItemPrefab;
    public UIGrid ItemGrid;
    /// <summary>
    /// Close calls this without a null check, so the owner must assign it before the popup can
    /// close.
    /// </summary>
    public System.Action OnClose;

    private InterpretSoundEvent interpretSoundEvent;
    private GameStockFacade stockFacade;
    private GameItemFacade itemFacade;
    private BasicEventManager basicEventManager;
    private UIInteractionFilter interactionFilter;
    private TutorialFacade tutorialFacade;

    TweenPosition tween;
    /// <summary>
    /// Keyed by producer code and filled by InitSlots. UpdateSlot, OnCollectPressed and
    /// StorageInsufficientSpace index it directly, so an unregistered code throws.
    /// </summary>
    Dictionary<int, VillageRewarSlotView> villageRewardSlots;
    /// <summary>
    /// Set by the first Close and cleared in AfterShow, so repeated Close calls during one showing
    /// do nothing.
    /// </summary>
    bool closing                                                          = false;
    /// <summary>
    /// Seconds counted by WaitAndClose.
    /// </summary>
    float elapsedTime;

    /// <summary>
    /// Offset of the hidden panel from its shown position at zero. Init and BeforeClose place it
    /// 850 units to the right.
    /// </summary>
    protected virtual float HideDistance
    {
        get { return 850f; }
    }

    /// <summary>
    /// These are base popup flags: the instance is kept after closing, and while it shows the
    /// screen is covered by the named blocker task.
    /// </summary>
    public SidebarCollect()
    {
        DontDestroyOnClose = true;
        BlockScreen     = true;
        BlockScreenTask = "InvisibleScreenBlocker";
    }

    protected override void Init()
    {
        base.Init();

        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        producerFacade = Context.Instance.GetObject<ProducerFacade>("producerFacade");
        stockFacade = Context.Instance.GetObject<GameStockFacade>("stockFacade");
        itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        basicEventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
        tutorialFacade = Context.Instance.GetObject<TutorialFacade>("tutorialFacade");
        // Starting the panel off screen lets the BeforeShow tween slide it in from the right.
        Panel.transform.localPosition = Vector3.zero + (HideDistance * Vector3.right);
    }

    public override IEnumerator Setup()
    {
        UIWidget widget                                             = gameObject.GetComponentByName<UIWidget>("Anchor");

        // The Anchor widget is stretched over the popups panel. Left, right and top use relative 1
        // and bottom uses 0, so the widget spans the full height. The left anchor's -732 makes it
        // a band 732 units wide at the right edge.
        Transform popupsTransform                                   = CameraControllerProxy.Instance.GetLayerManager().popups3DPanel.transform;
        widget.rightAnchor.target                                   = popupsTransform;
        widget.leftAnchor.target                                    = popupsTransform;
        widget.topAnchor.target                                     = popupsTransform;
        widget.bottomAnchor.target                                  = popupsTransform;

        widget.rightAnchor.relative                                 = 1f;
        widget.leftAnchor.relative                                  = 1f;
        widget.topAnchor.relative                                   = 1f;
        widget.bottomAnchor.relative                                = 0f;

        widget.leftAnchor.absolute                                  = -732;
        widget.rightAnchor.absolute                                 = 0;
        widget.bottomAnchor.absolute                                = 0;
        widget.topAnchor.absolute                                   = 0;

        // Resetting and then updating applies the new targets and offsets at once instead of on a
        // later frame.
        widget.ResetAnchors();
        widget.UpdateAnchors();

        InitSlots();
        RefreshLocalization();
        // Starting the coroutine by name lets Close's StopAllCoroutines cancel it. The popup is
        // kept between showings, so each Setup starts a new timer.
        StartCoroutine("WaitAndClose");

        yield return null;
    }

    private IEnumerator WaitAndClose()
    {
        // Until the initial tutorial is completed the popup never closes itself.
        if (!tutorialFacade.InitialTutorialCompleted())
            yield break;
        // Frame deltas are added up. At 60 fps the popup closes after about 1800 frames with no
        // collect press.
        while (elapsedTime < TIME_TO_CLOSE)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        Close();
    }

    private void InitSlots()
    {
        // A new dictionary is made on every call. Dictionary.Add throws on a duplicate key, so the
        // producer codes must be distinct.
        villageRewardSlots                                         = new Dictionary<int, VillageRewarSlotView>();

        AddVillageRewardView(PRODUCER_CODES[0], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemGold"));
        AddVillageRewardView(PRODUCER_CODES[1], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemFood"));
        AddVillageRewardView(PRODUCER_CODES[2], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemWood"));
        AddVillageRewardView(PRODUCER_CODES[3], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemMetal")); 
    }

    /// <summary>
    /// Called each time the popup is shown, because stock and production change while it is hidden.
    /// </summary>
    private void UpdateSlots()
    {
        foreach (int resourceCode in PRODUCER_CODES)
        {
            UpdateSlot(resourceCode);
        }
    }

    /// <summary>
    /// Reads the storage that holds this code, that storage's full capacity and the current stock,
    /// then rebinds the registered slot with these values plus the produced amount and
    /// productivity.
    /// </summary>
    private void UpdateSlot(int code)
    {
        String resourceStorageName                                  = stockFacade.GetStorageNameByStockedCode(code);
        int maxStorageQuantity                                      = stockFacade.GetStorageFullCapacity(resourceStorageName);
        int currentStoredQuantity                                   = stockFacade.GetQuantity(code);

        villageRewardSlots[code].SetUp(code, OnCollectPressed,
         producerFacade.GetProduced(code), producerFacade.GetProductivity(code), currentStoredQuantity, maxStorageQuantity, StorageIconPath(code));

    }

    /// <summary>
    /// Registers the slot first, then binds it with the same values UpdateSlot would pass.
    /// </summary>
    private void AddVillageRewardView(int code, VillageRewarSlotView slotView)
    {
        villageRewardSlots.Add(code, slotView);

        String resourceStorageName                                  = stockFacade.GetStorageNameByStockedCode(code);
        int maxStorageQuantity                                      = stockFacade.GetStorageFullCapacity(resourceStorageName);
        int currentStoredQuantity                                   = stockFacade.GetQuantity(code);

        slotView.SetUp(code, OnCollectPressed, 
            producerFacade.GetProduced(code), producerFacade.GetProductivity(code), currentStoredQuantity, maxStorageQuantity, StorageIconPath(code));
    }

    /// <summary>
    /// The path is the storage item's view prefab path, then "Textures/", then its icon name. For
    /// example "A/" and "B" give "A/Textures/B". The slot adds ".png" when it loads the texture.
    /// </summary>
    private string StorageIconPath(int code)
    {
        String resourceStorageName = stockFacade.GetStorageNameByStockedCode(code);
        Item storageItem = stockFacade.GetStorageItem(resourceStorageName);
        ViewDefinition viewDefinition = itemFacade.GetViewDefinitionById(storageItem.Id);
        return viewDefinition.GetPrefabPath() + "Textures/" + viewDefinition.IconName;
    }

    /// <summary>
    /// The slot calls this with its own code. CollectPressed in the slot only does so when its
    /// produced amount is non-zero.
    /// </summary>
    private void OnCollectPressed(int resourceCode)
    {
        // Any collect press restarts the 30-second auto-close countdown.
        elapsedTime                                                 = 0;

        String resourceStorageName                                  = stockFacade.GetStorageNameByStockedCode(resourceCode);
        int maxStorageQuantity                                      = stockFacade.GetStorageFullCapacity(resourceStorageName);
        // The stored amount is capacity minus free capacity, so freeSpace below works out to the
        // free capacity. For example, capacity 1000 and free 0 give stored 1000 and freeSpace 0,
        // which takes the full-storage branch.
        int currentStoredQuantity                                   = maxStorageQuantity - stockFacade.GetStorageFreeCapacity(resourceStorageName);

        int freeSpace                                               = maxStorageQuantity - currentStoredQuantity;
        if (freeSpace <= 0)
        {
            StorageInsufficientSpace(resourceCode);
        }
        else
        {
            // After the collect, capacity, free space, produced amount and productivity are read
            // again. The slot then animates from the values it shows now to these new values.
            producerFacade.CollectResource(resourceCode);

            maxStorageQuantity                                      = stockFacade.GetStorageFullCapacity(resourceStorageName);
            currentStoredQuantity                                   = maxStorageQuantity - stockFacade.GetStorageFreeCapacity(resourceStorageName);
            int currentProduced                                     = producerFacade.GetProduced(resourceCode);
            int maxProduced                                         = producerFacade.GetProductivity(resourceCode);
            villageRewardSlots[resourceCode].TweenUpdateView(currentProduced, maxProduced, currentStoredQuantity, maxStorageQuantity);
        }
    }

    private void StorageInsufficientSpace(int resourceCode)
    {
        // The full-storage flash plays first. Then one of two events is dispatched, depending on
        // whether the storage building's item controller reports that it can be upgraded.
        villageRewardSlots[resourceCode].ShowStorageFullFx();

        String resourceStorageName = stockFacade.GetStorageNameByStockedCode(resourceCode);

        Item storage = stockFacade.GetStorageItem(resourceStorageName);
        var ic = ItemControllersMap.Instance.GetItemController(storage.Id) as ItemController<GameItemFacade>;
        bool existUpgrade = ic.IsUpgradeable;
        if (existUpgrade)
        {
            basicEventManager.Dispatch(this, new Calnorex.Commons.Events.Stocks.FullStorageEventArgs(resourceStorageName));
        }
        else
        {
            basicEventManager.Dispatch(this, new Calnorex.Commons.Events.Stocks.FullStorageFinalEventArgs(resourceStorageName));
        }
        Debug.Log("storage full");
    }

    /// <summary>
    /// A tap outside the panel closes it through the same guarded Close.
    /// </summary>
    protected override void HandleOnBackgroundClick()
    {
        Close();
    }

    protected override void BeforeShow()
    {
        // The child interaction filter is registered under its own id. AfterClose removes it by
        // the same id, so the id must not change while the popup is open.
        interactionFilter   = UnityUtils.GetComponentInChildren<UIInteractionFilter>(gameObject);

        Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController").AddFilter(interactionFilter.interactionId, interactionFilter);
        
        base.BeforeShow();

        // The panel slides from its hidden offset to zero. Showing reports true until this tween
        // finishes.
        tween = TweenPosition.Begin(Panel, TWEEN_DURATION, Vector3.zero);
        // The blocker holder is moved back by the popup's own local position to cancel the popup's
        // offset.
        blockerHolder.transform.localPosition -= transform.localPosition;

        UpdateSlots();
    }
    
    protected override void BeforeClose()
    {
        // Both effect objects of every slot are switched off before the slide-out, so none keep
        // playing while the panel is hidden.
        foreach (VillageRewarSlotView slot in villageRewardSlots.Values)
        {
            slot.TurnOffFX();
        }

        base.BeforeClose();
        // Replacing tween makes Closing follow the slide-out rather than the finished slide-in.
        tween = TweenPosition.Begin(Panel, TWEEN_DURATION, HideDistance * Vector3.right);

        interpretSoundEvent.NotifyEvent("Open", "Warehouse");
    }

    protected override void AfterClose()
    {
        Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController").RemoveFilter(interactionFilter.interactionId);

        base.AfterClose();
    }

    /// <summary>
    /// Showing and Closing both return whether the most recent position tween is still enabled.
    /// </summary>
    protected override bool Showing()
    {
        return tween.enabled;
    }

    protected override bool Closing()
    {
        return tween.enabled;
    }

    protected override void Shown()
    {
        base.Shown();
    }

    protected override void AfterShow()
    {
        base.AfterShow();
        // Clearing the flag here allows exactly one Close for this showing.
        closing = false;
    }

    public override void Close()
    {
        // The first call stops the auto-close coroutine, marks the popup as closing, closes the
        // base popup and notifies the owner. Later calls are ignored until AfterShow.
        if (!closing)
        {
            StopAllCoroutines();
            closing = true;
            base.Close();
            OnClose();
        }
    }

}
