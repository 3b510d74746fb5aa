/*
 * Gates the gaming-service login and logout buttons: each needs the gaming service enabled and its
 * own switch on, and logout also needs the service to support logging out.
 */
namespace Calnorex.Game.Facades.Gaming
{
    using Calnorex.Commons.Facades.Gaming;
    using Calnorex.Commons.Services.Switches;

    public class GameGamingFacade : GamingFacade
    {
        private const string LoginSwitchKey = "gaming.loginButton";

        private const string LogoutSwitchKey = "gaming.logoutButton";

        public GameGamingFacade()
        {
        }

        public bool IsLoginEnabled()
        {
            return this.GamingService.IsEnabled() && this.SwitchService.IsEnabled(GameGamingFacade.LoginSwitchKey);
        }

        public bool IsLogoutEnabled()
        {
            return this.GamingService.IsEnabled() && this.SwitchService.IsEnabled(GameGamingFacade.LogoutSwitchKey) && this.GamingService.SupportsLogout();
        }
    }
}
