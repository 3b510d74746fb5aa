#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Stats
{
    /// <summary>
    /// The player's stats, one by unit.
    /// </summary>
    public class UserStats : IStatsGroup
    {
        private readonly Dictionary<IStatUnit, IStat> stats = new Dictionary<IStatUnit, IStat>();

        /// <summary>
        /// A stat of a unit already there replaces it.
        /// </summary>
        public void AddStat(IStat stat)
        {
            stats[stat.Definition.Unit] = stat;
        }

        /// <summary>
        /// default (null) when the player has no stat of that unit.
        /// </summary>
        public T GetStat<T>(IStatUnit unit) where T : IStat
        {
            IStat stat;
            return stats.TryGetValue(unit, out stat) ? (T)stat : default(T);
        }

        public ICollection<IStat> GetStats()
        {
            return stats.Values;
        }

        public void Apply()
        {
            foreach (IStat stat in stats.Values)
            {
                stat.Apply();
            }
        }

        public bool HasChanges()
        {
            foreach (IStat stat in stats.Values)
            {
                if (stat.HasChanges())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
