/*
 * Gathers, for one equipment item, the display and lock state a hero inventory card needs, drawing
 * on the hero facade, the item facade and the view and sort settings. The constructor fetches
 * these services and stores the caller's flags, then calls UpdateInfo, which refreshes every
 * derived property in a fixed order. Callers can call UpdateInfo again after hero data changes,
 * then read the properties, the card model, a sort weight or a log line.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.UI.Parts.Cards;

public class HeroItemInfo
{
	private HeroFacade heroFacade;

	private GameItemFacade itemFacade;

	private ViewSettings viewSettings;

	private ItemSortSettings itemSortSettings;

	public EquipmentDefinition Definition { get; private set; }
		public int HeroLevel { get; private set; }
		public int ViewLevel { get; private set; }
		public ViewDefinition ViewDef { get; private set; }
		public int SortIdx { get; private set; }
		public bool Equipped { get; private set; }
		public bool InStock { get; private set; }
		public List<ItemInfo> Costs { get; private set; }
		public int? UnlockLevel { get; private set; }
		public RarityCategory RarityCategory { get; private set; }
		public bool ComingSoonLocked { get; private set; }
		public bool New { get; private set; }
		public InventoryCardModel Model { get; private set; }
		public bool InfoBtnVisible { get; private set; }
		public bool IsUser { get; private set; }
		public bool InteractionEnabled { get; private set; }
		/// <summary>
		/// An item is locked only for the user, and only when it is neither equipped nor in stock.
		/// Then it stays locked if it is "coming soon" or has no unlock level; otherwise it unlocks
		/// once HeroLevel reaches UnlockLevel.
		/// </summary>
		public bool Locked
		{
			get
			{
				if (IsUser && !Equipped && !InStock)
				{
					if (!ComingSoonLocked && UnlockLevel.HasValue)
					{
						return HeroLevel < UnlockLevel.Value;
					}
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// True when the item is locked but neither the "coming soon" state nor a missing level
		/// explains it, since no unlock level is set.
		/// </summary>
		public bool HasSpecialLock
		{
			get
			{
				return Locked && !ComingSoonLocked && !UnlockLevel.HasValue;
			}
		}

	public HeroItemInfo(EquipmentDefinition definition, int heroLevel, bool newItem, bool infoBtnVisible, bool isUser, bool interactionEnabled = true)
	{
		heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
		itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
		viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		itemSortSettings = SettingsModel.Instance.GetSettings<ItemSortSettings>();
		Definition = definition;
		HeroLevel = heroLevel;
		New = newItem;
		// The info button shows only if the caller asks for it and the item's view definition
		// allows it.
		InfoBtnVisible = infoBtnVisible && Definition.ViewDefinition.ShowInfo;
		IsUser = isUser;
		InteractionEnabled = interactionEnabled;
		UpdateInfo();
	}

	/// <summary>
	/// Equipped, InStock and UnlockLevel are set before GetCosts because GetCosts reads all three;
	/// moving GetCosts earlier would make it use stale values.
	/// </summary>
	public void UpdateInfo()
	{
		// Reads the view level from Levels[1] and falls back to 1 when that entry has no value.
		ViewLevel = ((!Definition.ViewDefinition.Levels[1].ViewLevel.HasValue) ? 1 : Definition.ViewDefinition.Levels[1].ViewLevel.Value);
		ViewDef = viewSettings.GetViewDefinition(Definition.Code);
		SortIdx = itemSortSettings.GetItemSort(Definition.Code).Index;
		Equipped = IsUser && heroFacade.IsEquipmentEquipped(Definition.Code);
		// When IsUser is false, the item always counts as in stock.
		InStock = !IsUser || heroFacade.HasEquipmentItemInStock(Definition.Code);
		UnlockLevel = heroFacade.GetEquipmentItemUnlockLevel(Definition.Code);
		Costs = GetCosts();
		RarityCategory = itemFacade.GetRarityCategory(Definition.Code);
		ComingSoonLocked = heroFacade.IsComingSoonLocked(Definition.Code);
		Model = new InventoryCardModel(Definition.Code, ViewDef, StockableCardMode.Producing, Costs, ButtonType.Prepare, 0);
	}

	private List<ItemInfo> GetCosts()
	{
		// Costs stay null when the item is owned, equipped or has no unlock level, or when the
		// facade returns no cost; otherwise the cost is copied into a new list.
		if (!Equipped && !InStock && UnlockLevel.HasValue && heroFacade.GetEquipmentItemCost(Definition.Code) != null)
		{
			return new List<ItemInfo>(heroFacade.GetEquipmentItemCost(Definition.Code));
		}
		return null;
	}

	public int GetSortWeight()
	{
		// Each rarity priority step subtracts 10000, so with SortIdx 5 and Priority 2 the weight
		// is 5 - 20000 = -19995. Rarity outweighs SortIdx while SortIdx stays below 10000.
		return SortIdx - 10000 * RarityCategory.Priority;
	}

	public string GetLog()
	{
		// Prints "null" instead of a number when no unlock level is set.
		return ViewDef.Name + "[" + Definition.Code + "]. Rarity: " + RarityCategory.Name + " UnlockLevel: " + ((!UnlockLevel.HasValue) ? "null" : UnlockLevel.Value.ToString()) + " sortIdx: " + SortIdx + " sortWeight: " + GetSortWeight();
	}
}
