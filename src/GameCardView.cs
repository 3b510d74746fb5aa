using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.View.Skin;

/// <summary>
/// A card view of the game: its texts are filled from its card's values and those the view sets,
/// and a cost is shown as an icon with its quantity in a grid.
/// </summary>
public class GameCardView : CardView
{
    private const string COST_ITEM_PREFAB = "Popups/CostItem";

    private readonly Dictionary<string, object> replaceValues = new Dictionary<string, object>();

    /// <summary>
    /// The skin of the card, when its prefab has one.
    /// </summary>
    protected SkinComponentResolver SkinComponentResolver
    {
        get { return GetComponent<SkinComponentResolver>(); }
    }

    public void SetReplaceValue(string key, object value)
    {
        replaceValues[key] = value;
    }

    /// <summary>
    /// Takes the card's values, then fills the texts.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        if (Card != null)
        {
            foreach (KeyValuePair<string, object> value in Card.GetLocReplaceObject())
            {
                replaceValues[value.Key] = value.Value;
            }
        }
        RefreshLocalization();
    }

    protected void RefreshLocalization()
    {
        RefreshLocalization(replaceValues);
    }

    protected void RefreshLocalization(Dictionary<string, object> replaceObj)
    {
        LocaleFiller filler = GetComponent<LocaleFiller>();
        if (filler != null)
        {
            filler.Refresh(replaceObj);
        }
    }

    /// <summary>
    /// Shows each cost in the grid, in place of those shown before.
    /// </summary>
    protected void FillCostsGrid(UIGrid grid, List<ItemInfo> costs)
    {
        NGUIUtils.ClearGrid(grid);
        if (costs == null)
        {
            return;
        }
        foreach (ItemInfo cost in costs)
        {
            var costItem = (GameObject)Instantiate(AssetsManager.LoadPrefab<GameObject>(COST_ITEM_PREFAB));
            costItem.transform.AttachToParent(grid.transform);
            costItem.name = cost.name;
            UISprite icon = UnityUtils.GetComponentByName<UISprite>(costItem, "icon");
            icon.atlas = NGUIUtils.FindAtlas(cost.atlasName);
            icon.spriteName = cost.iconName;
            UnityUtils.GetComponentByName<UILabel>(costItem, "quantity").text = cost.quantity.ToString();
        }
        grid.Reposition();
    }
}
