/*
 * Gets the UserStats and takes an updated instance back through UpdateStats.
 */
using Calnorex.Commons.Models.Stats;

namespace Calnorex.Commons.Services.Stats
{
	public interface IUserStatsService
	{
		UserStats GetStats ();

		void UpdateStats (UserStats stats);
	}
}
