/*
 * An abstract IGamingAdapter built on UnityEngine.Social.Active. Subclasses supply the network
 * identity, enabling, authentication, stats, single-leaderboard display and logout. Login skips
 * authentication when the local user is already authenticated. UpdateAchievement keeps
 * achievements in AchievementDao and skips reports whose progress matches the cached value.
 * Network replies arrive in callbacks that fill the returned AsyncResult.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Calnorex.Commons.Daos.Gaming;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gaming.Adapters
{
    public abstract class UnityGamingAdapter : IGamingAdapter
    {
        public abstract GamingNetwork Network { get; }
        public abstract bool IsEnabled();
        protected abstract AsyncResult<bool> Authenticate(bool silent);
        public abstract bool SupportsStats();
        public abstract AsyncResult<GamingStats> GetStats();
        public abstract void ShowLeaderboard(string id);
        public abstract bool SupportsLogout();
        public abstract void Logout();

        // ---------------------------------------------------------------
        // Dependencies
        // ---------------------------------------------------------------

        protected IAchievementDao AchievementDao { get; set; }

        // ---------------------------------------------------------------
        // IGamingAdapter
        // ---------------------------------------------------------------

        public bool IsLoggedIn()
        {
            // Login state is read from whichever social platform is active, not tracked by the
            // adapter.
            return UnityEngine.Social.Active.localUser.authenticated;
        }

        public virtual AsyncResult<bool> Login(bool silent)
        {
            if (IsLoggedIn())
            {
                // When already logged in, the result is built directly with true and Authenticate
                // is not called.
                return new AsyncResult<bool>(true);
            }
            else
            {
                return Authenticate(silent);
            }
        }

        public virtual AsyncResult<bool> UpdateAchievement(string id, double progress)
        {
            // The DAO acts as a cache of reported progress, keyed by achievement id.
            var achievement = AchievementDao.Get(id);
            if (achievement != null)
            {
                // Avoid sending update to network if progress is already reported
                if (achievement.percentCompleted == progress)
                    return new AsyncResult<bool>(true);
            }
            else
            {
                // A new achievement is stored before the report is sent, so later calls find it
                // even if this report fails.
                achievement = UnityEngine.Social.Active.CreateAchievement();
                achievement.id = id;
                AchievementDao.Insert(achievement);
            }
            var result = new AsyncResult<bool>();
            UnityEngine.Social.Active.ReportProgress(id, progress, success => {
                if (success)
                {
                    // Only a successful report updates the cached progress, so a failed one is
                    // sent again on the next call with the same value.
                    achievement.percentCompleted = progress;
                }
                result.FillData(success);
            });
            return result;
        }

        public virtual AsyncResult<bool> UpdateLeaderboard(string id, long score)
        {
            var result = new AsyncResult<bool>();
            // The platform callback fills the result, and no local record of the score is kept.
            UnityEngine.Social.Active.ReportScore(score, id, success => result.FillData(success));
            return result;
        }

        public virtual void ShowAchievements()
        {
            UnityEngine.Social.Active.ShowAchievementsUI();
        }

        public virtual void ShowLeaderboards()
        {
            UnityEngine.Social.Active.ShowLeaderboardUI();
        }

    }
}
