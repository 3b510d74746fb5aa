using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Tracking;

namespace Calnorex.Commons.Facades.Stats
{
	/// <summary>
	/// What the views ask of the player's stats.
	/// </summary>
	public class UserStatsFacade : BaseFacade
	{
		protected IUserStatsService UserStatsService { get; set; }

		protected ITrackingService TrackingService { get; set; }

		public UserStats GetStats ()
		{
			return UserStatsService.GetStats ();
		}

		/// <summary>
		/// 0 for a stat the player has not.
		/// </summary>
		public int GetValue (IStatUnit unit)
		{
			IStat stat = GetStats ().GetStat<IStat> (unit);
			return stat != null ? stat.Value : 0;
		}

		/// <summary>
		/// The player's level.
		/// </summary>
		public int GetLevelValue ()
		{
			return GetStats ().GetStat<LeveledStat> (StatUnit.Xp).GetLevel ().Num;
		}
	}
}
