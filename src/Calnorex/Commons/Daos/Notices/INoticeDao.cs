/*
 * Stores notices keyed by a long id, with listing, lookup, insert, update, single delete and bulk
 * delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Notices;

#endregion

namespace Calnorex.Commons.Daos.Notices
{
    public interface INoticeDao
    {
        IEnumerable<Notice> GetAll();

        Notice Get(long id);

        void Insert(Notice notice);

        void Update(Notice notice);

        void Delete(long id);

        void DeleteAll();
    }
}
