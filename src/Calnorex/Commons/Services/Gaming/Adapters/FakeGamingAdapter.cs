/*
 * An IGamingAdapter for GamingNetwork.FakeNetwork. It reports itself as disabled and logged out
 * and says it supports neither stats nor logout. The async calls return results built directly,
 * either false or a "support" error for stats, and the Show and Logout calls only write debug log
 * lines.
 */
using log4net;
using System.Reflection;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gaming.Adapters
{
    public class FakeGamingAdapter : IGamingAdapter
    {
        /// <summary>
        /// The logger is named after the declaring type.
        /// </summary>
        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // ---------------------------------------------------------------
        // IGamingAdapter
        // ---------------------------------------------------------------

        public GamingNetwork Network
        {
            get { return GamingNetwork.FakeNetwork; }
        }

        public bool IsEnabled()
        {
            return false;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public AsyncResult<bool> Login(bool silent)
        {
            // The result is built with false at once, and no authentication is attempted.
            return new AsyncResult<bool>(false);
        }

        public bool SupportsStats()
        {
            return false;
        }

        public AsyncResult<GamingStats> GetStats()
        {
            // The error code "support" matches SupportsStats returning false.
            return new AsyncResult<GamingStats>("support", "Gaming stats not available");
        }

        public AsyncResult<bool> UpdateAchievement(string id, double progress)
        {
            return new AsyncResult<bool>(false);
        }

        public AsyncResult<bool> UpdateLeaderboard(string id, long score)
        {
            return new AsyncResult<bool>(false);
        }

        public void ShowAchievements()
        {
            // This only logs, and no user interface is shown.
            log.Debug("Show fake achievements");
        }

        public void ShowLeaderboards()
        {
            log.Debug("Show fake leaderboards");
        }

        public void ShowLeaderboard(string id)
        {
            log.DebugFormat("Show fake leaderboard {0}", id);
        }

        public bool SupportsLogout()
        {
            return false;
        }

        public void Logout()
        {
            log.Debug("Logout from fake gaming network");
        }

    }
}
