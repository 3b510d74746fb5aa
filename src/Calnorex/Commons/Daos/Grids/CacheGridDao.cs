using Calnorex.Commons.Models.Grids;

namespace Calnorex.Commons.Daos.Grids
{
    /// <summary>
    /// The grids, kept in memory by code.
    /// </summary>
    public class CacheGridDao : DictionaryCacheDao<int, IGrid>, IGridDao
    {
        protected override int GetKey(IGrid grid)
        {
            return grid.GridCode;
        }
    }
}
