#region

using System;
using Calnorex.Commons.Models.Stats.Definitions;

#endregion

namespace Calnorex.Commons.Models.Stats
{
    /// <summary>
    /// The days in a row the player has come back, as of LastUpdate.
    /// </summary>
    public class DailyBonusStat : Stat
    {
        public DailyBonusStat(DailyBonusStatDefinition definition, int value, DateTime lastUpdate) : base(definition, value)
        {
            LastUpdate = lastUpdate;
        }

        public DateTime LastUpdate { get; private set; }
    }
}
