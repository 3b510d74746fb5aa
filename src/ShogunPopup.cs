/*
 * Shows a shogun's level, XP, stats, equipped items and a rotatable 3D portrait, either for the
 * player or for an opponent passed in through SetOpponentShogunInfo. Init resolves the facades and
 * settings and loads level data and equipment into a Unit. It then builds the portrait and the
 * localized stat text, which both read that Unit and equipment. Pressing an item swaps to the
 * equipment manager, and closing the manager reloads the player's equipment and refreshes the
 * portrait and stats. Apply runs the optional OnApply callback and closes.
 */
using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Unity;

using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;
using System.Collections.Generic;

public class ShogunPopup : GamePopup
{	
	// Shogun PopupActions:
	// - Equip/UnEquip Items
	// - Change portrait position
	
	[HideInInspector]
	public System.Action OnApply;

	public GameObject ShogunPopupContainer;
	public ShogunPopupEquipment EquipmentManager;
	public UITexture CharTexture;
	
	public UISprite XPProgressBar;
	public UISprite CategoryIcon;
	public UIGrid ShogunItemsGrid;
	
	public PortraitRotationDragger shogunRotationDragger;
	
	private HeroFacade heroFacade;
	private ShogunFactory shogunFactory;
	
	private ViewSettings viewSettings;
	private UnitSettings unitSettings;
	private CombatViewSettings unitViewSettings;
	
	/// <summary>
	/// Rebuilt on every SetEquippedItems call from the definition, level and current equipment. All
	/// displayed stats read from it.
	/// </summary>
	private Unit shogunUnit;
	private int shogunLevel;
	private int shogunXP;
	private int shogunNextLevelXP;
	private Dictionary<EquipmentType, Equipment> equippedItems;
	private List<ShogunPopupItem> equippedGridItems;
	private List<int> initialEquippedCodes;
	private SingleViewPortrait shogunPortrait;
	private CompositeActorViewController ShogunPortraitView
	{ 
		get
		{ 
			return shogunPortrait.ActorView as CompositeActorViewController;
		}
	}
	
	private Unit opponentShogun;
	public bool IsUserShogun
	{
		get
		{
			// The popup shows the player's shogun unless SetOpponentShogunInfo was called before
			// Init.
			return opponentShogun == null;
		}
	}
	
	public ShogunPopup () : base ()
	{
		LayerType = PopupLayerType.UI_3D;
		CloseButtonEnabled = false;
		CloseOnBackgroundClick = false;
		BlockScreen = true;
	}
	
	protected override void Init ()
	{
		base.Init ();
		
		heroFacade           = Context.Instance.GetObject<HeroFacade>("heroFacade");
		shogunFactory        = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
		viewSettings         = SettingsModel.Instance.GetSettings<ViewSettings>       ();
		unitSettings         = SettingsModel.Instance.GetSettings<UnitSettings>       ();
		unitViewSettings     = SettingsModel.Instance.GetSettings<CombatViewSettings> ();
		
		// opponentShogun must already be set here, since this branch decides whose data is loaded.
		if (IsUserShogun)
		{
			LoadUserShogunInfo();
		}
		else
		{
			LoadOpponentShogunInfo();
		}
		
		// Built after equipment loading because it reads equippedItems and shogunUnit. The earlier
		// SetEquippedItems call passes false because ShogunPortraitView would dereference the
		// portrait, which does not exist yet.
		CreateShogunPortait();
		ShowShogunPopup();
		
		AnimatePortrait("Idle");
		UpdateShogunLocalizationInfo();
	}
	
	private void LoadUserShogunInfo()
	{
		shogunLevel = heroFacade.GetCurrentLevel();
		shogunXP = heroFacade.GetCurrentLevelXp();
		shogunNextLevelXP = heroFacade.GetNextLevelXp();
		// The fill is the fraction of the current level completed; for example, 30 of 120 XP gives
		// 0.25.
		XPProgressBar.fillAmount = (float)shogunXP / shogunNextLevelXP;
		
		ResetUserEquippedItems(false);
	}
	
	private void LoadOpponentShogunInfo()
	{
		shogunLevel = opponentShogun.Level;
		// Opponent XP is not loaded, so the opponent's bar is always empty.
		shogunXP = 0;
		shogunNextLevelXP = heroFacade.GetNextLevelXpForLevel(opponentShogun.Level);
		XPProgressBar.fillAmount = (float)shogunXP / shogunNextLevelXP;
		
		SetEquippedItems(this.GetEquippedItemsDict(this.opponentShogun.Equipments), false);
	}
	
	private void ResetUserEquippedItems(bool updateView)
	{
		SetEquippedItems(GetEquippedItemsDict(heroFacade.GetEquippedItems()), updateView);
	}

	private void SetEquippedItems(Dictionary<EquipmentType, Equipment> items, bool updateView)
	{
		equippedItems = items;
		
		// Customization comes from the hero facade for the player and from the opponent unit
		// otherwise.
		shogunUnit = new Unit(unitSettings.ShogunDefinition, shogunLevel, UnitTeam.Attacker, equippedItems.Values, IsUserShogun ? heroFacade.GetCustomizationInfo() : opponentShogun.Customization);
		
		FillShogunEquipment();
		
		CategoryIcon.spriteName = this.shogunUnit.CategoryMod.Name + "Icon";
		
		// When true, pushes the new equipment onto the existing portrait and refreshes the stat
		// text. This requires the portrait to exist already.
		if (updateView)
		{
			ShogunFactory.SetEquipments(ShogunPortraitView, equippedItems.Values, shogunUnit.Customization, "Card");
			UpdateShogunLocalizationInfo();
		}
	}
	
	private Dictionary<EquipmentType, Equipment> GetEquippedItemsDict(IEnumerable<int> equippedCodes)
	{
		var dict = new Dictionary<EquipmentType, Equipment>();
		
		foreach (int code in equippedCodes)
		{
			var equipmentDef = unitSettings.GetEquipmentDefinition(code);
			// Each code becomes a level-1 Equipment keyed by its slot type. Two codes of the same
			// type make Dictionary.Add throw ArgumentException.
			dict.Add(equipmentDef.EquipmentType, new Equipment(equipmentDef, 1));
		}

		return dict;
	}
	
	private Dictionary<EquipmentType, Equipment> GetEquippedItemsDict(IEnumerable<Equipment> equipments)
	{
		var dict = new Dictionary<EquipmentType, Equipment>();
		
		foreach (var equipment in equipments) 
		{
			// Keeps the opponent's Equipment objects as given, under the same one-per-type rule.
			dict.Add(equipment.Definition.EquipmentType, equipment);
		}
		
		return dict;
	}

	public void SetOpponentShogunInfo(Unit opponentShogun)
	{
		this.opponentShogun = opponentShogun; 
	}
	
	private void FillShogunEquipment()
	{
		// Destroy previous Grid Items
		for (int i = ShogunItemsGrid.transform.childCount - 1 ; i >= 0 ; --i)
		{
			NGUITools.Destroy(ShogunItemsGrid.transform.GetChild(i).gameObject);
		}
		
		// Rebuilt alongside the grid so its entries match the visible items.
		equippedGridItems = new List<ShogunPopupItem>();
		
		// Fill Grid Items
		foreach (var equipment in equippedItems.Values)
		{
			var popupItem = ShogunPopupItem.Create(this, equipment);
			popupItem.transform.AttachToParent(ShogunItemsGrid.transform);
			
			equippedGridItems.Add(popupItem);
		}
		
		// Lays out the newly attached items.
		ShogunItemsGrid.Reposition();
	}
	
	private void CreateShogunPortait()
	{
		// Get view model
		shogunPortrait = shogunFactory.CreatePortrait(equippedItems.Values, shogunUnit.Customization, CharTexture, false).Portrait;
		shogunPortrait.PlayCardOff = false;
			
		// Set portrait Dragger
		shogunRotationDragger.SetPortrait(shogunPortrait);
		// Pressing the portrait resets its rotation and plays the Action animation.
		shogunRotationDragger.OnPressed = OnPortraitPressed;
	}
	
	private void OnPortraitPressed()
	{
		shogunRotationDragger.ResetRotation(0.3f);
		shogunPortrait.ActorView.PlayAnimation("Action", 0.1f);
	}
	
	private void AnimatePortrait(string animationName)
	{
		ShogunPortraitView.PlayAnimation(animationName, 0, 1, 0);
	}
	
	private void StopAnimation()
	{
		ShogunPortraitView.StopAnimation();
	}
	
	
	private void UpdateShogunLocalizationInfo()
	{
		// Reads from shogunUnit, so this must follow SetEquippedItems. The RefreshLocalization
		// call at the end applies the values to the text.
		SetReplaceValue("shogunLevel"    , shogunLevel);
		
		SetReplaceValue("xp"             , shogunXP);
		SetReplaceValue("nextLevelXP"    , shogunNextLevelXP);
		SetReplaceValue("health"         , shogunUnit.MaxHp);
		SetReplaceValue("physicalDefense", shogunUnit.TotalDamageReduction.ToString());
		SetReplaceValue("magicalDefense" , shogunUnit.TotalMagicResistance.ToString());
		SetReplaceValue("minDamage"      , shogunUnit.BaseAttack.Definition.GetMinDamage());
		SetReplaceValue("maxDamage"      , shogunUnit.BaseAttack.Definition.GetMaxDamage());
		SetReplaceValue("critical"       , shogunUnit.BaseAttack.Definition.CriticalChance);
		
		RefreshLocalization();
	}
	
	private string GetEquippedItemName(EquipmentType equipmentType)
	{
		if (equippedItems.ContainsKey(equipmentType))
		{
			return GetEquipmentName(GetEquippedItem(equipmentType).Definition);
		}
		else
		{
			// An empty slot returns the literal "None".
			return "None";
		}
	}
	
	
	private Equipment GetEquippedItem(EquipmentType equipmentType)
	{
		if (equippedItems.ContainsKey(equipmentType))
		{
			return equippedItems[equipmentType];
		}
		
		// Returns null for an empty slot.
		return null;
	}
	
	private string GetEquipmentName(EquipmentDefinition equipmentDef)
	{
		return viewSettings.GetViewDefinition(equipmentDef.Code).Name;
	}
	
	private void ShowShogunPopup()
	{
		this.ShogunPopupContainer.SetActive(true);
		
		this.shogunPortrait.Show();
		this.shogunPortrait.Enabled = true;
		this.shogunRotationDragger.ResetRotation();
		
		// The shogun view and the equipment manager are shown one at a time. Showing one hides the
		// other, and the portrait is disabled while hidden.
		this.EquipmentManager.Hide();
	}
	
	private void ShowEquipmentPopup(Equipment equipment)
	{
		this.shogunPortrait.Hide();
		this.shogunPortrait.Enabled = false;
		
		this.ShogunPopupContainer.SetActive(false);
		this.EquipmentManager.Show(equipment);
	}
	
	public void EquipmentPopupClosed()
	{
		this.ShowShogunPopup();
		// Reloads the equipment from the hero facade, so changes made in the equipment manager
		// appear in the portrait, grid and stats.
		this.ResetUserEquippedItems(true);
	}
	
	public void ChangeItemPressed(Equipment equipment)
	{
		this.ShowEquipmentPopup(equipment);
	}
	
	public void RotatePortraitLeftPressed()
	{
	}
	
	public void RotatePortraitRightPressed()
	{
	}

	public void ApplyPressed()
	{
		if (OnApply != null)
		{
			OnApply();
		}

		this.Close();
	}
	
	protected override void Removing ()
	{
		base.Removing ();
		
		// Runs after base cleanup, removing the portrait and then dropping the reference.
		shogunPortrait.Remove(true);
		shogunPortrait = null;
	}
}
