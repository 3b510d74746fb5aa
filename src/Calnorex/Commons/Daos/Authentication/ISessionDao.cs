/*
 * Stores sessions keyed by long user id, with lookup of one or all, save, and delete by that same
 * id.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Authentication;

#endregion

namespace Calnorex.Commons.Daos.Authentication
{
    public interface ISessionDao
    {
        IEnumerable<Session> GetAll();

        Session Get(long userId);

        void Save(Session session);

        void Delete(long userId);
    }
}
