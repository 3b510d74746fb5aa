/*
 * Declares a gaming service where login state, login and the native views take a GamingNetwork
 * argument, while achievement refreshes and score updates take none.
 */
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Gamings
{
	public interface IGamingService
	{
		bool IsLoggedIn(GamingNetwork gamingNetwork);
		AsyncResult<bool> Login (GamingNetwork gamingNetwork, bool forceDialog = false);
		AsyncResult<bool> RefreshAchievements();
		AsyncResult<bool> RefreshAchievement(int code);

		AsyncResult<bool> UpdateScore (int score);

		void ShowAchievements(GamingNetwork gamingNetwork);
		void ShowLeaderboard (GamingNetwork gamingNetwork, string leaderboardId = null);
	}
}
