/*
 * Shows the hero's equipment in a popup where the player previews items on a 3D portrait, compares
 * their stats with what is equipped, and buys or equips them. Init pulls services from the
 * context, reads level and XP, builds the equipped set, creates the portrait from it and opens the
 * first equipment tab. Tab and weapon-filter presses call LoadItems, which filters and sorts
 * market items and fills the grid over several frames. Selecting a grid item overlays it on the
 * user's real equipped set through SetViewEquippedItems, so the portrait, category icon, action
 * containers and stat arrows all follow the selection. While this popup is in front the world
 * camera is hidden, and it is shown again when the popup goes to the background or is removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Screenshot;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.HUD;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Units;


public class HeroPopup : FortressPopup, IHUDCurrencyDisplayer, IHeroPopup
{
	/// <summary>
	/// Invoked by ApplyPressed just before the popup closes; hidden from the inspector, so it is
	/// assigned from code.
	/// </summary>
	[HideInInspector]
	public Action OnApply;

	public GameObject MainContainer;

	public UIWidget ItemsSelectorBack;

	public GameObject BtnScreenshot;

	public UITexture CharTexture;

	public HUDCurrencyController CurrencyController;

	public UISprite XPProgressBar;

	public UISprite CategoryIcon;

	public UIGrid ItemsGrid;

	public PortraitRotationDragger PortraitRotationDragger;

	public GameObject FiltersContainer;

	public UIPanel ItemsPanel;

	public List<Selectable> EquipmentTypeToggles;

	public List<Selectable> WeaponFilterToggles;

	public UIScrollBar ScrollBar;

	/// <summary>
	/// The ON position and region are used when the weapon tab is active and the weapon filter row
	/// is visible, and the OFF values for every other tab.
	/// </summary>
	public Vector3 FiltersONPosition;

	public Vector3 FiltersOFFPosition;

	public Vector4 FiltersONPanelRegion;

	public Vector4 FiltersOFFPanelRegion;

	/// <summary>
	/// These five containers are toggled by UpdateSelectedItemInfo from the shown item's lock,
	/// stock and equipped flags; the locked and coming-soon containers never show together.
	/// </summary>
	public GameObject SelectedEquipmentLockedContainer;

	public GameObject SelectedEquipmentComingSoonContainer;

	public GameObject SelectedEquipmentEquippedContainer;

	public GameObject SelectedEquipmentBuyContainer;

	public GameObject SelectedEquipmentEquipContainer;

	/// <summary>
	/// Each arrow is green when the shown item beats the equipped one on that stat, red when it is
	/// worse, and hidden when they are equal.
	/// </summary>
	public UISprite DamageArrow;

	public UISprite HealthArrow;

	public UISprite PhysicalDefenseArrow;

	public UISprite MagicalDefenseArrow;

	public UISprite CriticalArrow;

	public UISprite EvasionArrow;

	public LocaleFiller textFiller;

	private TaskConfiguredManager taskConfiguredManager;

	private HeroFacade heroFacade;

	private ScreenshotFacade screenshotFacade;

	private ShogunFactory shogunFactory;

	private WorldSwitcher worldSwitcher;

	private SoundManager soundManager;

	private EffectsManager effectsManager;

	private PopupManager popupManager;

	private ViewSettings viewSettings;

	private UnitSettings unitSettings;

	/// <summary>
	/// Rebuilt by SetViewEquippedItems whenever the displayed set changes; it supplies the category
	/// icon and the localization values.
	/// </summary>
	private Unit heroUnit;

	private int heroLevel;

	private int heroXP;

	private int heroNextLevelXP;

	/// <summary>
	/// Read once in Init; each LoadItems call filters this list by slot and weapon category instead
	/// of asking the facade again.
	/// </summary>
	private List<EquipmentDefinition> marketEquipments;

	/// <summary>
	/// The set currently drawn on the portrait, which can include a previewed item the user has not
	/// equipped; it is null until the first LoadUserShogunInfo call.
	/// </summary>
	private Dictionary<EquipmentType, Equipment> equippedItems;

	private List<int> initialEquippedCodes;

	private List<HeroItemInfo> itemsInfo;

	/// <summary>
	/// Replaced at the start of each FillItemsGrid and holds only real item cells, not the empty
	/// padding cells.
	/// </summary>
	private List<HeroPopupItem> items;

	private SinglePortraitManager heroPortraitManager;

	private Selectable selectedEquipmentType;

	/// <summary>
	/// Slot of the open tab; UpdateSelectedItemInfo uses it to describe the equipped item of this
	/// slot when nothing is selected.
	/// </summary>
	private EquipmentType showingEquipmentType;

	private Selectable selectedWeaponFilter;

	private HeroPopupItem selectedItem;

	private HeroEquipmentInfoPopup equipmentInfoPopup;

	private HeroCustomizationPopup customizationPopup;

	/// <summary>
	/// A negative value means the change effect has never played; ItemSelected uses it to spawn the
	/// effect at most once every 0.6 seconds.
	/// </summary>
	private float lastTimeItemSelected = -1f;

	public LocaleFiller TextFiller
	{
		get
		{
			return textFiller;
		}
	}

	public Dictionary<string, object> ReplaceObjs
	{
		get
		{
			return replaceObjs;
		}
	}

	private SingleViewPortrait HeroPortrait
	{
		get
		{
			return (heroPortraitManager == null) ? ((SingleViewPortrait)null) : heroPortraitManager.Portrait;
		}
	}

	private CompositeActorViewController HeroPortraitView
	{
		get
		{
			return (HeroPortrait == null) ? ((CompositeActorViewController)null) : (HeroPortrait.ActorView as CompositeActorViewController);
		}
	}

	public HeroPopup()
	{
		base.LayerType = PopupLayerType.UI_3D;
		base.BlockScreen = true;
		base.CloseButtonEnabled = false;
		base.CloseOnBackgroundClick = false;
		showLoadingEnable = false;
		base.HelpButtonEnabled = true;
		base.HelpId = "Hero";
	}

	/// <summary>
	/// Order matters here: LoadUserShogunInfo fills equippedItems and heroUnit, which the portrait
	/// and the localization values need. Opening the first tab needs the portrait to exist, because
	/// selection changes animate it, and needs at least one type toggle.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
		shogunFactory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
		worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
		soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
		effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
		popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		screenshotFacade = Context.Instance.GetObject<ScreenshotFacade>("screenshotFacade");
		viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
		taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
		RemoveEquipmentInfoPopup();
		BtnScreenshot.SetActive(screenshotFacade.ScreenshotsAvailables());
		marketEquipments = heroFacade.GetVisibleEquipmentItems();
		LoadUserShogunInfo();
		CreateShogunPortait();
		AnimatePortrait("Idle");
		UpdateShogunLocalizationInfo();
		EquipmentTypePressed(EquipmentTypeToggles[0]);
		SetWorldVisibility(false);
	}

	private void LoadUserShogunInfo()
	{
		heroLevel = heroFacade.GetCurrentLevel();
		heroXP = heroFacade.GetCurrentLevelXp();
		heroNextLevelXP = heroFacade.GetNextLevelXp();
		// For example, 30 XP toward a 120 XP level fills the bar to 0.25; a next-level value of
		// zero gives an infinite or NaN float.
		XPProgressBar.fillAmount = (float)heroXP / (float)heroNextLevelXP;
		// The view is not updated because the portrait is created only after this call.
		RefreshUserViewEquippedItems(false);
	}

	private void CreateShogunPortait()
	{
		heroPortraitManager = shogunFactory.CreatePortrait(equippedItems.Values, heroFacade.GetCustomizationInfo(), CharTexture, false);
		PortraitRotationDragger.SetPortrait(HeroPortrait);
		// Pressing the portrait plays its "Action" animation, while drags rotate it through the
		// dragger.
		PortraitRotationDragger.OnPressed = OnPortraitPressed;
		HeroPortrait.Show();
		HeroPortrait.Enabled = true;
		HeroPortrait.LocalRotation = Quaternion.identity;
	}

	private void RefreshUserViewEquippedItems(bool updateView)
	{
		SetViewEquippedItems(GetUserEquippedItemsDict(), updateView);
	}

	/// <summary>
	/// Does nothing and returns false when every slot already holds the same item code, so
	/// re-showing an identical set neither rebuilds the unit nor reapplies equipment to the
	/// portrait. EquipViewWithSelectedItem uses the result to decide whether to play a slot
	/// animation.
	/// </summary>
	private bool SetViewEquippedItems(Dictionary<EquipmentType, Equipment> items, bool updateView)
	{
		if (EquipmentsChanged(equippedItems, items))
		{
			equippedItems = items;
			heroUnit = new Unit(unitSettings.ShogunDefinition, heroLevel, UnitTeam.Attacker, equippedItems.Values, heroFacade.GetCustomizationInfo(), 0);
			CategoryIcon.spriteName = heroUnit.CategoryMod.Name + "Icon";
			if (updateView)
			{
				ShogunFactory.SetEquipments(HeroPortraitView, equippedItems.Values, heroFacade.GetCustomizationInfo(), "Card");
				UpdateShogunLocalizationInfo();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sets differ when exactly one is null or their sizes differ; otherwise they are compared slot
	/// by slot on definition code. The first call in Init passes a null current set, so it always
	/// counts as changed.
	/// </summary>
	private bool EquipmentsChanged(Dictionary<EquipmentType, Equipment> equipmentsA, Dictionary<EquipmentType, Equipment> equipmentsB)
	{
		if ((equipmentsA == null && equipmentsB != null) || (equipmentsA != null && equipmentsB == null) || equipmentsA.Count != equipmentsB.Count)
		{
			return true;
		}
		using (Dictionary<EquipmentType, Equipment>.Enumerator enumerator = equipmentsA.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<EquipmentType, Equipment> current = enumerator.Current;
				if (equipmentsA[current.Key].Definition.Code != equipmentsB[current.Key].Definition.Code)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Keys the facade's equipped items by their slot; Dictionary.Add throws ArgumentException if
	/// two items share a slot.
	/// </summary>
	private Dictionary<EquipmentType, Equipment> GetUserEquippedItemsDict()
	{
		Dictionary<EquipmentType, Equipment> dictionary = new Dictionary<EquipmentType, Equipment>();
		IEnumerable<Equipment> equippedEquipments = heroFacade.GetEquippedEquipments();
		foreach (Equipment item in equippedEquipments)
		{
			dictionary.Add(item.Definition.EquipmentType, item);
		}
		return dictionary;
	}

	private void LoadItems(EquipmentType equipmentType, string categoryFilter)
	{
		// Stops an earlier grid fill that is still running, so two fills never add cells to the
		// same grid.
		StopAllCoroutines();
		showingEquipmentType = equipmentType;
		itemsInfo = new List<HeroItemInfo>();
		foreach (EquipmentDefinition marketEquipment in marketEquipments)
		{
			// The category match ignores case; a null or empty filter lets every item of the slot
			// through.
			if (marketEquipment.EquipmentType == showingEquipmentType && (string.IsNullOrEmpty(categoryFilter) || marketEquipment.CategoryMod.Name.ToLower() == categoryFilter.ToLower()))
			{
				itemsInfo.Add(new HeroItemInfo(marketEquipment, heroLevel, newItem: false, infoBtnVisible: true, isUser: true));
			}
		}
		itemsInfo.Sort(EquipmentCardsSorter);
		StartCoroutine(FillItemsGrid(itemsInfo));
		// StartCoroutine runs FillItemsGrid up to its first yield, so items is already the new
		// empty list here. ItemSelected(null) always ends with nothing selected, returns the
		// portrait to the user's real equipment and describes the equipped item of the new tab.
		ItemSelected(null);
	}

	private int EquipmentCardsSorter(HeroItemInfo itemA, HeroItemInfo itemB)
	{
		// Sorts ascending by weight, so lower weights appear first in the grid.
		return itemA.GetSortWeight() - itemB.GetSortWeight();
	}

	private IEnumerator FillItemsGrid(List<HeroItemInfo> gridItemsInfo)
	{
		items = new List<HeroPopupItem>();
		// Old cells are destroyed only at the end of the frame, after the caller's ItemSelected
		// has run against the new empty list.
		yield return new WaitForEndOfFrame();
		// The loop ends only because each destroy takes the child off the grid at once; otherwise
		// childCount would not fall.
		while (ItemsGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(((Component)ItemsGrid.transform.GetChild(0)).gameObject);
		}
		foreach (HeroItemInfo itemInfo in gridItemsInfo)
		{
			HeroPopupItem item = HeroPopupItem.Create(this, itemInfo);
			item.transform.AttachToParent(ItemsGrid.transform);
			items.Add(item);
			// Each cell is placed only once it reports Initialized, so Reposition lays out
			// finished cells one at a time.
			while (!item.Initialized)
			{
				yield return null;
			}
			ItemsGrid.Reposition();
		}
		// Pads the last row with empty cells; for example, 7 items with 3 per line get 2 empty
		// cells, making 9. An empty list adds no padding.
		while (ItemsGrid.transform.childCount % ItemsGrid.maxPerLine > 0)
		{
			HeroPopupItem item = HeroPopupItem.CreateEmpty(this);
			item.transform.AttachToParent(ItemsGrid.transform);
			while (!item.Initialized)
			{
				yield return null;
			}
			ItemsGrid.Reposition();
		}
	}

	/// <summary>
	/// Needs an item already equipped in that slot, because the dictionary indexer throws when the
	/// slot is missing. It saves the new set through the facade and then refreshes the cells of the
	/// old and new items. selectedItem is cleared first so that ItemSelected selects newItem rather
	/// than toggling it off.
	/// </summary>
	public void EquipNewItem(HeroPopupItem newItem)
	{
		Equipment equipment = new Equipment(newItem.ItemInfo.Definition, 1);
		Dictionary<EquipmentType, Equipment> userEquippedItemsDict = GetUserEquippedItemsDict();
		Equipment previousEquipment = userEquippedItemsDict[equipment.Definition.EquipmentType];
		userEquippedItemsDict[equipment.Definition.EquipmentType] = equipment;
		SetUserEquippedItems(userEquippedItemsDict);
		HeroPopupItem itemByDef = GetItemByDef(previousEquipment.Definition);
		if (itemByDef != null)
		{
			itemByDef.RefreshState(true);
		}
		newItem.RefreshState(true);
		selectedItem = null;
		ItemSelected(newItem);
	}

	private void SetUserEquippedItems(Dictionary<EquipmentType, Equipment> equippedItems)
	{
		List<int> list = new List<int>();
		foreach (Equipment value in equippedItems.Values)
		{
			list.Add(value.Definition.Code);
		}
		heroFacade.SetEquippedItems(list);
	}

	/// <summary>
	/// Pressing the selected item again deselects it, while any other item replaces the selection.
	/// The equip sound plays on every press, even when the press deselects. With presses at 1.0s,
	/// 1.4s and 1.7s, the effect spawns at 1.0s and 1.7s only, because the timestamp updates only
	/// when the effect spawns.
	/// </summary>
	public void ItemSelected(HeroPopupItem newItem)
	{
		selectedItem = ((!(selectedItem == newItem)) ? newItem : null);
		foreach (HeroPopupItem item in items)
		{
			item.Selected = (item == selectedItem);
		}
		EquipViewWithSelectedItem();
		UpdateSelectedItemInfo();
		if (newItem != null)
		{
			soundManager.PlaySound(newItem.ItemInfo.Definition.ViewDefinition.EquipSoundId);
			if (lastTimeItemSelected < 0f || Time.time - lastTimeItemSelected > 0.6f)
			{
				lastTimeItemSelected = Time.time;
				Transform transform = HeroPortrait.Container.GetAnchor("HeroEquipmentChangeHolder").transform;
				effectsManager.SpawnSingleParticle("HeroEquipmentChangeFX", transform);
			}
			Debug.Log("Selected Equipment " + newItem.ItemInfo.GetLog());
		}
	}

	/// <summary>
	/// Starts from the user's saved equipment and overlays the selection, so deselecting restores
	/// the real set. A slot animation plays only when the displayed set changed; rings, bracers and
	/// necklaces have none.
	/// </summary>
	private void EquipViewWithSelectedItem()
	{
		Dictionary<EquipmentType, Equipment> userEquippedItemsDict = GetUserEquippedItemsDict();
		Equipment equipment = null;
		if (selectedItem != null)
		{
			equipment = new Equipment(selectedItem.ItemInfo.Definition, 1);
			userEquippedItemsDict[equipment.Definition.EquipmentType] = equipment;
		}
		bool flag = SetViewEquippedItems(userEquippedItemsDict, updateView: true);
		if (!flag || equipment == null)
		{
			return;
		}
		switch (equipment.Definition.EquipmentType)
		{
		case EquipmentType.Weapon:
			AnimatePortrait("Weapon");
			break;
		case EquipmentType.Helmet:
			AnimatePortrait("Head");
			break;
		case EquipmentType.Armor:
			AnimatePortrait("Armor");
			break;
		}
	}

	/// <summary>
	/// Returns null when the item has no cell in the current grid, for example a weapon hidden by
	/// the active category filter.
	/// </summary>
	private HeroPopupItem GetItemByDef(EquipmentDefinition equipmentDef)
	{
		foreach (HeroPopupItem item in items)
		{
			if (item.ItemInfo.Definition.Code == equipmentDef.Code)
			{
				return item;
			}
		}
		return null;
	}

	private void OnPortraitPressed()
	{
		HeroPortrait.ActorView.PlayAnimation("Action", 0.1f);
	}

	private void AnimatePortrait(string animationName)
	{
		HeroPortraitView.PlayAnimation(animationName, 0f, 1f, 0f);
	}

	private void StopAnimation()
	{
		HeroPortraitView.StopAnimation();
	}

	/// <summary>
	/// Merges the unit's own localization values with level and XP, then re-renders the localized
	/// texts.
	/// </summary>
	private void UpdateShogunLocalizationInfo()
	{
		SetReplaceValues(heroUnit.GetLocalizationObj());
		SetReplaceValue("shogunLevel", heroLevel);
		SetReplaceValue("xp", heroXP);
		SetReplaceValue("nextLevelXP", heroNextLevelXP);
		RefreshLocalization();
	}

	private string GetEquippedItemName(EquipmentType equipmentType)
	{
		if (equippedItems.ContainsKey(equipmentType))
		{
			return GetEquipmentName(GetEquippedItem(equipmentType).Definition);
		}
		return "None";
	}

	private Equipment GetEquippedItem(EquipmentType equipmentType)
	{
		if (equippedItems.ContainsKey(equipmentType))
		{
			return equippedItems[equipmentType];
		}
		return null;
	}

	private string GetEquipmentName(EquipmentDefinition equipmentDef)
	{
		return viewSettings.GetViewDefinition(equipmentDef.Code).Name;
	}

	/// <summary>
	/// With no selection it describes the equipped item of the open tab, so that slot must be
	/// filled. Buy shows for unlocked, unowned items that have costs, and Equip shows for owned,
	/// unlocked items not yet equipped. The screenshot button appears only while an equipped item
	/// is shown.
	/// </summary>
	private void UpdateSelectedItemInfo()
	{
		HeroItemInfo heroItemInfo = (!(selectedItem != null)) ? null : selectedItem.ItemInfo;
		if (heroItemInfo == null)
		{
			Dictionary<EquipmentType, Equipment> userEquippedItemsDict = GetUserEquippedItemsDict();
			heroItemInfo = new HeroItemInfo(userEquippedItemsDict[showingEquipmentType].Definition, heroLevel, newItem: false, infoBtnVisible: true, isUser: true);
		}
		SelectedEquipmentLockedContainer.SetActive(heroItemInfo.Locked && !heroItemInfo.ComingSoonLocked);
		SelectedEquipmentComingSoonContainer.SetActive(heroItemInfo.Locked && heroItemInfo.ComingSoonLocked);
		SelectedEquipmentEquippedContainer.SetActive(heroItemInfo.Equipped);
		SelectedEquipmentBuyContainer.SetActive(!heroItemInfo.Locked && !heroItemInfo.InStock && heroItemInfo.Costs != null);
		SelectedEquipmentEquipContainer.SetActive(heroItemInfo.InStock && !heroItemInfo.Equipped && !heroItemInfo.Locked);
		BtnScreenshot.SetActive(screenshotFacade.ScreenshotsAvailables() && heroItemInfo.Equipped);
		if (heroItemInfo.Costs != null)
		{
			UIPartUtils.UpdateUIPartControllers(SelectedEquipmentBuyContainer, heroItemInfo.Model);
		}
		SetReplaceValue("selectedEquipmentName", heroItemInfo.ViewDef.Name);
		// "Special" when the item has a special lock, otherwise "Level".
		SetReplaceValue("selectedEquipmentLockType", (!heroItemInfo.HasSpecialLock) ? "Level" : "Special");
		SetReplaceValue("selectedEquipmentUnlockLevel", heroItemInfo.UnlockLevel);
		SetReplaceValue("selectedEquipmentName", heroItemInfo.ViewDef.Name);
		UpdateItemsComparisonInfo(heroItemInfo);
		RefreshLocalization();
	}

	/// <summary>
	/// Compares the shown item's stats from entry 1 of its Levels, matching the level 1 used when
	/// equipping, with the current stats of the user's item in the same slot.
	/// </summary>
	private void UpdateItemsComparisonInfo(HeroItemInfo showingItemInfo)
	{
		Dictionary<EquipmentType, Equipment> userEquippedItemsDict = GetUserEquippedItemsDict();
		CombatStatsDefinition levelStatsDefinition = userEquippedItemsDict[showingItemInfo.Definition.EquipmentType].LevelStatsDefinition;
		CombatStatsDefinition combatStatsDefinition = showingItemInfo.Definition.Levels[1];
		SetComparisonInfo(DamageArrow, combatStatsDefinition.GetAttackAverageDamage(), levelStatsDefinition.GetAttackAverageDamage());
		SetComparisonInfo(HealthArrow, combatStatsDefinition.Hp, levelStatsDefinition.Hp);
		SetComparisonInfo(PhysicalDefenseArrow, combatStatsDefinition.Resistances.Physical, levelStatsDefinition.Resistances.Physical);
		SetComparisonInfo(MagicalDefenseArrow, combatStatsDefinition.Resistances.Magic, levelStatsDefinition.Resistances.Magic);
		SetComparisonInfo(CriticalArrow, combatStatsDefinition.GetAttackCriticalChance(), levelStatsDefinition.GetAttackCriticalChance());
		SetComparisonInfo(EvasionArrow, combatStatsDefinition.Evasion, levelStatsDefinition.Evasion);
	}

	/// <summary>
	/// Immunity counts as int.MaxValue, so it beats any finite value, and two immunities compare
	/// equal and hide the arrow.
	/// </summary>
	private void SetComparisonInfo(UISprite arrow, Resistance stat, Resistance equippedStat)
	{
		SetComparisonInfo(arrow, (!stat.IsImmune) ? stat.Value : int.MaxValue, (!equippedStat.IsImmune) ? equippedStat.Value : int.MaxValue);
	}

	private void SetComparisonInfo(UISprite arrow, int stat, int equippedStat)
	{
		SetComparisonInfo(arrow, (float)stat, (float)equippedStat);
	}

	/// <summary>
	/// For example, 120 against 100 shows a green arrow, 80 against 100 a red one, and 100 against
	/// 100 hides it.
	/// </summary>
	private void SetComparisonInfo(UISprite arrow, float stat, float equippedStat)
	{
		arrow.spriteName = ((!(stat > equippedStat)) ? "redArrow" : "greenArrow");
		arrow.gameObject.SetActive(stat != equippedStat);
	}

	/// <summary>
	/// The reference is kept so that Escape or a successful purchase can close this child popup.
	/// </summary>
	public void ItemInfoSelected(HeroPopupItem item)
	{
		equipmentInfoPopup = HeroEquipmentInfoPopup.Create(this, item, heroFacade.GetCustomizationInfo());
		popupManager.Show(equipmentInfoPopup, PopupShowOption.Over);
	}

	/// <summary>
	/// A second press on the active tab is ignored. The slot comes from a case-insensitive
	/// substring of the toggle's GameObject name, checked in the order weapon, armor, helmet, ring,
	/// bracer, necklace. A name that matches none loads weapons without showing the filter row.
	/// </summary>
	public void EquipmentTypePressed(Selectable target)
	{
		if (!(selectedEquipmentType == target))
		{
			selectedEquipmentType = target;
			foreach (Selectable equipmentTypeToggle in EquipmentTypeToggles)
			{
				equipmentTypeToggle.Selected = (equipmentTypeToggle == selectedEquipmentType);
			}
			ScrollBar.value = 0f;
			bool flag = false;
			EquipmentType itemType = EquipmentType.Weapon;
			string text = target.gameObject.name.ToLower();
			if (text.Contains("weapon"))
			{
				itemType = EquipmentType.Weapon;
				flag = true;
			}
			else if (text.Contains("armor"))
			{
				itemType = EquipmentType.Armor;
			}
			else if (text.Contains("helmet"))
			{
				itemType = EquipmentType.Helmet;
			}
			else if (text.Contains("ring"))
			{
				itemType = EquipmentType.Ring;
			}
			else if (text.Contains("bracer"))
			{
				itemType = EquipmentType.Bracer;
			}
			else if (text.Contains("necklace"))
			{
				itemType = EquipmentType.Necklace;
			}
			FiltersContainer.transform.localPosition = ((!flag) ? FiltersOFFPosition : FiltersONPosition);
			FiltersContainer.SetActive(flag);
			ItemsPanel.baseClipRegion = ((!flag) ? FiltersOFFPanelRegion : FiltersONPanelRegion);
			if (flag)
			{
				// Cleared because WeaponFilterPressed ignores a press on the already-selected
				// toggle; without this, returning to the weapon tab would not reload the grid.
				selectedWeaponFilter = null;
				WeaponFilterPressed(WeaponFilterToggles[0]);
			}
			else
			{
				LoadItems(itemType, null);
			}
		}
	}

	/// <summary>
	/// A toggle whose name contains none of the four category words sets a null filter, which lists
	/// every weapon.
	/// </summary>
	public void WeaponFilterPressed(Selectable target)
	{
		if (!(selectedWeaponFilter == target))
		{
			selectedWeaponFilter = target;
			foreach (Selectable weaponFilterToggle in WeaponFilterToggles)
			{
				weaponFilterToggle.Selected = (weaponFilterToggle == selectedWeaponFilter);
			}
			ScrollBar.value = 0f;
			string categoryFilter = null;
			string text = target.gameObject.name.ToLower();
			if (text.Contains("light"))
			{
				categoryFilter = "light";
			}
			else if (text.Contains("heavy"))
			{
				categoryFilter = "heavy";
			}
			else if (text.Contains("precision"))
			{
				categoryFilter = "precision";
			}
			else if (text.Contains("magic"))
			{
				categoryFilter = "magic";
			}
			LoadItems(EquipmentType.Weapon, categoryFilter);
		}
	}

	public void EquipSelectedEquipmentPressed()
	{
		EquipNewItem(selectedItem);
	}

	public void BuySelectedEquipmentPressed()
	{
		BuyItem(selectedItem);
	}

	/// <summary>
	/// The purchase is asynchronous; the lambda captures the item so the callback can equip that
	/// same cell.
	/// </summary>
	public void BuyItem(HeroPopupItem item)
	{
		heroFacade.TryBuyEquipmentItem(item.ItemInfo.Definition.Code, delegate(bool success)
		{
			BuyEquipmentCallback(success, item);
		});
	}

	/// <summary>
	/// On success it plays a sound, closes the info popup and equips the item right away; a failed
	/// purchase changes nothing here.
	/// </summary>
	private void BuyEquipmentCallback(bool success, HeroPopupItem item)
	{
		if (success)
		{
			soundManager.PlaySound("Acquire");
			RemoveEquipmentInfoPopup();
			EquipNewItem(item);
		}
	}

	public void ApplyPressed()
	{
		if (OnApply != null)
		{
			OnApply();
		}
		Close();
	}

	/// <summary>
	/// Escape first closes an open equipment info popup and closes this popup only when none is
	/// showing.
	/// </summary>
	public override void OnEscapePressed()
	{
		if (CloseOnEscapePressed && IsShowing && equipmentInfoPopup != null && equipmentInfoPopup.IsShowing)
		{
			RemoveEquipmentInfoPopup();
		}
		else
		{
			base.OnEscapePressed();
		}
	}

	/// <summary>
	/// The portrait is disabled while the customization popup covers it. That popup receives the
	/// displayed set, which can include a previewed item.
	/// </summary>
	public void CustomizePressed()
	{
		RemoveCustomizationPopup();
		HeroPortrait.Enabled = false;
		customizationPopup = popupManager.Create<HeroCustomizationPopup>("Hero/HeroCustomizationPopup", null);
		customizationPopup.SetInitialEquipments(equippedItems.Values);
		customizationPopup.OnClosedEvent.AddHandler(OnCustomizationPopupClosed);
		customizationPopup.OnChangesMade = OnCustomizationChanges;
		popupManager.Show(customizationPopup, PopupShowOption.Over);
	}

	public void ScreenshotPressed()
	{
		ShogunLevelUpCinematicInfo info = new ShogunLevelUpCinematicInfo(heroFacade.GetCurrentLevel());
		CinematicItemInfo cinematicInfo = new CinematicItemInfo(info, available: true);
		StartCoroutine(ShowCinematic(cinematicInfo));
	}

	/// <summary>
	/// Fades to black, hides this popup and the world, and starts the level-up cinematic task. It
	/// then removes the fader and waits for the task to finish. After that it fades back in and
	/// restores the popup and the world before waiting for the fade to end.
	/// </summary>
	private IEnumerator ShowCinematic(CinematicItemInfo info)
	{
		BlackFader fader = BlackFader.CreateFadeOut(null, false);
		while (fader.Fading)
		{
			yield return null;
		}
		yield return StartCoroutine(SetWorldVisible(false));
		TaskStatus task = taskConfiguredManager.Execute(info.TaskName, info.TaskParams, string.Empty);
		fader.Remove(1);
		while (!task.Completed)
		{
			yield return null;
		}
		fader = BlackFader.CreateFadeIn(null, selfDestroy: true);
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(SetWorldVisible(true));
		while (fader.Fading)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Unlike SetWorldVisibility, this hides or shows the popup content and its blocker, and runs
	/// the configured "SetWorldVisible" task, waiting for it to complete.
	/// </summary>
	private IEnumerator SetWorldVisible(bool visible)
	{
		MainContainer.SetActive(visible);
		blockerHolder.SetActive(visible);
		TaskStatus task = taskConfiguredManager.Execute("SetWorldVisible", new { visible }, string.Empty);
		while (!task.Completed)
		{
			yield return null;
		}
	}

	private void OnCustomizationPopupClosed(object sender, EventArgs e)
	{
		// The handler detaches itself so a closed popup keeps no reference back to this one.
		customizationPopup.OnClosedEvent.RemoveHandler(OnCustomizationPopupClosed);
		if (HeroPortrait != null)
		{
			HeroPortrait.Enabled = true;
		}
	}

	private void OnCustomizationChanges()
	{
		// Only the first change notification is handled, because the handler clears itself before
		// rebuilding the portrait with the new customization.
		customizationPopup.OnChangesMade = null;
		if (HeroPortrait != null)
		{
			shogunFactory.UpdatePortrait(HeroPortrait, equippedItems.Values, heroFacade.GetCustomizationInfo());
		}
	}

	/// <summary>
	/// The world camera is shown while another popup covers this one and hidden again once this
	/// popup returns to the front.
	/// </summary>
	public override void BringToBackground()
	{
		base.BringToBackground();
		SetWorldVisibility(true);
	}

	public override void BringToForeground()
	{
		base.BringToForeground();
		SetWorldVisibility(false);
	}

	/// <summary>
	/// Turns the current world camera's GameObject on or off; when showing it, a 3D camera also
	/// leaves its interest point.
	/// </summary>
	private void SetWorldVisibility(bool visible)
	{
		ICameraController camera = worldSwitcher.CurrentWorld.GetCamera();
		if (camera as Component != null)
		{
			((Component)camera.GetCamera()).gameObject.SetActive(visible);
		}
		ICameraController3D cameraController3D = camera as ICameraController3D;
		if (visible && cameraController3D != null)
		{
			cameraController3D.LeaveInterestPoint();
		}
	}

	/// <summary>
	/// Safe to call repeatedly, because the reference is cleared after closing.
	/// </summary>
	private void RemoveEquipmentInfoPopup()
	{
		if (equipmentInfoPopup != null)
		{
			equipmentInfoPopup.Close();
			equipmentInfoPopup = null;
		}
	}

	/// <summary>
	/// Unhooks both callbacks before removal so the removed popup cannot call back into this one.
	/// </summary>
	private void RemoveCustomizationPopup()
	{
		if (customizationPopup != null)
		{
			customizationPopup.OnClosedEvent.RemoveHandler(OnCustomizationPopupClosed);
			customizationPopup.OnChangesMade = null;
			customizationPopup.Remove();
			customizationPopup = null;
		}
	}

	/// <summary>
	/// Releases the portrait and any child popups, then restores the world camera that Init hid.
	/// </summary>
	protected override void Removing()
	{
		base.Removing();
		heroPortraitManager.Remove();
		heroPortraitManager = null;
		RemoveEquipmentInfoPopup();
		RemoveCustomizationPopup();
		SetWorldVisibility(true);
	}
}
