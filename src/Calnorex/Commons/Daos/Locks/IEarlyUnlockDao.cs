/*
 * Stores a list of lock ids, with insert of one id and delete of all.
 */
#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Daos.Locks
{
    public interface IEarlyUnlockDao
    {
        IList<int> GetAll();

        void Insert(int lockId);

        void DeleteAll();
    }
}
