/*
 * Declares storage for social login credentials: look them up, save them and delete them by id, or
 * fetch them all, also mapped by user id.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Social;

namespace Calnorex.Commons.Daos.Social {
	/// <summary>
	/// DAO for the Credentials.
	/// </summary>
	public interface ICredentialsDao {
		IEnumerable<Credentials> GetAll();
		Dictionary<long, Credentials> GetAllByUsersIds ();

		Credentials Get(long userId);

		void Save(long userId, Credentials credentials);

		void Delete(long id);

	}
}
