/*
 * Reads and writes a single gaming stats record.
 */
#region

using Calnorex.Commons.Models.Gaming;

#endregion

namespace Calnorex.Commons.Daos.Gaming
{
    public interface IGamingStatsDao
    {
        GamingStats Get();

        void Set(GamingStats stats);
    }
}
