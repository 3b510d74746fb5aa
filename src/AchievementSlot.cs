/*
 * Wraps one Achievement and its owning AchievementsPopup as a list slot, naming the prefab to load
 * and supplying the text replacement values for that row. AchievementItemView reads both
 * properties back, and the popup reference lets a row ask the popup to refresh its tab markers.
 */
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Game.Models.Achievements;

/// <summary>
/// Achievement slot. Contains properties of each slot.
/// </summary>
public class AchievementSlot : GenericSlotBase
{
    private const string CODE = "achievementCode";
    private const string PROGRESS = "progress";
    private const string REWARD0 = "reward0";
    private const string REWARD1 = "reward1";

    public Achievement Achievement { get; private set; }
    public AchievementsPopup Popup { get; private set; }

    public AchievementSlot(Achievement achievement, AchievementsPopup popup)
    {
        Achievement = achievement;
        Popup = popup;
    }

    public override string AssetPath
    {
        get { return "Popups/achievementsBar"; }
    }

    /// <summary>
    /// A new dictionary is built on each read, so the values reflect the achievement at that
    /// moment.
    /// </summary>
    public override Dictionary<string, object> ReplaceObj
    {
        get
        {
            var retObj = new Dictionary<string, object>();
            retObj[CODE] = Achievement.Code;
            // Turns the progress fraction into a whole percent string: 0.456 * 100 = 45.6, which
            // rounds to 46 and gives "46".
            retObj[PROGRESS] = Mathf.RoundToInt(Achievement.Progress * 100.0f).ToString();
            // Missing rewards give empty strings, so a row with one reward fills reward0 and
            // leaves reward1 empty.
            retObj[REWARD0] = Achievement.Rewards.Count > 0 ? Achievement.Rewards[0].quantity.ToString() : string.Empty;
            retObj[REWARD1] = Achievement.Rewards.Count > 1 ? Achievement.Rewards[1].quantity.ToString() : string.Empty;
            return retObj;
        }
    }
}
