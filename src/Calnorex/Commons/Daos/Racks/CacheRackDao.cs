using Calnorex.Commons.Daos.Items;

namespace Calnorex.Commons.Daos.Racks
{
    /// <summary>
    /// The rack's items (those with no place), kept in memory by id.
    /// </summary>
    public class CacheRackDao : CacheItemDao, IRackDao
    {
    }
}
