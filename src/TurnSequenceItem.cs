using Calnorex.Commons.Utils.Unity;
using UnityEngine;

/// <summary>
/// One turn in the HUD's sequence of turns: the colour of the team that plays it, or the icon of
/// the weather that acts after the units. It is hidden until its grid has placed it.
/// </summary>
public class TurnSequenceItem : Actor
{
    private const string PREFAB_PATH = "GamePrefabs/UI/Combat/TurnSequenceItem";

    public UISprite Icon;

    public override bool RequiresContext
    {
        get { return false; }
    }

    /// <summary>
    /// The team colour or icon name the item shows.
    /// </summary>
    public string Type { get; private set; }

    public static TurnSequenceItem Create(string type)
    {
        TurnSequenceItem item = UnityUtils.LoadPrefab(PREFAB_PATH).GetComponent<TurnSequenceItem>();
        item.SetType(type);
        item.Icon.alpha = 0;
        return item;
    }

    public void SetType(string type)
    {
        Type = type;
        Icon.spriteName = type;
    }

    public void RepositionComplete()
    {
        Icon.alpha = 1;
    }
}
