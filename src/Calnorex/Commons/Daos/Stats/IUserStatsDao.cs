/*
 * Reads, inserts, updates and deletes one user stats record; no method takes a key.
 */
#region

using Calnorex.Commons.Models.Stats;

#endregion

namespace Calnorex.Commons.Daos.Stats
{
    public interface IUserStatsDao
    {
        UserStats Get();

        void Insert(UserStats stats);

        void Update(UserStats stats);

        void Delete();
    }
}
