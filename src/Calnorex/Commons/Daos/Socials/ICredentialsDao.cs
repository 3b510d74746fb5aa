/*
 * Stores credentials per long user id, readable as a list or as a dictionary keyed by user id,
 * with save and delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Socials;

#endregion

namespace Calnorex.Commons.Daos.Socials
{
    public interface ICredentialsDao
    {
        IEnumerable<Credentials> GetAll();

        Dictionary<long, Credentials> GetAllByUsersIds();

        Credentials Get(long userId);

        void Save(long userId, Credentials credentials);

        void Delete(long id);
    }
}
