/*
 * Shows a menu popup anchored to the left screen edge that lists sidebar entries and opens the
 * popup each entry stands for. Setup builds one pooled SidebarItemView per item from
 * GetSidebarItems and anchors the panel. BeforeShow slides the panel in and refreshes every entry.
 * Selecting an entry routes by name to the matching action and then closes the menu. A separate
 * sign on the side button follows the sidebar facade's notification state; handlers registered in
 * Init update it on mission and achievement events, and Removing unregisters them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Popups;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Sidebars;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Facades.Reports;
using Calnorex.Game.Facades.Maps;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Settings;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Facades.Dungeons;
using Calnorex.Game.Events.Maps;
using Calnorex.Game.Events.Achievements;

public class SidebarPopup : GamePopup
{
    /// <summary>
    /// Set true in BeforeShow and false in AfterShow, so it is true only while the show transition
    /// is in progress.
    /// </summary>
    public static bool IsShowing
    {
        get;
        private set;
    }
    private const float TWEEN_DURATION = 0.2f;

    public GameObject Panel;
    public GameObject ItemPrefab;
    public UIGrid ItemGrid;
    public System.Action OnClose;

    private LayerManager layerManager;
    private InterpretSoundEvent interpretSoundEvent;

    TweenPosition tween;
    List<SidebarItemView> viewList;
    List<SidebarItem> itemsSortedList;
    int centerItemCode;
    /// <summary>
    /// Instances are created from ItemPrefab and returned unchanged on reuse. FreeItem moves them
    /// under the disabled panel.
    /// </summary>
    Pool<GameObject> itemPool;
    PopupManager popupManager;
    bool closing                                                    = false;
    SidebarFacade sidebarFacade;
    UIInteractionFilter interactionFilter;
    GameObject sign;

    /// <summary>
    /// Offset of the hidden panel. BeforeClose slides it 650 units to the left.
    /// </summary>
    protected virtual float HideDistance
    {
        get { return 650f; }
    }

    public SidebarPopup()
    {
        BlockScreenTask             = "InvisibleScreenBlocker";
        BlockScreen                 = true;
        // Disables the base popup's close button and HUD hiding; the menu closes through
        // ClickClose, a background tap or an entry selection.
        CloseButtonEnabled          = false;
        HidesHUDEnabled             = false;
    }

    protected override void Init()
    {
        base.Init();
        popupManager                                                = Context.Instance.GetObject<PopupManager>("popupManager");
        popupManager                                                = Context.Instance.GetObject<PopupManager>("popupManager");

        interpretSoundEvent                                         = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        itemPool                                                    = new Pool<GameObject>(CreateUnlockedItem, ResetItem, FreeItem);
        sidebarFacade                                               = Context.Instance.GetObject<SidebarFacade>("sidebarFacade");

        // Both handlers are removed in Removing, so the event manager does not keep calling a
        // removed popup.
        EventManager.AddHandler<ChangeMissionEventArgs>(OnMissionChange);
        EventManager.AddHandler<AchievementCompleteEventArgs>(OnAchivementComplete);

        sign = UnityUtils.GetGameObjectByName(gameObject, "Anchor/MainPanel/btnSide/sign");
        // The sign stays hidden until one of the two events reports a notification.
        sign.SetActive(false);
    }

    public override IEnumerator Setup()
    {
        SetupGrid();
        AnchorToLeft();
        yield return null;
    }

    public void ClickClose()
    {
        // The sound event fires before Close. Background taps take this same path, so both ways of
        // dismissing the menu play it.
        interpretSoundEvent.NotifyEvent("Open","Warehouse");
        Close();
    }

    protected override void HandleOnBackgroundClick()
    {
        ClickClose();
    }

    private GameObject CreateUnlockedItem()
    {
        return GameObject.Instantiate(ItemPrefab);
    }

    private GameObject ResetItem(GameObject go)
    {
        return go;
    }

    private GameObject FreeItem(GameObject go)
    {
        // This reads layerManager when an instance is returned to the pool.
        go.transform.AttachToParent(layerManager.DisabledPanel.transform);
        return go;
    }

    private void AnchorToLeft()
    {
        // Left and right anchors are both relative 0, at -158 and +158, which gives a band 316
        // units wide centred on the left screen edge. Top and bottom are inset 65 units from their
        // edges.
        UIWidget widget                                             = gameObject.GetComponentByName<UIWidget>("Anchor");
        Transform popupsTransform                                   = CameraControllerProxy.Instance.GetLayerManager().popups3DPanel.transform;
        widget.rightAnchor.target                                   = popupsTransform;
        widget.leftAnchor.target                                    = popupsTransform;
        widget.topAnchor.target                                     = popupsTransform;
        widget.bottomAnchor.target                                  = popupsTransform;

        widget.rightAnchor.relative                                 = 0f;
        widget.rightAnchor.absolute                                 = 158;
        widget.leftAnchor.relative                                  = 0f;
        widget.leftAnchor.absolute                                  = -158;
        widget.topAnchor.relative                                   = 1f;
        widget.topAnchor.absolute                                   = -65;
        widget.bottomAnchor.relative                                = 0f;
        widget.bottomAnchor.absolute                                = 65;

        widget.ResetAnchors();
        widget.UpdateAnchors();
    }

    protected override void BeforeShow()
    {
        IsShowing                                                   = true;

        interactionFilter                                           = UnityUtils.GetComponentInChildren<UIInteractionFilter>(gameObject);

        Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController").AddFilter(interactionFilter.interactionId, interactionFilter);
        
        base.BeforeShow();

        // The panel slides to zero over 0.2 seconds. Showing reports true while this tween runs.
        tween = TweenPosition.Begin(Panel, TWEEN_DURATION, Vector3.zero);

        // viewList is built in Setup, so Setup must run before BeforeShow. Refreshing here keeps
        // the signs current on each showing.
        foreach (SidebarItemView view in viewList)
        {
            view.UpdateIcons();
        }
    }

    protected override void AfterClose()
    {
        base.AfterClose();

        Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController").RemoveFilter(interactionFilter.interactionId);
    }

    protected override void BeforeClose()
    {
        base.BeforeClose();
        // The panel slides 650 units to the left. Closing follows this tween.
        tween = TweenPosition.Begin(Panel, TWEEN_DURATION, HideDistance * Vector3.left);
    }

    protected override bool Showing()
    {
        return tween.enabled;
    }

    protected override bool Closing()
    {
        return tween.enabled;
    }

    protected override void Shown()
    {
        base.Shown();

        if (centerItemCode != 0)
        {
            centerItemCode = 0;
        }
    }

    protected override void AfterShow()
    {
        base.AfterShow();
        IsShowing = false;
        closing = false;
    }

    private void HandleOnItemSelected(SidebarItem item)
    {

        // Matching is by exact item name. A name with no case opens nothing, but the menu still
        // closes.
        switch(item.Name)
        {
            case "Settings":
                SettingsPressed();
                break;
            case "DailyReward":
                DailyRewardsPressed();
                break;
            case "Bestiary":
                BestiaryPressed();
                break;
            case "Achievements":
                AchievementsPressed();
                break;
            case "Log":
                LogPressed();
                break;
            case "Cinematics":
                CinematicsPressed();
                break;
        }

        Close();
    }

    public void AchievementsPressed()
    {
        // Each entry creates its popup from a resource path and shows it through the shared
        // PopupManager.
        AchievementsPopup popup = popupManager.Create<AchievementsPopup>("AchievementsPopup");
        popupManager.Show(popup);
    }

    public void CinematicsPressed()
    {
        CinematicsPopup popup = popupManager.Create<CinematicsPopup>("Cinematics/CinematicsPopup");
        popupManager.Show(popup);
    }

    public void LogPressed()
    {
        ReportFacade reportFacade = Context.Instance.GetObject<ReportFacade>("reportFacade");
        GameReportPopup popup = popupManager.Create<GameReportPopup>("LogPopup");
        // The current reports are handed to the log popup before it is shown.
        popup.SetData(reportFacade.GetReports());
        popupManager.Show(popup);
    }

    public void DailyRewardsPressed()
    {
        DailyRewardPopup popup = popupManager.Create<DailyRewardPopup>("DailyRewardPopup");
        popupManager.Show(popup);
    }

    public void BestiaryPressed()
    {
    }

    public void SettingsPressed()
    {
        SettingsPopup popup = popupManager.Create<SettingsPopup>("SettingsPopup");
        popupManager.Show(popup);
    }

    private void SetupGrid()
    {
        // Views are built in the order GetSidebarItems returns, and ItemGrid.Reposition then lays
        // them out in the grid.
        List<SidebarItem> itemsSortedList = GetSidebarItems();


        viewList = new List<SidebarItemView>();

        foreach (SidebarItem item in itemsSortedList)
        {
            GameObject itemInstance = itemPool.GetFreeItem();

            UIInteractionFilter filter              = itemInstance.GetComponent<UIInteractionFilter>();
            // Using the item name as the interaction id lets tutorial filters target a single
            // entry by its name.
            filter.interactionId                    = item.Name;

            SidebarItemView view                    = itemInstance.GetComponent<SidebarItemView>();
            viewList.Add(view);
            view.Item                               = item;
            view.OnItemSelected                     = HandleOnItemSelected;
            // Item and SidebarFacade are set after the instance is taken from the pool, so the
            // view's UpdateIcons only works once these assignments are done.
            view.SidebarFacade                      = sidebarFacade;
            itemInstance.transform.AttachToParent(ItemGrid.transform);
        }

        ItemGrid.Reposition();
    }

    protected virtual List<SidebarItem> GetSidebarItems()
    {
        // The default entries, in display order, are Settings, DailyReward, Achievements, Log and
        // Cinematics. Subclasses can override this to change the list.
        List<SidebarItem> itemsSortedList = new List<SidebarItem>();
        itemsSortedList.Add(new SidebarItem("Settings"));
        itemsSortedList.Add(new SidebarItem("DailyReward"));
        itemsSortedList.Add(new SidebarItem("Achievements"));
        itemsSortedList.Add(new SidebarItem("Log"));
        itemsSortedList.Add(new SidebarItem("Cinematics"));
        return itemsSortedList;
    }

    void OnMissionChange(object sender, ChangeMissionEventArgs evt)
    {
        // The sign is recomputed from the facade's overall notification state; the event's
        // contents are not read.
        bool enableSign = sidebarFacade.HasNotification();
        sign.SetActive(enableSign);
    }

    void OnAchivementComplete(object sender, AchievementCompleteEventArgs evt)
    {
        // Same recomputation as OnMissionChange.
        bool enableSign = sidebarFacade.HasNotification();
        sign.SetActive(enableSign);
    }


    public override void Close()
    {
        // Only the first call per showing closes the popup and invokes OnClose; AfterShow clears
        // the flag. OnClose must be assigned before this runs.
        if (!closing)
        {
            closing = true;
            base.Close();
            OnClose();
        }
    }

    protected override void Removing()
    {
        // Unregistering here balances the AddHandler calls in Init.
        EventManager.RemoveHandler<ChangeMissionEventArgs>(OnMissionChange);
        EventManager.RemoveHandler<AchievementCompleteEventArgs>(OnAchivementComplete);

        base.Removing();
    }

}
