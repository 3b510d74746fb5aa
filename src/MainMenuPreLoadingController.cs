/*
 * Minimal actor for the main menu preloading screen. It exposes a loadingBar object, runs only the
 * base initialisation, and on removal stops its coroutines before the base removal.
 */
using UnityEngine;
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
using Calnorex.Commons.Profiles;
using Calnorex.Game.Facades.Fortress;
using Calnorex.Commons.Services.Switches;
using Calnorex.Game.Popups;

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
