/*
 * One rune slot in the runes popup, loaded from a prefab and linked to that popup by Create. Its
 * display depends on two fields: a rune info, which marks the slot filled, and a cost, which marks
 * it as a locked slot offering purchase. Each setter redraws the containers and localized text.
 * Unequip and buy presses call back into the popup, and a successful purchase makes the popup
 * reload its slots and stock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Items;
using Calnorex.Game.Settings.Units;

public class RunesSelectorPopupSlotItem : Actor {

	public RuneViewController RuneView;
	public GameObject BuyContainer;
	public GameObject RuneContainer;
	public GameObject DescriptionsContainer;
	public GameObject RarityContainer;
	public GameObject UnequipContainer;

	public UISprite CostIcon;
	public LocaleFiller LocaleFiller;

	private RunesFacade runesFacade;
	private PopupManager popupManager;
	private RunesSelectorPopup popup;
	private ItemInfo cost;

	public override bool RequiresContext { 
		get { 
			return false; 
		}
	}

	/// <summary>
	/// Loads a new instance from the prefab path and links it to the popup. It has no rune and no
	/// cost until the popup sets them.
	/// </summary>
	public static RunesSelectorPopupSlotItem Create (RunesSelectorPopup popup) {
		GameObject obj = UnityUtils.LoadPrefab("Popups/Runes/RunesSelectorSlotItem");
		var item = obj.GetComponent<RunesSelectorPopupSlotItem>();
		item.popup = popup;
		return item;
	}

	public RuneSlotItemInfo ItemInfo { get; private set; }

	public bool HasRune { get { return this.ItemInfo != null; } }
	public bool Buyable { get { return this.cost != null; } }

	protected override void Init () {
		base.Init();

		this.runesFacade = Context.Instance.GetObject<RunesFacade>("runesFacade");
		this.popupManager = Context.Instance.GetObject<PopupManager>("popupManager");

		this.UpdateState();
	}

	public void ClearBuyCost () {
		this.SetBuyCost(null);
	}
	public void SetBuyCost (ItemInfo cost) {
		this.cost = cost;
		this.UpdateState();
	}

	public void ClearRune () {
		this.SetRune(null);
	}

	/// <summary>
	/// Redraws only when the reference changes, so a new info object for the same rune still
	/// redraws.
	/// </summary>
	public void SetRune (RuneSlotItemInfo itemInfo) {
		if (this.ItemInfo != itemInfo) {
			this.ItemInfo = itemInfo;
			this.UpdateState();
		}
	}

	private void UpdateState () {
		this.UpdateInfo();
		this.UpdateLocalization();
	}

	/// <summary>
	/// The buy and description containers are exclusive on Buyable. The rarity, rune and unequip
	/// containers follow HasRune.
	/// </summary>
	private void UpdateInfo () {
		this.BuyContainer.SetActive(this.Buyable);
		this.DescriptionsContainer.SetActive(!this.Buyable);

		this.RarityContainer.SetActive(this.HasRune);
		this.RuneContainer.SetActive(this.HasRune);
		this.UnequipContainer.SetActive(this.HasRune);
		if (this.HasRune) {
			RuneView.SetInfo(this.ItemInfo.ViewDef.IconName, this.ItemInfo.Rarity);
		}
	}

	/// <summary>
	/// Starts from the rune's Levels[1] bonus texts when filled and adds fillType "Rune" or
	/// "Empty". When buyable, it also adds the cost quantity and sets the cost icon.
	/// </summary>
	private void UpdateLocalization () {
		Dictionary<string, object> extra = new Dictionary<string, object>();
		if (this.HasRune) {
			extra = this.ItemInfo.Definition.Levels[1].GetBonusesLocalization();
			extra.Add("itemName", this.ItemInfo.ViewDef.Name);
			extra.Add("rarityType", this.ItemInfo.Rarity.Name);
		}
		extra.Add("fillType", this.HasRune ? "Rune" : "Empty");
		if (this.Buyable) {
			extra.Add("slotCost", this.cost.quantity);
			NGUIUtils.ChangeSprite(this.CostIcon, this.cost.atlasName, this.cost.iconName, true);
		}

		this.LocaleFiller.Refresh(extra);
	}

	/// <summary>
	/// The popup first updates its lists and stock using this slot's rune code, and only then does
	/// the slot clear itself.
	/// </summary>
	public void UnequipPressed () {
		this.popup.UnequipRune(this.ItemInfo.Definition.Code);
		this.ClearRune();
	}

	private void ShowConfirmationPopup (string messageId, Action onAccept, Action onCancel) {
		GenericConfirmationPopup popup = this.popupManager.Create<GenericConfirmationPopup>("ConfirmationPopup");
		popup.SetData(ConfirmationLayout.TwoButtons, onAccept, onCancel);
		popup.SetMessageId(messageId);
		this.popupManager.Show(popup, PopupShowOption.Over);
	}

	/// <summary>
	/// Saves pending rune edits before asking. Otherwise the reload from the facade after a
	/// purchase would discard them.
	/// </summary>
	public void BuySlotPressed() {
		this.popup.UpdateSelectedUnitsRunes();
		this.ShowConfirmationPopup("BuyRuneSlot", this.BuySlotAccepted, this.BuySlotCancelled);
	}

	private void BuySlotAccepted() {
		this.runesFacade.TryBuyRuneSlot(this.popup.SelectedUnit.ItemCode,
			success =>  {
				this.BuyRuneSlotCallback(success);
			});
	}

	private void BuySlotCancelled() {
		// Nothing to do
	}

	/// <summary>
	/// On failure nothing is refreshed. On success, slots and stock are reloaded from the facade.
	/// </summary>
	private void BuyRuneSlotCallback(bool success) {
		if (success) {
			this.popup.UpdateSelectedUnitSlots();
			this.popup.UpdateStockView();
		}
	}
}
