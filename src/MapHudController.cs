/*
 * Map-screen version of the town HUD. It shows a territory progress tip and notification signs for
 * the sidebar, producers and fortress, and switches back to the Town world. SetVisible toggles the
 * object and every anchor and sets isEnabled to the opposite, so the overridden event handlers run
 * their base logic only while isEnabled is false, as after SetVisible(true). Sidebar creation and
 * builder updates are overridden to do nothing. The fortress sign follows state-change events only
 * while visible, and the resume hook added in Init is removed in Removing.
 */
using UnityEngine;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using System;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Models.Counters;
using Calnorex.Commons.Events;
using System.Collections.Generic;
using Calnorex.Commons.Events.Stocks;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Game.Popups;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Events.States;
using Calnorex.Game.Facades.Producers;
using Calnorex.Commons.Popups;
using Calnorex.Game.Facades.Fortress;
using Calnorex.Commons.Utils.View;
using PopupsNamespace = Calnorex.Game.Popups;

public class MapHudController : TownHUDController
{
    private GameStockFacade stockFacade;
    private CounterFacade counterFacade { get; set; }
    private WorldSwitcher WorldSwitcher { get; set; }
    private FortressFacade FortressFacade { get; set; }

    public bool IsEnabled { get { return isEnabled; } }

    protected override string SidebarIconPath { get { return "Holder/btnSide/sign"; } }
    protected override string ProducerSignIconPath { get { return "Holder/btnSideRight/sign"; } }
    public GameObject UserTipGO;
    /// <summary>
    /// Starts true, and SetVisible sets it to the opposite of the visibility passed in; the
    /// handlers below skip their work while it is true.
    /// </summary>
    bool isEnabled = true;

    protected override void Init() 
    {
        base.Init();

        // Fetched by name here so that RefreshUserTip, called just below, can read counters.
        counterFacade = Context.Instance.GetObject<CounterFacade>("counterFacade");
        ApplicationManager.applicationResumed += OnApplicationResumed;
        RefreshUserTip();
        UpdateLeftSideBarSignIcon();
        UpdateProducerSignIcon();
        UpdateFortressSignIcon();
    }

    /// <summary>
    /// Fills the Current and Total placeholders, for example 12 owned of 40 main-map territories.
    /// Nothing is refreshed unless both facades are present.
    /// </summary>
    private void RefreshUserTip()
    {
        LocaleFiller filler = UserTipGO.GetComponent<LocaleFiller>();

        Dictionary<string, object> replaceObj = new Dictionary<string, object>();

        if (counterFacade != null && MapFacade != null)
        {
            int currentAmountTile = counterFacade.GetValue(CounterCodes.OwnedTerritories);

            int totalAmountTile = MapFacade.GetMainMapTotalTerritories();

            replaceObj.Add("Total", totalAmountTile);
            replaceObj.Add("Current", currentAmountTile);
            
            filler.Refresh(replaceObj);
        }
    }

    /// <summary>
    /// Skips the base refresh while no HeroFacade is set.
    /// </summary>
    public override void RefreshHeroButton()
    {
        if (HeroFacade != null)
        {
            base.RefreshHeroButton();
        }
    }

    public void OnWorldSelectorPressed()
    {
        WorldSelectorPopup worldSelectorPopup = this.popupManager.Create<WorldSelectorPopup>("worldSelectorPopup");
       
        this.popupManager.Show(worldSelectorPopup);
    }

    /// <summary>
    /// Escape is ignored while isEnabled is true.
    /// </summary>
    public override void EscapePressed(object sender, EventArgs evt)
    {
        if (isEnabled)
        {
            return;
        }

        base.EscapePressed(sender, evt);
    }

    /// <summary>
    /// Does nothing while the HUD is not visible. Otherwise it pauses map variations on the current
    /// territories map before switching to the Town world.
    /// </summary>
    public override void TownPressed()
    {
        if (this.IsVisible())
        {
            TerritoriesMapWorld worldMap = this.WorldSwitcher.CurrentWorld as TerritoriesMapWorld;
            worldMap.MapManager.SetPauseMapVariations(true);
            this.WorldSwitcher.SwitchTo("Town");
        }
    }

    protected override void Removing()
    {
        base.Removing();
        ApplicationManager.applicationResumed -= OnApplicationResumed;
    }

    public override void EnableHud()
    {
        Show();
    }

    public void SetVisible(bool visible)
    {
        this.gameObject.SetActive(visible);
        // isEnabled is set to the inverse of visible, which turns the guarded handlers on when
        // shown and off when hidden.
        isEnabled = !visible;       

        topLeftAnchor.SetActive(visible);
        topRightAnchor.SetActive(visible);
        topCenterAnchor.SetActive(visible);
        bottomRightAnchor.SetActive(visible);
        bottomLeftAnchor.SetActive(visible);
        bottomCenterAnchor.SetActive(visible);
        centerAnchor.SetActive(visible);
        LeftCenterAnchor.SetActive(visible);
        RightCenterAnchor.SetActive(visible);

        // Sign icons are recomputed only when showing, and only if the matching facade is present.
        if (SidebarFacade != null)
        {
            if (visible)
                UpdateLeftSideBarSignIcon();
        }

        if (ProducerFacade != null) {
            if (visible)
            {
                UpdateProducerSignIcon();
            }
        }

        RefreshUserTip();
        RefreshHeroButton();

        // The state handler is added on show and removed on hide, so the fortress sign follows
        // state changes only while the HUD is visible.
        if (EventManager != null)
        {
            if (visible)
            {
                EventManager.AddHandler<ChangeStateEventArgs>(OnStateChanged);
                UpdateFortressSignIcon();
            }
            else
            {
                EventManager.RemoveHandler<ChangeStateEventArgs>(OnStateChanged);
            }
        }
    }

    /// <summary>
    /// Empty override with no base call, so the base sidebar creation does not run on the map.
    /// </summary>
    protected override void CreateSidebar()
    {
    }

    /// <summary>
    /// The sign is shown exactly when the sidebar facade reports a notification; its path matches
    /// SidebarIconPath.
    /// </summary>
    public void UpdateLeftSideBarSignIcon(){
        bool hasNotification;
        if (this.SidebarFacade.HasNotification()){
            hasNotification = true;
        }else{
            hasNotification = false;
        }

        this.LeftCenterAnchor.gameObject.GetGameObjectByName("Holder/btnSide/sign").SetActive(hasNotification);
    }

    public void UpdateFortressSignIcon()
    {
        // The town button's sign is shown exactly when the fortress has ready items.
        bottomCenterAnchor.gameObject.GetGameObjectByName ("btnTown/sign").SetActive (FortressFacade.HasReadyItems ());
    }

    /// <summary>
    /// Stock additions, and removals below, are ignored while isEnabled is true.
    /// </summary>
    public override void OnAddStockItem(object sender, StockItemEventArgs evt)
    {
        if (isEnabled)
        {
            return;
        }

        base.OnAddStockItem(sender, evt);
    }

    public override void OnRemoveStockItem(object sender, RemoveStockedItemEventArgs evt)
    {
        if (isEnabled)
        {
            return;
        }

        base.OnRemoveStockItem(sender, evt);
    }

    /// <summary>
    /// Empty override with no base call, so builder updates are not handled on the map.
    /// </summary>
    protected override void OnUpdateBuilders(object sender, BasicEventArgs evt)
    {
    }

    private void OnStateChanged(object sender, ChangeStateEventArgs evt)
    {
        UpdateFortressSignIcon();
    }

    public void MapStatusPressed()
    {
        if (this.IsVisible())
        {
            TerritoriesMapWorld worldMap = this.WorldSwitcher.CurrentWorld as TerritoriesMapWorld;

            // The popup receives the mission controllers of the current territories map.
            MapStatusPopup popup = this.popupManager.Create<MapStatusPopup>("Map/mapInfoPopup");
            popup.SetData(worldMap.MapManager.MissionsControllers);

            this.popupManager.Show(popup);
        }
    }

    void OnApplicationResumed(object sender, EventArgs args)
    {
        if (isEnabled)
        {
            return;
        }
    }

    /// <summary>
    /// There is no base call here. When not skipped, it only revalidates the sidebar icon.
    /// </summary>
    protected override void OnMissionChange(object sender, Calnorex.Game.Events.Maps.ChangeMissionEventArgs evt)
    {
        if (isEnabled)
        {
            return;
        }
        ValidateSidebarIcon();
    }

    protected override void OnAchivementComplete(object sender, Calnorex.Game.Events.Achievements.AchievementCompleteEventArgs evt)
    {
        if (isEnabled)
        {
            return;
        }

        base.OnAchivementComplete(sender, evt);
    }

}
