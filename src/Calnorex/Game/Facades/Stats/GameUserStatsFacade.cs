/*
 * Reads the user's XP and turns stat earn and spend events into "stats" tracking events, tagged
 * statEarned or statSpent with the unit and the count.
 */
using System.Collections.Generic;
using Calnorex.Commons.Events.Stats;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Stats;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Tracking;

namespace Calnorex.Game.Facades.Stats
{
    public class GameUserStatsFacade : UserStatsFacade
    {
        #region Attributes
        #endregion

        #region Methods

        public int GetUserXP()
        {
            return GetValue(StatUnit.Xp);
        }

        public void HandleStatEarned(object sender, EarnStatEventArgs e)
        {
            // Events with a count of zero or less are not tracked.
            if (e.Count > 0)
            {
                TrackingService.Track("stats", new Dictionary<string, object> {
                    { "Action", "statEarned" },
                    { "Unit", e.Unit },
                    { "Score", e.Count }
                });
            }
        }

        public void HandleStatSpent(object sender, SpendStatEventArgs e)
        {
            // Uses the same filter as earned stats: only positive spends are sent to tracking.
            if (e.Count > 0)
            {
                TrackingService.Track("stats", new Dictionary<string, object> {
                    { "Action", "statSpent" },
                    { "Unit", e.Unit },
                    { "Score", e.Count }
                });
            }
        }

        #endregion
    }
}
