/*
 * Asks the player to confirm resurrecting or healing a unit, showing its icon, cost, rarity color
 * and name. It then runs the accept or cancel callback and closes.
 */
using Calnorex.Commons.Popups;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Settings.Views;

public class ResurrectConfirmationPopup : GamePopup
{
    public UISprite UnitIcon;
    public UISprite CostIcon;
    public UISprite RarityColor;

    private Action onAccept;
    private Action onCancel;

	public ResurrectConfirmationPopup()
		: base()
	{
        LayerType = PopupLayerType.UI_2D;
		BlockScreen = true;
		CloseOnBackgroundClick = false;
		CloseButtonEnabled = false;
	}

	protected override void Init()
	{
		base.Init();

		RefreshLocalization();
	}

    /// <summary>
    /// The unit icon name goes through NameResolver with nameReplace, while the cost icon comes
    /// straight from costInfo. The replace values are not refreshed here, so they appear on the
    /// next RefreshLocalization, such as the one in Init.
    /// </summary>
    public void SetData(ViewDefinition viewDef, ItemInfo costInfo, RarityCategory rarity, Dictionary<string, string> nameReplace, bool isHeroHealing, Action onAccept, Action onCancel)
    {
        NGUIUtils.ChangeSprite(UnitIcon, viewDef.AtlasName, NameResolver.Resolve(viewDef.IconName, nameReplace));
        NGUIUtils.ChangeSprite(CostIcon, costInfo.atlasName, costInfo.iconName);

        RarityViewSettings rarityViewSettings = SettingsModel.Instance.GetSettings<RarityViewSettings>();
        RarityColor.color = rarityViewSettings.GetRarityView(rarity).UnitColor;

        this.onAccept = onAccept;
        this.onCancel = onCancel;

        // Hero healing uses "HealHeroConfirmation" and anything else "ResurrectConfirmation".
        SetReplaceValue("messageType", !isHeroHealing ? "ResurrectConfirmation" : "HealHeroConfirmation");
        SetReplaceValue("unitName", viewDef.Name);
        SetReplaceValue("cost", costInfo.quantity);
    }

    /// <summary>
    /// Callbacks are optional; the popup closes whether or not one was given.
    /// </summary>
    public virtual void AcceptPressed()
    {
        if (onAccept != null)
        {
            onAccept();
        }

        Close();
    }

    /// <summary>
    /// With background click and the close button off, accept and cancel are the only exits defined
    /// here.
    /// </summary>
    public virtual void CancelPressed()
    {
        if (onCancel != null)
        {
            onCancel();
        }

        Close();
    }
}
