using UnityEngine;
using Calnorex.Commons.Extensions;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Facades.Authentication;
using Calnorex.Commons.Facades.Socials;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Facades.Maps;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Debugs;
using Calnorex.Game.Fabricators;
using Calnorex.Game.Facades.Fortress;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Models.Fortress;
using Calnorex.Game.Popups;
using Calnorex.Commons.Locale.Resources;

/// <summary>
/// Pre-loading placeholder for the main menu; it only stops its coroutines when removed.
/// </summary>
public class MainMenuPreLoadingController : Actor
{
    #region Components
    public GameObject loadingBar;
    #endregion

    protected override void Init()
    {
        base.Init();
    }

    protected override void Removing()
    {
        this.StopAllCoroutines();
        base.Removing();
    }
}
