using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils.View;
using UnityEngine;

/// <summary>
/// Shows one reward: the icon of the item or stat given, and the rune mark when asked.
/// </summary>
public class RewardViewController : MonoBehaviour
{
    public UISprite Icon;
    public GameObject RuneIcon;

    public void SetInfo(ItemInfo info)
    {
        SetInfo(info, false);
    }

    public void SetInfo(ItemInfo info, bool showRuneIcon)
    {
        if (Icon != null)
        {
            Icon.atlas = NGUIUtils.FindAtlas(info.atlasName);
            Icon.spriteName = info.iconName;
        }
        if (RuneIcon != null)
        {
            RuneIcon.SetActive(showRuneIcon);
        }
    }
}
