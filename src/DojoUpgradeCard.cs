/*
 * Building upgrade card for the dojo that also carries the items its next level unlocks. Its
 * localization replacements add a "unitName" key holding the first of those items, or an empty
 * string when the list is empty.
 */
using System.Collections.Generic;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Users;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Facades.Items;

public class DojoUpgradeCard : BuildingUpgradeCard
{
    public DojoUpgradeCard()
	{
	}

    public override string ViewPrefab
    {
        get { return "Popups/DojoUpgradeCard"; }
    }

    public List<string> NextLevelUnlockItems { get; protected set; }

    public static BuildingUpgradeCard Create(DojoUpgradeCard card, ViewDefinition viewDefinition, List<ItemInfo> costs,
                                                List<string> nextLevelUnlockItems, int upgradeTime, Team team)
    {
        card = card ?? new DojoUpgradeCard();
        // The base Create receives null in place of an unlock list and false for its last flag.
        // The unlock list is stored on this subclass instead.
        card = BuildingUpgradeCard.Create(card, viewDefinition, costs, null, upgradeTime, false) as DojoUpgradeCard;
        card.NextLevelUnlockItems = nextLevelUnlockItems;
        return card;
    }

    public override Dictionary<string, object> GetLocReplaceObject()
    {
        var obj = base.GetLocReplaceObject();

        var unitToUnlock = string.Empty;
        // NextLevelUnlockItems is set by Create and must be non-null here.
        if (NextLevelUnlockItems.Count > 0)
            unitToUnlock = NextLevelUnlockItems[0];

        obj.Add("unitName", unitToUnlock);
        return obj;
    }
}
