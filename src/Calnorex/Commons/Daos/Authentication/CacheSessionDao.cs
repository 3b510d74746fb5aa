/*
 * Caches sessions in memory keyed by user ID, so each user holds at most one session and Save
 * overwrites any earlier one.
 */
using Calnorex.Commons.Models.Authentication;
namespace Calnorex.Commons.Daos.Authentication
{
    public class CacheSessionDao : DictionaryCacheDao<long, Session>, ISessionDao
    {
        protected override long GetKey(Session session) {
            return session.UserId;
        }

        public void Save(Session session) {
            Update(session);
        }
    }
}
