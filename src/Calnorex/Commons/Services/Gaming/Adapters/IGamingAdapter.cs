/*
 * Gaming network adapter with enabled and login state and silent or interactive login. It offers
 * stats, leaderboard score updates, Show calls for achievements and leaderboards, and logout, with
 * stats and logout each guarded by a Supports query. Achievement progress is updated as a double.
 */
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gaming.Adapters
{
    public interface IGamingAdapter
    {
        GamingNetwork Network { get; }
        bool IsEnabled();
        bool IsLoggedIn();
        AsyncResult<bool> Login(bool silent);
        bool SupportsStats();
        AsyncResult<GamingStats> GetStats();
        AsyncResult<bool> UpdateAchievement(string id, double progress);
        AsyncResult<bool> UpdateLeaderboard(string id, long score);
        void ShowAchievements();
        void ShowLeaderboards();
        void ShowLeaderboard(string id);
        bool SupportsLogout();
        void Logout();
    }
}
