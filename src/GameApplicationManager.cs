using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Utils.Scenes;
using Calnorex.Commons.Utils.Persistent;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Models.Notifications;
using UnityEngine;
using Calnorex.Game.Services.Users;
using Calnorex.Game.Services.Scenery;
using Calnorex.Game.UI;
using Calnorex.Game.Services.Billing;
using Calnorex.Game.Facades.Billing;

public class GameApplicationManager : ApplicationManager
{
    private UIManager UIManager { get; set; }

    /// <summary>
    /// Blocking and unblocking are passed to the UI manager, whose property is not set here and
    /// must be supplied before use.
    /// </summary>
    protected override void DisableUI()
    {
    	UIManager.BlockUI();
    }

    protected override void EnableUI()
    {
        UIManager.UnblockUI();
    }
}
