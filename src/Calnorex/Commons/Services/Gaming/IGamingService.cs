/*
 * Game-facing counterpart of the gaming adapter for the active network. It adds cached stats and
 * updates achievements and leaderboards without per-id arguments. Single leaderboards are shown by
 * name rather than id.
 */
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gaming
{
    public interface IGamingService
    {
        GamingNetwork ActiveNetwork { get; }
        bool IsEnabled();
        bool IsLoggedIn();
        AsyncResult<bool> Login(bool silent);
        bool SupportsStats();
        AsyncResult<GamingStats> GetStats();
        GamingStats GetCachedStats();
        AsyncResult<bool> UpdateAchievements();
        AsyncResult<bool> UpdateLeaderboards();
        void ShowAchievements();
        void ShowLeaderboards();
        void ShowLeaderboard(string name);
        bool SupportsLogout();
        void Logout();
    }
}
