/*
 * Gets the User and accepts an updated one through UpdateUser.
 */
using Calnorex.Commons.Models.Users;

namespace Calnorex.Commons.Services.Users
{
	public interface IUserService
	{
		User GetUser ();

		void UpdateUser (User user);
	}
}
