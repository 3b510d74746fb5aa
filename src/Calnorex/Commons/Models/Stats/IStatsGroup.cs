/*
 * A lifecycle-aware group of stats, each fetched by unit as a typed stat.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Models.Stats
{
    public interface IStatsGroup : ILifecycle
    {
        T GetStat <T> (IStatUnit unit) where T : IStat;
        ICollection<IStat> GetStats ();
    }
}
