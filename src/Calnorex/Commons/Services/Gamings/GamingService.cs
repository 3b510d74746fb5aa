/*
 * Sends login, achievement, score and leaderboard requests to per-network adapters kept in a
 * dictionary keyed by network name, skipping any adapter that is missing or disabled. Slow
 * operations run as coroutines on CoroutineRunner. Each one returns a pending AsyncResult at once,
 * polls the adapter's own AsyncResult until IsDone, then copies the outcome into the result it
 * returned. Achievement progress comes from GoalService and the goal view settings, and
 * leaderboard IDs come from profile settings. The services and Adapters must be assigned before
 * any method runs, because the methods use them without null checks.
 */
using log4net;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Goals;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Models.Goals.Definitions;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Service.Gaming.Adapters;
using Calnorex.Commons.Services.Goals;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gamings
{
	public class GamingService : IGamingService
    {
        /// <summary>
        /// Switch key whose state IsEnabled reports.
        /// </summary>
        private const string SWITCH_ENABLE = @"gaming.service";
        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

	    public GamingService() { }

		protected ISwitchService SwitchService { get; set; }
		protected IGoalService GoalService { get; set; }
		protected CoroutineRunner CoroutineRunner { get; set; }
		protected BasicEventManager EventManager { get; set; }
    	/// <summary>
    	/// Keyed by GamingNetwork.Name. GetAdapter looks entries up by that name, and
    	/// UpdateScoresCoroutine turns each key back into a network with GamingNetwork.GetByName.
    	/// </summary>
    	protected Dictionary<string, IGamingAdapter> Adapters { get; set; }
		
		public bool IsEnabled
		{
			get
			{
				return SwitchService.IsEnabled(SWITCH_ENABLE);
			}
		}

    	#region login
		/// <summary>
		/// Returns before any work is done; LoginAndLoadAllData fills the returned result later,
		/// and forceDialog is passed through to the adapter's Login.
		/// </summary>
		public AsyncResult<bool> Login(GamingNetwork gamingNetwork, bool forceDialog = false)
        {
            AsyncResult<bool> result = new AsyncResult<bool>();
            CoroutineRunner.StartCoroutine(LoginAndLoadAllData(gamingNetwork, forceDialog, result));
            return result;
        } 

        /// <summary>
        /// Loads achievements only after login succeeds. A missing or disabled adapter yields data
        /// false rather than an error. A login or load error is passed on with the adapter's own
        /// message. The result is true only when both steps succeed.
        /// </summary>
        private IEnumerator LoginAndLoadAllData(GamingNetwork gamingNetwork, bool forceDialog, AsyncResult<bool> result)
        {
            IGamingAdapter adapter = GetAdapter(gamingNetwork);
            if(adapter != null)
            {
                AsyncResult<bool> loginResult = adapter.Login(forceDialog);
                // Yielding null gives up one coroutine step per check, so the wait polls instead
                // of blocking.
                while (!loginResult.IsDone)
                    yield return null;

                if (loginResult.HasError)
                {
                    result.SetError(loginResult.ErrorMessage);
                }
                else
                {
                    AsyncResult<bool> loadAchievementsResult = adapter.LoadAchievements();
                    while (!loadAchievementsResult.IsDone)
                        yield return null;
                    
                    if (loadAchievementsResult.HasError)
                    {
                        result.SetError(loadAchievementsResult.ErrorMessage);
                    }
                    else
                    {
                        result.FillData(true);
                    }
                }
                      
            }
            else
            {
                result.FillData(false);
            }
        }

        /// <summary>
        /// True only when an enabled adapter exists for the network and it reports LoggedIn.
        /// </summary>
        public bool IsLoggedIn(GamingNetwork gamingNetwork)
		{
			IGamingAdapter adapter = GetAdapter(gamingNetwork);
			return adapter != null && adapter.LoggedIn;
		}
	    #endregion

        #region achievements

        /// <summary>
        /// Runs synchronously over the achievements that the goal view defines for this code. The
        /// first achievement whose adapter is enabled and logged in, and whose goal exists, decides
        /// the outcome, and its update is returned at once. Achievements for other networks with
        /// the same code are therefore not updated in this call. A missing goal is logged and the
        /// loop moves on to the next achievement.
        /// </summary>
        public AsyncResult<bool> RefreshAchievement(int code)
        {
            GoalViewSettings goalViewSettings = SettingsModel.Instance.GetSettings<GoalViewSettings>();
            GoalViewDefinition goalView = goalViewSettings.GetGoalView(code);
            if (goalView != null)
            {
                foreach (AchievementDefinition achievementDef in goalView.Achievements.Values)
                {
                    IGamingAdapter adapter = GetAdapter(achievementDef.GamingNetwork);
                    if (adapter != null && adapter.LoggedIn)
                    {
                        if (GoalService.FindGoal(code) != null)
                        {
                            // Goal progress is scaled by 100, so a progress of 0.25 is sent as 25.
                            double progress = GoalService.GetGoalProgress(code) * 100;
                            log.DebugFormat("updating achievement {0}, progress {1}.", achievementDef.Id, progress);
                            return adapter.UpdateAchievement(achievementDef.Id, progress);
                        }
                        else
                        {
                            log.WarnFormat("RefreshAchievement, goal with code {0} not found.", code);
                        }
                    }
                }

            }
            else
            {
                log.WarnFormat("RefreshAchievement, goal with code {0} is not defined in view.", code);
            }
            
            // Reached when the view is undefined, no adapter is usable, or the goal is never
            // found; the caller then gets a result built from false instead of an adapter update.
            return new AsyncResult<bool>(false);
        }

        public AsyncResult<bool> RefreshAchievements()
        {
            AsyncResult<bool> result = new AsyncResult<bool>();
            CoroutineRunner.StartCoroutine(RefreshAllAchievementsCoroutine(result));
            return result;
        }

        /// <summary>
        /// Refreshes goal view codes one after another, waiting for each to finish. A failure does
        /// not stop the loop, and each code whose result lacks Success is added to a comma list.
        /// For example, failures on 3 and 7 give "3,7" once the trailing comma is trimmed.
        /// </summary>
        private IEnumerator RefreshAllAchievementsCoroutine(AsyncResult<bool> result)
        {
            GoalViewSettings goalViewSettings = SettingsModel.Instance.GetSettings<GoalViewSettings>();
            bool updateSuccess = true;
            string failCodes = string.Empty;
            foreach (int goalViewCode in goalViewSettings.Goals.Keys)
            {
                AsyncResult<bool> goalUpdateResult = RefreshAchievement(goalViewCode);
                while (!goalUpdateResult.IsDone)
                    yield return null;
                if (!goalUpdateResult.Success)
                {
                    failCodes += goalViewCode + ",";
                }
                updateSuccess = updateSuccess && goalUpdateResult.Success;
            }

            // One combined error is reported only after every code has been tried.
            if(updateSuccess)
                result.FillData(true);
            else
                result.SetError(string.Format("RefreshAchievements failed, the following codes cant be updated: {0}", failCodes.TrimEnd(',')));
        }

        /// <summary>
        /// Does nothing when no enabled adapter exists for the network.
        /// </summary>
        public void ShowAchievements(GamingNetwork gamingNetwork)
        {
            IGamingAdapter adapter = GetAdapter(gamingNetwork);
            if(adapter != null)
            {
                adapter.ShowAchievements();
            }

        }
        #endregion

        #region leaderboards

        /// <summary>
        /// A null leaderboardId is passed to the adapter unchanged.
        /// </summary>
        public virtual void ShowLeaderboard(GamingNetwork gamingNetwork, string leaderboardId = null)
        {
            IGamingAdapter adapter = GetAdapter(gamingNetwork);
            if (adapter != null)
            {
                adapter.ShowLeaderboard(leaderboardId);
            }
            else
            {
                log.DebugFormat("GamingService::ShowLeaderboard, there is not adapter for gaming network: {0}.", gamingNetwork.Name);
            }
        }

        public AsyncResult<bool> UpdateScore(int score)
        {
            AsyncResult<bool> result = new AsyncResult<bool>();
            CoroutineRunner.StartCoroutine(UpdateScoresCoroutine(score, result));
            return result;
        }

        /// <summary>
        /// Walks every dictionary entry directly rather than through GetAdapter, and skips disabled
        /// adapters. A failing adapter sets an error, but the loop still tries the rest.
        /// FillData(true) runs only if none failed, which includes the case where no adapter is
        /// enabled.
        /// </summary>
        private IEnumerator UpdateScoresCoroutine(int score,AsyncResult<bool> result)
        {
            bool success = true;
            foreach (var adapterName in Adapters.Keys)
            {
                IGamingAdapter adapter = Adapters[adapterName];
                if (adapter.IsEnabled)
                {
                    // Each network receives its own main leaderboard ID from GetLeaderboardID.
                    AsyncResult<bool> updateScoreResult = adapter.UpdateScore(score, this.GetLeaderboardID(GamingNetwork.GetByName(adapterName)));
                    while (!updateScoreResult.IsDone)
                        yield return null;

                    if (updateScoreResult.HasError)
                    {
                        result.SetError(string.Format("Fail to update score {0} for gaming network {1} ", score, adapterName));
                        success = false;
                    }
                }
                else
                {
                    log.DebugFormat("UpdateScore: adapter {0} not updated because is disabled.", adapterName);
                }
               
            }
            if (success)
            {
                result.FillData(true);
            }
            
        }
        /// <summary>
        /// Only PlayGames and GameCenter have configured IDs; any other network gets an empty
        /// string and a logged warning.
        /// </summary>
        private string GetLeaderboardID(GamingNetwork gamingNetwork)
        {
            if (gamingNetwork == GamingNetwork.PlayGames)
            {
                return ProfileSettings.PlayGamesMainLeaderboardID;
            }
            else if (gamingNetwork == GamingNetwork.GameCenter)
            {
                return ProfileSettings.GameCenterMainLeaderboardID;
            }
            log.WarnFormat("GetLeaderboardID, not id for gamingNetwork {0}", gamingNetwork.Name);
            return string.Empty;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Returns null both when the name has no entry and when its adapter is disabled, and
        /// callers treat null as "skip this network".
        /// </summary>
        protected IGamingAdapter GetAdapter(GamingNetwork gamingNetwork)
		{
		    IGamingAdapter adapter;
		    if (Adapters.TryGetValue(gamingNetwork.Name, out adapter) && adapter.IsEnabled)
		    {
                return adapter;
            }
            else
            {
                log.DebugFormat("GamingService:GetAdapter adapter {0} not defined.", gamingNetwork.Name);
                return null;
            }
		}
        #endregion

        #region Handler

        /// <summary>
        /// Forwards the completed goal's code to RefreshAchievement; the AsyncResult it returns is
        /// not waited on here.
        /// </summary>
        public void OnGoalCompletedEvent(object sender, GoalCompleteEventArgs eventArgs)
        {
            log.DebugFormat("GamingService::OnGoalCompleted, updating achievement:{0}", eventArgs.Goal.Code);
            RefreshAchievement(eventArgs.Goal.Code);
        }

        #endregion
    }
}
