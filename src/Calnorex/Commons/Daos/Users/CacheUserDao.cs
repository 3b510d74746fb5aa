using Calnorex.Commons.Models.Users;

namespace Calnorex.Commons.Daos.Users
{
    /// <summary>
    /// The users of the server's worlds loaded on this device, kept in memory by id.
    /// </summary>
    public class CacheUserDao : DictionaryCacheDao<long, User>, IUserDao
    {
        protected override long GetKey(User user)
        {
            return user.Id;
        }
    }
}
