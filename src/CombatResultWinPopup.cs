/*
 * Extends the combat result popup for a won fight by also passing a gems reward value to its
 * localized texts.
 */
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Users;

public class CombatResultWinPopup : CombatResultPopup
{
    public CombatResultWinPopup()
        : base()
    {

    }

    protected override void Init()
    {
        base.Init();
        // gemsReward must be set before Init. Localization is refreshed again because base.Init
        // refreshed before this value was set.
        SetReplaceValue("gemsReward", gemsReward);
        RefreshLocalization();
    }

    public int gemsReward;
}
