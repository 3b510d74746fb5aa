/*
 * Declares the contract for one gaming-network adapter: whether it is enabled and logged in, which
 * network it serves, asynchronous login, achievement and score calls, and the native achievement
 * and leaderboard views.
 */
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Service.Gaming.Adapters
{
	public interface IGamingAdapter
	{
		bool IsEnabled{ get; }
		bool LoggedIn{ get; }
		GamingNetwork GamingNetwork { get; }
		AsyncResult<bool> Login(bool forceDialog);
		AsyncResult<bool> LoadAchievements();
		AsyncResult<bool> UpdateAchievement(string id, double progress);
		AsyncResult<bool> UpdateScore(long score, string leaderboardId);
		void ShowAchievements();
		void ShowLeaderboard (string leaderboardId = null);
	}
}
