using System.Collections.Generic;
using UnityEngine;
using Calnorex.Game.View.Skin;

/// <summary>
/// A card view of the game: its texts are filled from its card's values and those the view sets,
/// and a cost is shown as an icon with its quantity in a grid.
/// </summary>
public class GameCardView : CardView
{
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
    /// Takes the card's values (a card may have none: a territory's), then fills the texts.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        Dictionary<string, object> values = Card != null ? Card.GetLocReplaceObject() : null;
        if (values != null)
        {
            foreach (KeyValuePair<string, object> value in values)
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
}
