using System.Collections.Generic;
using Calnorex.Commons.Models.Views.Definitions;

/// <summary>
/// The card of an item: its name and icon.
/// </summary>
public class ItemInfoCard : ICard
{
    public string Id
    {
        get { return ItemName; }
    }

    public virtual string ViewPrefab
    {
        get { return "Popups/ItemInfoCard"; }
    }

    public string ItemName { get; protected set; }

    public string IconName { get; protected set; }

    public string IconAtlas { get; protected set; }

    /// <summary>
    /// Fills the card given, or a new one when none is, from the item's view.
    /// </summary>
    public static ItemInfoCard Create(ItemInfoCard card, ViewDefinition viewDefinition)
    {
        card = card ?? new ItemInfoCard();
        card.ItemName = viewDefinition.Name;
        card.IconName = viewDefinition.IconName;
        card.IconAtlas = viewDefinition.AtlasName;
        return card;
    }

    public virtual Dictionary<string, object> GetLocReplaceObject()
    {
        var replaceObj = new Dictionary<string, object>();
        replaceObj.Add("itemName", ItemName);
        return replaceObj;
    }
}
