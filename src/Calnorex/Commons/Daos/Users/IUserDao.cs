/*
 * Reads, inserts, updates and deletes users by their long id.
 */
#region

using Calnorex.Commons.Models.Users;

#endregion

namespace Calnorex.Commons.Daos.Users
{
    public interface IUserDao
    {
        User Get(long id);

        void Insert(User user);

        void Update(User user);

        void Delete(long id);
    }
}
