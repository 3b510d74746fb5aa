/*
 * Lists the continents of the "Dungeons" map and the missions of the selected one, then launches a
 * chosen mission in combat. Init builds one DungeonItemInfo per continent, with level entries from
 * its first territory's missions; a coroutine then spawns one row per dungeon, waiting for each to
 * initialize, and picks a starting dungeon. Selecting a dungeon highlights it and restarts a
 * second coroutine that rebuilds the level rows. Rows call back into the popup through
 * DungeonSelected and StartLevelMission, which switches the world to Combat and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Popups;
using System.Collections;
using System;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Facades.Locks;
using Calnorex.Game.Facades.Items;

public class DungeonSelectorPopup : FortressPopup {
    public const string MAP_NAME = "Dungeons";

    public UIGrid DungeonsGrid;
    public UIScrollView DungeonsScroll;
    public UIGrid LevelsGrid;
    public UIScrollView LevelsScroll;

    WorldSwitcher worldSwitcher;

    /// <summary>
    /// Keyed by continent code; a repeated code keeps the later entry.
    /// </summary>
    Dictionary<int, DungeonItemInfo> dungeonInfos;
    List<DungeonSelectorPopupDungeonItem> dungeonItems;
    List<DungeonSelectorPopupLevelItem> levelItems;
    DungeonSelectorPopupDungeonItem selectedDungeon;

    public Action OnClosePressed;
    /// <summary>
    /// When set before the fill coroutine reaches selection, that dungeon is selected instead of
    /// the first one not marked coming soon.
    /// </summary>
    public int? StartingDungeonCode;

    /// <summary>
    /// The running level fill, kept so a new selection can stop it before starting another.
    /// </summary>
    private Coroutine levelsGridFiller;

    public DungeonSelectorPopup() {
        HelpButtonEnabled = true;
        HelpId = MAP_NAME;

        LayerType = PopupLayerType.UI_2D;
        BlockScreen = false;
        CloseButtonEnabled = true;
        CloseOnBackgroundClick = false;

        OnClosePressed = null;
    }

    protected override void Init() {
        base.Init();
        
        LoadDungeonsInfo();

        StartCoroutine(FillDungeonsGrid());
    }

    private void LoadDungeonsInfo() {
        ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        CombatTerrainsViewSettings combatViewSettings = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();
        MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();

        var continents = new List<ContinentDefinition>(mapSettings.GetMap(MAP_NAME).GetContinents());

        dungeonInfos = new Dictionary<int, DungeonItemInfo>();
        foreach (var continentDef in continents) {
            var dungeonInfo = new DungeonItemInfo(continentDef);

            // Only the first territory's missions become levels, with floors counting up from 1 in
            // mission order.
            var territory = new List<TerritoryDefinition>(continentDef.GetTerritories())[0];
            var floor = 0;
            foreach (var missionDef in territory.GetMissions()) {
                floor++;
                var levelInfo = new DungeonLevelItemInfo(missionDef, floor);
                dungeonInfo.AddLevelInfo(levelInfo);
            }

            dungeonInfos[dungeonInfo.ContinentDef.Code] = dungeonInfo;
        }
    }

    /// <summary>
    /// Waits for the end of the frame before clearing the grid, then adds rows one at a time,
    /// yielding each frame until the row reports Initialized before repositioning the grid.
    /// </summary>
    private IEnumerator FillDungeonsGrid() {
        dungeonItems = new List<DungeonSelectorPopupDungeonItem>();

        yield return new WaitForEndOfFrame();

        NGUIUtils.ClearGrid(DungeonsGrid);

        foreach (var kvPair in dungeonInfos) {
            var dungeonItem = DungeonSelectorPopupDungeonItem.Create(this, kvPair.Value);
            UnityUtils.AttachToParent(dungeonItem.transform, DungeonsGrid.transform);
            dungeonItems.Add(dungeonItem);

            while (!dungeonItem.Initialized) {
                yield return null;
            }

            DungeonsGrid.Reposition();
        }

        // One more frame, then a final layout pass and scroll reset before the start is chosen.
        yield return null;

        DungeonsGrid.Reposition();
        DungeonsScroll.ResetPosition();

        DungeonSelectorPopupDungeonItem startingDungeon = null;
        if (StartingDungeonCode != null) {
            startingDungeon = GetDungeonItemByCode((int)StartingDungeonCode);
        } else {
            startingDungeon = GetFirstUnlockedDungeonItem();
        }
        // Moves the grid so the starting row lands at world y 0, then clamps the scroll; e.g. a
        // row at y 0.4 shifts the grid down by 0.4.
        if (startingDungeon != null) {
            DungeonSelected(startingDungeon);

            var pos = DungeonsGrid.transform.position;
            pos.y -= startingDungeon.transform.position.y;
            DungeonsGrid.transform.position = pos;
            DungeonsScroll.RestrictWithinBounds(true);
        }
    }

    /// <summary>
    /// Returns the first row not marked coming soon, which may still be day-locked; returns null
    /// when every dungeon is coming soon or the list is empty.
    /// </summary>
    private DungeonSelectorPopupDungeonItem GetFirstUnlockedDungeonItem() {
        foreach (var dungeonItem in dungeonItems) {
            if (!dungeonItem.ItemInfo.ComingSoonLocked) {
                return dungeonItem;
            }
        }

        return null;
    }

    private DungeonSelectorPopupDungeonItem GetDungeonItemByCode(int continentCode) {
        foreach (var dungeonItem in dungeonItems) {
            if (dungeonItem.ItemInfo.ContinentDef.Code == continentCode) {
                return dungeonItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Removes the previous level rows, then fills like the dungeon grid. After the first row it
    /// waits for the frame end and resets the scroll, so the list opens at its start while the rest
    /// load.
    /// </summary>
    private IEnumerator FillLevelsGrid(DungeonItemInfo dungeonInfo) {
        RemoveLevels();

        levelItems = new List<DungeonSelectorPopupLevelItem>();

        yield return new WaitForEndOfFrame();

        NGUIUtils.ClearGrid(LevelsGrid);

        bool firstItem = true;
        foreach (var levelInfo in dungeonInfo.LevelInfos) {
            var levelItem = DungeonSelectorPopupLevelItem.Create(this, levelInfo);
            UnityUtils.AttachToParent(levelItem.transform, LevelsGrid.transform);
            levelItems.Add(levelItem);

            while (!levelItem.Initialized) {
                yield return null;
            }

            LevelsGrid.Reposition();

            if (firstItem) {
                firstItem = false;
                yield return new WaitForEndOfFrame();
                LevelsScroll.ResetPosition();
            }
        }

        yield return null;

        LevelsGrid.Reposition();
        LevelsScroll.ResetPosition();
    }

    /// <summary>
    /// Reselecting the current row does nothing. Otherwise only the new row shows its highlight,
    /// and any unfinished level fill is stopped so rows from two dungeons never mix.
    /// </summary>
    public void DungeonSelected(DungeonSelectorPopupDungeonItem dungeonItem) {
        if (dungeonItem != selectedDungeon) {
            selectedDungeon = dungeonItem;

            foreach (var item in dungeonItems) {
                item.SelectedContainer.SetActive(item == selectedDungeon);
            }

            if (levelsGridFiller != null) {
                StopCoroutine(levelsGridFiller);
            }
            levelsGridFiller = StartCoroutine(FillLevelsGrid(dungeonItem.ItemInfo));
        }
    }

    public void StartLevelMission(MissionData missionData) {
        WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
        worldSwitcher.SwitchTo("Combat", missionData);
        Close();
    }

    /// <summary>
    /// Base handling runs before the optional callback.
    /// </summary>
    public override void ClosePressed() {
        base.ClosePressed();

        if (OnClosePressed != null) {
            OnClosePressed();
        }
    }

    #region Remove
    /// <summary>
    /// Removes each row from the last fill; does nothing before the first fill.
    /// </summary>
    private void RemoveLevels() {
        if (levelItems != null) {
            foreach (var item in levelItems) {
                item.Remove();
            }
        }
    }

    #endregion
}

/// <summary>
/// One dungeon row. Create loads the row prefab and hands it the popup and the info; Init reads
/// ItemInfo, so it must be set before Init runs. The row then shows lock, reward and completion
/// containers from the info and picks its icon.
/// </summary>
public class DungeonSelectorPopupDungeonItem : Actor {

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    public UIButton MainBtn;
    public UISprite Icon;

    public GameObject SelectedContainer;
    public GameObject UnlockedContainer;
    public GameObject RewardContainer;
    public GameObject DayLockedContainer;
    public GameObject ComingSoonLockedContainer;
    public GameObject CompletedContainer;

    public LocaleFiller LocaleFiller;
    Calnorex.Commons.Settings.Views.ViewSettings viewSettings;
    CombatTerrainsViewSettings combatTerrainsViewSettings;
    DungeonSelectorPopup popup;

    public static DungeonSelectorPopupDungeonItem Create(DungeonSelectorPopup popup, DungeonItemInfo itemInfo) {
        var itemPrefab = Calnorex.Commons.Utils.Unity.UnityUtils.LoadPrefab("Popups/Dungeon/DungeonSelectorDungeonItem");

        var item = itemPrefab.GetComponent<DungeonSelectorPopupDungeonItem>();
        item.popup = popup;
        item.ItemInfo = itemInfo;

        return item;
    }

    public DungeonItemInfo ItemInfo { get; private set; }

    protected override void Init() {
        base.Init();

        viewSettings = SettingsModel.Instance.GetSettings<Calnorex.Commons.Settings.Views.ViewSettings>();
        combatTerrainsViewSettings = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();

        SelectedContainer.SetActive(false);

        UpdateState();
        UpdateLocalization();
    }

    private void UpdateState() {
        UnlockedContainer.SetActive(ItemInfo.Unlocked);
        RewardContainer.SetActive(!ItemInfo.RewardObtained);
        CompletedContainer.SetActive(ItemInfo.RewardObtained);

        DayLockedContainer.SetActive(ItemInfo.DayLocked);
        ComingSoonLockedContainer.SetActive(ItemInfo.ComingSoonLocked);

        // Locked rows use the locked icon. Unlocked rows use the continent's own icon name if it
        // has one, else the icon of the unit definition it names, keeping the locked icon when
        // that definition is missing. Without a continent view definition the sprite is left
        // unchanged.
        var continentViewDef = combatTerrainsViewSettings.ContinentsDefinition.GetContinentViewDefinition(ItemInfo.ContinentDef.Code);
        if (continentViewDef != null) {
            var iconName = continentViewDef.LockedIconName;
            if (ItemInfo.Unlocked) {
                if (continentViewDef.HasIconName) {
                    iconName = continentViewDef.IconName;
                } else {
                    var viewDef = viewSettings.GetViewDefinition(continentViewDef.UnitCode);
                    if (viewDef != null) {
                        iconName = viewDef.IconName;
                    }
                }
            }

            NGUIUtils.ChangeSprite(Icon, null, iconName, true);
        }
    }

    private void UpdateLocalization() {
        Dictionary<string, object> locReplacer = new Dictionary<string, object>();
        locReplacer.Add("dungeonCode", ItemInfo.ContinentDef.Code);
        // Reward keys are added only when the reward fields were filled, since CompletionReward is
        // null otherwise.
        if (ItemInfo.Unlocked && !ItemInfo.RewardObtained) {
            locReplacer.Add("rewardType", ItemInfo.RewardType);
            locReplacer.Add("rewardName", ItemInfo.CompletionReward.name);
            locReplacer.Add("rewardQuantity", ItemInfo.CompletionReward.quantity);
        }
        LocaleFiller.Refresh(locReplacer);
    }

    /// <summary>
    /// Clicks on rows that are not unlocked are ignored.
    /// </summary>
    public void OnSelected() {
        if (ItemInfo.Unlocked) {
            popup.DungeonSelected(this);
        }
    }
}
