/*
 * Stores counters keyed by an integer code, with listing, single lookup, separate insert and
 * update, and a bulk delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Counters;

#endregion

namespace Calnorex.Commons.Daos.Counters
{
    public interface ICounterDao
    {
        IEnumerable<Counter> GetAll();

        Counter Get(int code);

        void Insert(Counter counter);

        void Update(Counter counter);

        void DeleteAll();
    }
}
