/*
 * Switches this object between three child views named "active", "locked" and "empty" to describe
 * a rune slot. SetActive also enables the rarity child under "active/state" that matches the rune,
 * sets that child's icon sprite, and fills localized text with the rune's bonuses, rarity and
 * name.
 */
using UnityEngine;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Settings.Units;

public class RunesDescView : Actor {
	public LocaleFiller LocaleFiller;

	public override bool RequiresContext { 
		get { 
			return false; 
		}
	}

	public void SetActive (RuneInfo runeInfo) {
		var def = SettingsModel.Instance.GetSettings<UnitSettings>().GetEquipmentDefinition(runeInfo.code);
		this.SetState(this.gameObject.GetGameObjectByName("active"));
		
		GameObject activeView = this.SetActiveState(runeInfo.rarityCategory);
		if (activeView != null) {
			NGUIUtils.ChangeSprite(activeView.GetComponentByName<UISprite>("icon"), runeInfo.atlasName, runeInfo.iconName);
		}

		// The bonus dictionary from Levels[1] is extended with rarity and item name keys.
		// Dictionary.Add throws if the bonus dictionary already holds either key.
		var bonuses = def.Levels[1].GetBonusesLocalization();
		bonuses.Add("rarityType", runeInfo.rarityCategory.Name);
		bonuses.Add("itemName", runeInfo.name);
		LocaleFiller.Refresh(bonuses);
	}

	/// <summary>
	/// Enables the children of "active/state" whose name equals the category Id and disables the
	/// rest. It returns the last match, or null when none matches; in that case every rarity child
	/// is hidden and SetActive sets no icon.
	/// </summary>
	private GameObject SetActiveState(RarityCategory category) {
		GameObject activeState = this.gameObject.GetGameObjectByName("active/state");
		GameObject returnState = null;
		foreach (Transform state in activeState.transform) {
			if (state.gameObject.name == category.Id) {
				state.gameObject.SetActive(true);
				returnState = state.gameObject;
			} else {
				state.gameObject.SetActive(false);
			}
		}
		return returnState;
	}

	public void SetEmpty () {
		this.SetState(this.gameObject.GetGameObjectByName("empty"));
	}

	public void SetLocked () {
		this.SetState(this.gameObject.GetGameObjectByName("locked"));
	}

	/// <summary>
	/// Compares by reference: each of the three views is shown only if it is the object passed in.
	/// Passing null or any other object hides all three.
	/// </summary>
	private void SetState (GameObject state) {
		GameObject activeView = this.gameObject.GetGameObjectByName("active");
		GameObject lockedView = this.gameObject.GetGameObjectByName("locked");
		GameObject emptyView = this.gameObject.GetGameObjectByName("empty");

		activeView.SetActive(activeView == state);
		lockedView.SetActive(lockedView == state);
		emptyView.SetActive(emptyView == state);
	}


}
