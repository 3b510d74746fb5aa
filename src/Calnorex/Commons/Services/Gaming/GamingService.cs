/*
 * Most calls go straight to Adapter, and IsEnabled requires both the "gaming.service" switch and
 * the adapter's own flag. Achievement and leaderboard updates read their definitions from
 * GamingSettings and keep only the entries that have an id for the active network's name. They
 * send one adapter update per entry and fold the replies into a single AsyncResult through a
 * coroutine. GetStats also stores a successful answer in cachedStats, the only state kept between
 * calls. Adapter must be set before any member is used, since ActiveNetwork and every call
 * dereference it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Models.Gaming.Definitions;
using Calnorex.Commons.Models.Goals.Definitions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Gaming.Adapters;
using Calnorex.Commons.Services.Goals;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Gaming;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Services.Gaming
{
    /// <summary>
    /// The player's gaming network, through the adapter of the platform's network: signing in,
    /// the stats it keeps, and the achievements (the goals' progress, in percent) and
    /// leaderboards (the player's stat of the leaderboard's name) sent to it.
    /// </summary>
    public class GamingService : IGamingService
    {
        /// <summary>
        /// The service counts as disabled while this switch is off, whatever the adapter reports.
        /// </summary>
        private const string SWITCH_ENABLE = "gaming.service";

        /// <summary>
        /// Written only by the GetStats continuation on success, so a failed fetch keeps the
        /// previous value.
        /// </summary>
        private GamingStats cachedStats;

        protected ISwitchService SwitchService { get; set; }
        protected IGoalService GoalService { get; set; }
        protected IUserStatsService UserStatsService { get; set; }
        protected ICoroutineRunner CoroutineRunner { get; set; }

        /// <summary>
        /// The adapter of the platform's gaming network.
        /// </summary>
        public IGamingAdapter Adapter { get; set; }

        public GamingNetwork ActiveNetwork
        {
            get { return Adapter.Network; }
        }

        public bool IsEnabled()
        {
            // The switch is checked first, so && skips the adapter while the switch is off.
            return SwitchService.IsEnabled(SWITCH_ENABLE) && Adapter.IsEnabled();
        }

        public bool IsLoggedIn()
        {
            return IsEnabled() && Adapter.IsLoggedIn();
        }

        public AsyncResult<bool> Login(bool silent)
        {
            // Does not consult IsEnabled; silent is passed straight to the adapter.
            return Adapter.Login(silent);
        }

        public bool SupportsStats()
        {
            return Adapter.SupportsStats();
        }

        /// <summary>
        /// The stats got are kept for GetCachedStats.
        /// </summary>
        public AsyncResult<GamingStats> GetStats()
        {
            AsyncResult<GamingStats> result = Adapter.GetStats();
            // The caller receives the same result object; the cache is updated when it completes.
            CoroutineRunner.ExecuteAsync(result, done => {
                if (done.Success)
                {
                    cachedStats = done.Data;
                }
            });
            return result;
        }

        /// <summary>
        /// Null until stats were got.
        /// </summary>
        public GamingStats GetCachedStats()
        {
            return cachedStats;
        }

        public AsyncResult<bool> UpdateAchievements()
        {
            var updates = new List<AsyncResult<bool>>();
            foreach (GoalViewDefinition view in SettingsModel.Instance.GetSettings<GamingSettings>().Goals.Values)
            {
                AchievementDefinition achievement;
                // An entry is skipped when it has no achievement on this network or GoalService
                // knows no such goal.
                if (view.Achievements.TryGetValue(ActiveNetwork.Name, out achievement) && GoalService.FindGoal(view.Code) != null)
                {
                    // Progress is scaled by 100 before sending, so a progress of 1 is sent as 100.
                    updates.Add(Adapter.UpdateAchievement(achievement.Id, GoalService.GetGoalProgress(view.Code) * 100));
                }
            }
            return WaitAll(updates);
        }

        public AsyncResult<bool> UpdateLeaderboards()
        {
            var updates = new List<AsyncResult<bool>>();
            // Read once and used for every leaderboard.
            UserStats stats = UserStatsService.GetStats();
            foreach (LeaderboardDefinition leaderboard in SettingsModel.Instance.GetSettings<GamingSettings>().Leaderboards.Values)
            {
                string id;
                // AggregateId names the stat unit; an unknown name gives null, and that
                // leaderboard is skipped.
                StatUnit unit = StatUnit.GetByName(leaderboard.AggregateId);
                if (leaderboard.Ids.TryGetValue(ActiveNetwork.Name, out id) && unit != null)
                {
                    // The stat's current Value is sent as the score.
                    updates.Add(Adapter.UpdateLeaderboard(id, stats.GetStat<IStat>(unit).Value));
                }
            }
            return WaitAll(updates);
        }

        public void ShowAchievements()
        {
            Adapter.ShowAchievements();
        }

        public void ShowLeaderboards()
        {
            Adapter.ShowLeaderboards();
        }

        /// <summary>
        /// The leaderboard of that name, on the network's id.
        /// </summary>
        public void ShowLeaderboard(string name)
        {
            LeaderboardDefinition leaderboard;
            string id;
            // Does nothing when the name is unknown or has no id on the active network.
            if (SettingsModel.Instance.GetSettings<GamingSettings>().Leaderboards.TryGetValue(name, out leaderboard)
                && leaderboard.Ids.TryGetValue(ActiveNetwork.Name, out id))
            {
                Adapter.ShowLeaderboard(id);
            }
        }

        public bool SupportsLogout()
        {
            return Adapter.SupportsLogout();
        }

        public void Logout()
        {
            Adapter.Logout();
        }

        /// <summary>
        /// True once every update succeeded.
        /// </summary>
        private AsyncResult<bool> WaitAll(List<AsyncResult<bool>> updates)
        {
            // Returned at once and filled in later by the coroutine.
            var result = new AsyncResult<bool>();
            CoroutineRunner.Execute(Wait(updates, result));
            return result;
        }

        /// <summary>
        /// Checks the updates in list order, yielding one coroutine step at a time while the
        /// current one is unfinished; updates already done pass at once, so the whole wait lasts as
        /// long as the slowest update.
        /// </summary>
        private static IEnumerator Wait(List<AsyncResult<bool>> updates, AsyncResult<bool> result)
        {
            foreach (AsyncResult<bool> update in updates)
            {
                while (!update.IsDone)
                {
                    yield return null;
                }
            }
            // An update counts only if it succeeded and its data is true; with no updates at all,
            // All gives true.
            result.FillData(updates.All(update => update.Success && update.Data));
        }
    }
}
