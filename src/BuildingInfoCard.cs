using System.Collections.Generic;
using Calnorex.Commons.Models.Views.Definitions;

/// <summary>
/// The card of a building: its name, kind and icon, the level it is at and the highest it has
/// reached, and, for a storage, how full it is. The texts pick their template by "infoId".
/// </summary>
public class BuildingInfoCard : ICard
{
    public string Id
    {
        get { return ItemName; }
    }

    public virtual string ViewPrefab
    {
        get { return "Popups/BuildingInfoCard"; }
    }

    public string ItemName { get; protected set; }

    /// <summary>
    /// The name of the building's view type.
    /// </summary>
    public string Type { get; protected set; }

    public string IconPath { get; protected set; }

    public int ItemLevel { get; protected set; }

    public int CurrentLevel { get; protected set; }

    public bool BigIcon { get; protected set; }

    public int? UsedCapacity { get; protected set; }

    public int? MaxStock { get; protected set; }

    public static BuildingInfoCard Create(BuildingInfoCard card, ViewDefinition viewDefinition, int currentLevel, bool bigIcon)
    {
        return Create(card, viewDefinition, currentLevel, viewDefinition.Level, bigIcon);
    }

    public static BuildingInfoCard Create(BuildingInfoCard card, ViewDefinition viewDefinition, int currentLevel, int level)
    {
        return Create(card, viewDefinition, currentLevel, level, false);
    }

    /// <summary>
    /// Fills the card given, or a new one when none is, from the building's view.
    /// </summary>
    public static BuildingInfoCard Create(BuildingInfoCard card, ViewDefinition viewDefinition, int currentLevel, int level, bool bigIcon)
    {
        card = card ?? new BuildingInfoCard();
        card.ItemName = viewDefinition.Name;
        card.Type = viewDefinition.Type != null ? viewDefinition.Type.Name : string.Empty;
        card.IconPath = viewDefinition.GetPrefabPath() + "Textures/" + viewDefinition.IconName;
        card.CurrentLevel = currentLevel;
        card.ItemLevel = level;
        card.BigIcon = bigIcon;
        return card;
    }

    /// <summary>
    /// The card of a storage, with the stock it holds and can hold.
    /// </summary>
    public static BuildingInfoCard Create(BuildingInfoCard card, ViewDefinition viewDefinition, int currentLevel, int level, int usedCapacity, int maxStock)
    {
        card = Create(card, viewDefinition, currentLevel, level, false);
        card.UsedCapacity = usedCapacity;
        card.MaxStock = maxStock;
        return card;
    }

    public virtual Dictionary<string, object> GetLocReplaceObject()
    {
        var replaceObj = new Dictionary<string, object>();
        replaceObj.Add("infoId", UsedCapacity.HasValue ? "Storage" : "Building");
        replaceObj.Add("itemName", ItemName);
        replaceObj.Add("level", ItemLevel);
        replaceObj.Add("currentLevel", CurrentLevel);
        if (UsedCapacity.HasValue)
        {
            replaceObj.Add("usedCapacity", UsedCapacity.Value);
            replaceObj.Add("maxStock", MaxStock.Value);
        }
        return replaceObj;
    }
}
