/*
 * Side bar for collecting from four resource producers, kept after closing and reused. Init
 * resolves its services, anchors the panel to the HUD panel's right edge and binds one slot view
 * per producer code. Each show refreshes the slots and slides the panel in. A collect press either
 * collects and tweens the slot to the new figures, or, when storage is full, plays a storage-full
 * effect and dispatches FullStorageEventArgs. Close slides the panel right and fires OnClose once
 * per show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Producers;

public class SideBarCollect : Popup
{
	private const float TWEEN_DURATION = 0.3f;

	/// <summary>
	/// Index n pairs with the n-th named slot in InitSlots (gold, food, wood, metal), and
	/// UpdateSlots walks the codes in this order.
	/// </summary>
	public static readonly int[] PRODUCER_CODES = new int[4] { 5100, 5101, 5102, 5103 };
	private ProducerFacade producerFacade;
	public GameObject Panel;

	public GameObject ItemPrefab;
	public UIGrid ItemGrid;

	public Action OnClose;

	private Calnorex.Commons.Sounds.InterpretSoundEvent interpretSoundEvent;
	private GameStockFacade stockFacade;
	private GameItemFacade itemFacade;
	private BasicEventManager basicEventManager;
	private UIInteractionFilter interactionFilter; 

	private TweenPosition tween;
	private Dictionary<int, VillageRewarSlotView> villageRewardSlots;
	private bool closing;

	/// <summary>
	/// Set true in BeforeShow and false again in AfterShow, so it covers only the slide-in, not the
	/// whole time the bar is open.
	/// </summary>
	public static bool IsShowing { get; private set; }
	protected virtual float HideDistance
	{
		// How far the panel slides to the right on close; subclasses can override it.
		get { return 850; }
	}

	public SideBarCollect ()
	{
		// The instance and its slot views survive closing; BeforeShow refreshes the slots on each
		// show.
		this.DontDestroyOnClose = true;
		this.BlockScreen = true;
		this.BlockScreenTask = "InvisibleScreenBlocker";
	}

	protected override void Init ()
	{
		base.Init ();

		interpretSoundEvent = Calnorex.Commons.Injection.Context.Instance.GetObject<Calnorex.Commons.Sounds.InterpretSoundEvent>("interpretSoundEvent");
		producerFacade = Calnorex.Commons.Injection.Context.Instance.GetObject<ProducerFacade>("producerFacade");

		this.stockFacade = Calnorex.Commons.Injection.Context.Instance.GetObject<GameStockFacade>("stockFacade");
		this.itemFacade = Calnorex.Commons.Injection.Context.Instance.GetObject<GameItemFacade>("itemFacade");
		this.basicEventManager = Calnorex.Commons.Injection.Context.Instance.GetObject<BasicEventManager>("basicEventManager");

		var anchor = gameObject.GetComponentByName<UIWidget>("Anchor");
		var camera = CameraControllerProxy.Instance.GetLayerManager().hudPanel.transform;

		// Relative 1.0 on the left and right anchors pins both edges to the HUD panel's right
		// edge. Relative 0.5 on top and bottom pins them to its vertical middle. The left offset
		// of -721 then places the bar's left edge 721 units in from that right edge.
		var rightAnchor = anchor.rightAnchor;
		rightAnchor.target = camera;
		rightAnchor.relative = 1.0f;
		var leftAnchor = anchor.leftAnchor;
		leftAnchor.target = camera;
		leftAnchor.relative = 1.0f;
		var topAnchor = anchor.topAnchor;
		topAnchor.target = camera;
		topAnchor.relative = 0.5f;
		var bottomAnchor = anchor.bottomAnchor;
		bottomAnchor.target = camera;
		bottomAnchor.relative = 0.5f;

		leftAnchor.absolute = -721;

		// InitSlots reads the stock and producer facades, so it must run after they are resolved
		// above.
		InitSlots();
		RefreshLocalization();
	}

	private void InitSlots()
	{
		villageRewardSlots = new Dictionary<int, VillageRewarSlotView>();

		AddVillageRewardView(PRODUCER_CODES[0], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemGold"));
		AddVillageRewardView(PRODUCER_CODES[1], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemFood"));
		AddVillageRewardView(PRODUCER_CODES[2], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemWood"));
		AddVillageRewardView(PRODUCER_CODES[3], ItemGrid.gameObject.GetComponentByName<VillageRewarSlotView>("SidebarCollectItemMetal"));
	}

	private void UpdateSlots()
	{
		foreach (var code in PRODUCER_CODES)
		{
			UpdateSlot(code);
		}
	}

	private void UpdateSlot(int code)
	{
		var storageName = stockFacade.GetStorageNameByStockedCode(code);
		var capacity = stockFacade.GetStorageFullCapacity(storageName);
		// Despite its name, this is the stored amount: full capacity minus free capacity. For
		// example, a capacity of 1000 with 250 free gives 750.
		var produced = capacity - stockFacade.GetStorageFreeCapacity(storageName);

		// Same SetUp as in AddVillageRewardView, run again with current producer and storage
		// figures.
		villageRewardSlots[code].SetUp(code, OnCollectPressed, producerFacade.GetProduced(code), producerFacade.GetProductivity(code), produced, capacity, StorageIconPath(code));
    }

	void AddVillageRewardView( int code, VillageRewarSlotView slotView )
	{
		// Dictionary.Add throws on a duplicate key, so each producer code can be added only once.
		villageRewardSlots.Add( code, slotView );
		var storageName = stockFacade.GetStorageNameByStockedCode(code);
		var capacity = stockFacade.GetStorageFullCapacity(storageName);
		var produced = capacity - stockFacade.GetStorageFreeCapacity(storageName);
		slotView.SetUp(code, OnCollectPressed, producerFacade.GetProduced(code), producerFacade.GetProductivity(code), produced, capacity, StorageIconPath(code));
	}

	private String StorageIconPath(int code)
	{
		var storageName = stockFacade.GetStorageNameByStockedCode(code);
		var firstItemCode = stockFacade.GetFirstStorageItemCode(storageName);
		var item = stockFacade.GetStorageItem(storageName);
		var viewDefinition = itemFacade.GetViewDefinitionById(item.Id);

		// Plain concatenation of prefab path, "Textures/" and icon name, so any separator before
		// "Textures/" must come from GetPrefabPath.
		return viewDefinition.GetPrefabPath() + "Textures/" + viewDefinition.IconName;
	}

	void OnCollectPressed(int resourceCode)
	{
		var storageName = stockFacade.GetStorageNameByStockedCode(resourceCode);
		var capacity = stockFacade.GetStorageFullCapacity(storageName);
		var produced = capacity - stockFacade.GetStorageFreeCapacity(storageName);

		// capacity minus the stored amount is the free space. Zero or less means the storage is
		// full, and CollectResource is skipped in favor of the storage-full feedback.
		if (capacity - produced <= 0)
		{
			StorageInsufficientSpace(resourceCode);
		}
		else
		{
			producerFacade.CollectResource(resourceCode);

			// Capacity and stored amount are read again because collecting changed them, and the
			// slot tweens to these new values.
			capacity = stockFacade.GetStorageFullCapacity(storageName);
			produced = capacity - stockFacade.GetStorageFreeCapacity(storageName);

			var producerProduced = producerFacade.GetProduced(resourceCode);
			var productivity = producerFacade.GetProductivity(resourceCode);
			villageRewardSlots[resourceCode].TweenUpdateView(producerProduced, productivity, produced, capacity );
		}
	}

	private void StorageInsufficientSpace(int resourceCode)
	{
		villageRewardSlots[resourceCode].ShowStorageFullFx();
		// Other listeners learn of the full storage through the event manager, with the resource
		// code attached.
		basicEventManager.Dispatch(this, new FullStorageEventArgs(resourceCode));

		Debug.Log( "storage full" );
	}

	/// <summary>
	/// A background click closes the bar through the guarded Close.
	/// </summary>
	protected override void HandleOnBackgroundClick ()
	{
		Close();
	}

	protected override void BeforeShow ()
	{
		IsShowing = true;
		interactionFilter =  UnityUtils.GetComponentInChildren<UIInteractionFilter>(gameObject);
		// Each show registers the child filter with the tutorial controller; AfterClose removes it
		// under the same id.
		Calnorex.Commons.Injection.Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController").AddFilter(interactionFilter.interactionId, interactionFilter);
		base.BeforeShow ();
		// Showing reports this tween, so the base popup counts the panel as showing until it
		// reaches the origin.
		tween = TweenPosition.Begin (Panel, TWEEN_DURATION, Vector3.zero);
		this.blockerHolder.transform.localPosition -= base.transform.localPosition;
		interpretSoundEvent.NotifyEvent("Open", "Warehouse");
		UpdateSlots();
	}

	protected override void BeforeClose()
	{
		base.BeforeClose();
		// Closing reports this tween, so the close finishes only after the panel has slid
		// HideDistance to the right.
		tween = TweenPosition.Begin (Panel, TWEEN_DURATION, HideDistance * Vector3.right);
		interpretSoundEvent.NotifyEvent("Close", "Warehouse");
	}

	protected override void AfterClose()
	{
		base.AfterClose ();
		Calnorex.Commons.Injection.Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController").RemoveFilter((interactionFilter.interactionId));
		
	}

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

	protected override void AfterShow ()
	{
		base.AfterShow ();
		IsShowing = false;
		// Reset here so the next Close after this show goes through.
		this.closing = false;
		this.blockerHolder.transform.localPosition += Vector3.left* 600;
    }
	public override void Close()
	{
		// Only the first Close per show runs base.Close and OnClose; later calls while closing are
		// ignored. OnClose is called without a null check, so it must be set before closing.
		if (!closing)
		{
			closing = true;
			base.Close();
			OnClose();
		}
	}

}
