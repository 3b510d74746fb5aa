using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

/// <summary>
/// The prize the fortune wheel stopped at after an arena win: its icon, name and quantity.
/// </summary>
public class WinPrizePopup : GamePopup
{
    /// <summary>
    /// The prize, set before the popup is shown.
    /// </summary>
    public ItemInfo Reward { get; set; }

    public WinPrizePopup()
    {
        BlockScreen = true;
    }

    protected override void Init()
    {
        base.Init();

        SetReplaceValue("quantity", Reward.quantity);
        SetReplaceValue("name", Reward.name);
        NGUIUtils.ChangeSprite(UnityUtils.GetComponentByName<UISprite>(gameObject, "icon"), Reward.atlasName, Reward.iconName);
        RefreshLocalization();
    }
}
