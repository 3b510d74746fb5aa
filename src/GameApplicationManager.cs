/*
 * Game-side application manager that maps the base class's UI disable and enable hooks onto
 * blocking and unblocking the UI through the UI manager.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Utils.Threading;
using UnityEngine;
using Calnorex.Game.Services.Users;
using Calnorex.Game.UI;

public class GameApplicationManager : ApplicationManager
{
    private UIManager UIManager { get; set; }

    protected override void DisableUI()
    {
    	UIManager.BlockUI();
    }

    protected override void EnableUI()
    {
        UIManager.UnblockUI();
    }
}
