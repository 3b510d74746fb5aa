/*
 * One line in an upgrade card's list: a localization text id, plus the icon type, the icon state
 * and the values substituted into that text. The TEXT_ constants are the available text ids.
 */
using System.Collections.Generic;

public class UpgradeInfo
{
	public UpgradeInfo(string textId)
	{
        TextId = textId;
	}

    public enum IconType
    {
        Units,
        Buildings,
        Map,
        Battle
    }

    public enum IconState
    {
        New,
        Upgrade
    }

    public const string TEXT_NEW = "New";
    public const string TEXT_LEVEL_UP = "LevelUp";
    public const string TEXT_MORE_STORAGE = "MoreStorage";
    public const string TEXT_MORE_PRODUCTION = "MoreProduction";
    public const string TEXT_MORE_LEVELS = "MoreLevels";
    public const string TEXT_MORE_EXPANSION_POWER = "MoreExpansionPower";
    public const string TEXT_MORE_TACTICAL_POWER = "MoreTacticalPower";

	public string TextId { get; private set; }
	public IconType Icon;
	public IconState State;
	/// <summary>
	/// Each instance starts with its own empty replacement map.
	/// </summary>
	public Dictionary<string, object> ReplaceObjs = new Dictionary<string, object>();

    public static string GetItemNamePath(string nameId)
    {
        // Builds an item name localization key. For example, "Dock" gives
        // "{#Text.Items.Dock.Name}".
        return "{#Text.Items." + nameId + ".Name}";
	}
}
