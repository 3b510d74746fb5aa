/*
 * Carries the icons and team for a territory information popup. Create either refills a passed-in
 * card or makes a new one, taking the main icon from a ViewDefinition and the reward icon from an
 * optional ItemInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Users;

public class TerritoryInfoCard : ICard
{
    public TerritoryInfoCard() { }

    public virtual string ViewPrefab
    {
        get { return "Popups/TerritoryInfoCard"; }
    }

    #region ICard Properties

    public string Id
    {
        get
        {
            return ItemName;
        }
    }

    public Team Team
    {
        get;
        private set;
    }

    public string ItemName
    {
        get;
        protected set;
    }

    public string Info
    {
        get;
        protected set;
    }

    public string ItemType
    {
        get;
        protected set;
    }

    public int ItemLevel
    {
        get;
        protected set;
    }

    public string IconPath
    {
        get;
        protected set;
    }

    public string RewardIconName
    {
        get;
        protected set;
    }

    public string RewardIconAtlas
    {
        get;
        protected set;
    }

    public bool BigIcon
    {
        get;
        protected set;
    }

    #endregion

    #region ICard implementation

    public string IconName
    {
        get;
        protected set;
    }

    public string IconAtlas
    {
        get;
        protected set;
    }

    #endregion

    public static TerritoryInfoCard Create(TerritoryInfoCard card, ViewDefinition viewDefinition, ItemInfo rewardItemInfo, Team team, bool bigIcon = false)
    {
        // Reusing a card is allowed; the fields Create sets are overwritten, while the others keep
        // their earlier values.
        card = card != null ? card : new TerritoryInfoCard();

        card.Team = team;

        card.BigIcon = bigIcon;

        card.IconName = viewDefinition.IconName;
        card.IconAtlas = viewDefinition.AtlasName;
        card.IconPath = string.Empty;

        // With no reward, the reward icon fields are left as they were, so a reused card keeps its
        // previous reward icon.
        if (rewardItemInfo != null)
        {
            card.RewardIconName = rewardItemInfo.iconName;

            card.RewardIconAtlas = rewardItemInfo.atlasName;
        }

        return card;
    }

    /// <summary>
    /// Returns null rather than an empty dictionary, so callers get no replacement values from this
    /// card.
    /// </summary>
    public virtual Dictionary<string, object> GetLocReplaceObject()
    {
        return null;
    }
}
