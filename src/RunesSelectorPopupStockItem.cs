/*
 * One stack of an owned rune in the runes popup's stock grid, created from a prefab with its popup
 * and item info. It shows the rune icon and rarity and fills localized text with bonuses, name,
 * quantity and rarity. Pressing it asks the popup to equip one copy.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;

public class RunesSelectorPopupStockItem : Actor {

	public RuneViewController RuneView;
	public LocaleFiller LocaleFiller;

	private RunesSelectorPopup popup;

	public override bool RequiresContext { 
		get { 
			return false; 
		}
	}

	public static RunesSelectorPopupStockItem Create (RunesSelectorPopup popup, RuneStockItemInfo itemInfo) {
		GameObject obj = UnityUtils.LoadPrefab("Popups/Runes/RunesSelectorStockItem");
		var item = obj.GetComponent<RunesSelectorPopupStockItem>();
		item.popup = popup;
		item.ItemInfo = itemInfo;
		return item;
	}

	public RuneStockItemInfo ItemInfo { get; private set; }

	protected override void Init () {
		base.Init();
		this.UpdateInfo();
		this.UpdateLocalization();
	}

	private void UpdateInfo () {
		RuneView.SetInfo(this.ItemInfo.ViewDef.IconName, this.ItemInfo.Rarity);
	}

	public void UpdateLocalization () {
		// The popup calls this again after changing ItemInfo.Quantity, so the shown count follows.
		// Each Add throws if the bonus dictionary already holds that key.
		Dictionary<string, object> extra = this.ItemInfo.Definition.Levels[1].GetBonusesLocalization();
		extra.Add("itemName", this.ItemInfo.ViewDef.Name);
		extra.Add("quantity", this.ItemInfo.Quantity);
		extra.Add("rarityType", this.ItemInfo.Rarity.Name);

		this.LocaleFiller.Refresh(extra);
	}

	public void EquipPressed () {
		this.popup.EquipRune(this);
	}
}
