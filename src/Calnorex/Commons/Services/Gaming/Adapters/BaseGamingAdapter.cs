/*
 * Wraps Unity's active Social platform for a gaming network: login, achievement progress,
 * leaderboard scores and the native achievement and leaderboard screens. LoadAchievements builds
 * achievement objects from the goal settings and stores them in AchievementDao. UpdateAchievement
 * reads them back, so it fails with "not found" for any id that was not loaded first. Asynchronous
 * calls return an AsyncResult<bool> that a platform callback fills later. Subclasses supply the
 * network, the enable switch and platform setup. This class never assigns AchievementDao or
 * SwitchService.
 */
using System.Collections.Generic;
using Calnorex.Commons.Daos.Gaming;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Models.Goals.Definitions;
using Calnorex.Commons.Service.Gaming.Adapters;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Utils.Threading;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Calnorex.Commons.Services.Gaming.Adapters
{
	public abstract class BaseGamingAdapter : Calnorex.Commons.Service.Gaming.Adapters.IGamingAdapter
	{
		/// <summary>
		/// The initializer runs inside this class's constructor, so the logger is named after
		/// BaseGamingAdapter even for subclasses.
		/// </summary>
		protected readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Cached achievements dao
		/// </summary>
		protected CacheAchievementDao AchievementDao { get; set; }

		/// <summary>
		/// A service to check if a provider is enabled
		/// </summary>
		protected ISwitchService SwitchService { get; set; }

		#region IGamingAdapter implementation

		public abstract GamingNetwork GamingNetwork { get; }

		public virtual void Init()
		{
		}

		public virtual bool LoggedIn
		{
			// Reads the local user of whichever platform is currently Social.Active, so the value
			// depends on what a subclass activated in Init.
			get { return UnityEngine.Social.Active.localUser.authenticated; }
		}

		public AsyncResult<bool> Login(bool forceDialog)
		{
			AsyncResult<bool> result = new AsyncResult<bool>();

			// An already authenticated user gets a filled result without calling Authenticate.
			// forceDialog is never consulted.
			if (LoggedIn)
			{
				result.FillData(true);
			}
			else
			{
				// A failed authentication becomes an error on the result, not a false value.
				UnityEngine.Social.Active.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						result.FillData(true);
					}
					else
					{
						result.SetError ("GamingNetwork authentication failed.");
					}
				});
			}

			return result;
		}

		public virtual AsyncResult<bool> LoadAchievements()
		{
			AsyncResult<bool> result = new AsyncResult<bool>();

			var list = new List<IAchievement> ();

			var goalViewSettings = SettingsModel.Instance.GetSettings<GoalViewSettings>();
			foreach (var goal in goalViewSettings.Goals.Values)
			{
				AchievementDefinition achievementDefinition;
				// Only goals that have a definition under this network's name produce an
				// achievement. Other goals are skipped.
				if (goal.Achievements.TryGetValue (GamingNetwork.Name, out achievementDefinition))
				{
					var achievement = UnityEngine.Social.Active.CreateAchievement ();
					achievement.id = achievementDefinition.Id;
					// Starting at 0 means the first update with any positive progress gets
					// reported.
					achievement.percentCompleted = 0;

					list.Add (achievement);
				}
			}

			AchievementDao.InsertAll(list);

			return new AsyncResult<bool> (true);
		}

		public virtual AsyncResult<bool> UpdateAchievement (string id, double progress)
		{
			AsyncResult<bool> result = new AsyncResult<bool> ();

			var achiev = AchievementDao.Get(id);
			if (achiev != null)
			{
				// Only increases are reported. For example, with 50 stored, progress 30 fills true
				// with no report, while 70 stores 70 and reports it. The stored value rises before
				// the callback, even if the report fails.
				if (achiev.percentCompleted < progress)
				{
					achiev.percentCompleted = progress;

					achiev.ReportProgress (success =>
					{
						log.DebugFormat("ReportProgress for achievement {0}, progress {1}, result: {2}", id, progress, success);
						result.FillData (success);
					});
				}
				else
				{
					result.FillData(true);
				}
			}
			else
			{
				result.SetError(string.Format("achievement with id {0} not found in dao", id));
			}

			return result;
		}

		public AsyncResult<bool> UpdateScore(long score, string leaderboardId)
		{
			AsyncResult<bool> result = new AsyncResult<bool> ();

			// The platform's success flag is passed through as-is, so a failed report yields false
			// rather than an error.
			UnityEngine.Social.Active.ReportScore(score, leaderboardId, success =>
			{
				result.FillData(success);
			});

			return result;
		}

		public virtual bool IsEnabled
		{
			// Disabled by default. The shown subclasses override this with a switch check.
			get { return false; }
		}

		public void ShowAchievements()
		{
			UnityEngine.Social.Active.ShowAchievementsUI ();
		}

		public virtual void ShowLeaderboard(string leaderboardId = null)
		{
			// The base version ignores leaderboardId and opens the general leaderboard screen.
			UnityEngine.Social.Active.ShowLeaderboardUI ();
		}

		#endregion

	}
}
