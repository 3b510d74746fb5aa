/*
 * Stores grids keyed by an integer grid code, with listing, lookup, insert, update and a bulk
 * delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;

#endregion

namespace Calnorex.Commons.Daos.Grids
{
    public interface IGridDao
    {
        IEnumerable<IGrid> GetAll();

        IGrid Get(int gridCode);

        void Insert(IGrid grid);

        void Update(IGrid grid);

        void DeleteAll();
    }
}
