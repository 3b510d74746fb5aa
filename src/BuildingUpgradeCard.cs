/*
 * Holds the data for a building upgrade popup. Create fills the base info card through
 * BuildingInfoCard.Create and then stores the costs, upgrade lines, upgrade time and icon flag on
 * the same instance. GetLocReplaceObject extends the base text replacements with the formatted
 * time, the action button label and the unlock level. Create here does not assign IsLocked or
 * UnlockLevel, so UnlockLevel is 0 unless a subclass sets it.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils;
using UnityEngine;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// BuildingUpgradeCard
/// </summary>
public class BuildingUpgradeCard : BuildingInfoCard 
{
	public BuildingUpgradeCard() : base()
	{}

	public override string ViewPrefab 
	{
		get { return "Popups/BuildingUpgradeCard"; }
	}

	public string ItemType {
		get;
		private set;
	}

	public List<ItemInfo> Costs {
		get;
		private set;
	}

	public int UpgradeTime {
		get;
		private set;
	}

	public List<UpgradeInfo> UpgradeList {
		get;
		private set;
	}

	public bool BigIcon {
		get;
		protected set;
	}

	public bool IsBrokenBuilding {
		get;
		protected set;
	}

    public bool IsLocked
    {
        get;
        protected set;
    }

    public int UnlockLevel
    {
        get;
        protected set;
    }

    public static BuildingUpgradeCard Create(BuildingUpgradeCard card, ViewDefinition viewDefinition, List<ItemInfo> costs, 
		List<UpgradeInfo> upgradeList, int upgradeTime, bool bigIcon = false)
    {
        card = card ?? new BuildingUpgradeCard();
		// The existing card is passed in so the base fills its fields in place. The `as` cast
		// works only if the base returns a BuildingUpgradeCard; any other type yields null, and
		// the next line would then fail.
		card = BuildingInfoCard.Create(card, viewDefinition, 0, false) as BuildingUpgradeCard;
		// Level 0 or 1 counts as broken, so a level 1 building shows "Build" or "Repair" instead
		// of "Upgrade".
		card.IsBrokenBuilding = card.ItemLevel <= 1;
		card.Costs = costs;

		card.UpgradeList = upgradeList;

		card.UpgradeTime = upgradeTime;
		card.BigIcon = bigIcon;

		return card;
	}

	public override Dictionary<string, object> GetLocReplaceObject()
    {
        var replaceObj = base.GetLocReplaceObject();

        var i18n = Context.Instance.GetObject<I18n> ("i18n");
        // UpgradeTime is rounded down and formatted through the active i18n object before it goes
        // into the "time" placeholder.
        var timeToBuild = DateTimeHelper.RoundFloorFormat(UpgradeTime, i18n);
        replaceObj.Add("time", timeToBuild);
				
        var buttonName = GetButtonName();
        replaceObj.Add("buttonName", buttonName);

        replaceObj.Add("unlockLevel", UnlockLevel);

        return replaceObj;
    }

    /// <summary>
    /// Gets the name of the button.
    /// </summary>
    /// <returns>The button name.</returns>
    protected virtual string GetButtonName()
    {
        if (ItemName == "Chest")
        {
            return "Digup";
        }
        
        // Chest is checked first, so it always shows "Digup" whatever its level. For example, a
        // Dock at level 1 gives "Repair", a Barn at level 1 gives "Build", and any building at
        // level 2 gives "Upgrade".
        return IsBrokenBuilding ? (ItemName == "Dock" ? "Repair" : "Build") : "Upgrade";
    }
}
