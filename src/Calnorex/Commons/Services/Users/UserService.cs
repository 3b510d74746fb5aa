using Calnorex.Commons.Daos.Users;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Users;

namespace Calnorex.Commons.Services.Users
{
    /// <summary>
    /// The user playing on this device (AppPrefs.UserId), as the server's world stored it.
    /// </summary>
    public class UserService : IUserService
    {
        protected IUserDao UserDao { get; set; }

        public User GetUser()
        {
            return UserDao.Get(AppPrefs.UserId);
        }

        public void UpdateUser(User user)
        {
            UserDao.Update(user);
        }
    }
}
