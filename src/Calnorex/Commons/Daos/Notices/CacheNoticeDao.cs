#region

using Calnorex.Commons.Models.Notices;

#endregion

namespace Calnorex.Commons.Daos.Notices
{
    /// <summary>
    /// The player's notices, kept in memory by id.
    /// </summary>
    public class CacheNoticeDao : DictionaryCacheDao<long, Notice>, INoticeDao
    {
        protected override long GetKey(Notice notice)
        {
            return notice.Id;
        }
    }
}
