/*
 * Lets the player pick equipment of one type for the hero. It shows the equipped item with its
 * stats, builds a sorted, filterable carousel of cards for every visible item of that type, and
 * lets the player preview, equip or buy a card. Show sets the equipped item and builds card
 * models, then a coroutine creates the card views by running a GameCreateShogunEquipmentCardsTask
 * in a loader. Applying a card equips an owned item or buys it first, writes the new equipped set
 * back to the hero facade and refreshes card states; previewing dresses a portrait in the
 * candidate item over the current equipment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Loading;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;

public class ShogunPopupEquipment : Actor
{
	private const string LEGENDARY_TAG = "heroLegendaryEquipment";
	private const string COMING_SOON_TAG = "comingSoon";

	/// <summary>
	/// Local positions of the card container with and without the filter row; Show picks one.
	/// </summary>
	public Vector3 CardsWithFilters;
	public Vector3 CardsWithoutFilters;

	public UISprite EquippedItemIcon;
	public GameObject EquippedItemCategoryContainer;
	public UISprite EquippedItemCategoryIcon;

	public LocaleFiller LocaleFiller;

	public CardLayout CardsLayout;

	public GameObject PreviewContainer;
	public UITexture PreviewCharTexture;

	public GameObject FiltersContainer;
	public UIToggle FiltersAll;

	public GameObject CardsContainer;
	public UIButton CardsLeftArrow;
	public UIButton CardsRightArrow;

	public GameObject LoadingWheel;

	public PortraitRotationDragger previewRotationDragger;

	/// <summary>
	/// Index the carousel jumps to once the cards are created.
	/// </summary>
	[HideInInspector]
	public int InitialCardIndex = 0;

	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}

	public Equipment EquippedItem { get; private set; }

	private ViewDefinition equippedItemViewDefinition;

	/// <summary>
	/// Card models for the equipment type being shown, in sort order; rebuilt by each Show and
	/// filtered into views by SelectFilter.
	/// </summary>
	private List<ShogunEquipmentCard> cardModels;

	// Services
	private ShogunFactory shogunFactory;
	private UnitSettings unitSettings;

	private SingleViewPortrait previewPortrait;
	/// <summary>
	/// Loader of the latest card-creation task; a new CreateCardViews waits for it before clearing
	/// cards.
	/// </summary>
	private GameLoadingTaskContainer cardsLoader;

	private bool EquippedItemHasCategory
	{
		get { return EquippedItem.Definition.CategoryMod != null; }
	}

	private HeroFacade heroFacade
	{
		get { return Context.Instance.GetObject<HeroFacade>("heroFacade"); }
	}

	private CompositeActorViewController PreviewPortraitView
	{
		get { return previewPortrait.ActorView as CompositeActorViewController; }
	}

	/// <summary>
	/// Filters apply only to items with a category mod.
	/// </summary>
	private bool HasFilters
	{
		get { return EquippedItem.Definition.CategoryMod != null; }
	}

	/// <summary>
	/// Creates the preview portrait once, dressed in the currently equipped items, and updates the
	/// arrow states whenever the carousel index changes.
	/// </summary>
	protected override void Init()
	{
		base.Init();

		shogunFactory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
		unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();

		CreatePreviewPortait();

		CardsLayout.OnIndexChanged.AddHandler(HandleOnCardsIndexChanged);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Show(Equipment equipped)
	{
		CardsLayout.inputEnabled = true;

		gameObject.SetActive(true);

		SetEquippedItem(equipped);

		FiltersContainer.SetActive(HasFilters);
		CardsContainer.transform.localPosition = !HasFilters ? CardsWithoutFilters : CardsWithFilters;

		LoadEquipmentCardModels(EquippedItem.Definition.EquipmentType);

		if (HasFilters && !FiltersAll.value)
			// Select the "All" filter, which in turn will create the cards.
			FiltersAll.value = true;
		else
			// If "all" is already selected, just create cards.
			SelectFilter(null);

		UpdateCardsArrowsEnabled();
	}

	/// <summary>
	/// Builds one card per visible item of the given type. Owned items carry no cost, unowned ones
	/// take the first cost entry, and unowned items that are still locked carry the level that
	/// unlocks them. Legendary and coming-soon flags come from the item's tags; coming-soon locks
	/// only while the game.enableAllEquipment switch is off.
	/// </summary>
	private void LoadEquipmentCardModels(EquipmentType equipmentType)
	{
		var switchService = Context.Instance.GetObject<ISwitchService>("switchService");
		var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();

		var equipmentItemsByType = heroFacade.GetVisibleEquipmentItems();

		cardModels = new List<ShogunEquipmentCard>();

		foreach (var equipmentDef in equipmentItemsByType)
		{
			if (equipmentDef.EquipmentType == equipmentType)
			{
				var isEquipped = equipmentDef.Code == EquippedItem.Definition.Code;
				var inStock = heroFacade.HasEquipmentItemInStock(equipmentDef.Code);
				var costInfo = !inStock
					? heroFacade.GetEquipmentItemCost(equipmentDef.Code)?.FirstOrDefault()
					: null;

				int? unlockLevel = null;

				if (!inStock && !heroFacade.IsEquipmentItemUnlocked(equipmentDef.Code))
					unlockLevel = heroFacade.GetEquipmentItemUnlockLevel(equipmentDef.Code);

				
				ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
				ItemDefinition itemDefinition = itemSettings.GetItemDefinition(equipmentDef.Code);

				var taggable = !itemDefinition.HasCapability<Taggable>() ? null : itemDefinition.GetCapability<Taggable>();
				var isLegendary = taggable != null && taggable.HasTag(LEGENDARY_TAG);
				var comingSoonLocked = taggable != null && (!switchService.IsEnabled("game.enableAllEquipment") && taggable.HasTag(COMING_SOON_TAG));
	 
				var viewDefinition = viewSettings.GetViewDefinition(equipmentDef.Code);

				cardModels.Add(ShogunEquipmentCard.Create(this, equipmentDef, viewDefinition, 1, isLegendary, isEquipped, inStock, costInfo, unlockLevel, comingSoonLocked));
			}
		}

		// List.Sort is not stable, so cards of equal weight may come out in any order.
		cardModels.Sort(EquipmentCardsSorter);
	}
	
	private int EquipmentCardsSorter(ShogunEquipmentCard cardA, ShogunEquipmentCard cardB)
	{
		return GetCardSortWeight(cardA) - GetCardSortWeight(cardB);
	}
	
	/// <summary>
	/// Weight is ascending: cost quantity, plus 10000 when paid in coins, plus 100000 per unlock
	/// level, or a flat 10000000 in place of the level term for coming-soon cards. Example: an
	/// unowned item costing 500 coins that unlocks at level 3 weighs 500 + 10000 + 300000 = 310500,
	/// after any owned, unlocked card at 0.
	/// </summary>
	private int GetCardSortWeight(ShogunEquipmentCard card)
	{
		var weight = 0;
		weight += card.CostInfo != null ? card.CostInfo.quantity + (card.CostInfo.name == "coins" ? 10000 : 0) : 0; //More expensive
		weight += !card.ComingSoonLocked ? (card.UnlockLevel == null ? 0 : card.UnlockLevel.Value * 100000) : 10000000; //Items available only when level 1 or coming soon
		return weight;
	}

	/// <summary>
	/// A null or empty filter keeps every card; otherwise cards match on CategoryMod name ignoring
	/// case, so every card must then have a CategoryMod.
	/// </summary>
	private void SelectFilter(string categoryFilter)
	{
		List<ShogunEquipmentCard> cardModelsFiltered = new List<ShogunEquipmentCard>();

		foreach (var cardModel in cardModels)
		{
			if (string.IsNullOrEmpty(categoryFilter) ||
			    cardModel.EquipmentDef.CategoryMod.Name.ToLower() == categoryFilter.ToLower())
			{
				cardModelsFiltered.Add(cardModel);
			}
		}

		StartCoroutine(CreateCardViews(cardModelsFiltered));
	}

	private IEnumerator CreateCardViews(List<ShogunEquipmentCard> equipmentCards)
	{
		ShowLoading();

		// Wait until the platform instantiation queue is empty in order to avoid a FPS drop.
		while (cardsLoader != null && !cardsLoader.Completed)
			yield return null;

		// The spinner is shown again because the earlier coroutine hides it when it finishes.
		ShowLoading();

		CardsLayout.ClearCards();

		cardsLoader = new GameLoadingTaskContainer(null);
		cardsLoader.AddTask("createShogunEquipmentCards",
			new GameCreateShogunEquipmentCardsTask(CardsLayout, CardsLayout.transform, equipmentCards, OnApplyEquipmentCard, OnPreviewEquipmentCard));
		cardsLoader.Start();

		while (!cardsLoader.Completed)
			yield return null;

		CardsLayout.MoveTo(InitialCardIndex, true);
		
		CardsContainer.SetActive(false); //Force redraw of cards
		CardsContainer.SetActive(true);
		
		HideLoading();
	}

	private void ShowLoading()
	{
		// Deactivating first means a repeated call disables and re-enables the wheel.
		HideLoading();
		LoadingWheel.SetActive(true);
	}

	private void HideLoading()
	{
		LoadingWheel.SetActive(false);
	}

	/// <summary>
	/// Records the equipped item and refreshes the header: icon from its view definition, a
	/// category badge named CategoryMod plus Icon when it has one, then the stat texts.
	/// </summary>
	private void SetEquippedItem(Equipment equipment)
	{
		EquippedItem = equipment;

		// View
		var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		equippedItemViewDefinition = viewSettings.GetViewDefinition(EquippedItem.Definition.Code);

		NGUIUtils.ChangeSprite(EquippedItemIcon, equippedItemViewDefinition.AtlasName, equippedItemViewDefinition.IconName);

		EquippedItemCategoryContainer.SetActive(EquippedItemHasCategory);

		if (EquippedItemHasCategory)
		{
			EquippedItemCategoryIcon.spriteName = EquippedItem.Definition.CategoryMod.Name + "Icon";
		}

		// Locale
		UpdateLocalization();
	}

	/// <summary>
	/// Texts use the base attack; without one, damage and critical show --. Defenses are passed as
	/// raw values, not strings.
	/// </summary>
	private void UpdateLocalization()
	{
		var equippedItemInfo = new Dictionary<string, object>
		{
			{"equipmentType", EquippedItem.Definition.EquipmentType.ToString()},
		};

		var quipmentLevelStatsDefinition = EquippedItem.LevelStatsDefinition;
		var attackDef = quipmentLevelStatsDefinition.GetAttackDefinition("base");

		equippedItemInfo.Add("equippedItemName", equippedItemViewDefinition.Name);
		equippedItemInfo.Add("equippedItemMinDamage", attackDef != null ? attackDef.GetMinDamage().ToString() : "--");
		equippedItemInfo.Add("equippedItemMaxDamage", attackDef != null ? attackDef.GetMaxDamage().ToString() : "--");
		equippedItemInfo.Add("equippedItemCritical", attackDef != null ? attackDef.CriticalChance.ToString() : "--");
		equippedItemInfo.Add("equippedItemHealth", quipmentLevelStatsDefinition.Hp.ToString());
		equippedItemInfo.Add("equippedItemPhysicalDefense", quipmentLevelStatsDefinition.Resistances.Physical.Value);
		equippedItemInfo.Add("equippedItemMagicalDefense", quipmentLevelStatsDefinition.Resistances.Magic.Value);

		LocaleFiller.Refresh(equippedItemInfo);
	}

	#region Events
	/// <summary>
	/// Only a toggle turning on acts. The filter comes from the toggle's object name, checked in
	/// the order light, heavy, precision, magic; any other name yields null and shows every card.
	/// </summary>
	public void OnToggleChange(UIToggle target)
	{
		if (target.value)
		{
			var name = target.gameObject.name.ToLower();
			string filter = null;
			
			if (name.Contains("light"))
				filter = "light";
			else if (name.Contains("heavy"))
				filter = "heavy";
			else if (name.Contains("precision"))
				filter = "precision";
			else if (name.Contains("magic"))
				filter = "magic";
			
			SelectFilter(filter);
		}
	}
	
	public void OnRightArrowPressed()
	{
		// Index bounds are left to CardsLayout; UpdateCardsArrowsEnabled disables the arrows at
		// the ends.
		CardsLayout.MoveTo(CardsLayout.CurrentCardIndex + 1, false);
	}

	public void OnLeftArrowPressed()
	{
		CardsLayout.MoveTo(CardsLayout.CurrentCardIndex - 1, false);
	}
	#endregion

	#region Card events
	/// <summary>
	/// Owned cards are equipped at once; others go through a purchase and are equipped only if the
	/// callback reports success.
	/// </summary>
	private void OnApplyEquipmentCard(ICard card)
	{
		var equipmentCard = (ShogunEquipmentCard)card;

		if (equipmentCard.InStock)
		{
			EquipNewItem(equipmentCard.EquipmentDef);
		}
		else
		{
			heroFacade.TryBuyEquipmentItem(equipmentCard.EquipmentDef.Code, success => BuyEquipmentCallback(success, equipmentCard.EquipmentDef));
		}
	}

	private void BuyEquipmentCallback(bool success, EquipmentDefinition equipmentDef)
	{
		if (success)
		{
			EquipNewItem(equipmentDef);
		}
	}

	private void OnPreviewEquipmentCard(ShogunEquipmentCard card)
	{
		ShowPreview(new Equipment(card.EquipmentDef, 1));
	}

	private void HandleOnCardsIndexChanged(object sender, EventArgs e)
	{
		UpdateCardsArrowsEnabled();
	}

	private void UpdateCardsArrowsEnabled()
	{
		CardsLeftArrow.isEnabled = CardsLayout.CurrentCardIndex > 0;
		// With zero or one card both arrows are disabled: index 0 is neither above 0 nor below
		// CardsCount - 1.
		CardsRightArrow.isEnabled = CardsLayout.CurrentCardIndex < CardsLayout.CardsCount - 1;
	}

	private void EquipNewItem(EquipmentDefinition newEquipmentDef)
	{
		EquipNewItem(new Equipment(newEquipmentDef, 1));
	}

	/// <summary>
	/// Updates the header, replaces the slot of the same equipment type in the hero's equipped set,
	/// saves the codes back and refreshes every card's equipped and in-stock marks.
	/// </summary>
	private void EquipNewItem(Equipment newEquipment)
	{
		SetEquippedItem(newEquipment);

		var equippedItems = GetEquippedItems();
		equippedItems[newEquipment.Definition.EquipmentType] = newEquipment;

		SetEquippedItems(equippedItems);

		RefreshCardsState();
	}

	/// <summary>
	/// Recomputes equipped and stock state per model, then has each equipment card view redraw from
	/// its model.
	/// </summary>
	private void RefreshCardsState()
	{
		foreach (var cardModel in cardModels)
		{
			var isEquipped = cardModel.EquipmentDef.Code == EquippedItem.Definition.Code;
			var inStock = heroFacade.HasEquipmentItemInStock(cardModel.EquipmentDef.Code);

			cardModel.SetStateInfo(isEquipped, inStock);
		}

		foreach (var cardView in CardsLayout.Cards)
		{
			if (cardView is ShogunEquipmentCardView)
			{
				((ShogunEquipmentCardView)cardView).RefreshStateInfo();
			}
		}
	}

	private void SetEquippedItems(Dictionary<EquipmentType, Equipment> equippedItems)
	{
		var equippedItemsCodes = new List<int>();

		foreach (var item in equippedItems.Values)
		{
			equippedItemsCodes.Add(item.Definition.Code);
		}

		heroFacade.SetEquippedItems(equippedItemsCodes);
	}

	/// <summary>
	/// Rebuilds level-1 Equipment from the hero's equipped codes, one per type; two codes of the
	/// same type would throw, as Dictionary.Add rejects duplicate keys.
	/// </summary>
	private Dictionary<EquipmentType, Equipment> GetEquippedItems()
	{
		var equippedItemsCodes = heroFacade.GetEquippedItems();

		var equippedItems = new Dictionary<EquipmentType, Equipment>();

		foreach (var code in equippedItemsCodes)
		{
			var equipmentDef = unitSettings.GetEquipmentDefinition(code);
			equippedItems.Add(equipmentDef.EquipmentType, new Equipment(equipmentDef, 1));
		}

		return equippedItems;
	}
	#endregion

	#region Clean up
	/// <summary>
	/// Stops any running card-creation coroutine, which could otherwise leave the spinner on.
	/// </summary>
	protected override void Removing()
	{
		base.Removing();
		StopAllCoroutines();

		HideLoading();
	}
	#endregion

	#region equipment preview
	/// <summary>
	/// Builds the portrait from the equipped items and hero customization, rendering into
	/// PreviewCharTexture.
	/// </summary>
	private void CreatePreviewPortait()
	{
		previewPortrait = shogunFactory.CreatePortrait(GetEquippedItems().Values, heroFacade.GetCustomizationInfo(), PreviewCharTexture, false).Portrait;
		// We keep the preview hidden so that all animations/idle loop stop.
		previewPortrait.PlayCardOff = false;

		previewRotationDragger.SetPortrait(previewPortrait);
		previewRotationDragger.OnPressed = OnPreviewPortraitPressed;
	}

	/// <summary>
	/// Pressing the portrait eases its rotation back and plays the Action animation.
	/// </summary>
	private void OnPreviewPortraitPressed()
	{
		previewRotationDragger.ResetRotation(0.3f);
		previewPortrait.ActorView.PlayAnimation("Action");
	}

	public void ClosePreviewPressed()
	{
		CardsLayout.ResetDrag();
		HidePreview();
	}

	/// <summary>
	/// Blocks carousel input, shows the portrait and dresses it in the current equipment with the
	/// previewed item replacing the one of its type. It then plays an animation for armour, helmet
	/// or weapon; other types play none.
	/// </summary>
	private void ShowPreview(Equipment previewItem)
	{
		CardsLayout.inputEnabled = false;
		PreviewContainer.SetActive(true);

		previewPortrait.Show();
		previewPortrait.Enabled = true;
		previewRotationDragger.ResetRotation();

		var equippedItems = GetEquippedItems();
		equippedItems[previewItem.Definition.EquipmentType] = previewItem;

		ShogunFactory.SetEquipments(PreviewPortraitView, equippedItems.Values, heroFacade.GetCustomizationInfo(), "Card");

		switch (previewItem.Definition.EquipmentType)
		{
			case EquipmentType.Armor:
				AnimatePreviewPortrait("Armor");
				break;
			case EquipmentType.Helmet:
				AnimatePreviewPortrait("Head");
				break;
			case EquipmentType.Weapon:
				AnimatePreviewPortrait("Weapon");
				break;
		}
	}

	/// <summary>
	/// Restores the carousel input that ShowPreview blocked.
	/// </summary>
	private void HidePreview()
	{
		CardsLayout.inputEnabled = true;
		previewPortrait.Hide();
		previewPortrait.Enabled = false;
		PreviewContainer.SetActive(false);
	}

	private void AnimatePreviewPortrait(string animationName)
	{
		PreviewPortraitView.PlayAnimation(animationName, 0.1f);
	}

	private void StopPreviewAnimation()
	{
		PreviewPortraitView.StopAnimation();
	}
	#endregion
}
