/*
 * Popup for equipping runes on a unit chosen from the selector's cards. For the selected unit it
 * keeps a working list of equipped rune codes, plus a baseline copy and a Unit built from that
 * copy when the unit is loaded or saved. The baseline drives the stat arrows and the decision to
 * save. Slot and stock items call EquipRune and UnequipRune, which move runes between the working
 * list and a local stock bag without saving. Changes are written through the runes facade when
 * another unit is selected, before a slot purchase is offered, and when the popup closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Events.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Commons.Settings;

public class RunesSelectorPopup : SelectorPopup {

	private RunesFacade runesFacade;
	private UnitFacade unitFacade;
	private SoundManager soundManager;
	private BasicEventManager basicEventManager;
	private ViewSettings viewSettings;
	private UnitSettings unitSettings;
	private ItemSortSettings itemSortSettings;

	public GameObject TitleContainer;
	public UIGrid RunesSlotsGrid;
	public UIGrid RunesStockGrid;
	public LocaleFiller LocaleFiller;
	public GameObject NoRunesStockHolder;

	public UISprite DamageArrow;
	public UISprite HealthArrow;
	public UISprite PhysicalDefenseArrow;
	public UISprite MagicalDefenseArrow;
	public UISprite CriticalArrow;
	public UISprite EvasionArrow;

	/// <summary>
	/// Local copy of owned, unequipped runes with their quantities. It is edited in place as runes
	/// are equipped or unequipped, and reloaded from the facade by UpdateStockView.
	/// </summary>
	private Bag<EquipmentDefinition> stockedRunes;
	private List<RunesSelectorPopupStockItem> stockItems;

	/// <summary>
	/// Rune codes equipped when the current unit was loaded or last saved. The comparison with
	/// equippedRunes is order-sensitive, so the same runes in another order count as a change.
	/// </summary>
	private List<int> initialRunes;
	/// <summary>
	/// Unit built from initialRunes; it is the baseline the stat arrows compare against.
	/// </summary>
	private Unit initialUnit;
	/// <summary>
	/// Working list that EquipRune appends to and UnequipRune removes from. It is saved only when
	/// it differs from initialRunes.
	/// </summary>
	private List<int> equippedRunes;
	/// <summary>
	/// Number of slot items CreateRunesSlots builds, counting both usable and buyable slots.
	/// </summary>
	public int RunesSlotsCount = 3;
	private List<RunesSelectorPopupSlotItem> slotItems;
	/// <summary>
	/// The unit shown before the current one, kept so its pending rune edits can be saved when the
	/// selection changes.
	/// </summary>
	private ICardStockable lastSelectedUnit;

	public RunesSelectorPopup () {
		HelpButtonEnabled = true;
		HelpId = "Runes";
	}

	public ICardStockable SelectedUnit { get; private set; }

	/// <summary>
	/// The handler added here is removed in Removing. StartCoroutine runs CreateRunesSlots up to
	/// its first yield, so slotItems already exists (empty) when ClearSelectedItem runs.
	/// </summary>
	protected override void Init () {
		base.Init();

		this.runesFacade = Context.Instance.GetObject<RunesFacade>("runesFacade");
		this.unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
		this.soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
		this.basicEventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");

		this.basicEventManager.AddHandler<EquipUnitEventArgs>(this.OnEquipUnit);

		this.viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		this.unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
		this.itemSortSettings = SettingsModel.Instance.GetSettings<ItemSortSettings>();

		this.RunesStockGrid.onCustomSort = this.StockSorting;

		this.StartCoroutine(this.CreateRunesSlots());
		ClearSelectedItem();
		UpdateStockView();
	}

	/// <summary>
	/// Reloads the stock bag from the facade and rebuilds the stock grid. NoRunesStockHolder
	/// updates at once; the items appear over the following frames.
	/// </summary>
	public void UpdateStockView () {
		LoadStockedRunesInfo();
		this.StartCoroutine(this.FillStockedRunesGrid());
	}

    /// <summary>
    /// Orders stock items by the Index of each rune's sort definition, ascending. For example,
    /// Index 2 against Index 5 returns -3, so A comes first.
    /// </summary>
    private int StockSorting(Transform transformA, Transform transformB) {
        RunesSelectorPopupStockItem itemA = transformA.GetComponent<RunesSelectorPopupStockItem>();
        RunesSelectorPopupStockItem itemB = transformB.GetComponent<RunesSelectorPopupStockItem>();
        
        var sortDefA = this.itemSortSettings.GetItemSort(itemA.ItemInfo.Definition.Code);
        var sortDefB = this.itemSortSettings.GetItemSort(itemB.ItemInfo.Definition.Code);
        
        return (sortDefA.Index - sortDefB.Index);
    }

	/// <summary>
	/// Clears the grid at end of frame, then adds slots one by one. After each slot it waits frame
	/// by frame until the item reports Initialized, then repositions the grid.
	/// </summary>
	private IEnumerator CreateRunesSlots () {
		this.slotItems = new List<RunesSelectorPopupSlotItem>();

		yield return new WaitForEndOfFrame();
		NGUIUtils.ClearGrid(this.RunesSlotsGrid);
		for (int i = 0; i < this.RunesSlotsCount; ++i) {
			var slotItem = RunesSelectorPopupSlotItem.Create(this);
			slotItem.transform.AttachToParent(this.RunesSlotsGrid.transform);
			this.slotItems.Add(slotItem);
			while (!slotItem.Initialized) {
				yield return null;
			}

			this.RunesSlotsGrid.Reposition();
		}
		yield return null;
	}

	/// <summary>
	/// Remembers the previous selection before replacing it, so UnitSelected can save that unit's
	/// edits.
	/// </summary>
	protected override void ShowItem (ICardStockable model) {
		this.lastSelectedUnit = this.SelectedUnit;
		this.SelectedUnit = model;
		this.UnitSelected();
	}

	protected override void ClearSelectedItem () {
		this.SelectedUnit = null;
		this.UpdateUnitInfo();
	}

	private void UnitSelected () {
		// Here initialRunes and equippedRunes still belong to the previous unit, because
		// UpdateSelectedUnitSlots replaces them only afterwards. On the first selection
		// lastSelectedUnit is null and nothing is saved.
		if (this.lastSelectedUnit != null && this.RunesChanged(this.initialRunes, this.equippedRunes)) {
			this.runesFacade.SetEquippedRunes(this.lastSelectedUnit.ItemCode, this.equippedRunes);
		}
		this.UpdateSelectedUnitSlots();
	}

	/// <summary>
	/// Reloads the unlocked slot count and equipped codes from the facade, then fills the slots.
	/// Slot i shows the i-th equipped rune. Past the equipped runes, slots below the unlocked count
	/// stay empty and free, and the rest show the purchase cost. Example: 3 slots, 1 unlocked and 1
	/// rune equipped gives slot 0 the rune and slots 1 and 2 the cost.
	/// </summary>
	public void UpdateSelectedUnitSlots () {
		int runeSlots = this.runesFacade.GetUnlockedRunesSlotsCount(this.SelectedUnit.ItemCode);
		this.equippedRunes = this.runesFacade.GetEquippedRuneCodes(this.SelectedUnit.ItemCode);

		for (int i = 0; i < this.slotItems.Count; i++) {
			RunesSelectorPopupSlotItem item = this.slotItems[i];
			if (i < this.equippedRunes.Count) {
				int equippedRuneCode = this.equippedRunes[i];
				RuneSlotItemInfo itemInfo = new RuneSlotItemInfo(this.unitSettings.GetEquipmentDefinition(equippedRuneCode));
				item.SetRune(itemInfo);
				item.ClearBuyCost();
			} else {
				item.ClearRune();
				if (i >= runeSlots) {
					item.SetBuyCost(this.runesFacade.GetRuneSlotCost(this.SelectedUnit.ItemCode));
				} else {
					item.ClearBuyCost();
				}
			}
		}

		// Makes the freshly loaded list the baseline, so nothing counts as changed and every arrow
		// starts hidden.
		UpdateInitialRunes(this.SelectedUnit.ItemCode, this.equippedRunes);

		this.UpdateUnitInfo();
	}

	private void UpdateUnitInfo () {
		TitleContainer.SetActive(this.SelectedUnit != null);
		if (this.SelectedUnit != null) {
			var selectedUnitViewDef = this.viewSettings.GetViewDefinition(this.SelectedUnit.ItemCode);
			this.SetReplaceValue("unitName", selectedUnitViewDef.Name);
		}
		this.UpdateUnitStats();
	}

	/// <summary>
	/// Builds a new attacker Unit from the selected unit's definition, level and the equipment of
	/// the working list. It writes its stats as localization values and sets each arrow against
	/// initialUnit. With no selection every value is 0, so every arrow is hidden.
	/// </summary>
	private void UpdateUnitStats () {
		if (this.SelectedUnit != null) {
			var unitDef = this.unitSettings.GetUnitDefinition(this.SelectedUnit.ItemCode);
			Unit unit = new Unit(
				unitDef,
				this.unitFacade.GetUnitLevel(unitDef.Code),
				UnitTeam.Attacker,
				this.unitSettings.GetEquipments(this.equippedRunes),
				CustomizationInfo.Empty(),
				null);

			this.SetReplaceValue("minDamage", unit.TotalMinDamage);
			this.SetReplaceValue("maxDamage", unit.TotalMaxDamage);
			this.SetReplaceValue("health", unit.MaxHp);
			this.SetReplaceValue("physicalDefense", unit.TotalDamageReduction);
			this.SetReplaceValue("magicalDefense", unit.TotalMagicResistance);
			this.SetReplaceValue("critical", unit.TotalCriticalChance);
			this.SetReplaceValue("evasion", unit.TotalEvasionChance);

			// The damage arrow compares average damage, while the text shows min and max damage.
			this.SetArrowComparison(this.DamageArrow, this.initialUnit.TotalAverageDamage, unit.TotalAverageDamage);
			this.SetArrowComparison(this.HealthArrow, this.initialUnit.MaxHp, unit.MaxHp);
			this.SetArrowComparison(this.PhysicalDefenseArrow, this.initialUnit.TotalDamageReduction, unit.TotalDamageReduction);
			this.SetArrowComparison(this.MagicalDefenseArrow, this.initialUnit.TotalMagicResistance, unit.TotalMagicResistance);
			this.SetArrowComparison(this.CriticalArrow, this.initialUnit.TotalCriticalChance, unit.TotalCriticalChance);
			this.SetArrowComparison(this.EvasionArrow, this.initialUnit.TotalEvasionChance, unit.TotalEvasionChance);
		} else {
			this.SetReplaceValue("minDamage", 0);
			this.SetReplaceValue("maxDamage", 0);
			this.SetReplaceValue("health", 0);
			this.SetReplaceValue("physicalDefense", 0);
			this.SetReplaceValue("magicalDefense", 0);
			this.SetReplaceValue("critical", 0);
			this.SetReplaceValue("evasion", 0);

			this.SetArrowComparison(this.DamageArrow, 0, 0);
			this.SetArrowComparison(this.HealthArrow, 0, 0);
			this.SetArrowComparison(this.PhysicalDefenseArrow, 0, 0);
			this.SetArrowComparison(this.MagicalDefenseArrow, 0, 0);
			this.SetArrowComparison(this.CriticalArrow, 0, 0);
			this.SetArrowComparison(this.EvasionArrow, 0, 0);
		}
		this.RefreshLocalization();
	}

	/// <summary>
	/// Hides the arrow when both values are equal; otherwise it shows green for a rise and red for
	/// a drop. Example: old 120, new 135 gives a green arrow. The sprite is changed even while the
	/// arrow is hidden.
	/// </summary>
	private void SetArrowComparison (UISprite arrow, float oldValue, float newValue) {
		arrow.gameObject.SetActive(newValue != oldValue);
		NGUIUtils.ChangeSprite(arrow, null, newValue > oldValue ? "greenArrow" : "redArrow");
	}

	// Stock section
	private void LoadStockedRunesInfo () {
		this.stockedRunes = runesFacade.GetStockedRunes();
		this.UpdateHasStock();
	}

	private void UpdateHasStock () {
		this.NoRunesStockHolder.SetActive(this.stockedRunes.Count <= 0);
	}

	/// <summary>
	/// Creates one stock item per distinct rune in the bag, each only after the previous one has
	/// finished initializing.
	/// </summary>
	private IEnumerator FillStockedRunesGrid () {
		this.stockItems = new List<RunesSelectorPopupStockItem>();

		yield return new WaitForEndOfFrame();
		NGUIUtils.ClearGrid(this.RunesStockGrid);
		foreach (EquipmentDefinition runeDef in this.stockedRunes.Keys) {
			yield return this.StartCoroutine(this.CreateStockItem(runeDef));
		}
		yield return null;
	}

	/// <summary>
	/// Quantity is read from the bag once, at creation. From then on the item keeps its own count,
	/// which EquipRune and UnequipRune adjust alongside the bag.
	/// </summary>
	private IEnumerator CreateStockItem (EquipmentDefinition runeDef) {
		RuneStockItemInfo stockItemInfo = new RuneStockItemInfo(runeDef, this.stockedRunes.GetQuantity(runeDef));

		RunesSelectorPopupStockItem runeItem = RunesSelectorPopupStockItem.Create(this, stockItemInfo);
		runeItem.transform.AttachToParent(this.RunesStockGrid.transform);
		this.stockItems.Add(runeItem);
		while (!runeItem.Initialized) {
			yield return null;
		}

		this.RunesStockGrid.Reposition();
	}

	/// <summary>
	/// Linear search by rune code. It returns null when no stock item shows that rune, for example
	/// after its last copy was equipped.
	/// </summary>
	private RunesSelectorPopupStockItem GetStockItemByCode (int runeCode) {
		foreach (RunesSelectorPopupStockItem stockItem in this.stockItems) {
			if (stockItem.ItemInfo.Definition.Code == runeCode) {
				return stockItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns one rune to stock. It removes the first matching code from the working list, adds
	/// one to the bag, and either increments the rune's stock item or recreates it if it was
	/// removed at zero. Nothing is saved here.
	/// </summary>
	public void UnequipRune (int runeCode) {
		this.equippedRunes.Remove(runeCode);
		EquipmentDefinition unequippedDef = this.unitSettings.GetEquipmentDefinition(runeCode);
		this.stockedRunes.Add(unequippedDef, 1);
		this.UpdateHasStock();
		RunesSelectorPopupStockItem stockItem = this.GetStockItemByCode(runeCode);
		if (stockItem == null) {
			this.StartCoroutine(this.CreateStockItem(unequippedDef));
		} else {
			stockItem.ItemInfo.Quantity += 1;
			stockItem.UpdateLocalization();
		}
		this.soundManager.PlaySound("ApplyRune");
		this.EquippedRunesChanged();
	}

	/// <summary>
	/// Puts the rune in the first free slot; when no slot is free, nothing changes. The stock count
	/// drops by one. At zero, the item is removed from the list and the grid, and the grid is
	/// repositioned at end of frame.
	/// </summary>
	public void EquipRune (RunesSelectorPopupStockItem stockItem) {
		RunesSelectorPopupSlotItem freeSlot = this.GetFreeSlot();
		if (freeSlot != null) {
			freeSlot.SetRune(new RuneSlotItemInfo(stockItem.ItemInfo.Definition));
			this.equippedRunes.Add(freeSlot.ItemInfo.Definition.Code);
			this.stockedRunes.Remove(stockItem.ItemInfo.Definition, 1);
			this.UpdateHasStock();
			stockItem.ItemInfo.Quantity -= 1;
			if (stockItem.ItemInfo.Quantity > 0) {
				stockItem.UpdateLocalization();
			} else {
				this.stockItems.Remove(stockItem);
				stockItem.Remove();
				this.StartCoroutine(this.WaitToRepositionGrid(this.RunesStockGrid));
			}
			this.soundManager.PlaySound("ApplyRune");
			this.EquippedRunesChanged();
		}
	}

	private void EquippedRunesChanged () {
		this.UpdateUnitStats();
	}

	private IEnumerator WaitToRepositionGrid (UIGrid grid) {
		yield return new WaitForEndOfFrame();
		grid.Reposition();
	}

	/// <summary>
	/// A free slot has neither a rune nor a purchase cost, so locked slots are never filled.
	/// </summary>
	private RunesSelectorPopupSlotItem GetFreeSlot () {
		foreach (RunesSelectorPopupSlotItem slotItem in this.slotItems) {
			if (!slotItem.HasRune && !slotItem.Buyable) {
				return slotItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Refreshes the card icon of each model whose item code matches the event's unit code.
	/// </summary>
	private void OnEquipUnit (object sender, EquipUnitEventArgs evt) {
		for (int i = 0; i < this.models.Count; i++) {
			ICardStockable model = this.models[i];
			if (model.ItemCode == evt.UnitCode) {
				this.UpdateIcon(i);
			}
		}
	}

	private void UpdateIcon (int index) {
		this.icons[index].SetModel(this.models[index]);
	}

	/// <summary>
	/// Saves the working list for SelectedUnit only when it differs from the baseline, then makes
	/// it the new baseline. SelectedUnit must be set.
	/// </summary>
	public void UpdateSelectedUnitsRunes () {
		if (RunesChanged(initialRunes, equippedRunes)) {
			this.runesFacade.SetEquippedRunes(this.SelectedUnit.ItemCode, this.equippedRunes);
			UpdateInitialRunes(this.SelectedUnit.ItemCode, this.equippedRunes);
		}
	}

	/// <summary>
	/// Copies the list so later edits to equippedRunes leave the baseline alone. The baseline Unit
	/// is built the same way UpdateUnitStats builds the current one, so equal rune lists give equal
	/// stats.
	/// </summary>
	private void UpdateInitialRunes(int unitCode, List<int> runes) {
		this.initialRunes = new List<int>(runes);

		var unitDef = this.unitSettings.GetUnitDefinition(unitCode);
		this.initialUnit = new Unit(
			unitDef,
			this.unitFacade.GetUnitLevel(unitCode),
			UnitTeam.Attacker,
			this.unitSettings.GetEquipments(this.initialRunes),
			CustomizationInfo.Empty(),
			null);
	}

	/// <summary>
	/// Order-sensitive: [3, 7] against [7, 3] counts as changed.
	/// </summary>
	private bool RunesChanged(List<int> runesA, List<int> runesB) {
		return !runesA.SequenceEqual(runesB);
	}

	/// <summary>
	/// Saves pending edits before closing. This is skipped when no unit is selected.
	/// </summary>
	protected override void BeforeClose () {
		base.BeforeClose();
		if (this.SelectedUnit != null) {
			this.UpdateSelectedUnitsRunes();
		}
	}

	/// <summary>
	/// Unregisters the handler added in Init before the base teardown.
	/// </summary>
	protected override void Removing () {
		this.basicEventManager.RemoveHandler<EquipUnitEventArgs>(this.OnEquipUnit);
		base.Removing();
	}
}
