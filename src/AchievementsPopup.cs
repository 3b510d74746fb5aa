/*
 * Builds the achievements popup. Setup first fills text replacements: the popup id, the gaming
 * network name and the tab titles. It then turns each configured tab category into a panel of
 * AchievementSlot rows. The tab order comes from a CSV settings string, and tab index i maps to
 * panel i, so one order drives the labels, the panels and the Tab{i}/sign markers that UpdateSign
 * toggles. Rows call UpdateSign after a successful collect. The gaming network button opens that
 * network's achievements view on a coroutine that unblocks the UI in a finally block. Init must
 * run before Setup, because Setup reads the services Init resolves.
 */
#region Using Statements

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Facades.Gaming;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Achievements;
using Calnorex.Game.UI;
using Calnorex.Game.Models.Achievements;
using Calnorex.Commons.Utils.Collections;

#endregion

/// <summary>
/// Achievements popup class.
/// </summary>
public class AchievementsPopup : MultiPanelItemsListPopup
{
    private const string POPUP_ID = "Achievements";
    private const string GAMING_NETWORK = "GamingNetwork";
    private const string BTN_GAMING_NETWORK = "btnGamingNetwork";
    private const string TAB = "tab";
    private const string TAB_OBJECT = "Tab";
    private const string SIGN = "/sign";

    private GamingFacade gamingFacade;
    private ICoroutineRunner coroutineRunner;
    private UIManager uiManager;

    public AchievementsPopup()
    {
        CloseButtonEnabled = true;
    }

    /// <summary>
    /// Resolves the services that Setup and the gaming network button use later.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        gamingFacade = Context.Instance.GetObject<GamingFacade>("gamingFacade");
        coroutineRunner = Context.Instance.GetObject<ICoroutineRunner>("coroutineRunner");
        uiManager = Context.Instance.GetObject<UIManager>("uiManager");
    }

    #region Setup

    public override IEnumerator Setup()
    {
        var replace = new Dictionary<string, object>();
        replace["popupId"] = POPUP_ID;

        // gaming network
        if (gamingFacade.IsEnabled())
        {
            var gamingNetwork = gamingFacade.ActiveNetwork;

            replace[GAMING_NETWORK] = gamingNetwork.Name;

            var gamingNetworkIcon = UnityUtils.GetComponentByName<UISprite>(gameObject, "btnGamingNetwork/iconHolder/icon");            

            // Prefers a network-specific sprite named Name + "AchievementsIcon" and falls back to
            // Name + "Icon" when the atlas lacks it.
            string spriteName = gamingNetwork.Name + "AchievementsIcon";
            if (gamingNetworkIcon.atlas.GetSprite(spriteName) == null)
                spriteName = gamingNetwork.Name + "Icon";

            gamingNetworkIcon.spriteName = spriteName; 
        }
        else
        {
            // Without an enabled gaming network, the button is hidden instead.
            UnityUtils.GetGameObjectByName(gameObject, BTN_GAMING_NETWORK).SetActive(false);
        }

        string[] tabs = CsvHelper.GetStrings(ProfileSettings.achievementsTabsOrder);
        int tabIndex = 0;
        // Tab titles go into the keys tab0, tab1, ... in settings order.
        foreach (string tab in tabs)
        {
            replace[TAB + tabIndex.ToString()] = tab;
            tabIndex++;
        }

        SetReplaceObj(replace);


        var achievementFacade = Context.Instance.GetObject<AchievementFacade>("achievementFacade");
        MultiDictionary<string, Achievement> achievements = achievementFacade.GetAchievements();

        // The index is reset so panel numbers match the tab keys above. A category with no
        // achievements still advances it, which leaves that panel without slots.
        tabIndex = 0;
        foreach (string category in tabs)
        {
            var categoryList = achievements.Get(category);
            if (categoryList != null)
            {
                var slots = new List<IGenericSlot>();
                foreach (var achievement in categoryList)
                {
                    slots.Add(new AchievementSlot(achievement, this));
                }

                SetPanelSlots(tabIndex, slots);
                // Yields a frame after each filled panel, so the build spans several frames.
                yield return null;
            }
            else
            {
                Debug.Log(string.Format("Tab category '{0}' not found.", category));
            }
            tabIndex++;
        }

        // Markers are set before InitAllPanels, and the first panel is activated only after all
        // panels are initialised.
        UpdateSign();
        yield return StartCoroutine(InitAllPanels());
        ActivePanelId = 0;

        RefreshLocalization();
    }
    #endregion

    /// <summary>
    /// Shows Tab{id}/sign for each panel that holds at least one achievement the facade reports as
    /// ready. The inner loop stops at the first ready one. The foreach casts every slot to
    /// AchievementSlot, which matches what Setup adds.
    /// </summary>
    public void UpdateSign()
    {
        var achievementFacade = Context.Instance.GetObject<AchievementFacade>();

        foreach (var panelId in panelSlots.Keys)
        {
            bool hasReady = false;
            foreach (AchievementSlot slot in panelSlots[panelId])
            {
                if (achievementFacade.IsReadyAchievement(slot.Achievement.Code))
                {
                    hasReady = true;
                    break;
                }
            }

            UnityUtils.GetGameObjectByName(gameObject, TAB_OBJECT + panelId.ToString() + SIGN).SetActive(hasReady);
        }
    }

    public void OnGamingNetworkClicked()
    {
        // Runs on the shared coroutine runner rather than on this popup's own coroutines.
        coroutineRunner.Execute(WaitAndShowAchievements());
    }

    private IEnumerator WaitAndShowAchievements()
    {
        try
        {
            // Waits until the end of the current frame before opening the network's achievements
            // view.
            yield return new WaitForEndOfFrame();
            var gamingNetwork = gamingFacade.ActiveNetwork;
            gamingFacade.ShowAchievements();
            yield break;
        }
        finally
        {
            // Runs when the coroutine finishes or is disposed, including when ShowAchievements
            // throws.
            uiManager.UnblockUI();
        }
    }
}
