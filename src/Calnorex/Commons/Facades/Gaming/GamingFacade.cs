/*
 * Exposes a gaming-network service to callers by running its multi-step login, progress-upload and
 * screen-display flows as coroutines on CoroutineRunner. Each public async method returns an
 * AsyncResult<bool> at once, and its coroutine fills that result later. Connect tries a silent
 * login first and then an interactive one, and it reads or stores a dismissal preference only when
 * a switch allows it. The Show methods log in, refresh the matching data, and then open the
 * service's screen. GamingService, SwitchService and CoroutineRunner are used without null checks,
 * so they must be set before any member is called.
 */
using System.Collections;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Services.Gaming;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Facades.Gaming {
	public class GamingFacade : BaseFacade {
		/// <summary>
		/// Switch key checked in WaitAndConnect; while the switch is off,
		/// UserPrefs.GamingConnectDismiss is neither read nor written.
		/// </summary>
		protected const string DismissSwitchKey = "gaming.dismissConnect";
		
		public GamingFacade() {
		}

		protected IGamingService GamingService { get; set; }

		protected ISwitchService SwitchService { get; set; }

		protected ICoroutineRunner CoroutineRunner { get; set; }

		public GamingNetwork ActiveNetwork {
			get { return GamingService.ActiveNetwork; }
		}

		public bool IsEnabled() {
			return GamingService.IsEnabled();
		}

		public bool IsLoggedIn() {
			return GamingService.IsLoggedIn();
		}

		/// <summary>
		/// With force true, a stored dismissal is ignored and a refused login is never recorded as
		/// a dismissal.
		/// </summary>
		public AsyncResult<bool> Connect(bool force) {
			AsyncResult<bool> result = new AsyncResult<bool>();
			
			CoroutineRunner.Execute(WaitAndConnect(force, result));
			
			return result;
		}

		/// <summary>
		/// Each AsyncResult is yielded before it is read, so every step waits for the previous
		/// service call; the first Login passes true, which the log messages call the silent login.
		/// </summary>
		protected IEnumerator WaitAndConnect(bool force, AsyncResult<bool> result) {
			AsyncResult<bool> loginResult = GamingService.Login(true);
			yield return loginResult;
			
			if (loginResult.Success) {
				log.DebugFormat("{0} silent login: {1}", ActiveNetwork, loginResult.Data);
			} else {
				log.ErrorFormat("{0} silent login failed with error {1}: {2}", ActiveNetwork, loginResult.ErrorCode, loginResult.ErrorMessage);
			}
			
			// A silent login that succeeds but returns false counts as not logged in and falls
			// through to the interactive attempt.
			bool loggedIn = loginResult.Success && loginResult.Data;
			if (loggedIn) {
				result.FillData(true);
			} else {
				// Read once, before the interactive login, and reused after it, so the switch is
				// not checked again mid-flow.
				bool dismissEnabled = SwitchService.IsEnabled(DismissSwitchKey);
				
				if (!force) {
					// Early exit: the result gets error code "canc", and neither the interactive
					// login nor the progress upload runs.
					if (dismissEnabled && UserPrefs.GamingConnectDismiss) {
						log.Info("Gaming connect was previously dismissed. Not asking again.");
						result.SetError("canc", "Gaming login dismissed");
						yield break;
					}
				}
				
				// The result mirrors this login: its data on success (which can be false),
				// otherwise its error code and message.
				loginResult = GamingService.Login(false);
				yield return loginResult;
				if (loginResult.Success) {
					result.FillData(loginResult.Data);
				} else {
					result.SetError(loginResult.ErrorCode, loginResult.ErrorMessage);
				}
				
				// Example: force false, switch on, interactive login succeeds with false; the
				// result is filled with false and the dismissal is stored, so the next non-forced
				// Connect stops at the "canc" branch.
				loggedIn = loginResult.Success && loginResult.Data;
				if (!force) {
					if (dismissEnabled && !loggedIn) {
						log.Info("Gaming connect was denied. Storing user preference");
						UserPrefs.GamingConnectDismiss = true;
					}
				}
			}

			// The caller's result is already filled at this point, so the upload's outcome never
			// changes what Connect reports.
			if (loggedIn && UserPrefs.Synchronized) {
				yield return UpdateProgress();
			}
		}
		
		public bool SupportsStats() {
			return GamingService.SupportsStats();
		}

		public AsyncResult<GamingStats> GetStats() {
			return GamingService.GetStats();
		}
		
		/// <summary>
		/// Fills its result with true only if both the achievements and the leaderboards updates
		/// succeed and each report true.
		/// </summary>
		public AsyncResult<bool> UpdateProgress() {
			AsyncResult<bool> result = new AsyncResult<bool>();
			
			CoroutineRunner.Execute(WaitAndUpdateProgress(result));

			return result;
		}

		/// <summary>
		/// The two updates run in sequence, and leaderboards run even when achievements fail;
		/// failures only set data to false. Example: achievements succeed with true and
		/// leaderboards fail, so the result is filled with false and never gets an error.
		/// </summary>
		protected IEnumerator WaitAndUpdateProgress(AsyncResult<bool> result) {
			bool data = true;

			AsyncResult<bool> achievementsResult = GamingService.UpdateAchievements();
			yield return achievementsResult;
			
			if (achievementsResult.Success) {
				log.DebugFormat("{0} achievements updated: {1}", ActiveNetwork, achievementsResult.Data);
				data &= achievementsResult.Data;
			} else {
				log.ErrorFormat("{0} achievements update failed with error {1}: {2}", ActiveNetwork, achievementsResult.ErrorCode, achievementsResult.ErrorMessage);
				data = false;
			}

			AsyncResult<bool> leaderboardsResult = GamingService.UpdateLeaderboards();
			yield return leaderboardsResult;
			
			if (leaderboardsResult.Success) {
				log.DebugFormat("{0} leaderboards updated: {1}", ActiveNetwork, leaderboardsResult.Data);
				data &= leaderboardsResult.Data;
			} else {
				log.ErrorFormat("{0} leaderboards update failed with error {1}: {2}", ActiveNetwork, leaderboardsResult.ErrorCode, leaderboardsResult.ErrorMessage);
				data = false;
			}
			
			result.FillData(data);
		}

		public AsyncResult<bool> ShowAchievements() {
			AsyncResult<bool> result = new AsyncResult<bool>();
			
			CoroutineRunner.Execute(WaitAndShowAchievements(result));
			
			return result;
		}
		
		/// <summary>
		/// Uses interactive login; if login succeeds with false, nothing is shown and the result is
		/// false. A failed refresh is only logged and the screen still opens. A login failure
		/// passes its error to the result.
		/// </summary>
		protected IEnumerator WaitAndShowAchievements(AsyncResult<bool> result) {
			AsyncResult<bool> loginResult = GamingService.Login(false);
			yield return loginResult;
			
			if (loginResult.Success) {
				log.DebugFormat("{0} login: {1}", ActiveNetwork, loginResult.Data);
				
				if (loginResult.Data) {
					AsyncResult<bool> updateResult = GamingService.UpdateAchievements();
					yield return updateResult;

					if (updateResult.Success) {
						log.DebugFormat("{0} achievements updated: {1}", ActiveNetwork, updateResult.Data);
					} else {
						log.ErrorFormat("{0} achievements update failed with error {1}: {2}", ActiveNetwork, updateResult.ErrorCode, updateResult.ErrorMessage);
					}
					
					log.InfoFormat("Show {0} achievements", ActiveNetwork);
					GamingService.ShowAchievements();
				}
				result.FillData(loginResult.Data);
			} else {
				log.ErrorFormat("{0} login failed with error {1}: {2}", ActiveNetwork, loginResult.ErrorCode, loginResult.ErrorMessage);
				result.SetError(loginResult.ErrorCode, loginResult.ErrorMessage);
			}
		}

		public AsyncResult<bool> ShowLeaderboards() {
			AsyncResult<bool> result = new AsyncResult<bool>();
			
			CoroutineRunner.Execute(WaitAndShowLeaderboards(result));
			
			return result;
		}

		/// <summary>
		/// Same flow as WaitAndShowAchievements, applied to the leaderboards update and screen.
		/// </summary>
		protected IEnumerator WaitAndShowLeaderboards(AsyncResult<bool> result) {
			AsyncResult<bool> loginResult = GamingService.Login(false);
			yield return loginResult;

			if (loginResult.Success) {
				log.DebugFormat("{0} login: {1}", ActiveNetwork, loginResult.Data);
				
				if (loginResult.Data) {
					AsyncResult<bool> updateResult = GamingService.UpdateLeaderboards();
					yield return updateResult;
					
					if (updateResult.Success) {
						log.DebugFormat("{0} leaderboards updated: {1}", ActiveNetwork, updateResult.Data);
					} else {
						log.ErrorFormat("{0} leaderboards update failed with error {1}: {2}", ActiveNetwork, updateResult.ErrorCode, updateResult.ErrorMessage);
					}
					
					log.InfoFormat("Show {0} leaderboards", ActiveNetwork);
					GamingService.ShowLeaderboards();
				}
				result.FillData(loginResult.Data);
			} else {
				log.ErrorFormat("{0} login failed with error {1}: {2}", ActiveNetwork, loginResult.ErrorCode, loginResult.ErrorMessage);
				result.SetError(loginResult.ErrorCode, loginResult.ErrorMessage);
			}
		}

		public AsyncResult<bool> ShowLeaderboard(string name) {
			AsyncResult<bool> result = new AsyncResult<bool>();
			
			CoroutineRunner.Execute(WaitAndShowLeaderboard(result, name));
			
			return result;
		}
		
		/// <summary>
		/// Same flow as WaitAndShowLeaderboards, but it opens the single leaderboard called name,
		/// passed on unchecked.
		/// </summary>
		protected IEnumerator WaitAndShowLeaderboard(AsyncResult<bool> result, string name) {
			AsyncResult<bool> loginResult = GamingService.Login(false);
			yield return loginResult;
			
			if (loginResult.Success) {
				log.DebugFormat("{0} login: {1}", ActiveNetwork, loginResult.Data);
				
				if (loginResult.Data) {
					AsyncResult<bool> updateResult = GamingService.UpdateLeaderboards();
					yield return updateResult;
					
					if (updateResult.Success) {
						log.DebugFormat("{0} leaderboards updated: {1}", ActiveNetwork, updateResult.Data);
					} else {
						log.ErrorFormat("{0} leaderboards update failed with error {1}: {2}", ActiveNetwork, updateResult.ErrorCode, updateResult.ErrorMessage);
					}

					log.InfoFormat("Show {0} leaderboard '{1}'", ActiveNetwork, name);
					GamingService.ShowLeaderboard(name);
				}
				result.FillData(loginResult.Data);
			} else {
				log.ErrorFormat("{0} login failed with error {1}: {2}", ActiveNetwork, loginResult.ErrorCode, loginResult.ErrorMessage);
				result.SetError(loginResult.ErrorCode, loginResult.ErrorMessage);
			}
		}
		
		/// <summary>
		/// Synchronous pass-through; it leaves the stored dismissal preference as it is.
		/// </summary>
		public void Logout() {
			GamingService.Logout();
		}
	}
}
